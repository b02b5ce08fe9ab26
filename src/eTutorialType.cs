/// <summary>
/// Tutorial kinds, numbered by declaration order from Gift 0 to PvP 3.
/// </summary>
public enum eTutorialType
{
	Gift,
	Stat,
	Unit,
	PvP,
}
