/*
 * Shows a fixed, localized app-update instruction popup and records whether it is open in the
 * public isShow flag.
 */
using UnityEngine;

public class PopupHowToUpdate : SingletonMono<PopupHowToUpdate>
{
    public UILabel howto;

    public bool isShow = false;

    public void Show()
    {
        howto.text = Locale.Text("Please run the Google Play -> My app/game list -> EveryoneRPG app update.\r\n\r\n*EveryoneRPG app information page is a problem that does not change update button.");

        GameObject go = GameObject.Find("/UI Root/Popup/PopupHowToUpdate/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // Focus is set right away by moving this object's hierarchy to the Popup layer, without
        // changing the camera event mask or pausing battle.
        Util.SetLayer(transform, LayerType.Popup);

        isShow = true;
    }

    public void Close()
    {
        isShow = false;

        GameObject go = GameObject.Find("/UI Root/Popup/PopupHowToUpdate/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
    }
}
