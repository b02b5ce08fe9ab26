// Stand-in for NGUI's example InvBaseItem (NGUI is not here): an item definition in a database.
public class InvBaseItem
{
	public int id16;
	public int minItemLevel;
	public int maxItemLevel;
}
