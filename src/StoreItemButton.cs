/*
 * A store button whose amount field selects what a click buys. When both assets are jewels, amount
 * picks an in-app product ID or a special case; any other pair trades amount of needAsset for
 * totalAmount of assetType. The entry with amount 5 is a free speed item. It starts disabled and
 * is enabled again once 24 hours have passed since speedItemDate; UseSpeedBuff applies the buff,
 * stamps the time and syncs it to the server.
 */
using UnityEngine;

public class StoreItemButton : MonoBehaviour
{
	public AssetType assetType = AssetType.Jewel;

	public AssetType needAsset = AssetType.Jewel;

	public UILabel title;

	public UILabel bonus;

	public UIButton button;

	public int amount;

	public int totalAmount;

	/// <summary>
	/// Product ID of the last gem purchase, set just before the request.
	/// </summary>
	private string purchase;

	private void Start()
	{
		if (amount == 5)
		{
			button.isEnabled = false;
		}
	}

	private void Update()
	{
		// Checked every 60 frames; the 86400 seconds are the 24-hour wait, measured from
		// speedItemDate on server time.
		if (amount == 5 && Time.frameCount % 60 == 0 && !button.isEnabled && Util.GetRemainServerSec24(Singleton<DataManager>.Instance.userData.speedItemDate, 86400) <= 0)
		{
			button.isEnabled = true;
		}
	}

	public void OnClickPurchase()
	{
		if (needAsset == AssetType.Jewel && assetType == AssetType.Jewel)
		{
			// Below 5, the product is "auto" plus amount, so 3 gives "auto3".
			if (amount < 5)
			{
				string productID = "auto" + amount;
				SingletonMono<UIAPManager>.Instance.DoPurchase(productID, null);
				return;
			}
			if (amount == 5)
			{
				// The free speed item is requested from the server instead of bought.
				SingletonMono<WWWManager>.Instance.RequestGetFreeItem(this, "SpeedItemDate", 1440);
				return;
			}
			if (amount < 10)
			{
				// 6 to 9 map to "speed1" to "speed4"; 10 is not handled here and falls through to
				// "jewel10".
				string productID2 = "speed" + (amount - 5);
				SingletonMono<UIAPManager>.Instance.DoPurchase(productID2, null);
				return;
			}
			if (amount == 11)
			{
				ItemInfo item = Singleton<ItemData>.Instance.GetItem(ItemID.Gem);
				// The gem purchase goes ahead only if the inventory has an empty slot; otherwise a
				// full-inventory tooltip appears and nothing is bought.
				if (SingletonMono<Inventory>.Instance.CheckCanAddToEmptySlot())
				{
					purchase = "sapphire100";
					SingletonMono<UIAPManager>.Instance.DoPurchase(purchase, item);
					return;
				}
				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."), 0f);
				return;
			}
			if (amount == 12)
			{
				ItemInfo itemInfo = Singleton<ItemData>.Instance.GetItem(ItemID.Gem);
				// The count is set to 250 before CheckCanAdd so that the check covers the whole
				// bundle.
				itemInfo.count = 250;
				if (SingletonMono<Inventory>.Instance.CheckCanAdd(itemInfo))
				{
					purchase = "sapphire250";
					SingletonMono<UIAPManager>.Instance.DoPurchase(purchase, itemInfo);
					return;
				}
				SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."), 0f);
				return;
			}
			if (amount == 13)
			{
				purchase = "monthly1";
				SingletonMono<UIAPManager>.Instance.DoPurchase(purchase, null);
				return;
			}
			if (amount == 20)
			{
				purchase = "reset";
				SingletonMono<UIAPManager>.Instance.DoPurchase(purchase, null);
				return;
			}
			// Any other amount is a jewel pack named "jewel" plus amount, so 50 gives "jewel50".
			string productID3 = "jewel" + amount;
			SingletonMono<UIAPManager>.Instance.DoPurchase(productID3, null);
		}
		else if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, amount))
		{
			// In an exchange, amount of needAsset is taken and totalAmount of assetType is added
			// with the ChangeInStore reason.
			Singleton<DataManager>.Instance.ConsumeAsset(needAsset, amount);
			Singleton<DataManager>.Instance.IncreaseAsset(assetType, totalAmount, AssetGainReason.ChangeInStore);
		}
		else
		{
			SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughRuby);
		}
	}

	public void UseSpeedBuff()
	{
		// Disables the button right away; Update enables it again once a day has passed since the
		// new speedItemDate.
		button.isEnabled = false;
		Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp30Min);
		Singleton<DataManager>.Instance.userData.speedItemDate = Util.NowServer();
		// The server copy of the time is updated three seconds later through UpdateTime.
		Invoke("UpdateTime", 3f);
	}

	private void UpdateTime()
	{
		SingletonMono<WWWManager>.Instance.UpdateItemTime(this, "SpeedItemDate");
	}
}
