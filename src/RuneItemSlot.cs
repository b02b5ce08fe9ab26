/*
 * Shows one rune or item slot, drawing an ItemInfo's sprite and count, and empties itself when the
 * item raises removeItemEvent. SetItem subscribes to the new item and binds dragging to one of two
 * scroll views, chosen by justView. SetEmpty hides the visuals, drops the subscription and
 * refreshes suitability marks and unit data. In normal mode a click selects the slot through
 * RuneInventory and syncs the Inventory menu and character popup; in justView mode a click only
 * shows the tooltip.
 */
using UnityEngine;

public class RuneItemSlot : MonoBehaviour
{
	public GameObject slotBox;

	public GameObject slotItem;

	public UISprite itemSprite;

	public UISprite slotBoxSprite;

	public UIButton slotBoxButton;

	public GameObject itemCount;

	public UILabel itemCountLabel;

	public GameObject selectBorder;

	public GameObject suitable;

	/// <summary>
	/// This flag, not itemInfo, decides emptiness: itemInfo can still point to the last item after
	/// the slot is emptied.
	/// </summary>
	private bool isEmpty = true;

	private ItemInfo itemInfo;

	private UIDragScrollView scroll;

	public int slotIndex;

	/// <summary>
	/// Set by SetItem; when true the slot is display-only and OnClickItem just shows the tooltip.
	/// </summary>
	private bool justView;

	public void SetItem(ItemInfo item, bool justView = false)
	{
		// The previous item is unsubscribed first, so removing it later cannot empty this slot, and
		// repeated SetItem calls on the same item don't add the handler twice.
		if (itemInfo != null)
		{
			itemInfo.removeItemEvent -= OnRemoveItemEvent;
		}
		itemInfo = item;
		this.justView = justView;
		// justView slots scroll with the user info popup's rune view, others with the inventory
		// menu's rune view; both are found by absolute scene path, so renaming those objects
		// breaks the lookup.
		if (justView)
		{
			scroll = slotBox.AddComponent<UIDragScrollView>();
			scroll.scrollView = UnityEngine.GameObject.Find("/UI Root/Popup/PopupUserInfo/Popup/Runes/RuneView").gameObject.GetComponent<UIScrollView>();
		}
		else
		{
			scroll = slotBox.AddComponent<UIDragScrollView>();
			scroll.scrollView = UnityEngine.GameObject.Find("/UI Root/InventoryMenu/RuneMenu/RuneView").gameObject.GetComponent<UIScrollView>();
		}
		item.removeItemEvent += OnRemoveItemEvent;
		// ItemID.None marks an empty slot; SetEmpty(true) also drops the subscription just added.
		if (item.itemID == ItemID.None)
		{
			SetEmpty(true);
		}
		else
		{
			SetEmpty(false);
			itemSprite.spriteName = item.sprite;
			// The count badge is hidden for a single equipment or rune item and shown in every
			// other case, stacks of these included.
			if (item.itemType == ItemType.Equipment && item.GetCount() == 1)
			{
				itemCount.SetActive(false);
			}
			else if (item.itemType == ItemType.Rune && item.GetCount() == 1)
			{
				itemCount.SetActive(false);
			}
			else
			{
				itemCount.SetActive(true);
			}
			UpdateItemCount();
		}
	}

	/// <summary>
	/// Returns null for an empty slot even while itemInfo is still set; RuneInventory.GetItemSlot
	/// depends on this.
	/// </summary>
	public ItemInfo GetItem()
	{
		if (IsEmpty())
		{
			return null;
		}
		return itemInfo;
	}

	public void UpdateItemCount()
	{
		itemCountLabel.text = itemInfo.GetCount().ToString();
	}

	public void DoUpgrade()
	{
		itemInfo.DoUpgrade();
		itemCountLabel.text = itemInfo.GetCount().ToString();
		itemCount.SetActive(true);
	}

	public void ShowTooltip()
	{
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(base.transform.position, itemInfo, this, 1f, 7);
	}

	/// <summary>
	/// Unsubscribes before emptying so the handler runs once per item; SetEmpty removes it again,
	/// which does nothing for a delegate that is no longer attached.
	/// </summary>
	private void OnRemoveItemEvent()
	{
		itemInfo.removeItemEvent -= OnRemoveItemEvent;
		RemoveItem();
	}

	public void RemoveItem()
	{
		SingletonMono<UnitManager>.Instance.UpdateUnitData();
		SetEmpty(true);
	}

	public void IncreaseItem()
	{
		SingletonMono<UnitManager>.Instance.UpdateUnitData();
		itemInfo.IncreaseItemCount();
		itemCountLabel.text = itemInfo.GetItemCount().ToString();
	}

	public bool IsEmpty()
	{
		return isEmpty;
	}

	/// <summary>
	/// Emptying needs itemInfo to be set, because it unsubscribes from it. While the character
	/// popup is open, its suitable-item marks and the Inventory's are refreshed, and any tooltip is
	/// hidden.
	/// </summary>
	public void SetEmpty(bool empty)
	{
		isEmpty = empty;
		if (isEmpty)
		{
			itemInfo.removeItemEvent -= OnRemoveItemEvent;
			if (SingletonMono<PopupCharacter>.Instance.IsOpen())
			{
				SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetSuitableItems();
				SingletonMono<Inventory>.Instance.SetSuitableItems();
			}
			SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
			itemCount.SetActive(false);
			slotBox.SetActive(false);
			slotItem.SetActive(false);
		}
		else
		{
			slotBox.SetActive(true);
			slotItem.SetActive(true);
		}
		// Runs in both states so unit data reflects the slot's new contents.
		SingletonMono<UnitManager>.Instance.UpdateUnitData();
	}

	/// <summary>
	/// In normal mode the click updates suitability marks, selects this slot, updates the Inventory
	/// menu buttons for this item and, with the character popup open, moves that popup's selection
	/// to the matching item, then shows the tooltip.
	/// </summary>
	public void OnClickItem()
	{
		if (!justView)
		{
			SingletonMono<RuneInventory>.Instance.SetSuitableItems();
			SingletonMono<RuneInventory>.Instance.SetSelectSlot(this);
			SingletonMono<Inventory>.Instance.UpdateMenuButton(this, itemInfo);
			if (SingletonMono<PopupCharacter>.Instance.IsOpen())
			{
				SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SetUnselectItems();
				SingletonMono<PopupCharacter>.Instance.GetCurrentInventoryCharacter().SelectSuitableItem(itemInfo);
			}
			SingletonMono<ItemTooltip>.Instance.ShowTooltip(base.transform.position, itemInfo, this, 1f, 7);
		}
		else
		{
			SingletonMono<ItemTooltip>.Instance.ShowTooltip(base.transform.position, itemInfo, this, 1f, 10);
		}
	}

	public void SetSelect(bool select)
	{
		if (select)
		{
			selectBorder.SetActive(true);
		}
		else
		{
			selectBorder.SetActive(false);
		}
	}

	/// <summary>
	/// The suitable object is shown when isSuitable is false, so it serves as the marker on slots
	/// that don't fit.
	/// </summary>
	public void SetSuitable(bool isSuitable)
	{
		if (isSuitable)
		{
			suitable.SetActive(false);
		}
		else
		{
			suitable.SetActive(true);
		}
	}
}
