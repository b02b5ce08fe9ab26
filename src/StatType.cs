/// <summary>
/// Values are saved: UpgradeLevel is indexed by the first ten (0..8 upgradeable), and rune
/// stats use the numbers 0, 2..8, 10..12 directly (ItemData.GetStat). Names are Locale keys.
/// </summary>
public enum StatType
{
	Attack = 0,
	SpellPower = 1,
	Vitility = 2,
	Defence = 3,
	Regen = 4,
	Evade = 5,
	Critical = 6,
	Haste = 7,
	Cooltime = 8,
	Resist = 9,
	Gold = 10,
	Jewel = 11,
	Item = 12,
	Hit = 13,
	Tough = 14,
}
