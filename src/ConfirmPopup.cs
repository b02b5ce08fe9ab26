/*
 * Shared confirmation dialog. ShowPopup picks the message and button text from the popup type and
 * plays the open animation, and one second later moves the popup onto the popup layer and pauses
 * battle. OK and Close report the choice through the static confirmPopupEvent and closePopupEvent
 * and play the close animation. The exception is OK on Quit, which quits the game. Because the
 * events are static, every subscriber hears every popup's answer.
 */
using UnityEngine;

/// <summary>
/// Listener signatures for the static events below. The bool is true for OK and false for Close.
/// </summary>
public delegate void CloseEventHandler();
public delegate void ConfirmEventHandler(bool confirm);

public class ConfirmPopup : MonoBehaviour {
	public UILabel content;
	public UILabel buttonTitle;
	private ConfirmPopupType popupType;
	/// <summary>
	/// Extra text for the types that use it: an item name for GetRareItem, a number string for the
	/// gift types.
	/// </summary>
	private string add;

	private void Start () {
	
	}

	private void Update () {
	
	}

	/// <summary>
	/// Stores add in the field before calling the main overload, which reads it from there for the
	/// gift and rare-item messages.
	/// </summary>
	public void ShowPopup(ConfirmPopupType cpt, string add) {
		this.add = add;
		this.ShowPopup(cpt);
	}

	/// <summary>
	/// Runs one second after ShowPopup through Invoke. The order matters: everything under UI Root
	/// goes to the UI layer first, then the popup subtree goes back to the popup layer where the
	/// camera events are routed. Battle is paused as well.
	/// </summary>
	private void SetFocus() {
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupConfirm/Popup").transform, LayerType.Popup);
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}

