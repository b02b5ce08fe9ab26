/// <summary>
/// The three unit classes, with the fixed numbers Melee 0, Mage 1 and Range 2.
/// </summary>
public enum UnitClass
{
	Melee = 0,
	Mage = 1,
	Range = 2,
}
