/*
 * Runs a daily kill quest whose target climbs through a fixed table of steps, showing progress on
 * a label and a jewel icon once the target is reached. SetQuest loads the saved step and count
 * from DataManager's user data, SetNextStep picks the target for the current step, and
 * IncreaseKillCount saves each kill. A claim goes OnClickQuest, GetReward, a connection check,
 * then CheckResult, which calls WWWManager.CheckQuestReward. DoReward pays jewels for the finished
 * target and moves to the next step. Update redraws the label every tenth frame and shifts the
 * frame left as the label widens.
 */
using UnityEngine;

public class DailyQuest : SingletonMono<DailyQuest>, iConnectResult
{
    public UILabel title;
    public UILabel content;
    public UISprite titleFrame;
    public UISprite frame;
    public UISprite jewel;

    /// <summary>
    /// After SetNextStep this holds one more than the saved step, so the next SetNextStep call
    /// raises the target.
    /// </summary>
    private int step;
    private int curCount;
    private int maxCount = 10;
    /// <summary>
    /// Frame x and label width that go together; Update offsets the frame by how far the label's
    /// width departs from 78.
    /// </summary>
    private int orgFrameX = 67;
    private int orgContentWidth = 78;

    private void Start()
    {
        this.title.text = Locale.Text("Daily Quest");

        if (DataManager.language == SystemLanguage.Japanese)
            this.titleFrame.transform.localPosition = new Vector3(15.14f, 0, 0);
    }

    public void SetQuest()
    {
        this.step = Singleton<DataManager>.Instance.userData.dailyQuestStep;
        // SetNextStep zeroes curCount and writes the clamped step back, so the saved count is read
        // only after it.
        this.SetNextStep();

        // A saved count above the target is ignored and curCount stays 0; for example, a target of
        // 10 with a saved 12 shows 0/10.
        if (Singleton<DataManager>.Instance.userData.dailyQuestCurCount <= maxCount)
            this.curCount = Singleton<DataManager>.Instance.userData.dailyQuestCurCount;

        if (this.curCount >= this.maxCount)
        {
            this.jewel.gameObject.SetActive(true);
            this.content.color = new Color(0, 1f, 0);
        }
    }

    private void Update()
    {
        // Runs on one frame in ten; the label text and frame position change at most that often.
        if (Time.frameCount % 10 != 0) return;

        if (!this.gameObject.activeSelf) return;
        if (this.content == null) return;

        this.content.text = string.Format("{0}({1}/{2})", Locale.Text("Kill"), this.curCount, this.maxCount);
        // For example, a label 100 wide gives size 22 and a frame x of 67 - 22 = 45, so the frame
        // stays the same distance from the label's left edge.
        float size = this.content.localSize.x - this.orgContentWidth;
        Vector3 pos = this.frame.transform.localPosition;
        pos.x = this.orgFrameX - size;
        this.frame.transform.localPosition = pos;
    }

    public void SetNextStep()
    {
        // Restores the light-grey, not-done look, because the new target has not been reached.
        this.content.color = new Color(0.933333337f, 0.933333337f, 0.933333337f);
        this.jewel.gameObject.SetActive(false);

        // Steps 0 to 7 map to the listed targets, and any other value, negative included, gets
        // 10000.
        if (this.step == 0)
            this.maxCount = 10;
        else if (this.step == 1)
            this.maxCount = 50;
        else if (this.step == 2)
            this.maxCount = 100;
        else if (this.step == 3)
            this.maxCount = 300;
        else if (this.step == 4)
            this.maxCount = 700;
        else if (this.step == 5)
            this.maxCount = 1200;
        else if (this.step == 6)
            this.maxCount = 2400;
        else if (this.step == 7)
            this.maxCount = 4800;
        else
            this.maxCount = 10000;

        this.curCount = 0;
        // The saved step stays within 0 to 8. Saved 3 gives target 300, stores 3 and leaves step
        // at 4, so the next call sets 700. From step 8 onward, the target stays at 10000 and 8 is
        // stored.
        this.step = Mathf.Clamp(this.step, 0, 8);
        Singleton<DataManager>.Instance.userData.dailyQuestStep = this.step;
        this.step++;
    }

    public void IncreaseKillCount()
    {
        // The count stops at the target, so IsDone's equality test holds once it is reached.
        if (this.curCount < this.maxCount)
            this.curCount++;

        if (this.curCount >= this.maxCount)
        {
            this.jewel.gameObject.SetActive(true);
            this.content.color = new Color(0, 1f, 0);
        }

        Singleton<DataManager>.Instance.userData.dailyQuestCurCount = this.curCount;
    }

    public bool IsDone()
    {
        if (this.curCount == this.maxCount)
            return true;
        else
            return false;
    }

    public int GetRewardCount()
    {
        // Integer division; with a divisor of 10, a target of 300 pays 30 jewels.
        return this.maxCount / DataManager.dailyQuestRewardDiv;
    }

    public void GetReward()
    {
        // Passes this object as the callback, so the connection result arrives in CheckResult.
        SingletonMono<WWWManager>.Instance.CheckConnect(this);
    }

    public void CheckResult(bool canConnect) {
        // With no connection, nothing happens and the quest stays claimable.
        if (canConnect) {
            SingletonMono<WWWManager>.Instance.CheckQuestReward();
        }
    }

    public void DoReward()
    {
        // The reward is taken from the goal just completed, before SetNextStep raises it.
        int rewardCount = this.GetRewardCount();
        this.SetNextStep();
        // SetNextStep already zeroed curCount; this stores the same zero so a reload starts the
        // new step fresh.
        Singleton<DataManager>.Instance.userData.dailyQuestCurCount = 0;
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, rewardCount, AssetGainReason.DailyQuest);
        Singleton<DataManager>.Instance.userData.ForceSaveToServer();
    }

    public void OnClickQuest()
    {
        // Clicks are ignored while the character popup is open.
        if (SingletonMono<PopupCharacter>.Instance.IsOpen())
            return;

        if (this.IsDone())
        {
            this.GetReward();
        }
        else
        {
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.DailyQuest);
        }
    }
}
