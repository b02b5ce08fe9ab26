/// <summary>
/// A unit's side: Ally units read CharacterData, and Enemy deaths pay kill rewards outside PvP.
/// </summary>
public enum UnitAttribute
{
	Ally,
	Enemy,
}
