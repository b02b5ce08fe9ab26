/*
 * Store purchases, camp production, the honor store, ads and the review reward are tested by
 * tapping UI handlers through a Harness, advancing time with waits, and reading the screen text
 * each step returns. Play gives every test a named player on the Store tab. Buy taps a store item
 * and can first make the next store purchase pay with a given transaction ID. Each result is
 * checked three ways: on-screen labels, live DataManager and Inventory values, and what the server
 * holds, read through Account for saved fields and through Logged for log entries.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Buy and the label assertions add button or child names to this prefix to address a store
	/// element.
	/// </summary>
	const string Store = "/UI Root/MainMenu/Store/";

	// A named player on the Store tab a second later (the free boost and the buff labels are checked every 60 frames).
	static Harness Play()
	{
		var h = new Harness().Named("Tester");
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Store");
		h.Do("wait 1");
		return h;
	}

	/// <summary>
	/// This reads DataManager on each use, so every assertion sees the balance left by the tap
	/// before it.
	/// </summary>
	static long Jewels { get { return DataManager.Instance.GetAsset(AssetType.Jewel); } }

	/// <summary>
	/// With no transaction ID nothing is set up to pay, and the first test expects such a purchase
	/// to end as Failed:PaymentDeclined.
	/// </summary>
	static string Buy(Harness h, string button, string transactionID = null)
	{
		if (transactionID != null) StandardPurchasingModule.NextPurchasePays(transactionID);
		return h.Do("tap UIManager.OnClickStoreItem " + Store + button);
	}

	static string[] Logged(Harness h, string mode, string field)
	{
		// Only world 1 logs of the given mode whose UserID is this harness's device ID are kept,
		// and they stay in log order, so tests can compare whole sequences.
		return Harness.Server.State.GetWorld(1).Logs.Where(l => l.Mode == mode && l.Fields["UserID"] == h.Settings.DeviceId).Select(l => l.Fields[field]).ToArray();
	}

	[Fact]
	public void AJewelPackGrantsOnlyWhenPaidWithAValidReceipt()
	{
		var h = Play();
		Buy(h, "Jewel10000");
		Assert.Equal("Failed:PaymentDeclined", h.Show("UIAPManager.purchaseState"));
		Buy(h, "Jewel10000", "12345");
		Assert.Equal("Invalid receipt", h.Show("UIAPManager.purchaseState"));
		// A declined purchase and a rejected receipt grant nothing, so the balance stays at the
		// starting 100.
		Assert.Equal(100, Jewels);
		string screen = Buy(h, "Jewel10000", "GPA.1234-5678");
		Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"You have purchased the 15,000 jewels.\"", screen);
		Assert.Contains("label /UI Root/jewelText: \"15100\"", screen);
		// The two-hour speed buff may have ticked for up to a minute before this is read, hence
		// the range.
		Assert.InRange(DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.GameSpeedUp), 2 * 3600 - 60, 2 * 3600);
		Assert.Equal(new[] { "Failed:PaymentDeclined", "Invalid receipt", "Purchased" }, Logged(h, "PurchaseLog", "PurchaseState"));
		Assert.Equal("15100", h.Account().Get("Jewel"));
	}

	[Fact]
	public void GemsTheMonthlyBoxAndTheResetGrantWhatTheyName()
	{
		var h = Play();
		Buy(h, "Sapphire99", "GPA.1");
		Assert.Equal(99, Inventory.Instance.GetItemCount(ItemID.Gem));
		string screen = Buy(h, "DailyItemBox", "GPA.2");
		// 100 at start plus 5000 from the box gives 5100.
		Assert.Equal(5100, Jewels);
		Assert.Contains("label /UI Root/gameSpeedRemain: \"360m\"", screen);
		Assert.NotEqual("", Harness.Server.State.GetWorld(1).Find(h.Settings.DeviceId).DailyPackUntil);
		screen = Buy(h, "Reset", "GPA.3");
		Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"All stats and skills are reset.", screen);
	}

	[Fact]
	public void TheStoreExchangesJewelsForGoldAndRefusesWhenShort()
	{
		var h = Play();
		// 100 at start plus 500 gives 600, and buying 5000 gold costs 5000 / goldPerJewel of it.
		DataManager.Instance.IncreaseAsset(AssetType.Jewel, 500, AssetGainReason.Purchase);
		string screen = Buy(h, "Gold5000");
		Assert.Contains("label /UI Root/goldText: \"6000\"", screen);
		Assert.Equal(600 - 5000 / DataManager.goldPerJewel, Jewels);
		screen = Buy(h, "Gold100000");
		Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"Not enough jewel.\"", screen);
		// Gold is still 6000 after the refusal, so a refused exchange spends nothing.
		Assert.Equal(6000, DataManager.Instance.GetAsset(AssetType.Gold));
	}

	[Fact]
	public void TheFreeSpeedBoostRunsHalfAnHourAndOnlyOnceADay()
	{
		var h = Play();
		Assert.Equal("enabled", h.Show("StoreItemButton#11.button"));
		// The wait lets the buff label refresh, and 29m shows because less than a full 30 minutes
		// remain.
		Assert.Contains("label /UI Root/gameSpeedRemain: \"29m\"", Buy(h, "Speed30M") + h.Do("wait 5"));
		Assert.Equal("disabled", h.Show("StoreItemButton#11.button"));
		Assert.NotEqual("", h.Account().Get("SpeedItemDate"));
		Buy(h, "Speed30M");
		// Staying within 30 minutes shows that the second tap added no time.
		Assert.InRange(DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.GameSpeedUp), 1, 30 * 60);
	}

	[Fact]
	public void TheEpicBoxSpendsJewelsAndShowsTheRolledItem()
	{
		var h = Play();
		DataManager.Instance.IncreaseAsset(AssetType.Jewel, 40000, AssetGainReason.Purchase);
		string screen = h.Do("tap RandomBoxItem.OnPurchase");
		// 40000 added to the starting 100 leaves 100, so the box cost 40000 jewels.
		Assert.Equal(100, Jewels);
		Assert.Contains("shown /UI Root/Popup/PopupPurchasedItem", screen);
		Assert.Contains("label /UI Root/Popup/PopupPurchasedItem/iconLabel: \"[FF00FF]", screen);
		Assert.Equal(ItemQuality.Epic, Harness.Get<InventoryItemSlot>().GetItem().itemQuality);
		Assert.Contains("shown /UI Root/Popup/PopupEpicRandomBox", h.Do("tap RandomBoxItem.OnViewInfo"));
		Assert.Equal(ItemData.Instance.GetItemList(ItemType.Equipment, ItemQuality.Epic).Count, Harness.Get<PopupEpicRandomBox>().grid.transform.childCount);
	}

	[Fact]
	public void PaidBoxesGoThroughTheStoreAndAFullBagBlocksEveryBox()
	{
		var h = Play();
		// No payment is set up, so this paid box is declined. The next one pays with GPA.9.
		h.Do("tap RandomBoxItem#1.OnPurchase");
		Assert.Equal("Failed:PaymentDeclined", h.Show("UIAPManager.purchaseState"));
		StandardPurchasingModule.NextPurchasePays("GPA.9");
		Assert.Contains("shown /UI Root/Popup/PopupPurchasedItem", h.Do("tap RandomBoxItem#2.OnPurchase"));
		ItemInfo gear = ItemData.Instance.GetItemList(ItemType.Equipment, ItemQuality.Rare)[0];
		while (Inventory.Instance.CheckCanAddToEmptySlot()) Inventory.Instance.AddItem(gear.Clone());
		// The bag is already full, so the 40000 added here should come back untouched: 40100 at
		// 254.
		DataManager.Instance.IncreaseAsset(AssetType.Jewel, 40000, AssetGainReason.Purchase);
		string screen = h.Do("tap RandomBoxItem.OnPurchase");
		Assert.Contains("label /UI Root/GameTooltip/content: \"Inventory is full.", screen);
		Assert.Equal(40100, Jewels);
		h.Do("tap RandomBoxItem#1.OnPurchase");
		// Only the declined and the paid purchase are logged, so the tap on a paid box with a full
		// bag never reached the store.
		Assert.Equal(2, Logged(h, "PurchaseLog", "PurchaseState").Length);
	}

	[Fact]
	public void CampProductionGivesItsItemThenWaitsForItsTime()
	{
		var h = Play();
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Camp");
		// The first collection gives one Linen1 at once.
		string screen = h.Do("tap ProductItem#1.OnClickGet");
		Assert.Contains("label /UI Root/GameTooltip/content: \"You got the item.\"", screen);
		Assert.Equal(1, Inventory.Instance.GetItemCount(ItemID.Linen1));
		h.Do("wait 6");
		// After collecting, the item shows a countdown starting at 29m, and a tap during it adds
		// nothing.
		Assert.StartsWith("29m", h.Show("ProductItem#1.get"));
		h.Do("tap ProductItem#1.OnClickGet");
		Assert.Equal(1, Inventory.Instance.GetItemCount(ItemID.Linen1));
		// Item #0 answers the same tap with a popup.
		Assert.Contains("shown /UI Root/Popup/PopupGetItem", h.Do("tap ProductItem#0.OnClickGet"));
	}

	[Fact]
	public void TheHonorStoreSellsForHonorPointsOnly()
	{
		var h = Play();
		Assert.Contains("shown /UI Root/Popup/PopupHonorStore", h.Do("tap UIManager.OnClickHonorStoreOpen"));
		h.Do("tap HonorPointItem.OnClickBuy");
		h.Do("tap ConfirmPopup.OnClickOK");
		// With no honor points, confirming grants no gems, and the buy button goes disabled.
		Assert.Equal(0, Inventory.Instance.GetItemCount(ItemID.Gem));
		Assert.Equal("disabled", h.Show("HonorPointItem.button"));
		DataManager.Instance.IncreaseAsset(AssetType.HonorPoint, 1000, AssetGainReason.Purchase);
		h.Do("tap HonorPointItem.OnClickBuy");
		Assert.Equal("disabled", h.Show("HonorPointItem.button"));   // stays off while the confirm is open
		string screen = h.Do("tap ConfirmPopup.OnClickOK");
		// The expected balance uses the item's own honor price, not a fixed cost.
		long left = 1000 - ItemData.Instance.GetItem(ItemID.Gem).GetNeedHonorPoint();
		Assert.Contains("label /UI Root/GameTooltip/content: \"You got the item.\"", screen);
		Assert.Equal(99, Inventory.Instance.GetItemCount(ItemID.Gem));
		Assert.Equal(left, DataManager.Instance.GetAsset(AssetType.HonorPoint));
		// The server account saved the same balance the client shows.
		Assert.Equal(left.ToString(), h.Account().Get("HonorPoint"));
		// Light Shoes bought and enchanted to level 2 leave the next pair bought at level 1.
		h = InventoryTests.Bag("1001,99,1003,99,1004,99,", "", "HonorPoint", "100");
		h.Do("tap UIManager.OnClickHonorStoreOpen");
		h.Do("tap HonorPointItem#1.OnClickBuy");
		h.Do("tap ConfirmPopup.OnClickOK");
		h.Do("tap PopupHonorPointStore.Close");
		h.Do("tap InventoryItemSlot#3.OnClickItem");
		h.Do("tap Inventory.OnclickUpgrade");
		h.Do("tap PopupSelectUpgrade.OnClickEnchant");
		h.Do("tap PopupUpgrade.OnClickMax");
		h.Do("tap PopupUpgrade.OnClickUpgrade");
		// The wait lets the enchant finish before its popup is closed.
		h.Do("wait 6");
		h.Do("tap PopupDoUpgrade.OnClickClose");
		h.Do("tap UIManager.OnClickHonorStoreOpen");
		h.Do("tap HonorPointItem#1.OnClickBuy");
		h.Do("tap ConfirmPopup.OnClickOK");
		Assert.EndsWith(",4,2,4,1,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void NotEnoughJewelsLeadsToTheStoreTab()
	{
		var h = Play();
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Stat");
		// The popup is opened directly rather than through a purchase that runs short of jewels.
		Assert.Contains("shown /UI Root/Popup/PopupPurchase3", h.Do("tap UIManager.ShowPopup Purchase3"));
		string screen = h.Do("tap PurchasePopup3.OnClickStore");
		Assert.Contains("hidden /UI Root/Popup/PopupPurchase3", screen);
		Assert.Contains("shown /UI Root/MainMenu/Store", screen);
	}

	[Fact]
	public void WatchAdButtonsCoolDownAndLogAndTheFreeBuildShowsABanner()
	{
		var h = new Harness();
		// Clearing the current banner makes the assertion after Connect prove that this start
		// created it.
		BannerView.current = null;
		h.Connect();
		Assert.Equal(AdPosition.Bottom, BannerView.current.position);
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Store");
		// The cooldown is counted on the wall clock: the tap starts at the beginning of a second.
		while (System.DateTime.Now.Millisecond > 100) System.Threading.Thread.Sleep(5);
		// The label reads 5m 0s only if the tap lands early in a second, which is why the loop
		// above waits for that.
		Assert.Contains("label /UI Root/MainMenu/Store/AD0/Button/Label: \"5m 0s\"", h.Do("tap UIManager.OnClickShowAD1"));
		Assert.False(Harness.Get<UIManager>().adButtons[0].isEnabled);
		h.Do("tap UIManager.OnClickShowAD2");
		// The log order follows the taps: the first ad pays jewels, the second pays gold.
		Assert.Equal(new[] { "Jewel", "Gold" }, Logged(h, "ADLog", "Type"));
	}

	[Fact]
	public void TheReviewOpensTheReviewPageAndPaysOnce()
	{
		var h = Play();
		Assert.Contains("shown /UI Root/Popup/PopupEvent", h.Do("tap UIManager.ShowEventPopup"));
		string screen = h.Do("tap UIManager.OnClickEvent");
		Assert.Contains(Global.REVIEW_URL, Player.OpenedUrls);
		// The review pays 500 onto the starting 100.
		Assert.Contains("label /UI Root/jewelText: \"600\"", screen);
		h.Do("tap MenuPopup.OnClickReview");
		h.Do("wait 6");
		// Reviewing again from the menu and waiting leaves 600, on the client and on the server.
		Assert.Equal(600, Jewels);
		Assert.Equal("600", h.Account().Get("Jewel"));
	}
}
