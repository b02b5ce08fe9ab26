/*
 * Shows the current client version next to the latest server version, with a button that opens the
 * update instructions popup.
 */
using UnityEngine;

public class PopupCheckVersion : SingletonMono<PopupCheckVersion>
{
    public UILabel versionLabel;
    public UILabel buttonLabel;
    /// <summary>
    /// Set true by Show and false by Close, so other code can tell whether the popup is up.
    /// </summary>
    public bool	   isShow;
    
	public void Show() 
    {    
        versionLabel.text = string.Format("{0}: {1}\r\n\r\n{2}: {3}",
            Locale.Text("Current Version"),
			Global.CLIENT_VERSION.GetVersion(),
            Locale.Text("Latest Version"),
            Global.SERVER_VERSION);

        buttonLabel.text = Locale.Text("How to update");

		GameObject target = GameObject.Find("/UI Root/Popup/PopupCheckVersion/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Open);
        Util.SetLayer(transform, LayerType.Popup);

        isShow = true;
    }
    
    public void Close() 
    {
        isShow = false;
        GameObject target = GameObject.Find("/UI Root/Popup/PopupCheckVersion/Popup");
		SingletonMono<UIManager>.Instance.PopupAnimation(target, PopupAnimationType.Close);
    }

    public void OnClickHowToUpdate()
    {
        SingletonMono<PopupHowToUpdate>.Instance.Show();
    }
}
