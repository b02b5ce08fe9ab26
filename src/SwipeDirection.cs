/// <summary>
/// The four swipe directions, numbered by order from Left 0 to Down 3.
/// </summary>
public enum SwipeDirection
{
	Left,
	Right,
	Up,
	Down,
}
