/// <summary>
/// Which animation a popup plays: Open when it appears, Close when it goes away.
/// </summary>
public enum PopupAnimationType
{
	Open,
	Close,
}
