/*
 * Defines MessageInfo, one inbox message with its sender, and the message box popup that lists
 * them. LoadItem clears the grid and asks WWWManager for the message list. The reply comes back
 * through LoadMessageListEvent, which creates a MessageBoxItem per message and schedules focus.
 * Close forces a server save and hands focus back to the user info popup when it is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageInfo
{
    public int no = 0;
    public bool readed = false;
    public string title;
    public string content;
    public string date;

    public string senderUserID;
    public string senderUserName;
    public string senderUserPortrait;
}

public class PopupMessageBox : SingletonMono<PopupMessageBox>
{
    public UIGrid grid;

    public void Show()
    {
        // The load is requested before the open animation, and rows appear whenever
        // LoadMessageListEvent is called.
        LoadItem();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
    }

    public void LoadItem()
    {
        Util.DestroyChild(grid.transform);

        WWWManager.Instance.ShowMessageList(true);
    }

    public void DoFocus()
    {
        // Each call schedules one more SetFocus run 0.4 s later.
        Invoke("SetFocus", 0.4f);
    }

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupMessageBox/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageBox/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        ItemTooltip.Instance.DisapearTooltip();

        // 400 아이템의 경우에는 네트워크 지연에 의해 인벤토리 데이타가 복사되지 않아, 서버에 강제 저장을 하도록 함.
        Singleton<DataManager>.Instance.userData.ForceSaveToServer();

        // 유저 정보 팝업이 열려 있을 경우, 포커스 갱신.
        if (PopupUserInfo.Instance.isShow == true)
        {
            PopupUserInfo.Instance.DoFocus();
        }
    }

    /// <summary>
    /// Focus is scheduled only here, after the rows exist, because Show never calls DoFocus itself.
    /// </summary>
    public void LoadMessageListEvent(List<MessageInfo> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Util.CreateGameObject(GamePrefabType.UI, "MessageBoxItem");
            go.transform.parent = grid.transform;
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.localPosition = Vector3.zero;
            go.name = "Item" + i;
            go.layer = (int)LayerType.Popup;

            MessageBoxItem item = go.GetComponent<MessageBoxItem>();
            item.SetData(list[i]);

            grid.Reposition();
        }

        DoFocus();
    }
}
