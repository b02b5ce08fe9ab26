/*
 * Shop entry for one of three random item boxes, chosen by itemType. Init fills the title,
 * description and price texts, and OnViewInfo opens the matching info popup. OnPurchase rolls the
 * item before any payment, and the rolled item must fit in the inventory. The epic box is then
 * paid in jewels and the item added at once. The other two boxes go through UIAPManager.DoPurchase
 * with a product id and the rolled item.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomBoxItem : MonoBehaviour {

    public RandomBoxItemType itemType;

    public UILabel title;
    public UILabel content;
    public UILabel amount;

    public void Init () {
        if (itemType == RandomBoxItemType.EpicItem) {
            title.text = Locale.Text("Epic Item Random Box");
            content.text = Locale.Text("You can get an epic item by random.");
            // Jewel price formatted with thousands separators, so 1500 shows as 1,500.
            amount.text = string.Format("{0:n0}", DataManager.epicRandomItemNeedJewel);
        } else if (itemType == RandomBoxItemType.LegendItem) {
            title.text = Locale.Text("Legend~Artifact Item Random Box");
            content.text = Locale.Text("You can get a legend item or an artifact item by random.");
            // The two paid boxes show fixed localized price strings rather than a DataManager
            // value.
            amount.text = Locale.Text("3.49$");
        } else if (itemType == RandomBoxItemType.Artifact) {
            title.text = Locale.Text("Artifact Item Random Box");
            content.text = Locale.Text("You can get an artifact item by random.");
            amount.text = Locale.Text("8.49$");
        }
    }

    public void OnViewInfo() {
        if (itemType == RandomBoxItemType.EpicItem) {
            SingletonMono<PopupEpicRandomBox>.Instance.Show();
        } else if (itemType == RandomBoxItemType.LegendItem) {
            SingletonMono<PopupLegendRandomBox>.Instance.Show();
        } else if (itemType == RandomBoxItemType.Artifact) {
            SingletonMono<PopupArtifactRandomBox>.Instance.Show();
        }
    }

    public void OnPurchase() {
        ItemInfo getItem = null;
        if (itemType == RandomBoxItemType.EpicItem) {
            List<ItemInfo> items = Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, ItemQuality.Epic);
            // Random.Range with ints excludes the maximum, so the index runs from 0 to Count - 1;
            // an empty list leaves no valid index.
            getItem = items[Random.Range(0, items.Count)].Clone();
        } else if (itemType == RandomBoxItemType.LegendItem) {
            // Float Random.Range includes both ends, so rand <= 0.15 gives about a 15% artifact
            // chance. A roll of 0.1 picks from the artifact weapon list; a roll of 0.5 picks from
            // all legend equipment.
            float rand = Random.Range(0.0f, 1.0f);
            ItemQuality itemQuality = ItemQuality.Legend;
            if (rand <= 0.15f) {
                itemQuality = ItemQuality.Artifact;
            }

            if (itemQuality == ItemQuality.Legend) {
                List<ItemInfo> items = Singleton<ItemData>.Instance.GetItemList(ItemType.Equipment, itemQuality);
                getItem = items[Random.Range(0, items.Count)].Clone();
            } else {
                List<ItemInfo> items = Singleton<ItemData>.Instance.GetItemListEx(ItemType.Equipment, itemQuality, EquipmentType.Weapon);
                getItem = items[Random.Range(0, items.Count)].Clone();
            }
        } else if (itemType == RandomBoxItemType.Artifact) {
            List<ItemInfo> items = Singleton<ItemData>.Instance.GetItemListExExclude(ItemType.Equipment, ItemQuality.Artifact, EquipmentType.Weapon);
            getItem = items[Random.Range(0, items.Count)].Clone();
        }

        // The item is rolled first so inventory space is checked for that specific item before
        // anything is paid.
        if (SingletonMono<Inventory>.Instance.CheckCanAdd(getItem)) {
            if (itemType == RandomBoxItemType.EpicItem) {
                if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, DataManager.epicRandomItemNeedJewel)) {
                    Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, DataManager.epicRandomItemNeedJewel);

                    //인벤토리에 바로 추가
                    SingletonMono<Inventory>.Instance.AddItem(getItem);
                    SingletonMono<PopupPurchasedItem>.Instance.Show(getItem);
                } else {
                    // A jewel shortfall for the epic box shows the NotEnoughRuby popup.
                    SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughRuby);
                }
            } else if (itemType == RandomBoxItemType.LegendItem) {
                // For the paid boxes, payment and delivery of the rolled item are left to
                // UIAPManager.
                SingletonMono<UIAPManager>.Instance.DoPurchase("itembox1", getItem);
            } else if (itemType == RandomBoxItemType.Artifact) {
                SingletonMono<UIAPManager>.Instance.DoPurchase("itembox2", getItem);
            }
        } else {
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));
        }
    }
}
