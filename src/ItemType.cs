/// <summary>
/// Equip, Gear and Potion are other names for Equipment.
/// </summary>
public enum ItemType
{
	Equipment = 0,
	Equip = Equipment,
	Gear = Equipment,
	Potion = Equipment,
	Rune = 1,
	Material = 2,
	Consumeable = 3,
}
