/// <summary>
/// None is an unequippable item; slot types start at 1 (slot index = value - 1), in the
/// order of the character's equipment slots.
/// </summary>
public enum EquipmentType
{
	None = 0,
	Foot = 1,
	Chest = 2,
	Leg = 3,
	Helmet = 4,
	Glove = 5,
	Belt = 6,
	Trinket = 7,
	Ring = 8,
	Shield = 9,
	Weapon = 10,
}
