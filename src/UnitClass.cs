/// <summary>
/// Warrior, Melee and Meele are one class.
/// </summary>
public enum UnitClass
{
	Warrior = 0,
	Melee = Warrior,
	Meele = Warrior,
	Mage = 1,
	Range = 2,
}
