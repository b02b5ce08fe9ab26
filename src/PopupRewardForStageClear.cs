/*
 * Shows the rewards for clearing a stage. Show opens the popup object named PopupRewardItem, then
 * fills gold, jewel and item fields from its three arguments; Close closes that same object.
 */
using UnityEngine;

public class PopupRewardForStageClear : SingletonMono<PopupRewardForStageClear>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel content;
    public UILabel jewelCount;
    public UISprite icon;
    public UILabel iconLabel;
    public UILabel buttonLabel;



    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show(int reward, int jewel, int item)
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupRewardItem/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);

        // The reward argument is multiplied by 1000 for display, e.g. 5 shows as
        // Util.GetNumberFormat(5000) followed by the localized caption.
        int goldCount = reward * 1000;
        content.text = string.Format("{0} {1}", Util.GetNumberFormat(goldCount), Locale.Text("Stage Clear Reward"));
        jewelCount.text = string.Format("{0}{1}", Util.GetNumberFormat(jewel), Locale.Text("ea"));

        // The item argument is cast straight to ItemID and resolved through ItemData for its
        // sprite and name.
        var info = Singleton<ItemData>.Instance.GetItem((ItemID)item);
        icon.spriteName = info.sprite;
        iconLabel.text = info.GetItemNameBBCode();
                

        buttonLabel.text = Locale.Text("Get Reward To My Gift Box");
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupRewardItem/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }
}
