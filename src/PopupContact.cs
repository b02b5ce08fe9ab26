/*
 * Shows a contact form with a kind drop-down, an e-mail field and a question field, and sends it
 * through WWWManager. The last e-mail sent is kept in PlayerPrefs under EMail and shown again next
 * time. While the form is up, the menu popup is moved to the UI layer, and it goes back to the
 * Popup layer after Close. Japanese gets its own bitmap font and a per-frame adjustment to the
 * drop-down labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupContact : SingletonMono<PopupContact>
{
    public UILabel kindTitle;
    public UILabel emailTitle;
    public UILabel contentTitle;
    
    public UILabel kind;
    public UILabel kindLabel;
    public UILabel email;
    public UILabel content;
    public UILabel send;
    public UIPopupList popupList;
    public UISprite popupSprite;
    public UIInput emailInput;
    public UIInput contentInput;

    private GameObject popupObject;
	
    /// <summary>
    /// True between Show and Close; Update does nothing otherwise.
    /// </summary>
    private bool isShow;
	
	/// <summary>
	/// As the note below says, on Japanese the drop-down labels must keep being set to resize freely
	/// every frame, or their layout breaks.
	/// </summary>
	void Update()
	{
		// 자꾸 이곳음 건드려 주지 않으면 일본어 일때 label 이 세팅됨
		if(popupObject == null)
			return;
		
		if(isShow == false)
			return;
		
		if(DataManager.language != SystemLanguage.Japanese)
			return;

		// Checks up to four entries, named 0 to 3, under the drop-down list; missing entries are
		// skipped.
		for(int i = 0; i < 4; i ++)
		{
			Transform menuTransform = popupObject.transform.Find("Drop-down List/" + i);
			if(menuTransform != null)
			{
				UILabel label = menuTransform.GetComponent<UILabel>();
				label.overflowMethod = UILabel.Overflow.ResizeFreely;
			}
		}
	}
	
    private void SetPopupMeneLayerUI()
    {
        GameObject go = GameObject.Find("UI Root/Popup/PopupMenu/Popup").gameObject;
        Util.SetLayer(go.transform.parent, LayerType.UI); 
    }
    
    private void SetPopupMeneLayerPopup()
    { 
        GameObject go = GameObject.Find("UI Root/Popup/PopupMenu/Popup").gameObject;
        Util.SetLayer(go.transform.parent, LayerType.Popup); 
    }
    
	public void Show()
	{
        // One second later, the menu popup's parent goes to the UI layer. Close puts it back on
        // the Popup layer after the same delay.
        Invoke("SetPopupMeneLayerUI", 1f);

		popupObject = GameObject.Find("UI Root/Popup/PopupContact/Popup").gameObject;
		
		if(DataManager.language == SystemLanguage.Japanese)
		{
			kind.bitmapFont			= SingletonMono<UIManager>.Instance.jpnFont;
			kindLabel.bitmapFont	= SingletonMono<UIManager>.Instance.jpnFont;
			email.bitmapFont			= SingletonMono<UIManager>.Instance.jpnFont;
			content.bitmapFont			= SingletonMono<UIManager>.Instance.jpnFont;
			popupList.bitmapFont			= SingletonMono<UIManager>.Instance.jpnFont;
            popupSprite.MakePixelPerfect();
		}
		
		kindTitle.text = Locale.Text("Kind:");
		contentTitle.text = Locale.Text("Content:");
		kind.text = Locale.Text("General question");
		
		// With no saved e-mail, the field shows the prompt, which Send treats as empty.
		if(PlayerPrefs.GetString("EMail") == string.Empty)
			email.text = Locale.Text("Please input your email address.");
		else
			email.text = PlayerPrefs.GetString("EMail");
			
		content.text = Locale.Text("Please input your question.");
		send.text = Locale.Text("Send");
		
		List<string> list = new List<string>();
		list.Add(Locale.Text("General question"));
		list.Add(Locale.Text("Billing question"));
		list.Add(Locale.Text("Bug report"));
		// Three kinds are offered, and the first is preselected.
		popupList.items = list;
		popupList.value = Locale.Text("General question");
		
        popupSprite.MakePixelPerfect();

		GameObject target = GameObject.Find("/UI Root/Popup/PopupContact/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);

        Util.SetLayer(transform, LayerType.Popup);

        isShow = true;
    }
    
    public void Close() 
    {
        isShow = false;
        GameObject target = GameObject.Find("/UI Root/Popup/PopupContact/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
        Invoke("SetPopupMeneLayerPopup", 1f);
    }
    
    public void Send() 
    {
		// A field still showing the prompt holds no e-mail, so none is sent or saved.
		string mail = email.text == Locale.Text("Please input your email address.") ? string.Empty : email.text;
		SingletonMono<WWWManager>.Instance.SendContact(kind.text, mail, content.text);
		
		Debug.Log("kind.text:" + kind.text + ",email.text:" + email.text + ",content.text:" + content.text);
		
		// The e-mail is saved even when empty, which clears any earlier one.
		PlayerPrefs.SetString("EMail", mail);

		// OnConfirmSend removes itself when the confirm popup answers, then closes this form
		// whatever the answer.
		ConfirmPopup.confirmPopupEvent += new ConfirmEventHandler(OnConfirmSend);
		SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.SendContact);
    }
    
	private void OnConfirmSend(bool confirm)
    {
		ConfirmPopup.confirmPopupEvent -= new ConfirmEventHandler(OnConfirmSend);
		Close();
    }
}
