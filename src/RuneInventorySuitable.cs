using UnityEngine;

/// <summary>
/// Suitability marks on the rune slots: a slot without the mark can take the selected item.
/// </summary>
public partial class RuneInventory
{
	public void SetSuitableItems()
	{
		SetSuitable(true);
	}

	public void SetUnsuitableItems()
	{
		SetSuitable(false);
	}

	/// <summary>
	/// For an item picked in the bag: when it is a rune, the slots it would go into on Mount are
	/// marked (an empty slot, or a slot holding the same stackable rune that is not full); every
	/// other slot, and every slot for an item that is not a rune, is marked unsuitable.
	/// </summary>
	public void SetSuitableItems(ItemInfo item)
	{
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			bool suitable = false;
			if (item != null && item.itemType == ItemType.Rune)
			{
				if (script.IsEmpty())
				{
					suitable = true;
				}
				else if (item.canStack && script.GetItem().itemID == item.itemID && !script.GetItem().IsMaxCount(0))
				{
					suitable = true;
				}
			}
			script.SetSuitable(suitable);
		}
	}

	private void SetSuitable(bool suitable)
	{
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject runeSlot = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot script = runeSlot.GetComponent<RuneItemSlot>();
			script.SetSuitable(suitable);
		}
	}
}
