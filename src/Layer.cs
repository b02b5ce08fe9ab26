/// <summary>
/// Unity layer indices.
/// </summary>
public enum Layer
{
	UI = 5,
	System = 10,
}
