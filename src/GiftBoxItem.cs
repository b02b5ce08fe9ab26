/*
 * Fills one row of the gift box list and claims its gift. SetData sets the icon, the label and the
 * button text from a GiftInfo according to its asset type. A claim goes OnClickGet (or OnClick), a
 * connection check, then CheckResult, which disables the button and calls GetItem. GetItem grants
 * the gift and asks WWWManager to delete it. Update regularly deletes a timed speed item once its
 * term has passed.
 */
using UnityEngine;

public class GiftBoxItem : MonoBehaviour, iConnectResult
{
    public UISprite icon;
    public UILabel label;
    public UILabel buttonLabel;
    public UIButton button;
    public UIAtlas atlas;
    private GiftInfo giftInfo;
    /// <summary>
    /// Set only for Item gifts; amount changes only for materials, where it is the copy count.
    /// </summary>
    private ItemInfo item;
    private int amount = 1;

    private void Update()
    {
        // Checks once every 30 frames.
        if (Time.frameCount % 30 != 0)
            return;

        // Only SpeedItem1 gifts with a term expire; an empty term means no expiry.
        if (this.giftInfo.assetType != AssetType.SpeedItem1)
            return;

        if (this.giftInfo.term == string.Empty)
            return;

        if (Util.GetRemainServerSec(this.giftInfo.term) < 0)
        {
            SingletonMono<WWWManager>.Instance.DeleteGift(this, this.giftInfo.no);
        }
    }

    public void SetData(GiftInfo giftInfo)
    {
        this.giftInfo = giftInfo;
        this.buttonLabel.text = Locale.Text("Receive");
            
        if (giftInfo.assetType == AssetType.Gold)
        {
            this.icon.spriteName = "0063_money_64";
            // The button's normal sprite is set too, so the button's normal state shows this icon.
            this.icon.GetComponent<UIButton>().normalSprite = "0063_money_64";
            this.label.text = string.Format("{0} {1}{2}", Locale.Text("Gold"),
                Util.GetNumberFormat(giftInfo.amount), Locale.Text("ea"));
        }
        else if (giftInfo.assetType == AssetType.Jewel)
        {
            this.icon.spriteName = "Gems_01";
            this.icon.GetComponent<UIButton>().normalSprite = "Gems_01";
            this.label.text = string.Format("{0} {1}{2}", Locale.Text("Jewel"),
                Util.GetNumberFormat(giftInfo.amount), Locale.Text("ea"));
        }
        else if (giftInfo.assetType == AssetType.Item)
        {
            this.item = Singleton<ItemData>.Instance.GetItem(giftInfo.itemID);

            this.icon.spriteName = item.sprite;
            this.icon.GetComponent<UIButton>().normalSprite = item.sprite;

            // For materials, amount is a count of copies shown as "x5". For other items it is the
            // level, shown as "5lv" unless it is 1.
            if (this.item.itemType == ItemType.Material)
            {
                this.amount = giftInfo.amount;
                this.label.text = string.Format("{0} x{1}", this.item.GetItemName(), Util.GetNumberFormat(giftInfo.amount));
            }
            else
            {
                if (giftInfo.amount == 1)
                    this.label.text = this.item.GetItemName();
                else
                    this.label.text = string.Format("{0} {1}lv", this.item.GetItemName(), Util.GetNumberFormat(giftInfo.amount));
            }
        }
        else if (giftInfo.assetType == AssetType.HonorPoint)
        {
            // These types use the assigned atlas and a fixed 30x30 icon.
            this.icon.atlas = this.atlas;
            this.icon.spriteName = "honor";
            this.icon.GetComponent<UIButton>().normalSprite = "honor";
            this.icon.width = 30;
            this.icon.height = 30;
            this.label.text = string.Format("{0} {1}", Locale.Text("Honor Point"), Util.GetNumberFormat(giftInfo.amount));
        }
        else if (giftInfo.assetType == AssetType.ResetItem)
        {
            this.icon.atlas = this.atlas;
            this.icon.spriteName = "0042_holyman_64";
            this.icon.GetComponent<UIButton>().normalSprite = "0042_holyman_64";
            this.icon.width = 30;
            this.icon.height = 30;
            this.label.text = string.Format("{0}", Locale.Text("Reset Stats and Skills of All Characters"));
            this.buttonLabel.text = Locale.Text("Use");
        }
        else if (giftInfo.assetType == AssetType.SpeedItem1)
        {
            this.icon.atlas = this.atlas;
            this.icon.spriteName = "0053_dash_64";
            this.icon.GetComponent<UIButton>().normalSprite = "0053_dash_64";
            this.icon.width = 30;
            this.icon.height = 30;

            // With a term, it appears on a second line through the format's {1} slot.
            if (giftInfo.term == string.Empty)
                this.label.text = string.Format(Locale.Text("Game Speed 2X({0} Hour)"), giftInfo.amount);
            else
                this.label.text = string.Format(Locale.Text("Game Speed 2X({0} Hour)") + "\r\n" + Locale.Text("Term: {1}"), giftInfo.amount, giftInfo.term);

            this.buttonLabel.text = Locale.Text("Use");
        }
    }

