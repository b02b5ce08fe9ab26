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
			GameObject gameObject = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot component = gameObject.GetComponent<RuneItemSlot>();
			bool suitable = false;
			if (item != null && item.itemType == ItemType.Rune)
			{
				if (component.IsEmpty())
				{
					suitable = true;
				}
				else if (item.canStack && component.GetItem().itemID == item.itemID && !component.GetItem().IsMaxCount(0))
				{
					suitable = true;
				}
			}
			component.SetSuitable(suitable);
		}
	}

	private void SetSuitable(bool suitable)
	{
		for (int i = 0; i < GetSlotCount(); i++)
		{
			GameObject gameObject = inventoryGrid.transform.Find("RuneSlotCol" + i).gameObject;
			RuneItemSlot component = gameObject.GetComponent<RuneItemSlot>();
			component.SetSuitable(suitable);
		}
	}
}
