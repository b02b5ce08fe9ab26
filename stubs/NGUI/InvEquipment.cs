// Stand-in for NGUI's example InvEquipment (NGUI is not here): the items a character wears, one
// per item definition.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	// Wears item, replacing one made from the same definition; returns the replaced item or null.
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null) return null;
		for (int i = 0; i < equippedItems.Count; i++)
		{
			if (equippedItems[i].baseItem == item.baseItem)
			{
				InvGameItem prev = equippedItems[i];
				equippedItems[i] = item;
				return prev;
			}
		}
		equippedItems.Add(item);
		return null;
	}
}