	/// <summary>
	/// Any open item tooltip is hidden first. The popup is found by its scene path, so renaming
	/// objects under UI Root breaks this method and both close handlers.
	/// </summary>
	public void ShowPopup(ConfirmPopupType cpt) {
		this.Invoke("SetFocus", 1f);
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open, 0f);
		this.popupType = cpt;
		if (cpt == ConfirmPopupType.Quit) {
			this.content.text = Locale.Text("Do you want to quit?");
			this.buttonTitle.text = Locale.Text("Quit");
		}
		else if (cpt == ConfirmPopupType.Buy) {
			this.content.text = Locale.Text("Do you want to buy?");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.AllocateUnit) {
			this.content.text = Locale.Text("Do you want to assign?");
			this.buttonTitle.text = Locale.Text("Change formation");
		}
		else if (cpt == ConfirmPopupType.UnallocateUnit) {
			this.content.text = Locale.Text("Do you want to unassign?");
			this.buttonTitle.text = Locale.Text("Unassign Unit");
		}
		else if (cpt == ConfirmPopupType.NotEnoughRuby) {
			this.content.text = Locale.Text("Not enough jewel.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotEnoughHeart) {
			this.content.text = Locale.Text("Not enough heart for PvP.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotEnoughUnitCount1) {
			this.content.text = Locale.Text("The fewer units placed in the unit slot.\r\n* Require 4 or more units.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotEnoughUnitCount2) {
			this.content.text = Locale.Text("The fewer units placed in the unit slot.\r\n* Require 6 or more units.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotEnoughBattlePower) {
			this.content.text = Locale.Text("Not enough battle power.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotEnoughBattleDelay) {
			// Several messages read live state from other singletons at show time, such as the PvP
			// wait time, the daily reward count, extracted essences, the gained asset and the
			// purchase amount. That state must be set before this is called.
			this.content.text = string.Format(Locale.Text("You can PvP after {0}."), Singleton<DataManager>.Instance.userData.GetPvPRemainTime());
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NotFoundOpponent) {
			this.content.text = Locale.Text("We couldn't find a suitable opponent.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.CantAllSlotEmpty) {
			this.content.text = Locale.Text("You should assign on the slot at least one more unit.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.DailyQuest) {
			this.content.text = string.Format(Locale.Text("If you complete a quest, you can get the {0} jewels."), SingletonMono<DailyQuest>.Instance.GetRewardCount());
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.MagicExtract) {
			this.content.text = Locale.Text("Do you want to extract the magic?");
			this.buttonTitle.text = Locale.Text("Extract Magic");
		}
		else if (cpt == ConfirmPopupType.ItemSell) {
			this.content.text = Locale.Text("Do you want to sell the items?");
			this.buttonTitle.text = Locale.Text("Item Sell");
		}
		else if (cpt == ConfirmPopupType.MagicExtractComplete) {
			this.content.text = string.Format(Locale.Text("You got the {0} essences."), SingletonMono<Inventory>.Instance.extractedEssenceCount);
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.ItemDelete) {
			this.content.text = Locale.Text("Do you want to delete the item?");
			this.buttonTitle.text = Locale.Text("Delete");
		}
		else if (cpt == ConfirmPopupType.ItemOpen) {
			// The gained asset's enum name is itself passed through Locale, and the format string
			// puts the amount in {1} ahead of the type in {0}.
			string typeStr = Locale.Text(SingletonMono<Inventory>.Instance.gainAsset.ToString());
			this.content.text = string.Format(Locale.Text("You got the {1} {0}."), typeStr, SingletonMono<Inventory>.Instance.gainAmount);
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.ItemUpgrade) {
			if (SingletonMono<PopupUpgrade>.Instance.upgradeSuccess) {
				this.content.text = Locale.Text("The item upgrade was successful.");
			}
			else {
				this.content.text = Locale.Text("The item upgrade was failed.");
			}
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.ItemSynthesis) {
			if (SingletonMono<PopupSynthesis>.Instance.synthesisSuccess) {
				this.content.text = Locale.Text("The synthesis item was successful.");
			}
			else {
				this.content.text = Locale.Text("The synthesis item was failed.");
			}
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.InventoryIsFull) {
			this.content.text = Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.Purchased) {
			this.content.text = string.Format(Locale.Text("You have purchased the {0} jewels."), Util.GetNumberFormat(SingletonMono<UIAPManager>.Instance.purchasedAmount));
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.PurchasedBuff) {
			this.content.text = Locale.Text("The item purchase was successfully.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.Reset) {
			this.content.text = Locale.Text("All stats and skills are reset.") + 
				"\r\n\r\n" + Locale.Text("Total Refund Gold") + ": " + Util.GetNumberFormat(Singleton<DataManager>.Instance.userData.totalRefundGold) +
				"\r\n" + Locale.Text("Total Refund Jewel") + ": " + Util.GetNumberFormat(Singleton<DataManager>.Instance.userData.totalRefundJewel);
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.GiftJewel) {
			// The gift types parse add as a long, so they need the string overload with a whole
			// number. Otherwise long.Parse throws.
			this.content.text = string.Format(Locale.Text("You got the {0} jewels."), Util.GetNumberFormat(long.Parse(add)));
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.GiftGold) {
			this.content.text = string.Format(Locale.Text("You got the {0} golds."), Util.GetNumberFormat(long.Parse(add)));
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.GiftItem) {
			this.content.text = string.Format(Locale.Text("You got the item."));
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.SendContact) {
			this.content.text = Locale.Text("We will respond within 24 hours.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NeedToLoginToGPGS) {
			this.content.text = Locale.Text("The Google Play account login is required.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.ConfirmUpgrade) {
			this.content.text = Locale.Text("Upgrading the item is destroyed when failure.\r\nHowever do you want to upgrade?");
			this.buttonTitle.text = Locale.Text("Upgrade");
		}
		else if (cpt == ConfirmPopupType.ConfirmSynthesis) {
			this.content.text = Locale.Text("Do you want to synthesize the item?");
			this.buttonTitle.text = Locale.Text("Item Synthesis");
		}
		else if (cpt == ConfirmPopupType.GetRareItem) {
			this.content.text = Locale.Text("You have got the item: ") + add;
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.NeedToUpdate) {
			this.content.text = Locale.Text("You have to update the latest version.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
		else if (cpt == ConfirmPopupType.ChangeDevice) {
			this.content.text = Locale.Text("The device is changed.\r\nYou have to restart.");
			this.buttonTitle.text = Locale.Text("Confirm");
		}
	}

	/// <summary>
	/// Static events are shared by all instances and stay subscribed until listeners remove
	/// themselves.
	/// </summary>
	public static event CloseEventHandler closePopupEvent;
	public static event ConfirmEventHandler confirmPopupEvent;

	/// <summary>
	/// Cancels a pending SetFocus so a popup closed within its first second does not take focus
	/// afterward. Quit raises no events and plays no close animation. For other types the confirm
	/// event fires with true before the close event.
	/// </summary>
	public void OnClickOK() {
		this.CancelInvoke("SetFocus");
		// After the extract-complete message, UI camera events return to the UI layer one second
		// later.
		if (popupType == ConfirmPopupType.MagicExtractComplete) {
			this.Invoke("SetUIFocus", 1f);
		}

		if (this.popupType == ConfirmPopupType.Quit) {
			SingletonMono<GameManager>.Instance.GameQuit();
		}
		else {
			if (ConfirmPopup.confirmPopupEvent != null) {
				ConfirmPopup.confirmPopupEvent(true);
			}
			if (ConfirmPopup.closePopupEvent != null) {
				ConfirmPopup.closePopupEvent();
			}
			GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
			SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);
		}
	}

	private void SetUIFocus() {
		Debug.Log("SetUIFocus");
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
	}

	/// <summary>
	/// Plays the close animation first, then raises confirm with false, then close. Unlike OK, a
	/// Quit popup is handled like any other type here.
	/// </summary>
	public void OnClickClose() {
		this.CancelInvoke("SetFocus");
		if (popupType == ConfirmPopupType.MagicExtractComplete) {
			this.Invoke("SetUIFocus", 1f);
		}
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupConfirm/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);
		if (ConfirmPopup.confirmPopupEvent != null) {
			ConfirmPopup.confirmPopupEvent(false);
		}
		if (ConfirmPopup.closePopupEvent != null) {
			ConfirmPopup.closePopupEvent();
		}
	}
}
