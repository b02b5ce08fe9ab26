/// <summary>
/// Sources an asset gain can come from, from stage clears and quests to item sales.
/// </summary>
public enum AssetGainReason
{
	StageClear,
	DailyQuest,
	DailyReward,
	Purchase,
	ChangeInStore,
	ChestOpen,
	ExtractMagic,
	Gift,
	HeartRecharge,
	PvP3Win,
	PvP5Win,
	PvP8Win,
	Review,
	ItemSell,
}
