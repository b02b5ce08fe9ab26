/*
 * Shows one of the user's accounts with its name, PvP3/PvP5/PvP8 power and portrait. When Change
 * is clicked, it asks WWWManager to change the device to that account's user ID.
 */
using UnityEngine;

public class MyAccountItem : MonoBehaviour {
	
	public UISprite frame;
	public UITexture portrait;
	public UILabel userName;
	public UILabel title;
	public UILabel buttonLabel;
	public UIButton button;

	public AccountInfo accountInfo;
	public void SetData(AccountInfo accountInfo)
	{
		this.accountInfo = accountInfo;
		buttonLabel.text = Locale.Text("Change");
		userName.text = accountInfo.userName;
		title.text = string.Format("PvP3:{0}, PvP5:{1}, PvP8:{2}", accountInfo.PvP3Power, accountInfo.PvP5Power, accountInfo.PvP8Power);
		SingletonMono<WWWManager>.Instance.GetImage(accountInfo.userPortrait, this);
	}

	public void OnClickUserInfo()
	{
		SingletonMono<PopupUserInfo>.Instance.Show(accountInfo.userID, 8);
	}
	
	public void OnClickChange()
	{
		// The button is disabled before the request, and this class never enables it again.
		button.isEnabled = false;
		SingletonMono<WWWManager>.Instance.ChangeDevice(accountInfo.userID);
	}
	
	public void SetPortrait(Texture2D texture)
	{
		portrait.mainTexture = texture;
	}
}
