/// <summary>
/// Kinds of popup: game over, the menu, and three separate purchase popups.
/// </summary>
public enum PopupType
{
	GameOver,
	Menu,
	Purchase,
	Purchase2,
	Purchase3,
}
