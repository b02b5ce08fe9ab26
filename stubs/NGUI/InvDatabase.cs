// Stand-in for NGUI's example InvDatabase (NGUI is not here): a list of item definitions. An item's
// 32-bit id holds the database id in the upper 16 bits and the item's id16 in the lower 16.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> list = new List<InvDatabase>();

	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	protected void Awake()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected void OnDestroy()
	{
		list.Remove(this);
	}

	public static InvBaseItem FindByID(int id32)
	{
		int dbID = (id32 >> 16) & 0xFFFF;
		int itemID = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
		{
			if (db == null || db.databaseID != dbID) continue;
			foreach (InvBaseItem item in db.items)
				if (item != null && item.id16 == itemID) return item;
		}
		return null;
	}
}
