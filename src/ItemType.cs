/// <summary>
/// Item categories; only a Rune item can be marked suitable for a rune slot.
/// </summary>
public enum ItemType
{
	Equipment = 0,
	Rune = 1,
	Material = 2,
	Consumeable = 3,
}
