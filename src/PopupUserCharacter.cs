/*
 * Shows one character's details in a popup. Show always refreshes the data but plays the open
 * animation and sets the layer only when isShow is false, so repeated calls just swap the content.
 * Close animates out, clears isShow and hides any item tooltip.
 */
using UnityEngine;

public class PopupUserCharacter : SingletonMono<PopupUserCharacter>
{
    public InventoryCharacter inventoryCharacter;
    public static event CloseEventHandler closePopupEvent;
    bool isShow;
    CharacterData data;

    public void Show(CharacterData data)
    {
        this.data = data;

        SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
        if (isShow == false)
        {
            GameObject popup = GameObject.Find("/UI Root/Popup/PopupUserCharacter/Popup");

            SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open, true);
            Util.SetLayer(popup.transform.parent, LayerType.Popup);
            isShow = true;
        }

        inventoryCharacter.SetCharacterData(data, true);
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupUserCharacter/Popup");

        SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close, true);

        isShow = false;
        SingletonMono<ItemTooltip>.Instance.DisapearTooltip();
    }
}
