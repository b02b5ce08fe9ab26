// Stand-in for NGUI's example InvGameItem (NGUI is not here): one item made from a definition.
public class InvGameItem
{
	// Values 0 to 11 are cast in by the caller.
	public enum Quality { }

	public InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel;

	public InvGameItem(int id, InvBaseItem bi)
	{
		baseItem = bi;
	}
}
