/// <summary>
/// Team1 is the player's side, the same as Ally.
/// </summary>
public enum UnitTeam
{
	Ally = 0,
	Team1 = Ally,
	Enemy = 1,
}
