/*
 * Shows one equipped-item slot for a character, keeps it in step with the item's removal event,
 * and drives the inventory selection and tooltip when clicked. SetParent must run before SetItem
 * is given a real item, because that branch writes the item into the parent's character data and
 * refreshes its stats. A click clears the other selections in the parent, the rune inventory and
 * the main inventory, marks this slot, then shows the tooltip. In view-only mode a click shows
 * just the tooltip.
 */
using UnityEngine;
using LitJson;

public class CharInventoryItem : MonoBehaviour {
	public GameObject back;
	public UISprite itemSprite;
	public GameObject itemLevel;
	public UILabel level;
	public GameObject select;
	public GameObject suitable;
	private ItemInfo itemInfo;
	private InventoryCharacter parent;
	private EquipmentType equipmentType;
	private bool justView;

	public void OnClickItem() {
		if (justView == false) {
			parent.SetUnselectItems();
			parent.SetSuitableItems();
			this.SetSelect(true);
			SingletonMono<RuneInventory>.Instance.SetUnselectSlot();
			SingletonMono<RuneInventory>.Instance.SetUnsuitableItems();
			SingletonMono<Inventory>.Instance.SetUnselectSlot();
			SingletonMono<Inventory>.Instance.SetSuitableItems(parent.GetCharacterData(), equipmentType);
			SingletonMono<Inventory>.Instance.UpdateMenuButton(this, itemInfo);
		}
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(this.transform.position, itemInfo, this, 2f, 20);
	}

	public void SetSelect(bool select) {
		if (this.select != null) {
			this.select.SetActive(select);
		}
	}

	public void SetParent(InventoryCharacter parent, EquipmentType equipmentType) {
		this.parent = parent;
		this.equipmentType = equipmentType;
	}

	/// <summary>
	/// Unsubscribes from the previous item before subscribing to the new one, so a reused slot
	/// reacts to the current item's removal and not to an old one.
	/// </summary>
	public void SetItem(ItemInfo item, bool justView = false) {
		if (itemInfo != null) {
			itemInfo.removeItemEvent -= OnRemoveItemEvent;
		}

		this.itemInfo = item;
		this.justView = justView;
		item.removeItemEvent += OnRemoveItemEvent;

		if (this.itemInfo.itemID == ItemID.None) {
			if (itemSprite != null) {
				this.itemSprite.gameObject.SetActive(false);
			}
			if (itemLevel != null) {
				this.itemLevel.gameObject.SetActive(false);
			}
			this.SetSelect(false);
		}
		else {
			this.itemSprite.gameObject.SetActive(true);
			this.itemLevel.gameObject.SetActive(true);
			this.itemSprite.spriteName = this.itemInfo.sprite;
			this.level.text = this.itemInfo.level.ToString();
			// The character data is updated under the item's own equipmentType, not under the
			// equipmentType field set by SetParent.
			this.parent.GetCharacterData().SetItem(item, item.equipmentType);
			this.parent.UpdateStatInfo();
		}
		// View-only slots move to the popup layer 0.3 seconds later through Invoke, which finds
		// SetFocus by its name string.
		if (justView == true) {
			this.Invoke("SetFocus", 0.3f);
		}
	}

	/// <summary>
	/// Detaches itself first so the handler runs once for this item, then empties the slot through
	/// the parent and refreshes the stats.
	/// </summary>
	private void OnRemoveItemEvent() {
		itemInfo.removeItemEvent -= OnRemoveItemEvent;
		this.RemoveItem();
	}

	private void SetFocus() {
		Util.SetLayer(this.transform, LayerType.Popup);
	}

	/// <summary>
	/// The suitable object is shown when the item is not suitable, so it works as a mark on
	/// unsuitable slots.
	/// </summary>
	public void SetSuitable(bool isSuitable) {
		if (isSuitable == false) {
			this.suitable.SetActive(true);
		}
		else {
			this.suitable.SetActive(false);
		}
	}
	
	public ItemInfo GetItem() {
		return this.itemInfo;
	}

	public void DoUpgrade() {
		this.itemInfo.DoUpgrade();
		this.level.text = this.itemInfo.level.ToString();
		this.parent.UpdateStatInfo();
	}

	public void ShowTooltip() {
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(this.transform.position, this.itemInfo, this, 2f, 7);
	}

	public void RemoveItem() {
		this.parent.SetEmpty(this);
		this.parent.UpdateStatInfo();
	}

	public void SetEmpty() {
		this.parent.SetEmpty(this);
		this.parent.UpdateStatInfo();
	}
}
