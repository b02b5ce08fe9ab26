/*
 * Displays one message from the message box. Show copies the date, content, portrait and sender
 * name from the MessageBoxItem and keeps the item for the reply, delete and user-info buttons.
 * isShow lets PopupMessageSend decide where focus goes back to.
 */
using UnityEngine;

public class PopupMessageRead : SingletonMono<PopupMessageRead>
{
    public UITexture portrait;
    public UILabel username;
    public UILabel date;
    public UILabel content;
    public UILabel reply;
    public UILabel delete;

    public bool isShow = false;

    MessageBoxItem item;

    public void Show(MessageBoxItem item)
    {
        isShow = true;

        this.item = item;

        date.text = item.messageInfo.date;
        content.text = item.messageInfo.content;

        reply.text = Locale.Text("Reply");
        delete.text = Locale.Text("Del");

        // The portrait and name come from the list row's widgets rather than from messageInfo, so
        // they match whatever the row currently shows.
        portrait.mainTexture = item.portrait.mainTexture;
        username.text = item.userName.text;

        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageRead/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        DoFocus();
    }

    public void DoFocus()
    {
        Invoke("SetFocus", 0.4f);
    }

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupMessageRead/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void Close()
    {
        isShow = false;

        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageRead/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        // Closing returns focus to the message box underneath.
        PopupMessageBox.Instance.DoFocus();
    }

    public void OnClickDelete()
    {
        // Deletion is handed to the row before closing, so the row must still exist when this
        // runs.
        item.OnClickDelete();
        Close();
    }

    public void OnClickReply()
    {
        // The reply goes to the sender id of the message being read.
        PopupMessageSend.Instance.Show(item.messageInfo.senderUserID);
    }

    public void OnClickUserInfo()
    {
        Debug.Log("OnClickUserInfo()");
        PopupUserInfo.Instance.Show(item.messageInfo.senderUserID, 40);
    }
}