    public void OnClickItemInfo()
    {
        // Gifts with no item id show no tooltip; item is set only for Item gifts.
        if (this.giftInfo.itemID == ItemID.None)
            return;

        SingletonMono<ItemTooltip>.Instance.ShowTooltip(this.icon.transform.position, this.item, this, 1, 20);
    }

    public void OnClickGet()
    {
        // Clicks are ignored while the button is disabled, which CheckResult does before granting.
        if (this.button.isEnabled)
        {
            SingletonMono<WWWManager>.Instance.CheckConnect(this);
        }
    }

    public void CheckResult(bool canConnect) {
        if (canConnect) {
            SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
            // The button stays disabled after the claim; only the full-inventory branch of GetItem
            // turns it back on.
            this.button.isEnabled = false;
            this.GetItem();
        }
    }

    public void OnClick() {
        this.OnClickGet();
    }
    
    public void GetItem()
    {
        if (giftInfo.assetType == AssetType.Gold)
        {
            // Gold, jewel and honor gifts request deletion, add the asset and then report the
            // amount in a tooltip.
            SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);
            Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Gold, this.giftInfo.amount, AssetGainReason.Gift);
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, string.Format(Locale.Text("You got the {0} golds."), Util.GetNumberFormat(giftInfo.amount)));
        }
        else if (giftInfo.assetType == AssetType.Jewel)
        {
            SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);
            Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, this.giftInfo.amount, AssetGainReason.Gift);
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, string.Format(Locale.Text("You got the {0} jewels."), Util.GetNumberFormat(giftInfo.amount)));
        }
        else if (giftInfo.assetType == AssetType.HonorPoint)
        {
            SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);
            Singleton<DataManager>.Instance.IncreaseAsset(AssetType.HonorPoint, this.giftInfo.amount, AssetGainReason.Gift);
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, string.Format(Locale.Text("You got the {0} honor points."), Util.GetNumberFormat(giftInfo.amount)));
        }
        else if (giftInfo.assetType == AssetType.ResetItem)
        {
            SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);
            // Resets every character's stats and skills, then turns restart back on and shows the
            // Reset confirmation.
            Singleton<DataManager>.Instance.userData.ResetStatsAndSkills();
            SingletonMono<UIManager>.Instance.SetEnableRestart();
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.Reset);
        }
        else if (giftInfo.assetType == AssetType.SpeedItem1)
        {
            // A timed speed item is granted only while its term has time left; at 0 seconds or
            // less it is deleted without granting.
            if (giftInfo.term != string.Empty)
            {
                if (Util.GetRemainServerSec(giftInfo.term) > 0)
                {
                    Singleton<DataManager>.Instance.userData.AddSpeedItemBuff(this.giftInfo.amount);
                }
            }
            else
            {
                Singleton<DataManager>.Instance.userData.AddSpeedItemBuff(this.giftInfo.amount);
            }

            SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);
        }
        else if (giftInfo.assetType == AssetType.Item)
        {
            // Inventory space is checked before deletion, so a full inventory keeps the gift and
            // re-enables the button for another try.
            if (SingletonMono<Inventory>.Instance.CheckCanAdd(item))
            {
                SingletonMono<WWWManager>.Instance.DeleteGift(this, giftInfo.no);

                if (this.item.itemType == ItemType.Material)
                {
                    ItemInfo tmpItem = Singleton<ItemData>.Instance.GetItem(this.item.itemID);
                    // Adds the same looked-up ItemInfo once per copy; an amount of 5 makes five
                    // AddItem calls.
                    for (int i = 0; i < this.amount; i++)
                    {
                        SingletonMono<Inventory>.Instance.AddItem(tmpItem);
                    }
                }
                else
                {
                    // Writes the gift's level onto the ItemInfo returned by SetData's lookup
                    // before adding it.
                    this.item.level = giftInfo.amount;
                    SingletonMono<Inventory>.Instance.AddItem(item);                                 
                }

                SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text( "You got the item."));
            }
            else
            {
                this.button.isEnabled = true;
                SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text("Inventory is full. You have to make\r\nan empty slot on your inventory."));
            }
        }
    }
}
