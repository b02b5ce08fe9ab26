/*
 * Shows one item's icon and BBCode name, and on click opens the item tooltip at the icon's
 * position.
 */
using UnityEngine;

public class RandomItemInfo : MonoBehaviour {

    public UISprite icon;
    public UILabel title;

    ItemInfo item;

    public void SetData(ItemInfo item) {
        this.item = item;
        icon.spriteName = item.sprite;
        title.text = item.GetItemNameBBCode();
    }

    void OnClick() {
        SingletonMono<ItemTooltip>.Instance.ShowTooltip(icon.transform.position, item, this);
    }
}
