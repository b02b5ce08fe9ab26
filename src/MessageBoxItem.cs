/*
 * Shows one received message as a list row with sender name, a shortened text and read state, and
 * passes View, Delete and sender clicks on to WWWManager and the popups.
 */
using UnityEngine;

public class MessageBoxItem : MonoBehaviour {
	
	public UISprite frame;
	public UITexture portrait;
	public UILabel userName;
	public UILabel title;
	public UILabel buttonLabel;

	public MessageInfo messageInfo;
	public void SetData(MessageInfo messageInfo)
	{
		this.messageInfo = messageInfo;
		buttonLabel.text = Locale.Text("View");
		userName.text = messageInfo.senderUserName;
		// Keeps at most the first 10 characters and always adds "..", so "Hello there friend"
		// becomes "Hello ther.." and "Hi" becomes "Hi..".
		var length = Mathf.Clamp(messageInfo.content.Length, 0, 10);
		title.text = messageInfo.content.Substring(0, length) + "..";
		
		// Read rows get a plain white frame and unread rows a tinted one.
		if(messageInfo.readed)
		{
			frame.color = new Color(1, 1, 1);			
		}
		else
		{
			frame.color = new Color(1.0f, 0.956862747f, 0.7294118f);
		}

		SingletonMono<WWWManager>.Instance.GetImage(messageInfo.senderUserPortrait, this);
	}

	public void OnClickSenderUserInfo()
	{
		SingletonMono<PopupUserInfo>.Instance.Show(messageInfo.senderUserID, 8);
	}
	
	public void OnClickRead()
	{
		// The read request and the popup start together; the popup does not wait for the request.
		SingletonMono<WWWManager>.Instance.ReadedMessage(this, messageInfo.no);
		SingletonMono<PopupMessageRead>.Instance.Show(this);
	}
	
	public void OnClickDelete()
	{
		SingletonMono<WWWManager>.Instance.DeleteMessage(this, messageInfo.no);
	}

	public void SetPortrait(Texture2D texture)
	{
		portrait.mainTexture = texture;
	}
}
