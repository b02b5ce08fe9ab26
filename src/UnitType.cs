/// <summary>
/// Unit roles, numbered 0 to 7; Unit passes its role to SkillManager.GetSkillList for stage skills.
/// </summary>
public enum UnitType
{
	Dealer,
	Tanker,
	Healer,
	Buffer,
	MageDealer,
	DarkMageDealer,
	DrakeMeleeDealer,
	Monster,
}
