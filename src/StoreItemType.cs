/// <summary>
/// Store purchases, numbered 0 to 11 by declaration order, so inserting a member renumbers every
/// later one.
/// </summary>
public enum StoreItemType
{
	GameSpeedUp30Min,
	GameSpeedUp2Hour,
	GameSpeedUp4Hour,
	GameSpeedUp6Hour,
	GameSpeedUp12Hour,
	GameSpeedUp24Hour,
	GameSpeedUp48Hour,
	MagicItemFind30Min,
	MagicItemFind2Hour,
	MagicItemFind6Hour,
	MagicItemFind12Hour,
	Daily1,
}
