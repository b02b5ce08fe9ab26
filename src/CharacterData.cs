/*
 * Holds one character's data: identity and display strings set by SetUnitID, purchase flag, bonus
 * power, per-stat upgrade levels, ten equipment slots and its skills. Battle power adds three stat
 * values read through DataManager to ten points per skill level, and the total also adds the stat
 * bonus; both are formatted for display with thousands separators. The refund methods sum the cost
 * of every bought stat or skill level from the current levels, so each must run before ResetStats
 * or ResetSkills zeroes those levels. SortSkill and SortSkillData only pair a skill with an
 * elapseReadyTime value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Pairs a Skill with an integer elapseReadyTime.
/// </summary>
public class SortSkill
{
    public Skill    skill;
    public int      elapseReadyTime;
}

/// <summary>
/// Same pairing as SortSkill, but holding a SkillDataInfo.
/// </summary>
public class SortSkillData
{
    public SkillDataInfo skill;
    public int           elapseReadyTime;
}

public class CharacterData
{
    public UnitID     unitID;
    public bool       purchased;
    /// <summary>
    /// Raw bonus; GetStatBonus doubles it for Tanker units, so read it through that method when
    /// showing or summing power.
    /// </summary>
    public int        bonusAttackPower;

    /// <summary>
    /// Stays 1000 unless SetUnitID picks Lord, Necromancer or Shaman, which set 2000; other IDs do
    /// not reset it, so a reused instance keeps an earlier 2000.
    /// </summary>
    public int        needAmount = 1000;


    /// <summary>
    /// Upgrade level per stat, indexed by the StatType cast to int; the refund and reset methods
    /// touch only indexes 0 to 8.
    /// </summary>
    public int[]            UpgradeLevel = new int[Global.MAX_STAT_DATA];
    /// <summary>
    /// Equipment slots; no method in this class stores null in them, so GetItem can read itemID
    /// without a null check.
    /// </summary>
    public ItemInfo[]       itemInfo;
    public UnitClass        unitClass;
    public UnitType         unitType;
    public string           unitName;
    public string           unitClassName;
    public string           unitTypeName;
    public string           unitPortrait;
    public string           unitIcon1;
    public string           unitIcon2;

    /// <summary>
    /// This character's skills, scanned in list order by the lookup, cooldown, power and refund
    /// methods.
    /// </summary>
    public List<SkillDataInfo> skillList = new List<SkillDataInfo>();

    public Unit             allocatedUnit;


    public CharacterData()
    {
        // Ten slots, each a fresh ItemInfo, so SetItem and GetItem find an instance at every index
        // from the start.
        itemInfo = new ItemInfo[10];
        
        for (int i = 0; i < 10; i++)
        {
            itemInfo[i] = new ItemInfo();
        }
    }

    public ItemInfo SetItem(ItemInfo item, EquipmentType equipmentType)
    {
        // Slots sit one below the enum value: an EquipmentType of 3 goes to itemInfo[2]. An index
        // past the last slot is logged and returns null with nothing changed.
        int index = (int)equipmentType - 1;
        if (index >= itemInfo.Length)
        {
            Debug.Log("equipmentType:" + equipmentType + ",index:" + index + ",length:" + itemInfo.Length);
            return null;
        }
        // Captured before the change so the caller gets back what was in the slot.
        ItemInfo oldItem = itemInfo[index];

        // A null item empties the slot by setting the existing entry's itemID to ItemID.None
        // rather than storing null, which keeps the slot filled with an instance.
        if (item == null)
        {
            itemInfo[index].itemID = ItemID.None;
        }
        else
        {
            itemInfo[index] = item;
        }
        return oldItem;
    }

	public ItemInfo GetItem(ItemInfo item)
	{
		// Uses the same enum-minus-one slot mapping as SetItem.
		int index = (int)item.equipmentType - 1;
		ItemInfo oldItem = itemInfo[index];
		// Matches by itemID, not by reference: the slot's own instance is returned when the IDs
		// agree, otherwise null.
		if (oldItem.itemID == item.itemID) {
			return oldItem;
		}

		return null;
	}

    public List<SkillDataInfo> GetReservedCastingSkillList()
    {
        // Built fresh on each call in skillList order; empty when no skill is reserved for
        // casting.
        List<SkillDataInfo> skillDataList = new List<SkillDataInfo>();
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i].isReservedCasting)
            {
                skillDataList.Add(skillList[i]);
            }
        }
        return skillDataList;
    }

    public SkillDataInfo GetSkillDataInfo(SkillType skillType)
    {
        // Linear search that returns the first skill of this type, or null if none; a later skill
        // with the same type is never returned.
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillType == skillList[i].skillType)
            {
                return skillList[i];
            }
        }

        return null;
    }
    public void ResetSkillCooltime()
    {
        // Forwards the call to every skill in turn; with an empty list nothing changes.
        for (int i = 0; i < skillList.Count; i++)
        {
            skillList[i].ResetSkillCooltime();
        }
    }

    public void SetSkillCooltimeHalf()
    {
        // Same forwarding pattern as ResetSkillCooltime, calling SetCoolTimeHalf on each skill.
        for (int i = 0; i < skillList.Count; i++)
        {
            skillList[i].SetCoolTimeHalf();
        }
    }


    public bool IsAllocatedSlot()
    {
        // Checks slots 0 to MAX_CHARACTER_SLOT - 1 through DataManager and returns true on the
        // first slot holding this unitID.
        for (int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
        {
            SlotData data = Singleton<DataManager>.Instance.GetCharacterSlotData(i, true);

            // Empty slots are skipped before comparing, so an instance whose unitID is UnitID.NONE
            // is never reported as allocated.
            if (data.allocatedUnitID == UnitID.NONE)
            {
                continue;
            }
            if (data.allocatedUnitID == this.unitID)
            {
                return true;
            }
        }

        return false;
    }


    public long GetBattlePower()
    {
        // Adds the Attack, Vitility and Defence values from DataManager as floats; no other stat
        // counts toward power.
        float battlePower = 0;
        battlePower += DataManager.GetStatValue(StatType.Attack, this, true);
        battlePower += DataManager.GetStatValue(StatType.Vitility, this, true);
        battlePower += DataManager.GetStatValue(StatType.Defence, this, true);

        long skillPower = 0;
        // Each skill level is worth 10: skills at levels 3 and 2 add 50.
        for (int i = 0; i < skillList.Count; i++)
        {
            skillPower += skillList[i].level * 10;
        }

        // The float stat sum and the long skill sum are added as a float, and Util.ToLong turns
        // that into the returned long.
        return Util.ToLong(battlePower + skillPower);
    }

    public long GetTotalBattlePower()
    {
        // Adds GetStatBonus on top: a Tanker with bonusAttackPower 150 and base power 5000 totals
        // 5300.
        return GetBattlePower() + GetStatBonus();
    }

    public string GetBattlePowerString()
    {
        // Values above 100,000,000 are shown in thousands with a k suffix, using integer division:
        // 123,456,789 becomes 123,456k, with group separators from the current culture.
        // GetBattlePower is recomputed for the test and again for the output.
        if (GetBattlePower() > 100000000)
        {
            return string.Format("{0:n0}k", GetBattlePower() / 1000);
        }
        else
        {
            return string.Format("{0:n0}", GetBattlePower());
        }
    }

    public string GetTotalBattlePowerString()
    {
        // Same threshold and k shortening as GetBattlePowerString, applied to the total that
        // includes the stat bonus.
        if (GetTotalBattlePower() > 100000000)
        {
            return string.Format("{0:n0}k", GetTotalBattlePower() / 1000);
        }
        else
        {
            return string.Format("{0:n0}", GetTotalBattlePower());
        }
    }

    public string GetBounsBattlePowerString()
    {
        // The bonus is never shortened, only grouped with thousands separators.
        return string.Format("{0:n0}", GetStatBonus());
    }

    /// <summary>
    /// Stores identity, purchase flag and bonus, then fills class, type, localized names and sprite
    /// names for the given ID.
    /// </summary>
    public void SetUnitID(UnitID unitID, bool purchased, int bonusAttackPower)
    {
        this.unitID = unitID;
        this.purchased = purchased;
        this.bonusAttackPower = bonusAttackPower;

        // Each case sets the same seven display fields: names, class and type labels go through
        // Locale.Text, while portrait and icon names are stored unchanged. An ID with no case
        // leaves all of these fields as they were.
        switch (unitID)
        {
            case UnitID.Champion:
                this.unitClass = UnitClass.Melee;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Duran");
                this.unitClassName = Locale.Text("Warrior");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "erlornas";
                this.unitIcon1 = "champion1";
                this.unitIcon2 = "champion2";
                break;
            case UnitID.Whitemage:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Healer;
                this.unitName = Locale.Text("Klein");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Healer");
                this.unitPortrait = "mage-white";
                this.unitIcon1 = "white-mage1";
                this.unitIcon2 = "white-mage2";
                break;
            case UnitID.Marksman:
                this.unitClass = UnitClass.Range;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Kaishu");
                this.unitClassName = Locale.Text("Archer");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "lord";
                this.unitIcon1 = "marksman1";
                this.unitIcon2 = "marksman2";
                break;
            case UnitID.Lord:
                this.unitClass = UnitClass.Melee;
                // Lord is the only Tanker here, which makes it the one unit whose bonus is doubled
                // and labelled Vitility.
                this.unitType = UnitType.Tanker;
                this.unitName = Locale.Text("Margar");
                this.unitClassName = Locale.Text("Warrior");
                this.unitTypeName = Locale.Text("Tanker");
                this.unitPortrait = "maskeddwarf";
                this.unitIcon1 = "lord1";
                this.unitIcon2 = "lord2";
                needAmount = 2000;
                break;
            case UnitID.Fencer:
                this.unitClass = UnitClass.Melee;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Leucine");
                this.unitClassName = Locale.Text("Warrior");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "fencer";
                this.unitIcon1 = "fencer1";
                this.unitIcon2 = "fencer2";
                break;
            case UnitID.Archmagef:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Barrtom");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "mage-red+female";
                this.unitIcon1 = "archmage1";
                this.unitIcon2 = "archmage2";
                break;
            case UnitID.Necromancer:
                this.unitClass = UnitClass.Mage;
                // Necromancer gets type DarkMageDealer yet the same Dealer label as other mages,
                // so code testing unitType == UnitType.Dealer will not match it.
                this.unitType = UnitType.DarkMageDealer;
                this.unitName = Locale.Text("Terrsmith");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "necromancer+female";
                this.unitIcon1 = "necromancer1";
                this.unitIcon2 = "necromancer2";
                needAmount = 2000;
                break;
            case UnitID.Greatmagef:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Eascal");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "mage-arch+female";
                this.unitIcon1 = "greatmage1";
                this.unitIcon2 = "greatmage2";
                break;
            case UnitID.Redmage:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Jaycle");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                // Shares its portrait name with Archmagef.
                this.unitPortrait = "mage-red+female";
                this.unitIcon1 = "redmage1";
                this.unitIcon2 = "redmage2";
                break;
            case UnitID.Whitecleric:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Healer;
                this.unitName = Locale.Text("Martin");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Healer");
                this.unitPortrait = "mage-light";
                this.unitIcon1 = "whitecleric1";
                this.unitIcon2 = "whitecleric2";
                break;
            case UnitID.Elfranger:
                this.unitClass = UnitClass.Range;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Kai");
                this.unitClassName = Locale.Text("Archer");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "elfranger";
                this.unitIcon1 = "elfranger1";
                this.unitIcon2 = "elfranger2";
                break;
            case UnitID.Bowman:
                this.unitClass = UnitClass.Range;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Crobie");
                this.unitClassName = Locale.Text("Archer");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "elurin";
                this.unitIcon1 = "bowman1";
                this.unitIcon2 = "bowman2";
                break;
            case UnitID.Ranger:
                this.unitClass = UnitClass.Range;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Case");
                this.unitClassName = Locale.Text("Archer");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "ranger";
                this.unitIcon1 = "ranger1";
                this.unitIcon2 = "ranger2";
                break;

            case UnitID.Master:
                this.unitClass = UnitClass.Melee;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Torenc");
                this.unitClassName = Locale.Text("Warrior");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "master-at-arms";
                this.unitIcon1 = "master1";
                this.unitIcon2 = "master2";
                break;
            case UnitID.Spearmanx:
                this.unitClass = UnitClass.Melee;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Telon");
                this.unitClassName = Locale.Text("Warrior");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "spearman";
                this.unitIcon1 = "spearman1";
                this.unitIcon2 = "spearman2";
                break;
            case UnitID.Druid:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Milen");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "druid";
                this.unitIcon1 = "druid1";
                this.unitIcon2 = "druid2";
                break;
            case UnitID.Enchantress:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Dealer;
                this.unitName = Locale.Text("Syuiki");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Dealer");
                this.unitPortrait = "sorceress";
                this.unitIcon1 = "enchantress1";
                this.unitIcon2 = "enchantress2";
                break;
            case UnitID.Sylph:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Healer;
                this.unitName = Locale.Text("Rara");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Healer");
                this.unitPortrait = "sylph";
                this.unitIcon1 = "sylph1";
                this.unitIcon2 = "sylph2";
                break;
            case UnitID.Shyde:
                this.unitClass = UnitClass.Mage;
                this.unitType = UnitType.Healer;
                this.unitName = Locale.Text("Liseulei");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Healer");
                this.unitPortrait = "shyde";
                this.unitIcon1 = "shyde1";
                this.unitIcon2 = "shyde2";
                break;
            case UnitID.Shaman:
                this.unitClass = UnitClass.Mage;
                // Shaman is the only Buffer; as a Mage it gets SpellPower as its bonus label.
                this.unitType = UnitType.Buffer;
                this.unitName = Locale.Text("Christine");
                this.unitClassName = Locale.Text("Mage");
                this.unitTypeName = Locale.Text("Buffer");
                this.unitPortrait = "shaman";
                this.unitIcon1 = "shaman1";
                this.unitIcon2 = "shaman2";
                needAmount = 2000;
                break;
        }
    }

    public string GetStatBonusText()
    {
        // Tanker is tested before class, so a Melee Tanker reads Vitility; any other Mage, healers
        // included, reads SpellPower and everything else reads Attack.
        if (unitType == UnitType.Tanker)
        {
            return Locale.Text("Vitility");
        }
        else if (this.unitClass == UnitClass.Mage)
        {
            return Locale.Text("SpellPower");
        }
        else
        {
            return Locale.Text("Attack");
        }
    }

    public int GetStatBonus()
    {
        // Tankers get double: bonusAttackPower 150 yields 300. Every other type gets the value
        // unchanged.
        if (unitType == UnitType.Tanker)
        {
            return bonusAttackPower * 2;
        }
        else
        {

            return bonusAttackPower;
        }
    }

    /// <summary>
    /// This sums the cost of every level bought for stats 0 to 8, as UpgradeButton charged it.
    /// Example: UpgradeLevel[0] = 3 adds the costs of levels 1, 2 and 3. Read it before
    /// ResetStats, because afterwards it returns 0.
    /// </summary>
    public int GetRefundStatsAmount()
    {
        int amount = 0;
        for (int i = 0; i < 9; i++)
        {
            for (int level = 0; level < UpgradeLevel[i]; level++)
            {
                // This local needAmount is one level's price and hides the needAmount field inside
                // the loop.
                int needAmount = DataManager.GetNeedAssetAmount((StatType)i, level + 1);
                amount += needAmount;
            }
        }

        return amount;
    }



    public void ResetStats()
    {
        // Clears the same nine stats the refund sums, leaving any entries beyond index 8 alone.
        for (int i = 0; i < 9; i++)
        {
            UpgradeLevel[i] = 0;
        }
    }

    /// <summary>
    /// Sums GetAmount(0) through GetAmount(level - 1) for each skill: a level 2 skill adds
    /// GetAmount(0) + GetAmount(1). The index starts at 0 here, unlike the level + 1 used for
    /// stats. Call it before ResetSkills, which sets every level to 0 and makes this return 0.
    /// </summary>
    public int GetRefundSkillsAmount()
    {
        int amount = 0;

        for (int i = 0; i < skillList.Count; i++)
        {
            for (int j = 0; j < skillList[i].level; j++)
            {
                int needAmount = skillList[i].GetAmount(j);
                amount += needAmount;
            }
        }

        return amount;
    }

    public void ResetSkills()
    {
        for (int i = 0; i < skillList.Count; i++)
        {
			// Level is zeroed first so that UpdateSkillDetailInfo works from level 0 when it
			// refreshes the skill's details.
			skillList[i].level = 0;
			skillList[i].UpdateSkillDetailInfo ();
        }
    }
}
