/// <summary>
/// Kinds of tooltip the game shows, from skill details to a custom message.
/// </summary>
public enum GameTooltipType
{
	Skill,
	GiftBox,
	Pause,
	SkillAutoSet,
	SkillAutoUnset,
	Restart,
	GetItem,
	Custom,
}
