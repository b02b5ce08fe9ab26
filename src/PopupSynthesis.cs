/*
 * Lets the player synthesize an item into its upper item by spending a substance item, a reagent
 * item and optional stones. Show fills the icons and counts, sets the chance cap from the item's
 * quality and computes a base chance. The add and subtract buttons change the stone count, and
 * each stone adds two points up to the cap. OnClickSynthesis either asks for confirmation and,
 * once the server is reachable, consumes the materials and opens PopupDoSynthesis, or prices the
 * shortfall in jewels and opens the purchase popup; ExecuteSynthesis rolls the chance and replaces
 * the item in the slot that opened the menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupSynthesis : SingletonMono<PopupSynthesis>, iConnectResult {
	
	public UILabel title;
	
	public UISprite iconItem1;
	public UILabel labelItem1;
	
	public UISprite iconItem2;
	public UILabel labelItem2;
	
	public UISprite iconItem3;
	public UILabel labelItem3;
	
	public UISprite iconItem4;
	public UILabel labelItem4;
	
	public UISprite iconItem5;
	public UILabel labelItem5;
	
	public UISprite iconItem6;
	public UILabel labelItem6;
	
	public UILabel stoneAmountContent;
	
	public UIButton addButton;
	public UIButton subButton;
	
	public UILabel chanceName;
	public UILabel chancePercentage;
	
	public UIButton buttonOK;
	public UILabel buttonOKLabel;
	
	public UISprite selectArrow;
	
	public int haveStoneAmount;
	
	/// <summary>
	/// Chance points added per stone, so 5 stones add 10 points.
	/// </summary>
	const float percentagePerStone = 2;
	/// <summary>
	/// Upper bound for the chance, reset in Show by quality: 100 for Normal, 95 for Rare and 90
	/// otherwise.
	/// </summary>
	float MAX_UPGRADE_PERCENTAGE = 90;
	
	float basePercentage;
	public float currentPercentage;
	public int stoneAmount;
	
	/// <summary>
	/// Have and need counts are cached by SetReagentInfo and SetSubstanceItemInfo. HasEnoughItem
	/// and the purchase shortfall read these cached values, so DoPurchase refreshes them.
	/// </summary>
	int haveReagentAmount;
	int needReagentAmount;
	int needToBuyReagentAmount;
	
	int haveSubstanceAmount;
	int needSubstanceAmount;
	int needToBuySubstanceAmount;
	
	int needToBuyStoneAmount;
	/// <summary>
	/// Jewel price of the missing materials, set in OnClickSynthesis before the purchase popup
	/// opens.
	/// </summary>
	public int jewelAmountForBuy;
	
	ItemInfo itemInfo;
	ItemInfo stoneItem;
	ItemInfo reagentItem;
	ItemInfo substanceItem;
	
	public bool synthesisSuccess;
	
	List<ItemInfo> itemList;
		
	// Open popup
	public void Show(ItemInfo itemInfo) {
		this.itemInfo = itemInfo;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSynthesis/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
		
		title.text = Locale.Text("Do you want to synthesize the item?");
		buttonOKLabel.text = Locale.Text("Item Synthesis");
		
		iconItem1.spriteName = itemInfo.sprite;
		labelItem1.text = itemInfo.GetItemName();
		
		iconItem2.spriteName = itemInfo.GetUpperItem().sprite;
		labelItem2.text = itemInfo.GetUpperItem().GetItemName();
		
		iconItem3.spriteName = itemInfo.sprite;
		labelItem3.text = string.Format("{0}\r\n{1} {2}", itemInfo.GetItemName(), itemInfo.GetItemCount(), Locale.Text("Level"));
		
		subButton.isEnabled = false;
		
		substanceItem = null;
		
		selectArrow.gameObject.SetActive(false);
		
		substanceItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedSubstanceItemID());
		iconItem4.spriteName = substanceItem.sprite;
		
		reagentItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedRegeantItemID());
		iconItem5.spriteName = reagentItem.sprite;
		
		// SetSubstanceItemInfo replaces substanceItem with the required substance item, so the
		// base chance computed below includes that item's level bonus.
		SetReagentInfo();
		SetSubstanceItemInfo();
		
		stoneItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedStoneItemID());
		iconItem6.spriteName = stoneItem.sprite;
		labelItem6.text = stoneItem.GetItemName();
		
		if (itemInfo.itemQuality == ItemQuality.Normal)
			MAX_UPGRADE_PERCENTAGE = 100;
		else if (itemInfo.itemQuality == ItemQuality.Rare)
			MAX_UPGRADE_PERCENTAGE = 95;
		else
			MAX_UPGRADE_PERCENTAGE = 90;
		
		// Computed after the cap is set because SetPercentage clamps with the cap.
		UpdateBaseUpgradePercentage();
		
		// Stones owned, compared later against the chosen stone count.
		haveStoneAmount = SingletonMono<Inventory>.Instance.GetItemCount(itemInfo.GetNeedStoneItemID());
		
		chanceName.text = Locale.Text("Success");
		
		// Reset zeroes the stone count, and the label and clamped chance are then redrawn from it.
		Reset();
		UpdateStoneAmount();
		SetPercentage();
		
		Invoke("SetFocus", 0.4f);
	}
	
	/// <summary>
	/// Swaps in the chosen substance item and recomputes the chance with its level bonus; the
	/// current stone count is kept in the result.
	/// </summary>
	public void SetSelectedItem(ItemInfo item) {
		substanceItem = item;
		
		UpdateBaseUpgradePercentage();
		
		iconItem4.spriteName = substanceItem.sprite;
		labelItem4.text = string.Format("{0}\r\n{1} {2}", substanceItem.GetItemName(), substanceItem.GetItemCount(), Locale.Text("Level"));
	}
	
	void UpdateBaseUpgradePercentage() {
		float itemExperiencePercentage = itemInfo.GetSynthesisSuccessPercentageByLevel();
		float substanceItemExperiencePercentage = 0;
		if (substanceItem != null) {
			substanceItemExperiencePercentage = substanceItem.GetSynthesisSuccessPercentageByLevel();
		}
		// The base chance is the item's base rate plus the level bonuses of the item and of the
		// substance item when one is set; for example 40 + 10 + 5 gives 55.
		basePercentage = itemInfo.GetBaseSynthesisSuccessPercentage() + itemExperiencePercentage + substanceItemExperiencePercentage;
		currentPercentage = basePercentage;
		
		SetPercentage();
	}
	
	void SetReagentInfo() {
		reagentItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedRegeantItemID());
		haveReagentAmount = SingletonMono<Inventory>.Instance.GetItemCount(reagentItem.itemID);
		needReagentAmount = itemInfo.GetNeedReagentCount();
		
		// The label uses the brighter color when enough is owned and grey otherwise, and its text
		// shows owned and needed, such as "(2/3)".
		if (haveReagentAmount >= needReagentAmount) {
			labelItem5.color = new Color(0.85882354f, 0.7607843f, 0.6f);
		}
		else {
			labelItem5.color = new Color(0.54509807f, 0.54509807f, 0.54509807f);
		}
		labelItem5.text = string.Format("{0}({1}/{2})", reagentItem.GetItemName(), haveReagentAmount, needReagentAmount);
	}
	
	void SetSubstanceItemInfo() {
		substanceItem = Singleton<ItemData>.Instance.GetItem(itemInfo.GetNeedSubstanceItemID());
		haveSubstanceAmount = SingletonMono<Inventory>.Instance.GetItemCount(substanceItem.itemID);
		needSubstanceAmount = itemInfo.GetNeedSubstanceCount();
		
		if (haveSubstanceAmount >= needSubstanceAmount) {
			labelItem4.color = new Color(0.85882354f, 0.7607843f, 0.6f);
		} else {
			labelItem4.color = new Color(0.54509807f, 0.54509807f, 0.54509807f);
		}
		labelItem4.text = string.Format("{0}({1}/{2})", substanceItem.GetItemName(), haveSubstanceAmount, needSubstanceAmount);
	}
	
	void SetFocus() {
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		
		Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupSynthesis").transform, LayerType.Popup);
		
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}
	
	// Close popup
	public void Close() {
		SingletonMono<PopupSelectItem>.Instance.Close();
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSynthesis/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
	}
	
	void Reset() {
		stoneAmount = 0;
		addButton.isEnabled = true;
		subButton.isEnabled = false;
	}
	
	void UpdateStoneAmount() {
		stoneAmountContent.text = stoneAmount.ToString() + " " + Locale.Text("ea");
	}
	
	void UpdateChangePercentage() {
		chancePercentage.text = string.Format("{0:F0}%", currentPercentage);
	}
	
	void SetPercentage() {
		// Example: a base of 55 with 10 stones gives 75, while 20 stones would give 95, which a
		// cap of 90 clamps to 90.
		currentPercentage = Mathf.Clamp(basePercentage + (percentagePerStone * stoneAmount), 0, MAX_UPGRADE_PERCENTAGE);
		
		UpdateChangePercentage();
	}
	
	bool CanAddStone() {
		// Adding stops once the cap is reached, and this also ends the loop in OnClickMax.
		if (currentPercentage >= MAX_UPGRADE_PERCENTAGE)
			return false;
		
		return true;
	}
	
	public void OnClickAdd() {
		// When the cap is already reached, the count stays unchanged and the add button is turned
		// off.
		if (CanAddStone()) {
			stoneAmount++;
		}
		else {
			addButton.isEnabled = false;
		}
		
		if (stoneAmount == 0)
			subButton.isEnabled = false;
		else
			subButton.isEnabled = true;
		
		SetPercentage();
		UpdateStoneAmount();
		
		// Disabled right after the stone that reaches the cap, so the button is not left enabled
		// at the cap.
		if (currentPercentage >= MAX_UPGRADE_PERCENTAGE)
			addButton.isEnabled = false;
	}
	
	public void OnClickSub() {
		// The count never drops below zero, and each decrement re-enables adding.
		if (stoneAmount > 0) {
			stoneAmount--;
			addButton.isEnabled = true;
		} else {
			subButton.isEnabled = false;
		}
		
		if (stoneAmount == 0)
			subButton.isEnabled = false;
		
		SetPercentage();
		UpdateStoneAmount();
	}
	
	public void OnClickSynthesis() {
		// When every material is owned, only a confirmation is asked for before the synthesis
		// proceeds.
		if (HasEnoughItem()) {
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.ConfirmSynthesis);
			ConfirmPopup.confirmPopupEvent += OnConfirmSynthesisEvent;
		}
		else {
			// Shortfalls never go negative, so owning 5 when 3 are needed gives 0.
			needToBuySubstanceAmount = Mathf.Clamp(needSubstanceAmount - haveSubstanceAmount, 0, 9999);
			needToBuyReagentAmount = Mathf.Clamp(needReagentAmount - haveReagentAmount, 0, 9999);
			
			needToBuyStoneAmount = Mathf.Clamp(stoneAmount - haveStoneAmount, 0, 9999);
			
			bool canBuy = false;
			List<InventoryItemSlot> needToIgnoreSlot = new List<InventoryItemSlot>();
			// Each found slot is added to the ignore list so the next lookup must find a different
			// one; buying is offered only when all three lookups succeed.
			InventoryItemSlot emptySlot = SingletonMono<Inventory>.Instance.GetAddItemSlot(reagentItem.itemID, needToBuyReagentAmount, needToIgnoreSlot);
			if (emptySlot != null) {
				needToIgnoreSlot.Add(emptySlot);
				
				emptySlot = SingletonMono<Inventory>.Instance.GetAddItemSlot(stoneItem.itemID, needToBuyStoneAmount, needToIgnoreSlot);
				if (emptySlot != null) {
					needToIgnoreSlot.Add(emptySlot);
					
					emptySlot = SingletonMono<Inventory>.Instance.GetAddItemSlot(substanceItem.itemID, needToBuySubstanceAmount, needToIgnoreSlot);
					if (emptySlot != null) {
						canBuy = true;
					}
				}
			}
			
			if (canBuy) {
				// Price per missing unit is 2000 jewels for substance and reagent and 1500 for
				// stones; for example, 1 substance and 3 stones cost 2000 + 4500 = 6500.
				jewelAmountForBuy = needToBuySubstanceAmount * 2000;
				jewelAmountForBuy += needToBuyReagentAmount * 2000;
				
				jewelAmountForBuy += needToBuyStoneAmount * 1500;
				
				PurchasePopup2.closePopupEvent += OnClosePopupEvent;
				SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
			}
			else {
				SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.InventoryIsFull);
				// With no room, the player is told the inventory is full, and the handler only
				// restores focus and redraws.
				ConfirmPopup.confirmPopupEvent += OnConfirmEvent;
			}
		}
	}
	
	public void OnClickItem1() {
		ItemInfo item = Singleton<ItemData>.Instance.GetItem(itemInfo.itemID);
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(iconItem1.transform.position, item, this, 1f, 20);
	}
	
	public void OnClickItem2() {
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(iconItem2.transform.position, itemInfo.GetUpperItem(), this, 1f, 20);
	}
	
	public void OnClickItem3() {
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(iconItem3.transform.position, itemInfo, this, 1f, 20);
	}
	
	public void OnClickItem4() {
		
	}
	
	void OnClosePopupEvent() {
		// Each handler detaches itself on its first call, so it runs once per opened popup.
		PurchasePopup2.closePopupEvent -= OnClosePopupEvent;
		
		Invoke("SetFocus", 0.5f);
	}
	
	void OnConfirmEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmEvent;
		
		Invoke("SetFocus", 0.5f);
		
		UpdateStoneAmount();
		SetPercentage();
	}
	
	void OnConfirmSynthesisEvent(bool confirm) {
		ConfirmPopup.confirmPopupEvent -= OnConfirmSynthesisEvent;
		
		if (confirm == true) {
			// The server check answers through CheckResult, and materials are consumed only when a
			// connection is reported.
			SingletonMono<WWWManager>.Instance.CheckConnect(this);
		}
	}
	
	public void CheckResult(bool canConnect) {
		if (canConnect) {
			Close();
			// This popup closes before the materials are taken, and then the result popup opens
			// for the same item.
			ConsumeItem();
			
			SingletonMono<PopupDoSynthesis>.Instance.Show(itemInfo);
		}
	}
	
	bool HasEnoughItem() {
		// Compares the cached counts, so they must be current; stones are checked only against the
		// number the player chose.
		if (haveSubstanceAmount < needSubstanceAmount)
			return false;
		
		if (haveReagentAmount < needReagentAmount) {
			return false;
		}
		
		if (haveStoneAmount < stoneAmount) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Adds one cloned template item per missing unit, refreshes the cached counts so HasEnoughItem
	/// sees the purchase, and saves.
	/// </summary>
	public void DoPurchase() {
		for (int i = 0; i < needToBuySubstanceAmount; ++i) {
			ItemInfo item = Singleton<ItemData>.Instance.GetItem(substanceItem.itemID).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}
		
		for (int i = 0; i < needToBuyReagentAmount; ++i) {
			ItemInfo item = Singleton<ItemData>.Instance.GetItem(reagentItem.itemID).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}
		
		for (int i = 0; i < needToBuyStoneAmount; ++i) {
			ItemInfo item = Singleton<ItemData>.Instance.GetItem(stoneItem.itemID).Clone();
			SingletonMono<Inventory>.Instance.AddItem(item);
		}
		
		SetSubstanceItemInfo();
		SetReagentInfo();
		
		haveStoneAmount = SingletonMono<Inventory>.Instance.GetItemCount(itemInfo.GetNeedStoneItemID());
		
		Singleton<DataManager>.Instance.userData.ForceSaveToServer();
	}
	
	public void ConsumeItem() {
		// Stones are taken by the chosen count, not by the count owned.
		SingletonMono<Inventory>.Instance.ConsumeItem(substanceItem.itemID, needSubstanceAmount);
		SingletonMono<Inventory>.Instance.ConsumeItem(reagentItem.itemID, needReagentAmount);
		SingletonMono<Inventory>.Instance.ConsumeItem(stoneItem.itemID, stoneAmount);
		
		Singleton<DataManager>.Instance.userData.ForceSaveToServer();
	}
	
	public void ExecuteSynthesis() {
		if (HasEnoughItem()) {
			// Range(0, 100) gives 0..99 and the check is >, so a 90 percent chance succeeds on 90
			// of the 100 values.
			int random = UnityEngine.Random.Range(0, 100);
			// Because the chance is compared against the roll, a chance of 0 never succeeds and a
			// chance of 100 always does.
			if (currentPercentage > random) {
				
				synthesisSuccess = true;
				
				// The id is read before RemoveItem so the upper item can still be looked up
				// afterwards.
				ItemID earlyItemID = itemInfo.itemID;
				
				itemInfo.RemoveItem();
				
				ItemID newItemID = Singleton<ItemData>.Instance.GetItem(earlyItemID).GetUpperItem().itemID;
				ItemInfo newItem = Singleton<ItemData>.Instance.GetItem(newItemID).Clone();
				// The new item goes to the place the menu was opened from: an inventory slot, a
				// rune slot, or otherwise a character equipment entry.
				if (SingletonMono<Inventory>.Instance.updateMenuCaller is InventoryItemSlot) {
					SingletonMono<Inventory>.Instance.selectedSlot.SetEmpty(true);
					SingletonMono<Inventory>.Instance.selectedSlot.SetItem(newItem);
				}
				else if (SingletonMono<Inventory>.Instance.updateMenuCaller is RuneItemSlot) {
					SingletonMono<RuneInventory>.Instance.selectedSlot.SetEmpty(true);
					SingletonMono<RuneInventory>.Instance.AddItem(newItem, SingletonMono<RuneInventory>.Instance.selectedSlot);
				}
				else {
					(SingletonMono<Inventory>.Instance.updateMenuCaller as CharInventoryItem).SetItem(newItem, false);
				}
				
				SingletonMono<Inventory>.Instance.SetButtonsDisable();
				
				// The result is saved both on success and on failure.
				Singleton<DataManager>.Instance.userData.ForceSaveToServer();
			}
			else {
				synthesisSuccess = false;
				
				Singleton<DataManager>.Instance.userData.ForceSaveToServer();
			}
		}
		
	}
	
	public void OnClickMax() {
		while(true) {
			// Adds stones until the chance reaches 90, even when the cap is 95 or 100, so any
			// further points need manual clicks.
			if (currentPercentage >= 90)
				break;
			OnClickAdd();
		}
	}
}
