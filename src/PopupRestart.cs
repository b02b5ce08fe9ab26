/*
 * Tells the player that a restart is needed to apply a VIP item. Show fills the message and button
 * text and opens the popup, and Restart quits the application, which Unity ignores in the editor;
 * no method here starts the game again.
 */
using UnityEngine;

public class PopupRestart : SingletonMono<PopupRestart>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel content;
    public UILabel buttonLabel;



    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show()
    {
        // The \r\n splits the message over two lines, and it is part of the lookup key, so
        // translations must use the same text.
        content.text = Locale.Text("To apply the VIP item\r\nyou have to restart the game.");
        buttonLabel.text = Locale.Text("Quit");

        GameObject popup = GameObject.Find("/UI Root/Popup/PopupRestart/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);
    }

    public void Restart()
    {
        Application.Quit();
    }
}
