/*
 * Shows one character's portrait, name, stat sheet and equipment slots, and keeps the slot widgets
 * in step with the items the character has equipped. SetCharacterData stores the data and the
 * view-only flag, then builds the stat text and binds every child of slotContainer to an equipment
 * slot. SetItem and SetEmpty change the character's data first and the matching slot widget
 * second, and both end by rebuilding the stats so the sheet reflects the new gear. The selection
 * and "suitable" highlight methods only touch slot widgets. They find a slot either by child index
 * or by the child name "CharInventory" plus the equipment type.
 */
using UnityEngine;

public class InventoryCharacter : MonoBehaviour {
    private CharacterData characterData;
    public UISprite portrait;
    public UILabel name;
    public UILabel infoTitle;
    public UILabel infoValue;
    public UILabel battlePowerTitle;
    public UILabel battlePowerValue;
    public GameObject slotContainer;
    public CharInventoryItem selectedItem;
    
    /// <summary>
    /// Forwarded to every slot in SetInventoryItem; it stays false unless SetCharacterData is
    /// called with true.
    /// </summary>
    private bool justView = false;
    
    public CharacterData GetCharacterData() 
    {
        return characterData;
    }

    /// <summary>
    /// Must run before any other member, since every later method reads characterData. The
    /// view-only flag is stored before SetInventoryItem runs because that method passes it to each
    /// slot.
    /// </summary>
    public void SetCharacterData(CharacterData data, bool justView = false)
    {
        characterData = data;
        this.justView = justView;

        portrait.spriteName = data.unitPortrait;
        name.text = data.unitName;

        UpdateStatInfo();
        SetInventoryItem();
    }

    public void UpdateStatInfo()
    {
        battlePowerValue.text = characterData.GetBattlePowerString();

        // Large attack, HP and defence values are shortened. Above 100000000 the value is divided
        // by 1000 with integer division and gets a "k", so 250000000 becomes "250000k", while
        // exactly 100000000 is printed in full.
        long attackStat = DataManager.GetStatValue(StatType.Attack, characterData, true);
        string attackStatString = attackStat.ToString();
        if(attackStat > 100000000)
        {
            attackStat /= 1000;
            attackStatString = attackStat + "k";
        }

        long hpStat = DataManager.GetStatValue(StatType.Vitility, characterData, true);
        string hpStatString = hpStat.ToString();
        if(hpStat > 100000000)
        {
            hpStat /= 1000;
            hpStatString = hpStat + "k";
        }

        long deffenceStat = DataManager.GetStatValue(StatType.Defence, characterData, true);
        string defenceStatString = deffenceStat.ToString();
        if(deffenceStat > 100000000)
        {
            deffenceStat /= 1000;
            defenceStatString = deffenceStat + "k";
        }

        long hpRegainStat = DataManager.GetStatValue(StatType.Regen, characterData, true);

        // Haste is clamped to 0.2..5.0 before display, so a raw 7.3 shows as "5.0s" and 0.05 as
        // "0.2s".
        float hasteStat = Mathf.Clamp(DataManager.GetStatValueFloat(StatType.Haste, characterData), 0.2f, 5.0f);
        // Evade, Critical, Cooltime, Hit and Tough are fractions that the format multiplies by
        // 100, so 0.125 is shown as "12.5%". Cooltime also gets a leading minus sign.
        float dodgeStat = DataManager.GetStatValueFloat(StatType.Evade, characterData);
        float criticalStat = DataManager.GetStatValueFloat(StatType.Critical, characterData);
        float coolTime = DataManager.GetStatValueFloat(StatType.Cooltime, characterData);
        float hitStat = DataManager.GetStatValueFloat(StatType.Hit, characterData);
        float toughStat = DataManager.GetStatValueFloat(StatType.Tough, characterData);

        // Fixed at zero, so the Resist row always reads "0.0%".
        float penetStat = 0f;

        int atkBonus = characterData.bonusAttackPower;
        // While the user-info popup is shown, the sheet has 11 rows and no attack-bonus line.
        // Otherwise a twelfth "(+bonus)" row is added.
        if(SingletonMono<PopupUserInfo>.Instance.isShow)
        {
            if(characterData.unitType == UnitType.Tanker)
            {
                infoTitle.text = "Atk\r\nHP\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist\r\nHit\r\nTough";
                // Placeholders {0}..{10} follow the argument list in order and match the eleven
                // titles in infoTitle row for row.
                infoValue.text = string.Format("{0}\r\n{1}\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%\r\n{9:F1}%\r\n{10:F1}%"
                                               , attackStatString
                                               , hpStatString
                                               , defenceStatString
                                               , hasteStat
                                               , dodgeStat*100
                                               , criticalStat*100
                                               , hpRegainStat
                                               , coolTime*100
                                               , penetStat
                                               , hitStat*100
                                               , toughStat*100);
            }
            else
            {
                infoTitle.text = "Atk\r\nHP\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist\r\nHit\r\nTough";
                infoValue.text = string.Format("{0}\r\n{1}\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%\r\n{9:F1}%\r\n{10:F1}%"
                                               , attackStatString
                                               , hpStatString
                                               , defenceStatString
                                               , hasteStat
                                               , dodgeStat*100
                                               , criticalStat*100
                                               , hpRegainStat
                                               , coolTime*100
                                               , penetStat
                                               , hitStat*100
                                               , toughStat*100);
            }
            infoTitle.spacingY = 0;
            infoValue.spacingY = 0;
        }
        else
        {
            // The bonus row sits under HP for tankers and under Atk for every other unit type. The
            // title text has an empty line at the same spot so the two labels stay aligned.
            if (characterData.unitType == UnitType.Tanker)
            {
                infoTitle.text = "Atk\r\nHP\r\n\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist\r\nHit\r\nTough";
                // Here {9} is the bonus, and Hit and Tough move to {10} and {11}, so adding an
                // argument means renumbering these placeholders.
                infoValue.text = string.Format("{0}\r\n{1}\r\n(+{9})\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%\r\n{10:F1}%\r\n{11:F1}%"
                                               , attackStatString
                                               , hpStatString
                                               , defenceStatString
                                               , hasteStat
                                               , dodgeStat*100
                                               , criticalStat*100
                                               , hpRegainStat
                                               , coolTime*100
                                               , penetStat
                                               , atkBonus
                                               , hitStat*100
                                               , toughStat*100);
            }
            else
            {
                infoTitle.text = "Atk\r\n\r\nHP\r\nDEF\r\nHaste\r\nEvade\r\nCri\r\nRegen\r\nCool\r\nResist\r\nHit\r\nTough";
                infoValue.text = string.Format("{0}\r\n(+{9})\r\n{1}\r\n{2}\r\n{3:F1}s\r\n{4:F1}%\r\n{5:F1}%\r\n{6}\r\n-{7:F1}%\r\n{8:F1}%\r\n{10:F1}%\r\n{11:F1}%"
                                               , attackStatString
                                               , hpStatString
                                               , defenceStatString
                                               , hasteStat
                                               , dodgeStat*100
                                               , criticalStat*100
                                               , hpRegainStat
                                               , coolTime*100
                                               , penetStat
                                               , atkBonus
                                               , hitStat*100
                                               , toughStat*100);
            }
            // Spacing is set in both branches, so switching between the 11-row and 12-row layouts
            // never keeps the other layout's value.
            infoTitle.spacingY = -2;
            infoValue.spacingY = -2;
        }
    }

