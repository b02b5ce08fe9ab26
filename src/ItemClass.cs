/// <summary>
/// Weight class of an item: None, Light or Heavy, in that declared order.
/// </summary>
public enum ItemClass
{
	None,
	Light,
	Heavy,
}
