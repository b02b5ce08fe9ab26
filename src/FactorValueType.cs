/// <summary>
/// Stat or state a skill factor works on, carried in BulletInfo.factorValueType for each bullet.
/// </summary>
public enum FactorValueType
{
	Attack,
	Defence,
	HP,
	AttackSpeed,
	CriticalDamage,
	DamageReduce,
	Unbeatable,
	Abnormal,
	Regen,
}