    /// <summary>
    /// Child i is tied to EquipmentType i+1 and to itemInfo[i]. The children of slotContainer must
    /// therefore be ordered like the equipment enum from its second value onward, and itemInfo
    /// needs at least as many entries as there are children.
    /// </summary>
    private void SetInventoryItem()
    {
        for(var i = 0; i < slotContainer.transform.childCount; i++)
        {
            var item = slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
            item.SetParent(this, (EquipmentType)(i+1));
            item.SetItem(characterData.itemInfo[i], justView);
        }
    }

    /// <summary>
    /// Returns whatever CharacterData.SetItem reports as the item worn in that slot before. The
    /// widget is updated and selected afterwards, and stats are rebuilt last.
    /// </summary>
    public ItemInfo SetItem(ItemInfo item)
    {
        var oldItem = characterData.SetItem(item, item.equipmentType);
        // For an item whose equipmentType is Weapon, the child searched for is
        // "CharInventoryWeapon". A missing child throws when .gameObject is read.
        var charItem = slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
        charItem.SetItem(item);
        selectedItem = charItem;
        UpdateStatInfo();

        return oldItem;
    }

    /// <summary>
    /// The equipment type is read from the widget's current item before a fresh empty ItemInfo
    /// replaces it in both the character data and the widget. Both inventories then recompute
    /// suitability, and the stats are rebuilt.
    /// </summary>
    public void SetEmpty(CharInventoryItem item)
    {
        var info = new ItemInfo();
        characterData.SetItem(info, item.GetItem().equipmentType);
        item.SetItem(info);

        SingletonMono<Inventory>.Instance.SetSuitableItems();
        SingletonMono<RuneInventory>.Instance.SetSuitableItems();
        UpdateStatInfo();
    }

    public void SelectItem(ItemInfo item)
    {
        // An item with ItemID.None only clears the selection.
        SetUnselectItems();
        if(item.itemID != ItemID.None)
        {
            var charItem = slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
            charItem.SetSelect(true);
            selectedItem = charItem;
        }
    }

    public void SetUnselectItems()
    {
        // With the character popup closed, nothing is cleared, not even selectedItem.
        if(!SingletonMono<PopupCharacter>.Instance.IsOpen()) return;

        selectedItem = null;

        // Fixed count of ten: the container needs at least ten children or GetChild throws.
        for(var i=0 ; i<10 ; i++)
        {
            var item = slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
            item.SetSelect(false);
        }
    }

    public void SetUnsuitableItems()
    {
        // Same ten-slot loop as SetUnselectItems, here setting every slot unsuitable.
        for(var i=0 ; i<10 ; i++)
        {
            var item = slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
            item.SetSuitable(false);
        }
    }

    public void SetSuitableItems()
    {
        for(var i=0 ; i<10 ; i++)
        {
            var item = slotContainer.transform.GetChild(i).gameObject.GetComponent<CharInventoryItem>();
            item.SetSuitable(true);
        }
    }

    /// <summary>
    /// Returns at once on a null item, missing character data or a closed popup. Otherwise it
    /// resets every slot to unsuitable and unselected, then marks only the matching slot suitable
    /// if the item has an equipment type and CanEquip allows it. An item with EquipmentType.None
    /// leaves every slot unsuitable.
    /// </summary>
    public void SelectSuitableItem(ItemInfo item)
    {
        if(item == null) return;
        if(characterData == null) return;
        if(!SingletonMono<PopupCharacter>.Instance.IsOpen()) return;

        SetUnsuitableItems();
        SetUnselectItems();

        if(item.equipmentType == EquipmentType.None) return;

        if(item.CanEquip(characterData))
        {
            var charItem = slotContainer.transform.Find("CharInventory" + item.equipmentType).gameObject.GetComponent<CharInventoryItem>();
            if(charItem==null) return;
            charItem.SetSuitable(true);
        }
    }
    
}
