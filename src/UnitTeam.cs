/// <summary>
/// Team numbers, Ally 0 and Enemy 1, held in Unit.unitTeam.
/// </summary>
public enum UnitTeam
{
	Ally = 0,
	Enemy = 1,
}
