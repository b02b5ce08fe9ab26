/*
 * Builds an in-memory item catalog inside a singleton and rolls random drops from it. The
 * constructor fills one list in a fixed order, and every lookup is a linear scan over that list
 * that filters by type, quality, slot or ID. The drop methods read the current stage from
 * GameManager and rates from DataManager and the user's data, pick a pool through the filters,
 * then pick an index with UnityEngine.Random. GetItem and the random rolls hand out Clone results,
 * while GetItemLink, GetRandomRareItem and the list filters return the stored entries themselves.
 * Registration order matters because rune drops pick by position within a filtered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Instances come from Singleton&lt;ItemData&gt;, and the whole catalog is built in the
/// constructor, so every caller sharing the instance reads the same stored entries.
/// </summary>
public class ItemData : Singleton<ItemData> 
{
	/// <summary>
	/// The master list in registration order. Lookups by ID stop at the first hit, so a duplicated
	/// ID would hide every later entry with that ID from GetItem and GetItemLink.
	/// </summary>
	List<ItemInfo> itemList = new List<ItemInfo>();

	public ItemData() 
	{
		// Equipment goes first, then consumables, materials and runes, and every filter returns
		// entries in this order.
		AddEquipmentItem();
		AddConsumeableItem();
		AddMaterialItem();
		AddRuneItem();
	}

	/// <summary>
	/// Decides whether any drop happens at all. Below stage 15 the chance is fixed at .2; otherwise
	/// it is DataManager.itemDropChance. A stage bonus of .0055 per unit of log base 1.3 beyond 15
	/// is then added, capped at .55.
	/// </summary>
	public static bool CanDropItem()
	{
		float rate = DataManager.itemDropChance;
		if(GameManager.Instance.GetCurrentStage() < 15)
			rate = .2f;
		// The log with base 1.3 reaches 15 only near stage 51, since 1.3^15 is about 51.2, so
		// below that the bonus is zero. At stage 0 the log is negative infinity, which the clamp
		// turns into 0.
		float add = Mathf.Log(GameManager.Instance.GetCurrentStage(), 1.3f);
		// Stage 100 gives a log of about 17.55; minus 15 that is 2.55, and times .0055 it is about
		// .014. Stage 1000 gives about 26.33, so the bonus is about .062. The clamp at 100 makes
		// .55 the largest bonus.
		add = Mathf.Clamp(add - 15, 0, 100) * .01f * .55f;
		rate += add;

		// The float overload of Random.Range includes both ends, so a rate of 1 or more always
		// drops.
		float r1 = UnityEngine.Random.Range(0f, 1f);
		if(r1 <= rate) 
			return true;			
		return false;
	}

	/// <summary>
	/// Picks uniformly among the 15 Rare equipment entries, one per line. It indexes the filtered
	/// list directly, so the caller gets the stored entry, not a Clone, and writes to it reach
	/// later lookups.
	/// </summary>
	public ItemInfo GetRandomRareItem()
	{
		List<ItemInfo> itemList = GetItemList(ItemType.Equipment, ItemQuality.Rare);
		return itemList[UnityEngine.Random.Range(0, itemList.Count)];
	}

	/// <summary>
	/// Uses a two-step roll. First it picks the item type from a stage-scaled material share, then
	/// it picks a quality tier for equipment and runes, or a direct pick for materials. plusChance
	/// raises the Legend and Epic thresholds by 5 percent of itself and the Rare threshold by all
	/// of it. Every branch reached returns a GetItem or Clone result.
	/// </summary>
	public ItemInfo GetRandomItem(float plusChance = 0.0f) 
	{
		float r1 = UnityEngine.Random.Range(0f, 1f);
		// The material share grows by .1 per 1000 stages and is capped at .4. Stage 500 adds .05
		// to DataManager.materialItemChance; stage 4000 and beyond add the full .4.
		float matChance = DataManager.materialItemChance + Mathf.Clamp(GameManager.Instance.GetCurrentStage() / 1000f * .1f, 0f, .4f);
		ItemType itemType = ItemType.Equipment;
		// Inside the material share, a second roll splits off runes at DataManager.runeItemChance,
		// and the rest become materials. The overall rune chance is therefore matChance times
		// runeItemChance.
		if(r1 <= matChance) {
			r1 = UnityEngine.Random.Range(0f, 1f);
			if(r1 <= DataManager.runeItemChance)
				itemType = ItemType.Rune;
			else
				itemType = ItemType.Material;
		}
				
		if(itemType == ItemType.Equipment || itemType == ItemType.Rune) {
			// Drop rates from the user's data are scaled by .01. For example, rates of 1 for
			// Legend, 5 for Epic and 30 for Rare, with plusChance .2, give thresholds of .02, .06
			// and .5.
			float chance1 = Singleton<DataManager>.Instance.userData.GetDropRate(ItemQuality.Legend) * .01f + plusChance * .05f;
			float chance2 = Singleton<DataManager>.Instance.userData.GetDropRate(ItemQuality.Epic) * .01f + plusChance * .05f;
			// The Rare threshold takes the whole plusChance, not 5 percent of it.
			float chance3 = Mathf.Clamp(Singleton<DataManager>.Instance.userData.GetDropRate(ItemQuality.Rare) * .01f + plusChance, 0f, 100f);
			// A single roll is compared against the thresholds in order, so they are cumulative.
			// With the numbers above, a roll of .04 lands on Epic and a roll of .7 falls through
			// to the default quality.
			r1 = UnityEngine.Random.Range(0f, 1f);
			ItemQuality itemQuality = ItemQuality.Normal;
			// Runes exist only at Rare, Epic and Legend, so for runes the fallback is Rare instead
			// of Normal. A Normal rune pool would be empty, and indexing it below would throw.
			if(itemType == ItemType.Rune) 
				itemQuality = ItemQuality.Rare;
			if(r1 <= chance1) {
				itemQuality = ItemQuality.Legend;
				// Below stage 300 a Legend hit is downgraded to Epic, so Legend items start
				// dropping at stage 300. Artifact quality is never picked by this roll.
				if(GameManager.Instance.GetCurrentStage() < 300)
					itemQuality = ItemQuality.Epic;
			}
			else if(r1 <= chance2) {
				itemQuality = ItemQuality.Epic;
			}
			else if(r1 <= chance3) {
				itemQuality = ItemQuality.Rare;
			}
			// Every quality picked here has equipment entries: 13 at Normal, because trinkets and
			// rings have no Normal tier, and 15 each at Rare, Epic and Legend. Each rune pool
			// holds 10.
			List<ItemInfo> itemList = GetItemList(itemType, itemQuality);
			if(itemType == ItemType.Rune) {
				int idx = 0;

				// Rune position is weighted, not uniform. Positions 1 to 6 share 90 percent, about
				// 15 percent each.
				float chance = UnityEngine.Random.Range(0f, 1f);
				if(chance < .1f) {
					// The int overload of Random.Range excludes its upper bound, so n is 0, 1 or
					// 2. When n is 1 (a third of the 10 percent, about 3.3 percent), position 0 is
					// chosen. Otherwise positions 7 to 9 share about 6.7 percent, about 2.2
					// percent each.
					int n = UnityEngine.Random.Range(0, 3);
					if(n == 1)
						idx = 0;
					else
						idx = UnityEngine.Random.Range(7, 10);
				}
				else
					idx = UnityEngine.Random.Range(1, 7);
				// A position matches the loop index i in AddRuneItem because filtered lists keep
				// registration order. At Rare, position 3 is ItemID 2003.
				return itemList[idx].Clone();
			}
			else
				return itemList[UnityEngine.Random.Range(0, itemList.Count)].Clone();
		}
		else if(itemType == ItemType.Consumeable) {
			float chance = .1f;
			r1 = UnityEngine.Random.Range(0f, 1f);
			if(r1 <= chance) {
				return GetItem(ItemID.MetalCrate1);
			}
			return GetItem(ItemID.Crate1);
		}
		else {
			// In the material branch, a 5 percent roll returns a Gem directly.
			r1 = UnityEngine.Random.Range(0f, 1f);
			if(r1 <= .05f)
				return GetItem(ItemID.Gem);
			// Otherwise one of the six non-Gem materials is picked uniformly. Each gets 95/6,
			// about 15.8 percent of material drops, and Gem gets 5 percent.
			List<ItemInfo> itemList = GetItemList(ItemType.Material, ItemID.Gem);
			return itemList[UnityEngine.Random.Range(0, itemList.Count)].Clone();
		}
	}

	/// <summary>
	/// Filters by type alone and returns a new list of the stored entries in registration order. A
	/// type with no entries gives an empty list.
	/// </summary>
	List<ItemInfo> GetItemList(ItemType itemType)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemType == itemType)
				itemList1.Add(this.itemList[i]);
		}
		return itemList1;
	}

	/// <summary>
	/// Works like the type filter but skips any entry whose ID equals excludeItem. GetRandomItem
	/// uses it to keep Gem out of the uniform material pick.
	/// </summary>
	List<ItemInfo> GetItemList(ItemType itemType, ItemID excludeItem)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemID == excludeItem)
				continue;
			if(this.itemList[i].itemType == itemType)
				itemList1.Add(this.itemList[i]);
		}
		return itemList1;
	}

	/// <summary>
	/// The public type-and-quality filter used by the drop rolls. The returned list is new, so
	/// adding to or removing from it leaves the catalog alone, but the entries in it are the stored
	/// objects, not clones.
	/// </summary>
	public List<ItemInfo> GetItemList(ItemType itemType, ItemQuality itemQuality)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemType == itemType && this.itemList[i].itemQuality == itemQuality) {
				itemList1.Add(this.itemList[i]);
			}
		}
		return itemList1;
	}

	/// <summary>
	/// Requires an exact match on type, quality and slot. For example, Equipment, Epic and Helmet
	/// return the Epic hat and then the Epic helmet, since both lines share the Helmet slot.
	/// </summary>
	public List<ItemInfo> GetItemListEx(ItemType itemType, ItemQuality itemQuality, EquipmentType equipmentType)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemType == itemType && this.itemList[i].itemQuality == itemQuality && this.itemList[i].equipmentType == equipmentType) {
				itemList1.Add(this.itemList[i]);
			}
		}
		return itemList1;
	}

	/// <summary>
	/// Keeps type-and-quality matches whose slot differs from equipmentType. For example,
	/// Equipment, Rare and Ring return 14 entries: every Rare equipment entry except the Rare ring.
	/// </summary>
	public List<ItemInfo> GetItemListExExclude(ItemType itemType, ItemQuality itemQuality, EquipmentType equipmentType)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].equipmentType == equipmentType)
				continue;
			if(this.itemList[i].itemType == itemType && this.itemList[i].itemQuality == itemQuality) {
				itemList1.Add(this.itemList[i]);
			}
		}
		return itemList1;
	}

	/// <summary>
	/// A slot filter with a wider Weapon case. Asking for Weapon keeps every type-and-quality match
	/// except rings and trinkets, so Equipment, Rare and Weapon yield 13 entries, armor pieces and
	/// the shield as well as the three weapons. Any other slot is matched exactly.
	/// </summary>
	List<ItemInfo> GetItemList(ItemType itemType, ItemQuality itemQuality, EquipmentType equipmentType)
	{
		List<ItemInfo> itemList1 = new List<ItemInfo>();
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemType == itemType && this.itemList[i].itemQuality == itemQuality) {
				if(equipmentType == EquipmentType.Weapon) {
					if(this.itemList[i].equipmentType == EquipmentType.Ring)
						continue;
					if(this.itemList[i].equipmentType == EquipmentType.Trinket)
						continue;
					itemList1.Add(this.itemList[i]);
				}
				else if(this.itemList[i].equipmentType == equipmentType) {
					itemList1.Add(this.itemList[i]);
				}
			}
		}
		return itemList1;
	}

	/// <summary>
	/// A linear search that returns Clone of the first entry with the ID, rather than the stored
	/// entry, or null when no entry matches.
	/// </summary>
	public ItemInfo GetItem(ItemID itemID) 
	{
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemID == itemID)
				return this.itemList[i].Clone();
		}
		return null;
	}

	/// <summary>
	/// The same search, but it returns the stored entry itself, so anything written to it is seen
	/// by every later GetItem or filter call. Returns null when the ID is absent.
	/// </summary>
	public ItemInfo GetItemLink(ItemID itemID) 
	{
		for(int i = 0; i < this.itemList.Count; i ++) {
			if(this.itemList[i].itemID == itemID)
				return this.itemList[i];
		}
		return null;
	}

	/// <summary>
	/// Returns extractedCount separate GetItem results for Essence1, one list element each rather
	/// than one stacked entry. A count of zero or less gives an empty list.
	/// </summary>
	public List<ItemInfo> GetMagicExtractedItem(int extractedCount)
	{
		List<ItemInfo> itemList = new List<ItemInfo>();
		for(int i = 0; i < extractedCount; i ++) {
			itemList.Add(GetItem(ItemID.Essence1));
		}
		return itemList;
	}

	/// <summary>
	/// Registers every equipment line. Each line has five entries in the order Normal, Rare, Epic,
	/// Legend, Artifact, except trinkets and rings, which run from Rare to Artifact. Each tier
	/// below Legend names the next tier in upperItemID, while the Legend and Artifact tiers leave
	/// it unset.
	/// </summary>
	public void AddEquipmentItem()
	{		
		// Every equipment entry is created at level 1 and count 1 and is not stackable. Only
		// identity, slot, class, quality, upgrade links and stats differ between entries.
		ItemInfo itemInfo;

		//===================================================================== shoes
		itemInfo = new ItemInfo();
		// The first foot line, class Light. Each higher tier repeats the stats of the tier below
		// and adds one more. This Normal entry holds only an Evade factor of .05, with
		// increaseType left unset.
		itemInfo.itemID = ItemID.LightShoes1;
		itemInfo.upperItemID = ItemID.LightShoes2;
		itemInfo.name = "Light Shoes";
		itemInfo.sprite = "Warrior Shoes_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Rare shoes add a flat Vitility of 10 through IncreaseType.Add, on top of the Evade
		// factor.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightShoes2;
		itemInfo.upperItemID = ItemID.LightShoes3;
		itemInfo.name = "Light Shoes";
		itemInfo.sprite = "Warrior Shoes_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 10});
		itemList.Add(itemInfo);

		// The Epic shoes add a flat Defence of 20, making three stats.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightShoes3;
		itemInfo.upperItemID = ItemID.LightShoes4;
		itemInfo.name = "Light Shoes";
		itemInfo.sprite = "Warrior Shoes_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 10});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemList.Add(itemInfo);

		// The Legend shoes end the chain: upperItemID is not assigned, so it keeps the ItemInfo
		// default. A flat Regen of 15 is the fourth stat.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightShoes4;
		itemInfo.name = "Light Shoes";
		itemInfo.sprite = "boot4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 10});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemList.Add(itemInfo);

		// Nothing links up to the Artifact shoes, and GetRandomItem never rolls Artifact, so they
		// come only from GetItem, GetItemLink or a filter that asks for Artifact quality. They
		// copy the Legend stats and add a Tough factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightShoes5;
		itemInfo.name = "Slippers of Martyrdom";
		itemInfo.sprite = "Mage Shoe_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 10});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== heavy shoes
		itemInfo = new ItemInfo();
		// The second foot line is registered with ItemClass.Heavy despite its display name. It
		// shares the Foot slot with the shoes, so a Foot filter returns both lines.
		itemInfo.itemID = ItemID.LightBoot1;
		itemInfo.upperItemID = ItemID.LightBoot2;
		itemInfo.name = "Light Boot";
		itemInfo.sprite = "Light Boot_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Rare boots add a Defence factor of 1.5, where the Rare shoes add a flat Vitility.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBoot2;
		itemInfo.upperItemID = ItemID.LightBoot3;
		itemInfo.name = "Light Boot";
		itemInfo.sprite = "Light Boot_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1.5f});
		itemList.Add(itemInfo);

		// The Epic boots carry Defence twice: the 1.5 factor and a separate flat Add of 20, as two
		// entries in the stat list.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBoot3;
		itemInfo.upperItemID = ItemID.LightBoot4;
		itemInfo.name = "Light Boot";
		itemInfo.sprite = "Light Boot_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemList.Add(itemInfo);

		// The Legend boots add a flat Regen of 15 and end the chain with no upperItemID.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBoot4;
		itemInfo.name = "Light Boot";
		itemInfo.sprite = "hboot4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemList.Add(itemInfo);

		// The Artifact boots raise the Legend numbers rather than only appending: Evade goes from
		// .05 to .07 and the Defence factor from 1.5 to 2, plus a Tough factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBoot5;
		itemInfo.name = "Dreadplate Sabatons";
		itemInfo.sprite = "metal boots";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Foot;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .07f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== light robe
		itemInfo = new ItemInfo();
		// The light chest line. Its first stat sets IncreaseType.Mul explicitly and scales
		// Vitility by a factor of 1.5.
		itemInfo.itemID = ItemID.LightRobe1;
		itemInfo.upperItemID = ItemID.LightRobe2;
		itemInfo.name = "Light Robe";
		itemInfo.sprite = "Warrior Robe_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Vitility, statFactor = 1.5f});
		itemList.Add(itemInfo);

		// The Rare robe adds Defence with both statFactor 1 and statValue 20 under
		// IncreaseType.Add, stored together in one StatAddInfo.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightRobe2;
		itemInfo.upperItemID = ItemID.LightRobe3;
		itemInfo.name = "Light Robe";
		itemInfo.sprite = "Warrior Robe_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Vitility, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1f, statValue = 20});
		itemList.Add(itemInfo);

		// The Epic robe adds an Evade factor of .05 marked IncreaseType.Mul.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightRobe3;
		itemInfo.upperItemID = ItemID.LightRobe4;
		itemInfo.name = "Light Robe";
		itemInfo.sprite = "Warrior Robe_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Vitility, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1f, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, increaseType = IncreaseType.Mul, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend robe appends a flat Regen of 15 and has no upperItemID, which ends the robe
		// chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightRobe4;
		itemInfo.name = "Light Robe";
		itemInfo.sprite = "Mage Robe_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Vitility, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1f, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, increaseType = IncreaseType.Mul, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, increaseType = IncreaseType.Add, statValue = 15});
		itemList.Add(itemInfo);

		// The Artifact robe keeps the Legend list but lifts the Defence entry to factor 2 and
		// value 30, then appends a Tough factor of .03 with increaseType unset.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightRobe5;
		itemInfo.name = "Robe of Hell";
		itemInfo.sprite = "Mage Robe_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Vitility, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 2f, statValue = 30});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, increaseType = IncreaseType.Mul, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, increaseType = IncreaseType.Add, statValue = 15});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== armor
		itemInfo = new ItemInfo();
		// The heavy chest line shares EquipmentType.Chest with the robes, so a Chest filter at a
		// given quality returns a robe and an armor. The Normal armor already carries a Defence
		// factor of 1.5 and a flat 40 in one entry.
		itemInfo.itemID = ItemID.LightArmor1;
		itemInfo.upperItemID = ItemID.LightArmor2;
		itemInfo.name = "Light Armor";
		itemInfo.sprite = "Light Armor_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1.5f, statValue = 40});
		itemList.Add(itemInfo);

		// The Rare armor adds a Vitility factor of 2.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightArmor2;
		itemInfo.upperItemID = ItemID.LightArmor3;
		itemInfo.name = "Light Armor";
		itemInfo.sprite = "Light Armor_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1.5f, statValue = 40});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemList.Add(itemInfo);

		// The Epic armor carries Vitility twice: the factor of 2 and a separate flat Add of 30.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightArmor3;
		itemInfo.upperItemID = ItemID.LightArmor4;
		itemInfo.name = "Light Armor";
		itemInfo.sprite = "Light Armor_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1.5f, statValue = 40});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 30});
		itemList.Add(itemInfo);

		// The Legend armor adds a flat Regen of 25 and ends the chain with no upperItemID.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightArmor4;
		itemInfo.name = "Light Armor";
		itemInfo.sprite = "Heavy Armor_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 1.5f, statValue = 40});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 30});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 25});
		itemList.Add(itemInfo);

		// The Artifact armor raises Defence to factor 2 and value 50 and Vitility to factor 3. Its
		// Tough entry is marked IncreaseType.Mul, as on the Artifact shield, while the other
		// Artifact Tough entries leave increaseType unset.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightArmor5;
		itemInfo.name = "Gold Skin";
		itemInfo.sprite = "metal chest plate";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Chest;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, increaseType = IncreaseType.Add, statFactor = 2f, statValue = 50});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 30});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 25});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== pants
		itemInfo = new ItemInfo();
		// The leg line, class Light. The Normal pants start from a Defence factor of 2.
		itemInfo.itemID = ItemID.LightPants1;
		itemInfo.upperItemID = ItemID.LightPants2;
		itemInfo.name = "Light Pants";
		itemInfo.sprite = "Warrior Pants_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Leg;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemList.Add(itemInfo);

		// The Rare pants add a Vitility factor of 1.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightPants2;
		itemInfo.upperItemID = ItemID.LightPants3;
		itemInfo.name = "Light Pants";
		itemInfo.sprite = "Warrior Pants_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Leg;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Epic pants add a Regen factor of 1.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightPants3;
		itemInfo.upperItemID = ItemID.LightPants4;
		itemInfo.name = "Light Pants";
		itemInfo.sprite = "Warrior Pants_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Leg;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Legend pants add a flat Regen of 15 beside the Regen factor and end the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightPants4;
		itemInfo.name = "Light Pants";
		itemInfo.sprite = "Mage Pants_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Leg;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemList.Add(itemInfo);

		// The Artifact pants lift Defence to factor 3 and Vitility to factor 2, keep both Regen
		// entries and append a Tough factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightPants5;
		itemInfo.name = "Deaths Bargain";
		itemInfo.sprite = "metal pants";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Leg;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 15});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== hat
		itemInfo = new ItemInfo();
		// The light line for the Helmet slot. The heavy helmet line below uses the same
		// EquipmentType.Helmet, so both lines appear in Helmet filters.
		itemInfo.itemID = ItemID.LightHat1;
		itemInfo.upperItemID = ItemID.LightHat2;
		itemInfo.name = "Light Hat";
		itemInfo.sprite = "Warrior Hat_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Rare hat adds a Vitility factor of .8.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHat2;
		itemInfo.upperItemID = ItemID.LightHat3;
		itemInfo.name = "Light Hat";
		itemInfo.sprite = "Warrior Hat_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = .8f});
		itemList.Add(itemInfo);

		// The Epic hat adds a Regen factor of .8.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHat3;
		itemInfo.upperItemID = ItemID.LightHat4;
		itemInfo.name = "Light Hat";
		itemInfo.sprite = "Warrior Hat_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemList.Add(itemInfo);

		// The Legend hat adds a flat Vitility of 20 and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHat4;
		itemInfo.name = "Light Hat";
		itemInfo.sprite = "Mage Hat_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 20});
		itemList.Add(itemInfo);

		// The Artifact hat repeats all four Legend stats unchanged and only appends a Tough factor
		// of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHat5;
		itemInfo.name = "Hood of Lord";
		itemInfo.sprite = "Mage Hat_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== helmet
		itemInfo = new ItemInfo();
		// The heavy Helmet-slot line. The Normal helmet starts from a Defence factor of 2, double
		// that of the Normal hat.
		itemInfo.itemID = ItemID.LightHelmet1;
		itemInfo.upperItemID = ItemID.LightHelmet2;
		itemInfo.name = "Light Helmet";
		itemInfo.sprite = "Light Helm_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemList.Add(itemInfo);

		// The Rare helmet adds a Vitility factor of 1.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHelmet2;
		itemInfo.upperItemID = ItemID.LightHelmet3;
		itemInfo.name = "Light Helmet";
		itemInfo.sprite = "Light Helm_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Epic helmet adds a Regen factor of .8.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHelmet3;
		itemInfo.upperItemID = ItemID.LightHelmet4;
		itemInfo.name = "Light Helmet";
		itemInfo.sprite = "Light Helm_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemList.Add(itemInfo);

		// The Legend helmet adds a flat Regen of 20 and has no upperItemID.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHelmet4;
		itemInfo.name = "Light Helmet";
		itemInfo.sprite = "0041_helmet_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 20});
		itemList.Add(itemInfo);

		// The Artifact helmet raises Defence to factor 3 and Vitility to factor 2 and appends a
		// Tough factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightHelmet5;
		itemInfo.name = "War Helm";
		itemInfo.sprite = "metal helm";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Helmet;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Heavy;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Regen, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== gloves
		itemInfo = new ItemInfo();
		// The glove line, class Light and the only line in the Glove slot. The Normal glove starts
		// with a Haste factor of .05.
		itemInfo.itemID = ItemID.LightGlove1;
		itemInfo.upperItemID = ItemID.LightGlove2;
		itemInfo.name = "Light Glove";
		itemInfo.sprite = "Warrior Glove_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Glove;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Rare glove adds a Critical factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightGlove2;
		itemInfo.upperItemID = ItemID.LightGlove3;
		itemInfo.name = "Light Glove";
		itemInfo.sprite = "Warrior Glove_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Glove;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Epic glove adds a Cooltime factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightGlove3;
		itemInfo.upperItemID = ItemID.LightGlove4;
		itemInfo.name = "Light Glove";
		itemInfo.sprite = "Warrior Glove_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Glove;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend glove adds a Defence factor of 1 and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightGlove4;
		itemInfo.name = "Light Glove";
		itemInfo.sprite = "Mage Glove_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Glove;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Artifact glove lifts Haste and Critical to .07 and appends a Hit factor of .03
		// instead of Tough.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightGlove5;
		itemInfo.name = "Hands of Monarch";
		itemInfo.sprite = "Mage Glove_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Glove;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .07f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .07f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== belt
		itemInfo = new ItemInfo();
		// The belt line, class Light. The Normal belt starts with a Regen factor of 1.5.
		itemInfo.itemID = ItemID.LightBelt1;
		itemInfo.upperItemID = ItemID.LightBelt2;
		itemInfo.name = "Light Belt";
		itemInfo.sprite = "Warrior Belt_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Belt;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1.5f});
		itemList.Add(itemInfo);

		// The Rare belt adds a Vitility factor of 1.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBelt2;
		itemInfo.upperItemID = ItemID.LightBelt3;
		itemInfo.name = "Light Belt";
		itemInfo.sprite = "Warrior Belt_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Belt;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Epic belt adds a Defence factor of .8.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBelt3;
		itemInfo.upperItemID = ItemID.LightBelt4;
		itemInfo.name = "Light Belt";
		itemInfo.sprite = "Warrior Belt_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Belt;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = .8f});
		itemList.Add(itemInfo);

		// The Legend belt adds a flat Vitility of 20 and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBelt4;
		itemInfo.name = "Light Belt";
		itemInfo.sprite = "Light Belt_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Belt;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 1.5f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 20});
		itemList.Add(itemInfo);

		// The Artifact belt doubles Regen to factor 3 and Vitility to factor 2 and appends a Tough
		// factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.LightBelt5;
		itemInfo.name = "Belt of Tyrant";
		itemInfo.sprite = "Heavy Belt_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Belt;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.Light;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Regen, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = .8f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Vitility, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== trinket
		itemInfo = new ItemInfo();
		// The trinket line starts at Rare, so Normal-quality filters never return a trinket. Its
		// chain runs from Trinket1 to Trinket3 to Trinket2, so the ID suffixes do not follow
		// quality order. This line and every equipment line after it name an upgradeNeedMaterial.
		itemInfo.itemID = ItemID.Trinket1;
		itemInfo.upperItemID = ItemID.Trinket3;
		itemInfo.name = "Noble Seal";
		itemInfo.sprite = "Ornament_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Trinket;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Epic trinket, reached from Trinket1, adds an Evade factor of .05 and points on to
		// Trinket2.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Trinket3;
		itemInfo.upperItemID = ItemID.Trinket2;
		itemInfo.name = "Noble Seal";
		itemInfo.sprite = "Ornament_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Trinket;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend trinket has no upperItemID and adds a flat Defence of 20.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Trinket2;
		itemInfo.name = "Honor Seal";
		itemInfo.sprite = "Coin_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Trinket;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemList.Add(itemInfo);

		// The Artifact trinket lifts Cooltime to .07, raises the flat Defence to 30 and appends a
		// Hit factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Trinket4;
		itemInfo.name = "Jewelry Watcher";
		itemInfo.sprite = "Mage Belt_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Trinket;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .07f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 30});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== ring
		itemInfo = new ItemInfo();
		// The ring line also starts at Rare and upgrades with Ore1. Its chain runs through three
		// tiers, from Rare to Epic to Legend.
		itemInfo.itemID = ItemID.RubyRing1;
		itemInfo.upperItemID = ItemID.RubyRing2;
		itemInfo.name = "Ruby Ring";
		itemInfo.sprite = "Ruby Ring_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Ring;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemList.Add(itemInfo);

		// The Epic ring adds a Haste factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.RubyRing2;
		itemInfo.upperItemID = ItemID.RubyRing3;
		itemInfo.name = "Ruby Ring";
		itemInfo.sprite = "Ruby Ring_02";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Ring;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend ring adds an Evade factor of .05 and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.RubyRing3;
		itemInfo.name = "Ruby Ring";
		itemInfo.sprite = "Ruby Ring_01";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Ring;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 20});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Artifact ring lifts Critical to .07 and the flat Defence to 30, and appends a Hit
		// factor of .03.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.RubyRing4;
		itemInfo.name = "Ring of Mystery";
		itemInfo.sprite = "0034_ring_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Ring;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .07f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 30});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== shield
		itemInfo = new ItemInfo();
		// The shield line has four chained tiers from Normal and upgrades with Wood1. The Normal
		// shield's Defence factor of 3 is the highest among Normal items.
		itemInfo.itemID = ItemID.Shield1;
		itemInfo.upperItemID = ItemID.Shield2;
		itemInfo.name = "Wooden Shield";
		itemInfo.sprite = "Shield2_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Shield;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemList.Add(itemInfo);

		// The Rare shield adds a Vitility factor of 1.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Shield2;
		itemInfo.upperItemID = ItemID.Shield3;
		itemInfo.name = "Wooden Shield";
		itemInfo.sprite = "Shield2_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Shield;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemList.Add(itemInfo);

		// The Epic shield adds an Evade factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Shield3;
		itemInfo.upperItemID = ItemID.Shield4;
		itemInfo.name = "Wooden Shield";
		itemInfo.sprite = "Shield2_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Shield;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend shield adds a flat Defence of 60, the largest flat Defence among the Legend
		// entries, and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Shield4;
		itemInfo.name = "Shield Wall";
		itemInfo.sprite = "sheld4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Shield;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 1f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 60});
		itemList.Add(itemInfo);

		// The Artifact shield raises the Defence factor to 4 and Vitility to 2, keeps the flat 60
		// and appends a Tough entry marked IncreaseType.Mul.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Shield5;
		itemInfo.name = "Draconian Doomshield";
		itemInfo.sprite = "0040_shield_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Shield;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Defence, statFactor = 4f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Vitility, statFactor = 2f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Evade, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Defence, statValue = 60});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Tough, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== sword
		itemInfo = new ItemInfo();
		// The first of three lines sharing EquipmentType.Weapon; weaponType tells them apart. The
		// Normal sword starts with an Attack factor of 2.5 and upgrades with Ore1.
		itemInfo.itemID = ItemID.Sword1;
		itemInfo.upperItemID = ItemID.Sword2;
		itemInfo.name = "Long Sword";
		itemInfo.sprite = "Sword1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Sword;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemList.Add(itemInfo);

		// The Rare sword adds a flat Attack of 70 beside the factor.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Sword2;
		itemInfo.upperItemID = ItemID.Sword3;
		itemInfo.name = "Long Sword";
		itemInfo.sprite = "Sword2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Sword;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemList.Add(itemInfo);

		// The Epic sword adds a Critical factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Sword3;
		itemInfo.upperItemID = ItemID.Sword4;
		itemInfo.name = "Long Sword";
		itemInfo.sprite = "Heavy Sword2_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Sword;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend sword adds a Haste factor of .05 marked IncreaseType.Mul and ends the chain.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Sword4;
		itemInfo.name = "Sword of Knight";
		itemInfo.sprite = "metal sword";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Sword;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Haste, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Artifact sword raises Attack to factor 3 and a flat 90 and appends a Hit factor of
		// .03 under IncreaseType.Mul.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Sword5;
		itemInfo.name = "Greatsword of Chaos";
		itemInfo.sprite = "sword5";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Sword;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Ore1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 90});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== wand
		itemInfo = new ItemInfo();
		// The staff weapon line follows the sword's numbers but uses SpellPower instead of Attack,
		// and it upgrades with Wood1.
		itemInfo.itemID = ItemID.Wand1;
		itemInfo.upperItemID = ItemID.Wand2;
		itemInfo.name = "Wooden Wand";
		itemInfo.sprite = "Wand1_4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Staff;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.SpellPower, statFactor = 2.5f});
		itemList.Add(itemInfo);

		// The Rare wand adds a flat SpellPower of 70.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Wand2;
		itemInfo.upperItemID = ItemID.Wand3;
		itemInfo.name = "Wooden Wand";
		itemInfo.sprite = "Wand1_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Staff;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.SpellPower, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.SpellPower, statValue = 70});
		itemList.Add(itemInfo);

		// The Epic wand adds a Cooltime factor of .05, where the Epic sword adds Critical.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Wand3;
		itemInfo.upperItemID = ItemID.Wand4;
		itemInfo.name = "Wooden Wand";
		itemInfo.sprite = "Wand1_1";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Staff;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.SpellPower, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.SpellPower, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend wand adds a Critical factor of .05 under IncreaseType.Mul and has no
		// upperItemID.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Wand4;
		itemInfo.name = "Staff of Chaos";
		itemInfo.sprite = "Wand1_3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Staff;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.SpellPower, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.SpellPower, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Critical, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Artifact wand has a SpellPower factor of 3 and a flat 90, plus a Hit factor of .03
		// under IncreaseType.Mul.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Wand5;
		itemInfo.name = "Staff of King";
		itemInfo.sprite = "Wand2_2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Staff;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.SpellPower, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.SpellPower, statValue = 90});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Cooltime, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Mul, statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);

		//===================================================================== bow
		itemInfo = new ItemInfo();
		// The bow line uses Attack like the sword but upgrades with Wood1.
		itemInfo.itemID = ItemID.Bow1;
		itemInfo.upperItemID = ItemID.Bow2;
		itemInfo.name = "Wooden Bow";
		itemInfo.sprite = "crossbow_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Bow;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemList.Add(itemInfo);

		// The Rare bow adds a flat Attack of 70.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Bow2;
		itemInfo.upperItemID = ItemID.Bow3;
		itemInfo.name = "Wooden Bow";
		itemInfo.sprite = "bow2";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Bow;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemList.Add(itemInfo);

		// The Epic bow adds a Haste factor of .05.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Bow3;
		itemInfo.upperItemID = ItemID.Bow4;
		itemInfo.name = "Wooden Bow";
		itemInfo.sprite = "bow3";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Epic;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Bow;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Legend bow adds a Critical factor of .05 with increaseType unset, unlike the Legend
		// sword's Haste, which is marked Mul.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Bow4;
		itemInfo.name = "Bow of Slaughter";
		itemInfo.sprite = "bow4";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Legend;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Bow;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 2.5f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 70});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemList.Add(itemInfo);

		// The Artifact bow is the last equipment entry: an Attack factor of 3 and a flat 90, Haste
		// and Critical kept, and a Hit factor of .03 appended.
		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Bow5;
		itemInfo.name = "Longbow of Ancient";
		itemInfo.sprite = "bow5";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Artifact	;
		itemInfo.itemType = ItemType.Equipment;
		itemInfo.equipmentType = EquipmentType.Weapon;
		itemInfo.weaponType = WeaponType.Bow;
		itemInfo.itemClass = ItemClass.None;
		itemInfo.upgradeNeedMaterial = ItemID.Wood1;
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Attack, statFactor = 3f});
		itemInfo.AddStat(new StatAddInfo() {increaseType = IncreaseType.Add, statType = StatType.Attack, statValue = 90});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Haste, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Critical, statFactor = .05f});
		itemInfo.AddStat(new StatAddInfo() {statType = StatType.Hit, statFactor = .03f});
		itemList.Add(itemInfo);
	}

	/// <summary>
	/// Registers seven stackable materials with no stats, each capped at 99 per stack.
	/// GetRandomItem's material branch draws from these, Gem at 5 percent and the other six
	/// uniformly.
	/// </summary>
	public void AddMaterialItem()
	{
		ItemInfo itemInfo;

		itemInfo = new ItemInfo();
		// Wood1 is the upgrade material for shields, wands and bows.
		itemInfo.itemID = ItemID.Wood1;
		itemInfo.name = "Wood";
		itemInfo.sprite = "Wood_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		// No entry in this catalog names Linen1 as its upgradeNeedMaterial.
		itemInfo.itemID = ItemID.Linen1;
		itemInfo.name = "Linen";
		itemInfo.sprite = "Linen_03";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		// Ore1 is the upgrade material for trinkets, rings and swords.
		itemInfo.itemID = ItemID.Ore1;
		itemInfo.name = "Bronze Ore";
		itemInfo.sprite = "0021_ore_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		// GetMagicExtractedItem returns GetItem results for this entry.
		itemInfo.itemID = ItemID.Essence1;
		itemInfo.name = "Essence";
		itemInfo.sprite = "Essence_00";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		// Gem is Rare quality. GetRandomItem keeps it out of the uniform material pool and rolls
		// it separately at 5 percent.
		itemInfo.itemID = ItemID.Gem;
		itemInfo.name = "Sapphire";
		itemInfo.sprite = "gem_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		// Reagent1 is the upgrade material for every rune.
		itemInfo.itemID = ItemID.Reagent1;
		itemInfo.name = "Reagent";
		itemInfo.sprite = "magical_reagent_1_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Substance1;
		itemInfo.name = "Substance";
		itemInfo.sprite = "magical_substance_2_64";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = true;
		itemInfo.maxStackCount = 99;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Material;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);
	}

	/// <summary>
	/// Registers two non-stackable crates with the same tooltip: Crate1 at Normal quality and
	/// MetalCrate1 at Rare.
	/// </summary>
	public void AddConsumeableItem()
	{
		ItemInfo itemInfo;

		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.Crate1;
		itemInfo.name = "Wooden Create";
		itemInfo.sprite = "0025_crate_64";
		itemInfo.tooltip = "It contains the treasure.";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Normal;
		itemInfo.itemType = ItemType.Consumeable;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);

		itemInfo = new ItemInfo();
		itemInfo.itemID = ItemID.MetalCrate1;
		itemInfo.name = "Metal Create";
		itemInfo.sprite = "Metal Case_01";
		itemInfo.tooltip = "It contains the treasure.";
		itemInfo.level = 1;
		itemInfo.count = 1;
		itemInfo.canStack = false;
		itemInfo.itemQuality = ItemQuality.Rare;
		itemInfo.itemType = ItemType.Consumeable;
		itemInfo.equipmentType = EquipmentType.None;
		itemInfo.weaponType = WeaponType.None;
		itemInfo.itemClass = ItemClass.None;
		itemList.Add(itemInfo);
	}

	/// <summary>
	/// Builds 30 runes in three loops of ten: Rare IDs are 2000+i, Epic 2050+i and Legend 2100+i,
	/// for i from 0 to 9. Rune i of each lower tier upgrades to rune i of the next tier with
	/// Reagent1, and runes carry one, two or three stats from GetStat starting at position i. The
	/// loop order fixes list order, which GetRandomItem relies on when it picks a rune by position.
	/// </summary>
	public void AddRuneItem()
	{
		ItemInfo itemInfo;

		for(int i = 0; i < 10; i ++) {
			itemInfo = new ItemInfo();
			// Rune IDs are made by casting integers. GetItem returns the first match, so these
			// values must not equal any named ItemID registered earlier.
			itemInfo.itemID = (ItemID)(2000 + i);
			itemInfo.name = "Rune";
			itemInfo.sprite = "Ruin Stone_02";
			itemInfo.level = 1;
			itemInfo.count = 1;
			itemInfo.canStack = false;
			itemInfo.itemQuality = ItemQuality.Rare;
			itemInfo.itemType = ItemType.Rune;
			itemInfo.equipmentType = EquipmentType.None;
			itemInfo.weaponType = WeaponType.None;
			itemInfo.itemClass = ItemClass.None;
			// Links rune i to the Epic rune with the same i from the next loop. Only the ID is
			// stored, so the target does not have to exist yet.
			itemInfo.upperItemID = (ItemID)(2050 + i);
			itemInfo.upgradeNeedMaterial = ItemID.Reagent1;
			// A Rare rune holds one stat, from position i of GetStat's table, so the ten Rare
			// runes cover positions 0 to 9.
			itemInfo.AddStat(GetStat(i));
			itemList.Add(itemInfo);
		}

		for(int i = 0; i < 10; i ++) {
			itemInfo = new ItemInfo();
			itemInfo.itemID = (ItemID)(2050 + i);
			itemInfo.name = "Rune";
			itemInfo.sprite = "Ruin Stone_03";
			itemInfo.level = 1;
			itemInfo.count = 1;
			itemInfo.canStack = false;
			itemInfo.itemQuality = ItemQuality.Epic;
			itemInfo.itemType = ItemType.Rune;
			itemInfo.equipmentType = EquipmentType.None;
			itemInfo.weaponType = WeaponType.None;
			itemInfo.itemClass = ItemClass.None;
			itemInfo.upperItemID = (ItemID)(2100 + i);
			itemInfo.upgradeNeedMaterial = ItemID.Reagent1;
			// An Epic rune adds the next table position, so rune 2053 carries positions 3 and 4.
			itemInfo.AddStat(GetStat(i));
			itemInfo.AddStat(GetStat(i + 1));
			itemList.Add(itemInfo);
		}

		for(int i = 0; i < 10; i ++) {
			itemInfo = new ItemInfo();
			itemInfo.itemID = (ItemID)(2100 + i);
			itemInfo.name = "Rune";
			itemInfo.sprite = "Ruin Stone_01";
			itemInfo.level = 1;
			itemInfo.count = 1;
			itemInfo.canStack = false;
			itemInfo.itemQuality = ItemQuality.Legend;
			itemInfo.itemType = ItemType.Rune;
			itemInfo.equipmentType = EquipmentType.None;
			itemInfo.weaponType = WeaponType.None;
			itemInfo.itemClass = ItemClass.None;
			itemInfo.upgradeNeedMaterial = ItemID.Reagent1;
			// A Legend rune adds a third position. For i = 9 the positions are 9, 10 and 11, and
			// GetStat wraps 11 to 0, so rune 2109 shares a stat with rune 2000.
			itemInfo.AddStat(GetStat(i));
			itemInfo.AddStat(GetStat(i + 1));
			itemInfo.AddStat(GetStat(i + 2));
			itemList.Add(itemInfo);
		}
	}

	/// <summary>
	/// Maps a position to a rune stat, always with IncreaseType.Mul. The factor is 1 for Attack,
	/// Vitility, Defence and Regen, .02 for Evade, Critical, Haste and Cooltime, and .05 for Gold,
	/// Jewel and Item.
	/// </summary>
	StatAddInfo GetStat(int i)
	{
		StatAddInfo stat = new StatAddInfo() ;
		// Positions index this 11-entry table rather than StatType directly, so GetStat only
		// produces the values listed here.
		int[] kind = {0, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12};
		// The modulo keeps any non-negative i in range: AddRuneItem passes up to 11, and 11 % 11
		// selects entry 0.
		StatType statType = (StatType)(kind[i % kind.Length]);
		stat.increaseType = IncreaseType.Mul;
		stat.statType = statType;
		switch(statType) {
		case StatType.Attack:
			stat.statFactor = 1f;
			break;
		case StatType.Vitility:
			stat.statFactor = 1f;
			break;
		case StatType.Defence:
			stat.statFactor = 1f;
			break;
		case StatType.Regen:
			stat.statFactor = 1f;
			break;
		case StatType.Evade:
			stat.statFactor = .02f;
			break;
		case StatType.Critical:
			stat.statFactor = .02f;
			break;
		case StatType.Haste:
			stat.statFactor = .02f;
			break;
		case StatType.Cooltime:
			stat.statFactor = .02f;
			break;
		case StatType.Gold:
			stat.statFactor = .05f;
			break;
		case StatType.Jewel:
			stat.statFactor = .05f;
			break;
		case StatType.Item:
			stat.statFactor = .05f;
			break;
		}
		return stat;
	}
}
