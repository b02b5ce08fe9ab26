/*
 * A simpler contact form. It checks that the e-mail and content are both filled in, sends them as
 * a general question, remembers the e-mail and closes.
 */
using UnityEngine;

public class PopupContact2 : SingletonMono<PopupContact2>
{
	public UILabel buttonLabel;
	public UIInput inputEMail;
    public UILabel initEmailLabel;
    public UIInput inputContent;
    public UILabel initContentLabel;

    public void Show() 
    {
        buttonLabel.text = Locale.Text("Send");
		initEmailLabel.text = Locale.Text("Touch here to type the e-mail");
		initContentLabel.text = Locale.Text("Touch here to type the content");

        inputEMail.value = PlayerPrefs.GetString("EMail");
        
        GameObject target = GameObject.Find("/UI Root/Popup/PopupContact2/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);
		
		DoFocus();
    }
    
    public void DoFocus()
    {
        // After 0.4 seconds, input moves to this popup and the battle pauses.
        Invoke("SetFocus", 0.4f);
    }
    
    private void SetFocus()
    {
        SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupContact2/Popup").transform, LayerType.Popup); 
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
    }
    
    public void Close() 
    {
        GameObject target = GameObject.Find("/UI Root/Popup/PopupContact2/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
    }

    public void OnClickSend()
    {
		string email = inputEMail.value;
		string content = inputContent.value;
		
		// An empty field stops the send with a tooltip. The e-mail is checked before the content.
		if(email == string.Empty)
		{
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text("Input the e-mail please."));
			return;
		}
		
		if(content == string.Empty)
		{
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text("Input the content please."));
			return;
		}

		SingletonMono<WWWManager>.Instance.SendContact("General", email, content);
		PlayerPrefs.SetString("EMail", email);
		
		// The success tooltip follows the send call straight away; nothing here waits for a reply.
		SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, Locale.Text("Message sent successfully."));
		Close();
    }
}
