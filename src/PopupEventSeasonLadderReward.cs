/*
 * Fills and opens a season ladder reward popup with four rank brackets, each showing a reward item
 * whose id and amount come from static DataManager fields. Show sets the localized headings and
 * resolves the four items through ItemData. It then writes the name-and-amount labels and icon
 * sprites, opens the popup and schedules SetFocus half a second later. Close plays the close
 * animation and hides the item tooltip.
 */
using UnityEngine;

public class PopupEventSeasonLadderReward : SingletonMono<PopupEventSeasonLadderReward>
{
    public UILabel rankingLabel;
    public UILabel rewardItemLabel;
    public UILabel rewardBadgeLabel;
    public UILabel rewardRankingLabel1;
    public UILabel rewardRankingLabel2;
    public UILabel rewardRankingLabel3;
    public UILabel rewardRankingLabel4;
    public UISprite rewardItemIcon1;
    public UISprite rewardItemIcon2;
    public UISprite rewardItemIcon3;
    public UISprite rewardItemIcon4;
    public UILabel rewardItemLabel1;
    public UILabel rewardItemLabel2;
    public UILabel rewardItemLabel3;
    public UILabel rewardItemLabel4;
    public ItemID rewardItem;
    public ItemID rewardItem2;
    public UILabel info;

    /// <summary>
    /// Items for the four brackets, looked up again and overwritten on every Show.
    /// </summary>
    private ItemInfo item1;
    private ItemInfo item2;
    private ItemInfo item3;
    private ItemInfo item4;

    public void Show()
    {
        rankingLabel.text = Locale.Text("Ranking");
        rewardItemLabel.text = Locale.Text("Reward Item");
        rewardBadgeLabel.text = Locale.Text("Badge");

        rewardRankingLabel1.text = Locale.Text("1st-5th");
        rewardRankingLabel2.text = Locale.Text("6th-20th");
        rewardRankingLabel3.text = Locale.Text("21th-50th");
        rewardRankingLabel4.text = Locale.Text("51th-100th");

        // Each item is used right after lookup with no check, so each reward id must map to an
        // item in ItemData.
        item1 = Singleton<ItemData>.Instance.GetItem(DataManager.eventRewardItem1);
        item2 = Singleton<ItemData>.Instance.GetItem(DataManager.eventRewardItem2);
        item3 = Singleton<ItemData>.Instance.GetItem(DataManager.eventRewardItem3);
        item4 = Singleton<ItemData>.Instance.GetItem(DataManager.eventRewardItem4);

        // Each label is the item's BBCode-formatted name followed by the amount, so an amount of 3
        // gives the name then "x3".
        rewardItemLabel1.text = string.Format("{0} x{1}", item1.GetItemNameBBCode(), DataManager.eventRewardItem1Amount);
        rewardItemLabel2.text = string.Format("{0} x{1}", item2.GetItemNameBBCode(), DataManager.eventRewardItem2Amount);
        rewardItemLabel3.text = string.Format("{0} x{1}", item3.GetItemNameBBCode(), DataManager.eventRewardItem3Amount);
        rewardItemLabel4.text = string.Format("{0} x{1}", item4.GetItemNameBBCode(), DataManager.eventRewardItem4Amount);

        rewardItemIcon1.spriteName = item1.sprite;
        rewardItemIcon2.spriteName = item2.sprite;
        rewardItemIcon3.spriteName = item3.sprite;
        rewardItemIcon4.spriteName = item4.sprite;

        info.text = Locale.Text("* You can get the season reward item via your gift box when finished current season.");

        GameObject go = GameObject.Find("/UI Root/Popup/PopupEventSeasonLadderReward/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

        // Invoke finds SetFocus by name and runs it 0.5 s after opening.
        Invoke("SetFocus", 0.5f);
    }

    public void Close()
    {
        // Close does not undo the event mask, layers or battle pause set by SetFocus.
        GameObject go = GameObject.Find("/UI Root/Popup/PopupEventSeasonLadderReward/Popup");
        UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

        ItemTooltip.Instance.DisapearTooltip();
    }

    /// <summary>
    /// Routes UI camera events to the Popup layer only and resets all of UI Root to the UI layer.
    /// It then moves this popup's root onto Popup and pauses battle play.
    /// </summary>
    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupEventSeasonLadderReward").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }
}
