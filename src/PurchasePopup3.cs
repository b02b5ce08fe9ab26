/*
 * Shows the not-enough-jewels popup, whose texts are set once in Start, and offers two exits.
 * Closing raises closePopupEvent and confirmPopupEvent(false). Entering the shop raises only
 * confirmPopupEvent(true), closes every popup and opens the store menu.
 */
using UnityEngine;
using LitJson;

public class PurchasePopup3 : MonoBehaviour {

    public UILabel content;
    public UILabel storeButton;

    public static event CloseEventHandler closePopupEvent;
    public static event ConfirmEventHandler confirmPopupEvent;

    void Start() {
        content.text = Locale.Text("You have not enough jewel.\r\nDo you want to get more?");
        storeButton.text = Locale.Text("Enter Shop");
    }

    void Update() {

    }

    public void ShowPopup() {
        GameObject popupObject = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObject, PopupAnimationType.Open, 0.05f);
    }

    public void OnClickClose() {
        GameObject popupObject = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObject, PopupAnimationType.Close, 0.0f);

        if (closePopupEvent != null) {
            closePopupEvent();
        }

        // Listeners of confirmPopupEvent get false here, so they can tell a dismissal from the
        // shop choice.
        if (confirmPopupEvent != null) {
            confirmPopupEvent(false);
        }
    }

    public void OnClickStore() {
        GameObject popupObject = GameObject.Find("/UI Root/Popup/PopupPurchase3/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popupObject, PopupAnimationType.Close, 0.0f);

        if (confirmPopupEvent != null) {
            confirmPopupEvent(true);
        }

        // Confirm listeners run before all popups close and the store opens.
        SingletonMono<UIManager>.Instance.AllPopupClose();
        SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Store);
    }
}
