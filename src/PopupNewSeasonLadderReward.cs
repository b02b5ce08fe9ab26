/*
 * Shows the reward table for the newbie season ladder. Show first calls SetRewardItem with the two
 * reward item IDs held in DataManager, which resolves them to ItemInfo and sets both icons. The
 * labels that follow read those resolved items, so that call must come first. Show then fills the
 * localized ranking bands, the jewel and gold amounts and the notices, plays the open animation
 * and schedules SetFocus after 0.5 seconds. The two icons open item tooltips, and Close also
 * dismisses any tooltip.
 */
using System.Globalization;
using UnityEngine;

public class PopupNewSeasonLadderReward : SingletonMono<PopupNewSeasonLadderReward>
{
    /*===========================================================================
     * Fields
     *=========================================================================*/

    public UILabel rankingLabel;
    public UILabel rewardItemLabel;
    public UILabel rewardBadgeLabel;
    public UILabel rewardRankingLabel1;
    public UILabel rewardRankingLabel2;
    public UILabel rewardRankingLabel3;
    public UILabel rewardRankingLabel4;

    public UISprite rewardItemIcon1;
    public UISprite rewardItemIcon2;
    public UILabel rewardItemLabel1;
    public UILabel rewardItemLabel2;
    public UILabel rewardItemLabel3;
    public UILabel rewardItemLabel4;

    public ItemID rewardItem;
    public ItemID rewardItem2;

    public UILabel info;
    public UILabel infoNew;

    public UILabel addJewel;
    


    /*===========================================================================
     * Private Fields
     *=========================================================================*/

    ItemInfo item;
    /// <summary>
    /// Resolved in SetRewardItem and read by Show's labels and by both tooltip handlers, so they
    /// must be set before any of those run.
    /// </summary>
    ItemInfo item2;





    /*===========================================================================
     * Public Method
     *=========================================================================*/

    public void Show()
    {
        SetRewardItem(DataManager.newRewardItem, DataManager.newRewardItem2);

        rankingLabel.text = Locale.Text("Ranking");
        rewardItemLabel.text = Locale.Text("Reward Item");
        rewardBadgeLabel.text = Locale.Text("Badge");
        rewardRankingLabel1.text = Locale.Text("1st-5th");
        rewardRankingLabel2.text = Locale.Text("6th-20th");
        rewardRankingLabel3.text = Locale.Text("21th-50th");
        rewardRankingLabel4.text = Locale.Text("51th-100th");

        rewardItemLabel1.text = item.GetItemNameBBCode();
        // Amounts are grouped with the invariant culture whatever the device language, e.g. 150000
        // becomes "150,000", and then inserted into the localized template.
        rewardItemLabel2.text = string.Format(Locale.Text("Jewel {0}ea"), string.Format(CultureInfo.InvariantCulture, "{0:N0}", DataManager.newRewardJewel));
        rewardItemLabel3.text = string.Format(Locale.Text("{0} Gold"), string.Format(CultureInfo.InvariantCulture, "{0:N0}", DataManager.newRewardGold));
        rewardItemLabel4.text = item2.GetItemNameBBCode();

        // Shows the jewel reward raised by 30000, e.g. a newRewardJewel of 20000 displays
        // "50,000".
        addJewel.text = string.Format(Locale.Text("Jewel {0}ea"), string.Format(CultureInfo.InvariantCulture, "{0:N0}", DataManager.newRewardJewel + 30000));

        info.text = Locale.Text("* You can get the season reward item via your gift box when finished current season.");
        infoNew.text = Locale.Text("* The newbie only can participate in this ladder.(14 days before join)");
        
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupNewSeasonLadderReward/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Open);
        // Invoke finds SetFocus by name, so the method must keep that exact name.
        Invoke("SetFocus", 0.5f);
    }

    public void Close()
    {
        GameObject popup = GameObject.Find("/UI Root/Popup/PopupNewSeasonLadderReward/Popup");
        UIManager.Instance.PopupAnimation(popup, PopupAnimationType.Close);

        // The tooltip is hidden as well so it does not stay on screen after the popup closes.
        ItemTooltip.Instance.DisapearTooltip();
    }

    public void OnClickItem()
    {
        Vector3 worldPosition = rewardItemIcon1.transform.position;
        // The tooltip is anchored at a fixed world-space offset from the first icon: 0.38 left and
        // 0.4 down.
        worldPosition.x -= 0.38f;
        worldPosition.y -= 0.4f;
        ItemTooltip.Instance.ShowTooltip(worldPosition, item, this);
    }

    public void OnClickItem2()
    {
        Vector3 worldPosition = rewardItemIcon2.transform.position;
        worldPosition.x -= 0.38f;
        // The second icon uses the same x shift but only 0.2 down.
        worldPosition.y -= 0.2f;
        ItemTooltip.Instance.ShowTooltip(worldPosition, item2, this);
    }

    public void SetRewardItem(ItemID itemID, ItemID itemID2)
    {
        rewardItem = itemID;

        item = Singleton<ItemData>.Instance.GetItem(rewardItem);
        rewardItemIcon1.spriteName = item.sprite;
        // The button's normal sprite is set too, because NGUI shows normalSprite whenever the
        // button returns to its normal state, which would otherwise bring back the previous image.
        rewardItemIcon1.GetComponent<UIButton>().normalSprite = item.sprite;

        rewardItem2 = itemID2;
        item2 = Singleton<ItemData>.Instance.GetItem(rewardItem2);
        rewardItemIcon2.spriteName = item2.sprite;
        rewardItemIcon2.GetComponent<UIButton>().normalSprite = item2.sprite;
    }





    /*===========================================================================
     * Private Method
     *=========================================================================*/

    void SetFocus()
    {
        UIManager.Instance.SetUICameraEventMask(LayerType.Popup);

        Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
        // The UI root is set to UI first and the popup object to Popup afterwards, so the popup
        // keeps its layer under the Popup-only event mask.
        Util.SetLayer(GameObject.Find("/UI Root/Popup/PopupNewSeasonLadderReward").transform, LayerType.Popup);
        GameManager.Instance.SetPausePlayBattle(true);
    }
}
