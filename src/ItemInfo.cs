/*
 * Describes one inventory item and derives its display text, colours, costs, success chances and
 * rewards from its quality, level and type. Equipment and Rune items keep their amount in level,
 * and other items keep it in count. SetCount, GetCount and GetLevel follow that rule, while
 * GetItemCount, IncreaseItemCount and IsMaxCount choose by canStack instead. Synthesis methods
 * follow upperItemID to another item fetched from ItemData. Clone copies the fields but drops the
 * remove-event subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void RemoveItemEventHandler();


public class ItemInfo
{
	public ItemID itemID;
	/// <summary>
	/// ItemID.None means the item has no synthesis target. GetUpperItem then returns null and
	/// CanSynthesis returns false.
	/// </summary>
	public ItemID upperItemID;

	public bool isOpen;
	public string name;
	public string tooltip;
	public string sprite;

	/// <summary>
	/// For Equipment and Rune items this field is the amount shown and counted as well as the
	/// upgrade level.
	/// </summary>
	public int level = 1;
	public int count = 1;
	public bool canStack;

	public int dropLevel = 1;
	public int maxStackCount = 1;

	public ItemQuality itemQuality;
	public ItemType itemType;
	public EquipmentType equipmentType;
	public WeaponType weaponType;
	public ItemClass itemClass;

	public int maxUpgradeLevel = 30;
	public List<StatAddInfo> statAddList = new List<StatAddInfo> ();

	public ItemID upgradeNeedMaterial = ItemID.Linen1;

    /// <summary>
    /// Raised by RemoveItem. Clone starts with no subscribers, so copies never fire handlers
    /// attached to the source.
    /// </summary>
    public event RemoveItemEventHandler removeItemEvent;

	public ItemInfo ()
	{
		
	}

	public ItemInfo Clone ()
	{
		// MemberwiseClone is shallow, so the clone and the source share one statAddList instance.
		ItemInfo clone = (ItemInfo)this.MemberwiseClone ();
        // Removing the source's whole invocation list from the copied delegate field leaves the
        // clone's event null.
        clone.removeItemEvent -= this.removeItemEvent;

		return clone;
	}

	public void SetCount (int count)
	{
		// Equipment and Runes store their amount in level, so a SetCount(5) on a sword sets level
		// to 5.
		if (itemType == ItemType.Equipment || itemType == ItemType.Rune) {
			level = count;
		} else {
			this.count = count;
		}
	}

	public string GetItemName ()
	{
		return Locale.Text (name);
	}

	public string GetItemNameBBCode ()
	{
		// Wraps the localized name in the quality colour tag and closes it with "[-]". The tags
		// match the colours in GetItemColor.
		return string.Format ("{0}{1}[-]", GetItemColorCode (), Locale.Text (name));
	}

	public Color GetItemColor ()
	{
		switch (itemQuality) {

		case ItemQuality.Normal:
			return new Color (1.0f, 1.0f, 1.0f);

		case ItemQuality.Rare:
			return new Color (0.0f, 1.0f, 0.0f);

		case ItemQuality.Epic:
			return new Color (1.0f, 0.0f, 1.0f);

		case ItemQuality.Legend:
			return new Color (1.0f, 0.0f, 0.0f);

		case ItemQuality.Artifact:
			return new Color (0.9019608f, 0.7450981f, 0.5411765f);
		}

		return new Color (1.0f, 1.0f, 1.0f);
	}

	public string GetItemColorCode ()
	{
		switch (itemQuality) {

		case ItemQuality.Normal:
			return "[FFFFFF]";

		case ItemQuality.Rare:
			return "[00FF00]";

		case ItemQuality.Epic:
			return "[FF00FF]";

		case ItemQuality.Legend:
			return "[FF0000]";

		case ItemQuality.Artifact:
			return "[E6BE8A]";
		}

		return "[FFFFFF]";
	}

	public void RemoveItem ()
	{
        if(removeItemEvent != null)
		removeItemEvent ();
	}

	public void CheckEvent ()
	{
		if (removeItemEvent != null)
			Debug.Log ("Not Null");
		else
			Debug.Log ("Null");
	}

	public ItemInfo GetUpperItem ()
	{
		if (upperItemID == ItemID.None)
			return null;

		return ItemData.Instance.GetItemLink (upperItemID);
	}

	public bool CanEnchant ()
	{
		// Uses equality, so only a level exactly at maxUpgradeLevel blocks enchanting. CanUpgrade
		// uses >= instead.
		if (level == maxUpgradeLevel)
			return false;

		return true;
	}

	public bool CanSynthesis ()
	{
		if (upperItemID != ItemID.None)
			return true;

		return false;
	}

	/// <summary>
	/// Equipment items are never stackable here, and the total may equal maxStackCount but not exceed
	/// it.
	/// </summary>
	public bool CanIncreaseItem (int amount)
	{
		if (itemType != ItemType.Equipment && count + amount <= maxStackCount)
			return true;

		return false;
	}

	public AssetType GetGainAssetType ()
	{
		// The integer Random.Range excludes its upper bound, so rand is 0 to 4 and Jewel comes up
		// one time in five.
		int rand = Random.Range (0, 5);

		if (rand == 0)
			return AssetType.Jewel;

		return AssetType.Gold;
	}

	public float GetBaseUpgradeSuccessPercentage ()
	{
		// Each level cuts 10 points before the quality factor. Level 2 Rare gives (1 - 0.3) * 0.8
		// = 0.56, so 56 is returned. Level 9 Normal gives 0, which the clamp raises to 5.
		float ret = 1.0f - ((level + 1) * 0.1f);

		switch (itemQuality) {

		case ItemQuality.Rare:
			ret *= 0.8f;
			break;
		
		case ItemQuality.Epic:
			ret *= 0.5f;
			break;
		
		case ItemQuality.Legend:
			ret *= 0.2f;
			break;
		
		case ItemQuality.Artifact:
			ret *= 0.05f;
			break;
		}

		ret = Mathf.Clamp (ret, 0.05f, 1.0f);
		return ret * 100;
	}

	public float GetBaseSynthesisSuccessPercentage ()
	{
		// Artifact and any unlisted quality keep 0, so they report a 0% base synthesis chance.
		float ret = 0.0f;

		switch (itemQuality) {

		case ItemQuality.Normal:
			ret = 0.3f;
			break;
		
		case ItemQuality.Rare:
			ret = 0.1f;
			break;
		
		case ItemQuality.Epic:
			ret = 0.02f;
			break;
		
		case ItemQuality.Legend:
			ret = 0.001f;
			break;
		}

		ret = Mathf.Clamp (ret, 0.0f, 1.0f);
		return ret * 100;
	}

	public float GetSynthesisSuccessPercentageByLevel ()
	{
		// Adds 4 points per level above 1. Level 1 gives 0, level 6 gives 20, and the clamp holds
		// it at 100 from level 26 onward.
		float ret = (level - 1) * 0.04f;

		ret = Mathf.Clamp (ret, 0.0f, 1.0f);
		return ret * 100;
	}

	public int GetNeedEssenceCount ()
	{
		// The level times a quality multiplier. Normal keeps 1x, so level 4 Epic needs 12.
		int ret = level * 1;

		switch (itemQuality) {
		
		case ItemQuality.Rare:
			ret *= 2;
			break;
		
		case ItemQuality.Epic:
			ret *= 3;
			break;
		
		case ItemQuality.Legend:
			ret *= 4;
			break;
		
		case ItemQuality.Artifact:
			ret *= 5;
			break;
		}

		return ret;
	}

	public int GetNeedMeterialCount ()
	{
		// Same form as the essence count with steeper Legend and Artifact factors. Level 3
		// Artifact needs 21.
		int ret = level * 1;

		switch (itemQuality) {
		
		case ItemQuality.Rare:
			ret *= 2;
			break;
		
		case ItemQuality.Epic:
			ret *= 3;
			break;
		
		case ItemQuality.Legend:
			ret *= 5;
			break;
		
		case ItemQuality.Artifact:
			ret *= 7;
			break;
		}

		return ret;
	}

	public int GetNeedReagentCount ()
	{
		int ret = 2;

		// GetUpperItem returns null when upperItemID is None, so call this only when CanSynthesis
		// is true. An Epic upper item needs 8 reagents.
		ItemQuality quality = GetUpperItem ().itemQuality;

		switch (quality) {
		
		case ItemQuality.Rare:
			ret *= 2;
			break;
		
		case ItemQuality.Epic:
			ret *= 4;
			break;
		
		case ItemQuality.Legend:
			ret *= 6;
			break;
		
		case ItemQuality.Artifact:
			ret *= 8;
			break;
		}

		return ret;
	}

	public int GetNeedSubstanceCount ()
	{
		int ret = 4;

		// Also reads the upper item and has the same precondition. A Legend upper item needs 20.
		ItemQuality quality = GetUpperItem ().itemQuality;

		switch (quality) {
		
		case ItemQuality.Rare:
			ret *= 2;
			break;
		
		case ItemQuality.Epic:
			ret *= 4;
			break;
		
		case ItemQuality.Legend:
			ret *= 5;
			break;
		
		case ItemQuality.Artifact:
			ret *= 8;
			break;
		}

		return ret;
	}

	public int GetGainAmount (AssetType assetType)
	{
		// Normal and Artifact both keep the 10 to 50 range. Random.Range excludes max, so Rare
		// jewels fall between 100 and 199.
		int min = 10;
		int max = 50;

		switch (itemQuality) {
		
		case ItemQuality.Rare:
			min = 100;
			max = 200;
			
			break;
		
		case ItemQuality.Epic:
			min = 200;
			max = 500;
			break;
		
		case ItemQuality.Legend:
			min = 1000;
			max = 2000;
			break;
		}

		if (assetType == AssetType.Jewel)
			return Random.Range (min, max);

		// Gold uses the jewel range scaled by DataManager.goldPerJewel at both ends.
		return Random.Range (min * DataManager.goldPerJewel, max * DataManager.goldPerJewel);
	}

	public int GetExtractCount ()
	{
		int ret = level;
		
		switch (itemQuality) {
		
		case ItemQuality.Rare:
			ret = 2 * level;
			break;
		
		case ItemQuality.Epic:
			ret = 3 * level;
			break;
		
		case ItemQuality.Legend:
			ret = 4 * level;
			break;
		
		case ItemQuality.Artifact:
			ret = 5 * level;
			break;
		}

		return ret;
	}

	public int GetExtractHonorPoint ()
	{
		int ret = 1;

		switch (itemQuality) {

		case ItemQuality.Legend:
			// Rounded up, so a level 3 Legend gives ceil(4.5) = 5 and a level 3 Artifact gives
			// ceil(22.5) = 23. Other qualities give 1.
			ret = Mathf.CeilToInt ( level * 1.0f * 1.5f);
			break;
		
		case ItemQuality.Artifact:
			ret = Mathf.CeilToInt ( level * 5.0f * 1.5f);
			break;
		}
		return ret;
	}

	public int GetNeedHonorPoint ()
	{
		if (itemType == ItemType.Equipment) {

			if (itemQuality == ItemQuality.Legend) {

				if (equipmentType == EquipmentType.Weapon)
					return 30;

				return 20;
			} else if (itemQuality == ItemQuality.Artifact) {

				if (equipmentType == EquipmentType.Weapon)
					return 80;

				return 60;
			}

		} else if (itemType == ItemType.Material && itemID == ItemID.Gem)
			return 40;
		
		// Every case not matched above, including Equipment below Legend, costs 1000.
		return 1000;
	}

	public int GetGoldForSell ()
	{
		// GetExtractCount already contains level, so the price grows with its square. A level 3
		// Rare sells for 6 * 3 * 100 = 1800.
		return GetExtractCount () * level * 100;
	}

	public string GetTooltip (bool increaseLevel = false)
	{
		// Consumables show their own localized tooltip. Equipment and Runes list their stats, and
		// anything else gets the generic material text.
		if (itemType == ItemType.Consumeable)
			return Locale.Text (tooltip);
		else if (itemType == ItemType.Equipment || itemType == ItemType.Rune) {

			string ret = string.Empty;
			// With increaseLevel the lines preview the next level through the level + 1 overloads.
			// Lines are joined with "\r\n", with none after the last.
			for (int i = 0; i < statAddList.Count; i++) {

                if (itemType == ItemType.Rune)
                {
                    
                    string statName = string.Empty;

                    switch (statAddList[i].statType)
                    {

                        // Runes always print a percentage computed with value 1, with three stat
                        // types relabelled.
                        case StatType.Gold:
                            statName = Locale.Text("Gold Increase");
                            break;

                        case StatType.Jewel:
                            statName = Locale.Text("Jewel Increase");
                            break;

                        case StatType.Item:
                            statName = Locale.Text("Magic Chance");
                            break;

                        default:
                            statName = Locale.Text(statAddList[i].statType.ToString());
                            break;
                    }

                    if (increaseLevel)
                        ret += string.Format("{0}: +{1:F1}%", statName, GetFactorValue(statAddList[i].statFactor, increaseLevel, 1));
                    else
                        ret += string.Format("{0}: +{1:F1}%", statName, GetFactorValue(statAddList[i].statFactor, 1));
                }
                else if (statAddList[i].increaseType == IncreaseType.Rate)
                {
					if(increaseLevel)
						ret += string.Format ("{0}: +{1:F1}%", Locale.Text (statAddList[i].statType.ToString ()), GetFactorValue (statAddList[i].statFactor, increaseLevel, 1));
					else
						ret += string.Format ("{0}: +{1:F1}%", Locale.Text (statAddList[i].statType.ToString ()), GetFactorValue (statAddList[i].statFactor, 1));

				} else {
					// Flat stats multiply by statValue and are rounded to an int.
					if(increaseLevel)
						ret += string.Format ("{0}: +{1}", Locale.Text (statAddList[i].statType.ToString()), GetFactorIntValue(statAddList[i].statFactor, increaseLevel, statAddList[i].statValue));
					else
						ret += string.Format ("{0}: +{1}", Locale.Text (statAddList[i].statType.ToString()), GetFactorIntValue(statAddList[i].statFactor, statAddList[i].statValue));
				}

				if (i < statAddList.Count - 1)
					ret += "\r\n";
			}

			return ret;
		}

		return Locale.Text ("Items upgrading material.");
	}

	public string GetCountText ()
	{
		if (itemType == ItemType.Equipment || itemType == ItemType.Rune)
			return string.Format ("{0} {1}", level, Locale.Text ("lv"));
		return string.Format ("{0} {1}", count, Locale.Text ("ea"));
	}

	public ItemID GetNeedStoneItemID ()
	{
		return ItemID.Gem;
	}

	public ItemID GetNeedSubstanceItemID ()
	{
		return ItemID.Substance1;
	}

	public ItemID GetNeedRegeantItemID ()
	{
		return ItemID.Reagent1;
	}

	public ItemID GetNeedEssenceItemID ()
	{
		return ItemID.Essence1;
	}

	public ItemID GetNeedMaterialItemID ()
	{
		return upgradeNeedMaterial;
	}

	public int GetCount ()
	{
		if (itemType == ItemType.Equipment || itemType == ItemType.Rune)
			return level;
		return count;
	}

	public int GetLevel ()
	{
		if (itemType == ItemType.Equipment || itemType == ItemType.Rune)
			return level;
		return this.count;
	}

	public int Consume (int amount)
	{
		// Returns the shortfall. Count 3 with amount 5 sets count to 0 and returns 2, while amount
		// 2 leaves count at 1 and returns 0.
		if(count < amount)
		{
			int ret = count;
			count = 0;

			return amount - ret;
		}
		count -= amount;

		return 0;
	}

	public float GetFactorValue (float factor, int value = 1)
	{
		float baseValue = 2f;

		switch(itemQuality)
		{
		case ItemQuality.Rare:
			baseValue = 3f;
			break;

		case ItemQuality.Epic:
			baseValue = 4.5f;
			break;

		case ItemQuality.Legend:
			baseValue = 6f;
			break;

		case ItemQuality.Artifact:
			baseValue = 8f;
			break;
		}

		// A level 4 Epic with factor 0.5 and value 1 gives 4 * 4.5 * 0.5 = 9.
		return level * baseValue * factor * value;
	}

	public float GetFactorValue (float factor, bool increaseLevel, int value = 1)
	{
		float baseValue = 2f;
		
		switch(itemQuality)
		{
		case ItemQuality.Rare:
			baseValue = 3f;
			break;
			
		case ItemQuality.Epic:
			baseValue = 4.5f;
			break;
			
		case ItemQuality.Legend:
			baseValue = 6f;
			break;
			
		case ItemQuality.Artifact:
			baseValue = 8f;
			break;
		}
		
		// Same quality bases but one level higher, for previews. The level 4 Epic example gives
		// 11.25.
		return (level + 1) * baseValue * factor * value;
	}

	public int GetFactorIntValue (float factor, int value)
	{
		// Mathf.RoundToInt rounds halves to the even integer, so 2.5 becomes 2.
		return Mathf.RoundToInt (GetFactorValue (factor, value));
	}

	public int GetFactorIntValue (float factor, bool increaseLevel, int value)
	{
		return Mathf.RoundToInt (GetFactorValue (factor, increaseLevel, value));
	}

	public void DoUpgrade ()
	{
		// Upgrades stop silently at maxUpgradeLevel.
		if (CanUpgrade ()) {
			level += 1;
		}
	}

	public bool CanUpgrade ()
	{
		if (level >= maxUpgradeLevel)
			return false;

		return true;
	}

	public int GetItemCount ()
	{
		// Chooses by canStack rather than itemType, so a stackable item reports count and a
		// non-stackable one reports level.
		if (canStack)
			return count;
		
		return level;
	}

	public void IncreaseItemCount ()
	{
		if (canStack)
			count += 1;
		else
			level += 1;
	}

	public bool IsMaxCount (int addCount = 0)
	{
		if (canStack == true) {
			// Uses >=, so reaching the limit exactly already counts as full. Count 4 plus 1 with a
			// maxStackCount of 5 is full.
			if (count + addCount >= maxStackCount) {
				return true;
			}
		} else {
			if (level + addCount >= maxUpgradeLevel) {
				return true;
			}
		}

		return false;
	}

	public void AddStat (StatAddInfo info)
	{
		statAddList.Add(info);
	}

	/// <summary>
	/// Only Equipment items can ever be equipped; equipment types not listed below are allowed for
	/// every character.
	/// </summary>
	public bool CanEquip (CharacterData data)
	{
		if (itemType == ItemType.Equipment) {

			// Shields depend only on unitType. Weapons depend on unitClass: Melee takes swords,
			// Range takes bows and any other class takes staves.
			if(equipmentType == EquipmentType.Shield)
			{
				if(data.unitType == UnitType.Tanker)
					return true;
				
				return false;
			}
			else if(equipmentType == EquipmentType.Weapon)
			{
				if(data.unitClass == UnitClass.Melee)
				{
					if(weaponType == WeaponType.Sword)
						return true;
					
					return false;
				}
				else if(data.unitClass == UnitClass.Range)
				{
					if(weaponType == WeaponType.Bow)
						return true;
					
					return false;
				}
				else
				{
					if(weaponType == WeaponType.Staff)
						return true;
					
					return false;
				}
			}
			else if(equipmentType == EquipmentType.Belt || 
			        equipmentType == EquipmentType.Chest || 
			        equipmentType == EquipmentType.Foot || 
			        equipmentType == EquipmentType.Glove || 
			        equipmentType == EquipmentType.Helmet || 
			        equipmentType == EquipmentType.Leg)
			{
				// Melee characters wear any armour piece, and every other class needs
				// ItemClass.Light.
				if(data.unitClass == UnitClass.Melee)
				{
					return true;
				}
				else
				{
					if(itemClass == ItemClass.Light)
						return true;
					
					return false;
				}
			}

			// Equipment types not listed above fit every character.
			return true;
		}

		return false;
	}
}
