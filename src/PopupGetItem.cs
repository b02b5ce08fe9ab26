/*
 * Announces a received item. Show stores it, sets the message, icon and BBCode name, and opens the
 * popup; clicking the name opens the tooltip for the stored item.
 */
using UnityEngine;

public class PopupGetItem : SingletonMono<PopupGetItem>
{
    public UILabel content;
    public UISprite icon;
    public UILabel iconLabel;

    ItemInfo item;

    public void Show(ItemInfo item)
    {
        this.item = item;

        content.text = Locale.Text("You got the item.");
        icon.spriteName = item.sprite;
        iconLabel.text = item.GetItemNameBBCode();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupGetItem/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupGetItem/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
    }

    public void OnClickShowTooltip()
    {
        Vector3 pos = iconLabel.transform.position;
        // The tooltip anchor sits 0.34 world units left of the name label.
        pos.x -= 0.34f;

        ItemTooltip.Instance.ShowTooltip(pos, item, this, 1.0f, 7);
    }
}
