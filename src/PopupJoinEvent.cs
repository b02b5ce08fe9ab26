/*
 * Offers a join reward. Show refreshes the UI font and shows the localized offer, and Close grants
 * the two-hour game-speed-up buff, closes the popup and raises the static closePopupEvent.
 */
using UnityEngine;

public class PopupJoinEvent : SingletonMono<PopupJoinEvent>
{
    public UILabel content;
    public UILabel buttonLabel;

    /// <summary>
    /// Static, so listeners subscribe on the type rather than on an instance. It is raised on every
    /// Close.
    /// </summary>
    public static event CloseEventHandler closePopupEvent;

    public void Show()
    {
        UIManager.Instance.UpdateUIFont();

        buttonLabel.text = Locale.Text("Confirm");

        content.text = Locale.Text("We're pleased to offer the 2x Game Speed Up Item(2 Hours)\r\n(* You can also use this item\r\nin the store for free.)");
 
        GameObject go = GameObject.Find("/UI Root/Popup/PopupJoinEvent/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
    }

    /// <summary>
    /// The buff is granted here, not in Show, so the reward comes only when the popup is dismissed.
    /// </summary>
    public void Close()
    {
        // 타임부스트 아이템 부여
        Singleton<DataManager>.Instance.userData.AddStoreItemBuff(StoreItemType.GameSpeedUp2Hour);

        GameObject go = GameObject.Find("/UI Root/Popup/PopupJoinEvent/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        // Refresh버튼만 눌러도 팝업내용이 바뀌도록 하기 위해 이벤트 호출
        if(closePopupEvent != null)
        {
            closePopupEvent();
        }
    }
}
