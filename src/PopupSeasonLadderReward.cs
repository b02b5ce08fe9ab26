/*
 * Fills a season-ladder reward popup with localized headings, the two reward items' icons and
 * names, and the jewel and gold amounts read from DataManager, then plays the open animation. Half
 * a second later SetFocus sets the UI camera event mask to the Popup layer and pauses battle play.
 * The two icon click handlers show tooltips for the stored items, and Close animates the popup
 * away and hides any tooltip.
 */
using UnityEngine;
using System;
using System.Globalization;

public class PopupSeasonLadderReward : SingletonMono<PopupSeasonLadderReward> {
	public UILabel rankingLabel;
	public UILabel rewardItemLabel;
	public UILabel rewardBadgeLabel;
	
	public UILabel rewardRankingLabel1;
	public UILabel rewardRankingLabel2;
	public UILabel rewardRankingLabel3;
	public UILabel rewardRankingLabel4;
	
	public UISprite rewardItemIcon1;
	public UISprite rewardItemIcon2;

	public UILabel rewardItemLabel1;
	public UILabel rewardItemLabel2;
	public UILabel rewardItemLabel3;
	public UILabel rewardItemLabel4;
	
	public ItemID rewardItem;
	public ItemID rewardItem2;
	public UILabel info;
	
	/// <summary>
	/// Resolved in SetRewardItem from rewardItem and rewardItem2; the name labels in Show and both
	/// tooltips read these, so SetRewardItem must run first.
	/// </summary>
	ItemInfo item;
	ItemInfo item2;
	
	public void Show() {
		// Runs before the labels below because they read item and item2, which this call assigns.
		SetRewardItem(DataManager.rewardItem, DataManager.rewardItem2);
		
		rankingLabel.text = Locale.Text("Ranking");
		rewardItemLabel.text = Locale.Text("Reward Item");
		rewardBadgeLabel.text = Locale.Text("Badge");
		
		rewardRankingLabel1.text = Locale.Text("1st-5th");
		rewardRankingLabel2.text = Locale.Text("6th-20th");
		rewardRankingLabel3.text = Locale.Text("21th-50th");
		rewardRankingLabel4.text = Locale.Text("51th-100th");
		
		rewardItemLabel1.text = item.GetItemName();
		// The amount is grouped with the invariant culture, so 12345 appears as "12,345" whatever
		// the device locale is.
		rewardItemLabel2.text = String.Format(Locale.Text("Jewel {0}ea"), String.Format(CultureInfo.InvariantCulture, "{0:N0}", DataManager.rewardJewel));
		rewardItemLabel3.text = String.Format(Locale.Text("{0} Gold"), String.Format(CultureInfo.InvariantCulture, "{0:N0}", DataManager.rewardGold));
		rewardItemLabel4.text = item2.GetItemNameBBCode();
		
		info.text = Locale.Text("* You can get the season reward item via your gift box when finished current season.");
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSeasonLadderReward/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open, 0f);

		// Delayed by 0.5 seconds so focus changes only after the open animation has started.
		Invoke("SetFocus", 0.5f);
	}
	
	public void Close() {
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSeasonLadderReward/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, 0f);
		
		SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
	}
	
	public void OnClickItem() {
		Vector3 position = rewardItemIcon1.transform.position;
		// Shifts the tooltip down and to the left of the icon; the second icon uses a smaller
		// vertical shift.
		position.x -= 0.38f;
		position.y -= 0.4f;
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(position, item, this, 1f, 7);
	}
	
	public void OnClickItem2() {
		Vector3 position = rewardItemIcon2.transform.position;
		position.x -= 0.38f;
		position.y -= 0.2f;
		SingletonMono<ItemTooltip>.Instance.ShowTooltip(position, item2, this, 1f, 7);
	}
	
	public void SetRewardItem(ItemID itemID, ItemID itemID2) {
		rewardItem = itemID;
		item = Singleton<ItemData>.Instance.GetItem(rewardItem);
		
		rewardItemIcon1.spriteName = item.sprite;
		rewardItemIcon1.GetComponent<UIButton>().normalSprite = item.sprite;
		
		rewardItem2 = itemID2;
		item2 = Singleton<ItemData>.Instance.GetItem(rewardItem2);
		
		rewardItemIcon2.spriteName = item2.sprite;
		rewardItemIcon2.GetComponent<UIButton>().normalSprite = item2.sprite;
	}
	
	void SetFocus() {
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		
		// The whole UI tree goes back to the UI layer before this popup alone is put on the Popup
		// layer, so only it matches the camera mask set above.
		Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupSeasonLadderReward").transform, LayerType.Popup);
		
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}
}
