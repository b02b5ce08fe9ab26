/*
 * Asks for a nickname, prefilled from the stored user data. The confirm button stays disabled
 * until OnChange sees at least three characters. Closing saves the name to user data, sends it
 * through WWWManager and raises closePopupEvent; SetFocus, run half a second after Show, sets the
 * camera event mask to the Popup layer and pauses battle play.
 */
using UnityEngine;

public class PopupSetName : SingletonMono<PopupSetName> {
	
	public static event CloseEventHandler closePopupEvent;
	
	public UILabel content;
	
	public UIInput userName;
	public UILabel userNameText;
	
	public UIButton button;
	public UILabel buttonLabel;
	
	public bool isShow;
	
	public void OnClick() {
		Close();
	}
	
	public void OnChange() {
		// Example: "ab" keeps the button off, while "abc" turns it on.
		if (userNameText.text.Length < 3)
			button.isEnabled = false;
		else 
			button.isEnabled = true;
	}
	
	public void Show() {
		isShow = true;
		
		SingletonMono<UIManager>.Instance.UpdateUIFont();
		
		button.isEnabled = false;
		
		content.text = Locale.Text("Please input your nickname to use\r\nin the game.");
		buttonLabel.text = Locale.Text("Confirm");
		
		userName.value = Singleton<DataManager>.Instance.userData.userName;
		
		GameObject ro = GameObject.Find("/UI Root/Popup/PopupSetName");
		// The popup root is scaled back to full size before the open animation runs.
		ro.transform.localScale = Vector3.one;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSetName/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
		
		Invoke("SetFocus", 0.5f);
	}
	
	void SetFocus() {
		SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		
		Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
		Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupSetName/Popup").transform, LayerType.Popup);
		
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
	}
	
	// Close popup
	public void Close() {
		isShow = false;
		
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSetName/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
		
		// The name is stored and sent on every close, including a close through OnClick.
		Singleton<DataManager>.Instance.userData.SetUserName(userName.value);
		SingletonMono<WWWManager>.Instance.SetName();
		
		if (PopupSetName.closePopupEvent != null)
			PopupSetName.closePopupEvent();
	}
	
	public void Deactive() {
		GameObject popup = GameObject.Find("/UI Root/Popup/PopupSetName");
		popup.SetActive(false);
	}
}
