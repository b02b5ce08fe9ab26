/*
 * Shows a system-level message popup for version updates, server shutdown and connection errors.
 * ShowPopup saves the UI camera's event mask, limits input to the System layer, and fills the
 * title, text and button for the popup type. OnClickButton acts on the stored type, and Close
 * raises closePopupEvent, restores the saved mask, clears Util.isShowSystemPopup and destroys the
 * popup.
 */
using UnityEngine;
using System;

public class PopupSystem : MonoBehaviour {
	
	public GameObject closeButton;
	
	public UILabel title;
	public UILabel content;
	
	public UILabel buttonTitle;
	
	public static event CloseEventHandler closePopupEvent;
	
	/// <summary>
	/// Holds the mask that was in force before ShowPopup, and Close puts it back.
	/// </summary>
	LayerMask prevMask;
	
	SystemPopupType pt;
	
	public UIFont jpnFont;
	
	void Start() {
		
	}
	
	void Update() {
		
	}
	
	public void ShowPopup(SystemPopupType pt, string description = "") {
		
		this.pt = pt;

		if (DataManager.language == SystemLanguage.Japanese) {
			title.bitmapFont = jpnFont;
			content.bitmapFont = jpnFont;
			buttonTitle.bitmapFont = jpnFont;
		}
		
		transform.position = Vector3.zero;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1f, 1f, 1f);
		
		UICamera mainCamera = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
		prevMask = mainCamera.eventReceiverMask;
		// Only objects on the System layer receive input while this popup is shown.
		mainCamera.eventReceiverMask = 1 << (int)Layer.System;
		
		if (pt == SystemPopupType.Upgrade) {
			title.text = "New Version Ready";
			content.text = Locale.Text("You have to download the latest version.");
			buttonTitle.text = Locale.Text("Download");
			
			// Without the close button, the button action is the only way out of this popup.
			closeButton.gameObject.SetActive(false);
		}
		else if (pt == SystemPopupType.ShallYouDownload) {
			title.text = "New Version Ready";
			content.text = Locale.Text("The latest version available.");
			buttonTitle.text = Locale.Text("Download Now");
		}
		else if (pt == SystemPopupType.Change) {
			title.text = "New Version Ready";
			content.text = string.Format(Locale.Text("It is changed into {0}.\r\nWould you like to get the new game now?\r\n(* Keep your game data)"), Global.NEW_PACKAGE_NAME);
			buttonTitle.text = Locale.Text("Download Now");
		}
		else if (pt == SystemPopupType.ServerDown) {
			title.text = "Server Down";
			content.text = description;
			buttonTitle.text = Locale.Text("Quit");
			
			closeButton.gameObject.SetActive(false);
		}
		else if (pt == SystemPopupType.ConnectError) {
			title.text = "Connect Error";
			content.text = Locale.Text("Connect to server failed. Try to connect again.");
			buttonTitle.text = Locale.Text("Try to connect");
		}
	}
	
	public void OnClickClose() {
		Close();
	}
	
	public void OnClickButton() {
		if (pt == SystemPopupType.Upgrade) {
			// For Upgrade and Change the popup stays open after the link opens; only
			// ShallYouDownload also closes itself.
			Application.OpenURL(Global.DOWNLOAD_URL);
		}
		else if (pt == SystemPopupType.Change) {
			Application.OpenURL(Global.CHANGE_URL);
		}
		else if (pt == SystemPopupType.ShallYouDownload) {
			Application.OpenURL(Global.DOWNLOAD_URL);
			Close();
		}
		else if (pt == SystemPopupType.ServerDown) {
			Application.Quit();
		}
		else if (pt == SystemPopupType.ConnectError) {
			// Reloads the first scene so the connection is tried again.
			Application.LoadLevel(0);
		}
		else {
			Close();
		}
	}
	
	void Close() {
		if (closePopupEvent != null)
			closePopupEvent();
		
		UICamera mainCamera = GameObject.Find("/UI Root/Camera").GetComponent<UICamera>();
		mainCamera.eventReceiverMask = prevMask;
		
		Util.isShowSystemPopup = false;
		
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
