/*
 * Confirms a successful purchase. Show keeps the bought ItemInfo, fills the message, icon and name
 * label and plays the open animation. OnClickShowTooltip later passes the kept item to
 * ItemTooltip, so the tooltip must not be opened before Show. Close only plays the closing
 * animation.
 */
using UnityEngine;

public class PopupPurchasedItem : SingletonMono<PopupPurchasedItem>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel content;
    public UISprite icon;
    public UILabel iconLabel;



    /*===========================================================================
     * Private Fields
     *=========================================================================*/

    ItemInfo item;



    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show(ItemInfo item)
    {
        // Stored for OnClickShowTooltip, which needs the item after Show has returned.
        this.item = item;
        content.text = Locale.Text("The item purchase was successfully.");
        icon.spriteName = item.sprite;
        iconLabel.text = item.GetItemNameBBCode();

        GameObject popup = GameObject.Find("/UI Root/Popup/PopupPurchasedItem/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupPurchasedItem/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }

    public void OnClickShowTooltip()
    {
        Vector3 worldPosition = iconLabel.transform.position;
        // Anchors the tooltip 0.34 world units left of the name label.
        worldPosition.x -= 0.34f;
        ItemTooltip.Instance.ShowTooltip(worldPosition, item, this);
    }
}
