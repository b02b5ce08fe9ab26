/// <summary>
/// Unity layer indices; popups are recognised by layer 8.
/// </summary>
public enum LayerType
{
	UI = 5,
	Popup = 8,
	Tutorial = 9,
}
