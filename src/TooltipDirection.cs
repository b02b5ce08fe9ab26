/// <summary>
/// The sides a tooltip can open toward, numbered from Left 0 to Down 3.
/// </summary>
public enum TooltipDirection
{
	Left,
	Right,
	Up,
	Down,
}
