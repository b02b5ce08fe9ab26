/*
 * Fills one shop row that sells an item for honor points. SetItem sets the icon, name and price.
 * Update enables the buy button only while the balance covers the price. OnClickBuy disables the
 * button and opens a Buy confirm popup. Its answer arrives in OnConfirmToBuy, which checks funds
 * and inventory space again, deducts the points, adds the item, saves, and re-enables the button.
 */
using UnityEngine;

public class HonorPointItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel name;
    public UILabel honor;
    public UIButton button;

    private int needHonor;
    private ItemInfo item;
    /// <summary>
    /// Copies per purchase: 99 for materials, 1 for anything else.
    /// </summary>
    private int amount = 1;

    private void Update()
    {
        // Left as OnClickBuy set it while the confirm popup is open.
        if (SingletonMono<UIManager>.Instance.confirmPopup.activeSelf)
            return;

        // For example, a price of 500 with 499 points disables the button.
        if (this.needHonor > Singleton<DataManager>.Instance.GetAsset(AssetType.HonorPoint))
            this.button.isEnabled = false;
        else
            this.button.isEnabled = true;
    }

    public void SetItem(ItemInfo item)
    {
        this.item = item;
        this.icon.spriteName = item.sprite;
        this.needHonor = item.GetNeedHonorPoint();
        this.honor.text = Util.GetNumberFormat(this.needHonor);
        // Item types other than Equipment and Material leave the name label unchanged.
        if (item.itemType == ItemType.Equipment)
        {
            this.name.text = item.GetItemNameBBCode();
        }
        else if (item.itemType == ItemType.Material)
        {
            this.amount = 99;
            this.name.text = item.GetItemNameBBCode() + " x" + this.amount;
        }
    }

    public void OnClickBuy()
    {
        this.button.isEnabled = false;
        // Subscribes before showing the popup; OnConfirmToBuy removes the handler whatever the
        // answer.
        ConfirmPopup.confirmPopupEvent += this.OnConfirmToBuy;
        SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Buy);
    }

    public void OnConfirmToBuy(bool confirm)
    {
        if (confirm)
        {
            // The balance is checked again because it can change between the click and the
            // confirmation.
            if (this.needHonor <= Singleton<DataManager>.Instance.GetAsset(AssetType.HonorPoint))
            {
                if (SingletonMono<Inventory>.Instance.CheckCanAdd(item))
                {
                    Singleton<DataManager>.Instance.ConsumeAsset(AssetType.HonorPoint, this.needHonor);

                    if (this.item.itemType == ItemType.Material)
                    {
                        ItemInfo tmpItem = Singleton<ItemData>.Instance.GetItem(this.item.itemID);
                        // Adds the same looked-up ItemInfo 99 times.
                        for (int i = 0; i < this.amount; i++)
                        {
                            SingletonMono<Inventory>.Instance.AddItem(tmpItem);
                        }
                    }
                    else
                    {
                        // Equipment gets a fresh ItemInfo from ItemData rather than the row's own
                        // item.
                        SingletonMono<Inventory>.Instance.AddItem(Singleton<ItemData>.Instance.GetItem(this.item.itemID));
                    }

                    Singleton<DataManager>.Instance.userData.ForceSaveToServer();
                    SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text( "You got the item."));
                }
                else
                {
                    SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));
                }
            }
        }

        ConfirmPopup.confirmPopupEvent -= this.OnConfirmToBuy;
        // Update corrects this from the balance on the next frame.
        this.button.isEnabled = true;
    }

    public void OnClickItemInfo()
    {
        // Items with no id show no tooltip.
        if (this.item.itemID == ItemID.None)
            return;

        SingletonMono<ItemTooltip>.Instance.ShowTooltip(this.icon.transform.position, this.item, this, 1, 20);
    }
}
