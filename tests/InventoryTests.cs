using System.Text.RegularExpressions;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	// A named account whose saved record holds the given strings (bag, rune bag, and any other field),
	// started again so the game decodes them; the Inventory tab is open (the hero panel opens with it).
	internal static Harness Bag(string bag, string runes = "", params string[] fields)
	{
		var h = new Harness().Named("Tester");
		lock (Harness.Server.State)
		{
			Account a = h.Account();
			a.Set("GameInventoryData", bag);
			a.Set("GameRuneInventoryData", runes);
			a.Set("Jewel", 100000);
			for (int i = 0; i + 1 < fields.Length; i += 2) a.Set(fields[i], fields[i + 1]);
		}
		h.Start();
		h.Connect();
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Inventory");
		return h;
	}

	static ItemInfo Slot(int n) { return Harness.Get<InventoryItemSlot>(n).GetItem(); }
	static int Count(ItemID id) { return Inventory.Instance.GetItemCount(id); }

	[Fact]
	public void GearIsWornAndTakenOffRunesMountedAndUnmountedAndHeroesSwitched()
	{
		var h = Bag("1,1,59,1,2000,1,27,5,", "2001,1,");
		string stats = h.Show("InventoryCharacter.infoValue");
		// The tooltip frame is 7 a text unit wide: the last line "Vitility: +12.0%" (21) is the longest.
		h.Do("tap InventoryItemSlot#3.OnClickItem");
		Assert.Equal(147, ItemTooltip.Instance.frame.width);
		string screen = h.Do("tap InventoryItemSlot#0.OnClickItem");
		Assert.Contains("label /UI Root/ItemTooltip/title: \"Light Shoes(1 lv)\"", screen);
		Assert.Contains("(inactive)", h.Show("CharInventoryItem#0.suitable"));
		Assert.Contains("(active)", h.Show("CharInventoryItem#9.suitable"));
		Assert.Equal("Mount", h.Show("Inventory.equipTitle"));
		h.Do("tap Inventory.OnclickEquip");
		Assert.Null(Slot(0));
		Assert.Equal(ItemID.LightShoes1, Harness.Get<CharInventoryItem>(0).GetItem().itemID);
		Assert.NotEqual(stats, h.Show("InventoryCharacter.infoValue"));
		h.Do("tap CharInventoryItem#0.OnClickItem");
		Assert.Equal("Unmount", h.Show("Inventory.equipTitle"));
		h.Do("tap Inventory.OnclickEquip");
		Assert.Equal(ItemID.LightShoes1, Slot(0).itemID);
		Assert.Equal(ItemID.None, Harness.Get<CharInventoryItem>(0).GetItem().itemID);
		Assert.Equal(stats, h.Show("InventoryCharacter.infoValue"));

		h.Do("tap InventoryItemSlot#2.OnClickItem");
		h.Do("tap Inventory.OnclickEquip");
		Assert.Null(Slot(2));
		Assert.Equal((ItemID)2000, Harness.Get<RuneItemSlot>(1).GetItem().itemID);
		h.Do("tap RuneItemSlot#0.OnClickItem");
		Assert.Equal("Unmount", h.Show("Inventory.equipTitle"));
		h.Do("tap Inventory.OnclickEquip");
		Assert.True(Harness.Get<RuneItemSlot>(0).IsEmpty());
		Assert.Equal((ItemID)2001, Slot(2).itemID);

		// Two heroes: the second is a mage, whose weapon slot takes no sword.
		h.Start();
		lock (Harness.Server.State) { Account a = h.Account(); a.Set("CharData", a.Get("CharData").Replace("6,0,0", "6,1,0")); }
		h.Connect();
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/Inventory");
		Assert.Contains("shown /UI Root/Popup/PopupCharacter", h.Do("tap Inventory.OnClickOpenCharacter"));
		h.Do("tap PopupCharacter.OnClickNextCharacter");
		Assert.Equal(UnitID.Whitemage, PopupCharacter.Instance.GetCurrentCharacterData().unitID);
		Assert.Contains("(active)", h.Show("PopupCharacter.btnPrev.gameObject"));
		h.Do("tap InventoryItemSlot#1.OnClickItem");
		Assert.Equal(ItemID.Sword1, Inventory.Instance.selectedItemInfo.itemID);
		Assert.Equal("disabled", h.Show("Inventory.equipButton"));
		h.Do("tap PopupCharacter.OnClickPrevCharacter");
		Assert.Equal(UnitID.Champion, PopupCharacter.Instance.GetCurrentCharacterData().unitID);
	}

	[Fact]
	public void SortMovesItemsIntoTheEmptySlotsInFront()
	{
		var h = Bag("1,1,59,1,1003,5,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnclickEquip");
		h.Do("tap Inventory.OnClickSort");
		Assert.Equal(ItemID.Sword1, Slot(0).itemID);
		Assert.Equal(ItemID.Essence1, Slot(1).itemID);
		Assert.StartsWith("59,1,1003,5,", Inventory.Instance.GetEncodeData());
	}

	[Fact]
	public void ExpandAddsARowAndARuneSlotForJewelsUpToTheMaximum()
	{
		var h = Bag("", "", "ExpandInventoryRow", "6", "ExpandRuneInventoryCol", "5");
		Assert.Equal("30000", h.Show("Inventory.expandAmount"));
		string screen = h.Do("tap Inventory.OnClickExpand");
		Assert.Contains("label /UI Root/Popup/PopupPurchase2/amount: \"30000\"", screen);
		h.Do("tap PurchasePopup2.OnClickPurchase");
		Assert.Equal(70000, DataManager.Instance.GetAsset(AssetType.Jewel));
		Assert.Equal(10, Inventory.Instance.inventoryGrid.transform.childCount);
		Assert.True(Inventory.Instance.expandButton == null);
		h.Do("tap RuneInventory.OnClickExpand");
		Assert.Equal("40000", h.Show("PurchasePopup2.amount"));
		h.Do("tap PurchasePopup2.OnClickPurchase");
		Assert.Equal(30000, DataManager.Instance.GetAsset(AssetType.Jewel));
		Assert.Equal(10, RuneInventory.Instance.inventoryGrid.transform.childCount);
		Assert.True(RuneInventory.Instance.expandButton == null);
		Assert.Equal(7, DataManager.Instance.userData.expandInventoryRow);
		Assert.Equal(6, DataManager.Instance.userData.expandRuneInventoryCol);
	}

	[Fact]
	public void OpeningAChestGrantsItsGoldOrJewelsAndRemovesIt()
	{
		var h = Bag("1007,1,");
		long gold = DataManager.Instance.GetAsset(AssetType.Gold), jewel = DataManager.Instance.GetAsset(AssetType.Jewel);
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		Assert.Equal("enabled", h.Show("Inventory.openButton"));
		h.Do("tap Inventory.OnClickOpen");
		Match m = Regex.Match(h.Show("GameTooltip.content"), @"^You got the ([\d,]+) (Gold|Jewel)\.$");
		Assert.True(m.Success);
		long got = long.Parse(m.Groups[1].Value.Replace(",", ""));
		Assert.True(m.Groups[2].Value == "Gold" ? DataManager.Instance.GetAsset(AssetType.Gold) - gold >= got : DataManager.Instance.GetAsset(AssetType.Jewel) - jewel == got);
		Assert.Null(Slot(0));
	}

	[Fact]
	public void DeleteAsksAndEmptiesTheSlotAndAnEmptiedBagStaysEmpty()
	{
		var h = Bag("1,1,59,1,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		Assert.Equal("Delete", h.Show("Inventory.deleteTitle"));
		Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"Do you want to delete the item?\"", h.Do("tap Inventory.OnClickDelete"));
		h.Do("tap ConfirmPopup.OnClickOK");
		Assert.Null(Slot(0));
		Assert.StartsWith("59,1,", Inventory.Instance.GetEncodeData());
		// The bag's last item: the emptied bag is saved on quitting, and the next start finds it empty.
		h.Do("tap InventoryItemSlot#1.OnClickItem");
		h.Do("tap Inventory.OnClickDelete");
		h.Do("tap ConfirmPopup.OnClickOK");
		h.Do("key Escape");
		h.Do("tap ConfirmPopup.OnClickOK");
		h.Do("wait 2");
		h.Start();
		h.Connect();
		Assert.Equal("", Inventory.Instance.GetEncodeData());
	}

	[Fact]
	public void ExchangeTakesTheNamedCountForAGemAndTooFewChangesNothing()
	{
		var h = Bag("1003,45,1001,19,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		Assert.Equal("Exchange", h.Show("Inventory.deleteTitle"));
		h.Do("tap Inventory.OnClickDelete");
		Assert.Equal("X 40", h.Show("PopupExchange.needCountLabel"));
		h.Do("tap PopupExchange.OnClickExchange");
		Assert.Equal(5, Count(ItemID.Essence1));
		Assert.Equal(1, Count(ItemID.Gem));
		Assert.Contains("hidden /UI Root/Popup/PopupExchange", h.Do("tap PopupExchange.Close"));
		h.Do("tap InventoryItemSlot#1.OnClickItem");
		h.Do("tap Inventory.OnClickDelete");
		Assert.Equal("X 20", h.Show("PopupExchange.needCountLabel"));
		h.Do("tap PopupExchange.OnClickExchange");
		Assert.Equal("You have not enough the source.", h.Show("GameTooltip.content"));
		Assert.Equal(19, Count(ItemID.Linen1));
		Assert.Equal(1, Count(ItemID.Gem));
		h.Do("tap PopupExchange.Close");
		Assert.Contains("1004,1,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void MagicExtractGivesHonorForLegendAndEssenceForTheFilteredRest()
	{
		var h = Bag("1,1,59,1,2000,1,4,3,");
		h.Do("tap InventoryItemSlot#3.OnClickItem");
		h.Do("tap Inventory.OnClickMagicExtract");
		h.Do("tap PopupConfirmMagicExtract.OnClickMagicExtract");
		Assert.Equal("You got the 5 honor points.", h.Show("GameTooltip.content"));
		Assert.Equal(5, DataManager.Instance.GetAsset(AssetType.HonorPoint));
		Assert.Null(Slot(3));

		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnClickMagicExtract");
		Assert.True(Harness.Get<PopupConfirmMagicExtract>().toggleGear.value);
		h.Do("set PopupConfirmMagicExtract.toggle true");
		h.Do("set PopupConfirmMagicExtract.toggleRune true");
		h.Do("tap PopupConfirmMagicExtract.OnClickMagicExtract");
		Assert.Equal("You got the 2 essences.", h.Show("GameTooltip.content"));
		Assert.Equal(ItemID.Essence1, Slot(0).itemID);
		Assert.Null(Slot(1));
		Assert.Equal((ItemID)2000, Slot(2).itemID);   // a Rare rune: Rare is not ticked
		Assert.Equal(2, Count(ItemID.Essence1));
		Assert.Equal(1, PlayerPrefs.GetInt("CheckBoxRune1"));
		Account a = h.Account();
		Assert.Equal("5", a.Get("HonorPoint"));
		Assert.Equal(Inventory.Instance.GetEncodeData(), a.Get("GameInventoryData"));
	}

	[Fact]
	public void EnchantWithStonesConsumesTheMaterialsAndRaisesTheLevel()
	{
		var h = Bag("59,1,1003,5,1002,5,1004,12,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnclickUpgrade");
		h.Do("tap PopupSelectUpgrade.OnClickEnchant");
		Assert.Equal("80%", h.Show("PopupUpgrade.changePercentage"));
		h.Do("tap PopupUpgrade.OnClickAdd");
		Assert.Equal("82%", h.Show("PopupUpgrade.changePercentage"));
		h.Do("tap PopupUpgrade.OnClickSub");
		h.Do("tap PopupUpgrade.OnClickMax");
		Assert.Equal("100%", h.Show("PopupUpgrade.changePercentage"));
		Assert.Equal("10 ea", h.Show("PopupUpgrade.stoneAmountContent"));
		Assert.Contains("shown /UI Root/Popup/PopupDoUpgrade", h.Do("tap PopupUpgrade.OnClickUpgrade"));
		Assert.Equal(2, Count(ItemID.Gem));
		Assert.Contains("label /UI Root/Popup/PopupDoUpgrade/content: \"The item upgrade was successful.\"", h.Do("wait 6"));
		Assert.Equal(2, Slot(0).level);
		Assert.Equal(4, Count(ItemID.Essence1));
		Assert.Equal(4, Count(ItemID.Ore1));
		Assert.StartsWith("59,2,", h.Account().Get("GameInventoryData"));
		Assert.Contains("label /UI Root/ItemTooltip/title: \"Long Sword(2 lv)\"", h.Do("tap PopupDoUpgrade.OnClickClose"));
	}

	[Fact]
	public void SynthesisAfterConfirmGivesTheNextQuality()
	{
		var h = Bag("59,1,1005,4,1006,8,1004,35,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnclickUpgrade");
		h.Do("tap PopupSelectUpgrade.OnClickSynthesis");
		Assert.Equal("30%", h.Show("PopupSynthesis.chancePercentage"));
		for (int i = 0; i < 35; i++) h.Do("tap PopupSynthesis.OnClickAdd");
		Assert.Equal("100%", h.Show("PopupSynthesis.chancePercentage"));
		Assert.Contains("shown /UI Root/Popup/PopupConfirm", h.Do("tap PopupSynthesis.OnClickSynthesis"));
		Assert.Contains("shown /UI Root/Popup/PopupDoSynthesis", h.Do("tap ConfirmPopup.OnClickOK"));
		Assert.Contains("label /UI Root/Popup/PopupDoSynthesis/content: \"The synthesis item was successful.\"", h.Do("wait 6"));
		Assert.Equal(ItemID.Sword2, Slot(0).itemID);
		Assert.Equal(ItemQuality.Rare, Slot(0).itemQuality);
		Assert.Equal(0, Count(ItemID.Gem) + Count(ItemID.Reagent1) + Count(ItemID.Substance1));
		Assert.StartsWith("60,1,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void SynthesisOfWornGearKeepsTheGearSwappedIntoTheBag()
	{
		// Level 2 shoes are worn in place of level 1 ones, which go into the level 2 shoes' slot.
		var h = Bag("1,1,1,2,1005,4,1006,8,1004,35,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnclickEquip");
		h.Do("tap InventoryItemSlot#1.OnClickItem");
		h.Do("tap Inventory.OnclickEquip");
		h.Do("tap CharInventoryItem#0.OnClickItem");
		h.Do("tap Inventory.OnclickUpgrade");
		h.Do("tap PopupSelectUpgrade.OnClickSynthesis");
		for (int i = 0; i < 35; i++) h.Do("tap PopupSynthesis.OnClickAdd");
		h.Do("tap PopupSynthesis.OnClickSynthesis");
		h.Do("tap ConfirmPopup.OnClickOK");
		Assert.Contains("\"The synthesis item was successful.\"", h.Do("wait 6"));
		Assert.Equal(ItemID.LightShoes2, Harness.Get<CharInventoryItem>(0).GetItem().itemID);
		Assert.False(Harness.Get<InventoryItemSlot>(1).IsEmpty());
		Assert.StartsWith("1,1,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void RuneBonusInfoListsTheAccountWideBonuses()
	{
		var h = Bag("", "2000,1,2001,1,");
		string screen = h.Do("tap RuneInventory.OnClickRuneBonusInfo");
		Assert.Contains("shown /UI Root/Popup/PopupRuneBonusInfo", screen);
		Assert.Contains("label /UI Root/Popup/PopupRuneBonusInfo/value: \"+3.00%\\n+3.00%\\n+0.00%", screen);
		Assert.Contains("hidden /UI Root/Popup/PopupRuneBonusInfo", h.Do("tap PopupRuneBonusInfo.Close"));
	}
}

public class InventoryRuleTests
{
	[Fact]
	public void TheBagAndRuneStringsDecodeAndEncodeAsSaved()
	{
		var h = InventoryBag("59,7,1003,150,2000,2,", "2001,3,59,1,", "CharInventoryData", "1,4,|");
		Assert.Equal(7, Harness.Get<InventoryItemSlot>(0).GetItem().level);
		Assert.Equal(99, Harness.Get<InventoryItemSlot>(1).GetItem().count);
		Assert.Equal(51, Harness.Get<InventoryItemSlot>(2).GetItem().count);
		Assert.Equal(2, Harness.Get<InventoryItemSlot>(3).GetItem().level);
		Assert.Equal(3, Harness.Get<RuneItemSlot>(0).GetItem().level);
		Assert.True(Harness.Get<RuneItemSlot>(1).IsEmpty());   // no gear in the rune bag
		Assert.Equal("4", h.Show("CharInventoryItem#0.level"));
		DataManager.Instance.userData.ForceSaveToServer();
		h.Do("wait 1");
		Account a = h.Account();
		Assert.StartsWith("59,7,1003,99,1003,51,2000,2,", a.Get("GameInventoryData"));
		Assert.Equal("2001,3,", a.Get("GameRuneInventoryData"));
		Assert.StartsWith("1,4,0,1,", a.Get("CharInventoryData"));
	}

	[Fact]
	public void AFullBagKeepsWornGearAndRefusesTheGem()
	{
		var h = InventoryBag(string.Concat(System.Linq.Enumerable.Repeat("59,1,", 23)) + "1003,40,", "", "CharInventoryData", "1,1,|");
		h.Do("tap CharInventoryItem#0.OnClickItem");
		h.Do("tap Inventory.OnclickEquip");
		Assert.StartsWith("Inventory is full.", h.Show("GameTooltip.content"));
		Assert.Equal(ItemID.LightShoes1, Harness.Get<CharInventoryItem>(0).GetItem().itemID);
		h.Do("tap InventoryItemSlot#23.OnClickItem");
		h.Do("tap Inventory.OnClickDelete");
		h.Do("tap PopupExchange.OnClickExchange");
		Assert.StartsWith("Inventory is full.", h.Show("GameTooltip.content"));
		Assert.Equal(40, Inventory.Instance.GetItemCount(ItemID.Essence1));
	}

	[Fact]
	public void EnchantAndSynthesisChancesStopAtTheirCaps()
	{
		var h = InventoryBag("59,10,59,15,60,1,61,1,");
		string[] expect = { "80%", "70%" };
		for (int i = 0; i < 2; i++)
		{
			h.Do("tap InventoryItemSlot#" + i + ".OnClickItem");
			h.Do("tap Inventory.OnclickUpgrade");
			h.Do("tap PopupSelectUpgrade.OnClickEnchant");
			h.Do("tap PopupUpgrade.OnClickMax");
			Assert.Equal(expect[i], h.Show("PopupUpgrade.changePercentage"));
			h.Do("tap PopupUpgrade.OnClickAdd");
			Assert.Equal(expect[i], h.Show("PopupUpgrade.changePercentage"));
			Assert.Equal("disabled", h.Show("PopupUpgrade.addButton"));
			h.Do("tap PopupUpgrade.Close");
		}
		expect = new[] { "95%", "90%" };
		for (int i = 0; i < 2; i++)
		{
			h.Do("tap InventoryItemSlot#" + (i + 2) + ".OnClickItem");
			h.Do("tap Inventory.OnclickUpgrade");
			h.Do("tap PopupSelectUpgrade.OnClickSynthesis");
			for (int k = 0; k < 60; k++) h.Do("tap PopupSynthesis.OnClickAdd");
			Assert.Equal(expect[i], h.Show("PopupSynthesis.chancePercentage"));
			h.Do("tap PopupSynthesis.Close");
		}
	}

	[Fact]
	public void AFailedEnchantKeepsTheLevelButSpendsTheMaterials()
	{
		var h = InventoryBag("59,1,1003,1,1002,1,");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnclickUpgrade");
		h.Do("tap PopupSelectUpgrade.OnClickEnchant");
		h.Do("tap PopupUpgrade.OnClickUpgrade");
		h.Do("set PopupUpgrade.currentPercentage -1");
		Assert.Contains("\"The item upgrade was failed.\"", h.Do("wait 6"));
		Assert.Equal(1, Harness.Get<InventoryItemSlot>(0).GetItem().level);
		Assert.StartsWith("59,1,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void ACancelledExtractDoesNotPayTwiceOnTheNextOne()
	{
		var h = InventoryBag("1,1,59,1,", "", "CharInventoryData", "1,1,|");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnClickMagicExtract");
		h.Do("tap PopupConfirmMagicExtract.OnClose");
		h.Do("tap InventoryItemSlot#0.OnClickItem");
		h.Do("tap Inventory.OnClickMagicExtract");
		h.Do("tap PopupConfirmMagicExtract.OnClickMagicExtract");
		Assert.Equal(1, Inventory.Instance.GetItemCount(ItemID.Essence1));
		h.Do("tap CharInventoryItem#0.OnClickItem");
		h.Do("tap Inventory.OnClickMagicExtract");
		h.Do("tap ConfirmPopup.OnClickClose");
		h.Do("tap InventoryItemSlot#1.OnClickItem");
		h.Do("tap Inventory.OnClickDelete");
		h.Do("tap ConfirmPopup.OnClickOK");
		Assert.Null(Harness.Get<InventoryItemSlot>(1).GetItem());
		Assert.Equal(1, Inventory.Instance.GetItemCount(ItemID.Essence1));
		Assert.Equal(ItemID.LightShoes1, Harness.Get<CharInventoryItem>(0).GetItem().itemID);
	}

	static Harness InventoryBag(string bag, string runes = "", params string[] fields) { return InventoryTests.Bag(bag, runes, fields); }
}
