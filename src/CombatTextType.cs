/// <summary>
/// Kinds of combat text shown in battle: a normal hit, an evade or a heal.
/// </summary>
public enum CombatTextType
{
	Normal,
	Evade,
	Heal,
}
