/// <summary>
/// Damage must stay 0: damage skills never set their value type.
/// </summary>
public enum SkillValueType
{
	Damage = 0,
	Buff,
	Debuff,
	Heal,
}
