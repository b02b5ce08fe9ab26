/// <summary>
/// PvP modes: the 3, 5 and 8 unit team battles plus four ladder kinds.
/// </summary>
public enum PvPType
{
	PVP3,
	PVP5,
	PVP8,
	Ladder,
	SeasonLadder,
	NewSeasonLadder,
	EventSeasonLadder,
}
