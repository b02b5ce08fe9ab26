/// <summary>
/// Indexes UIManager.mainMenuButtons and mainMenus.
/// </summary>
public enum GameMenu
{
	Stat = 0,
	Skill = 1,
	Inventory = 2,
	PvP = 3,
	Camp = 4,
	Store = 5,
	Test = 6,
}
