/// <summary>
/// Indexes GPGSManager.myScores (10 entries).
/// </summary>
public enum BoardType
{
	StageClear1 = 0,
	StageClear2 = 1,
	PvPRanking3 = 2,
	PvPRanking5 = 3,
	PvPRanking8 = 4,
	BattlePower = 5,
}
