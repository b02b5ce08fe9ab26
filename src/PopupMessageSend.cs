/*
 * Composes a message to a user. Show stores the recipient id and opens the popup. OnClickSend
 * rejects empty input; otherwise it packs the id and text into a SendMessageInfo and passes it to
 * WWWManager.WriteMessage. Close gives focus back to the message reader if it is open, else to the
 * user info popup.
 */
using UnityEngine;

public class SendMessageInfo
{
    public string userID;
    public string content;
}

public class PopupMessageSend : SingletonMono<PopupMessageSend>
{
    public UIInput inputContent;
    public UILabel buttonLabel;
    public UILabel initContentLabel;

    /// <summary>
    /// Recipient id set by Show. Every send goes to the id from the latest Show.
    /// </summary>
    string userID;

    public void Show(string userID)
    {
        this.userID = userID;

        // button label
        buttonLabel.text = Locale.Text("Send");
        initContentLabel.text = Locale.Text("Touch here to type the content");

        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageSend/Popup");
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
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupMessageSend/Popup").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }

    public void Close()
    {
        GameObject go = GameObject.Find("/UI Root/Popup/PopupMessageSend/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        // The reader's isShow flag picks which popup below regains focus.
        if(PopupMessageRead.Instance.isShow)
        {
            PopupMessageRead.Instance.DoFocus();
        }
        else
        {
            PopupUserInfo.Instance.DoFocus();
        }
    }

    public void OnClickSend()
    {
        string content = inputContent.value;

        // Only an exactly empty string is rejected, so text made only of spaces is sent.
        if (content == string.Empty)
        {
            GameTooltip.Instance.Show(GameTooltipType.Custom, Locale.Text("Input the content please."));
            return;
        }

        SendMessageInfo info = new SendMessageInfo();
        info.userID = userID;
        info.content = content;

        WWWManager.Instance.WriteMessage(info);

        // Success is reported as soon as WriteMessage returns, and no result from it is checked
        // here.
        GameTooltip.Instance.Show(GameTooltipType.Custom, Locale.Text("Message sent successfully."));

        Close();
    }
}
