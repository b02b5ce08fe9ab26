/// <summary>
/// Saved and sent as a number.
/// </summary>
public enum StoreBuffType
{
	GameSpeedUp = 0,
	MagicItemFindChance = 1,
	Daily1 = 2,
}
