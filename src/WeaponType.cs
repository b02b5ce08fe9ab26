/// <summary>
/// Weapon kinds, numbered 0 to 3; None is 0, so it is the default value.
/// </summary>
public enum WeaponType
{
	None,
	Sword,
	Staff,
	Bow,
}
