/*
 * Game-over popup that offers a restart, a revive paid in jewels, or quitting, with an optional
 * ten-second countdown that restarts on its own. ShowPopup (skipped in PvP) fills the labels,
 * subscribes to the close events of three other popups, plays the open animation and lays out the
 * auto buttons. Close undoes those subscriptions, resets the countdown, raises closePopupEvent and
 * plays sounds. SetFocus pauses or resumes the countdown and moves the popup between layers while
 * another popup covers it. The countdown runs only while canAutoRestart, read from user data, and
 * enabeCounting are both true.
 */
using UnityEngine;
using System.Collections;

public class GameOverPopup : MonoBehaviour
{
    public UILabel count;
    public UIButton autoRestart;
    public UIButton autoRevive;

    public UILabel needJewel;

    public GameObject restart;
    public GameObject revive;
    public UIScrollBar scrollbar;

    public UISprite frame;
    public UILabel stage;

    public UILabel gameoverContent;
    public UILabel restartContent;
    public UILabel restartButtonTitle;

    private bool executedAuto = false;
    public event CloseEventHandler closePopupEvent;

    private int restartCount = 0;
    private bool canAutoRestart;
    /// <summary>
    /// False pauses the countdown; sumTimeForCount keeps its value, so resuming continues where it
    /// stopped.
    /// </summary>
    private bool enabeCounting = false;
    private float sumTimeForCount = 0.0f;
    /// <summary>
    /// Seconds before an automatic restart.
    /// </summary>
    private const float MAX_FOR_COUNT = 10.0f;

    private void Start()
    {
        this.restartButtonTitle.text = Locale.Text("Restart");
        this.gameoverContent.text = Locale.Text("Unfortunately you are annihilated.\r\nWhat do you want to do?");
        this.restartContent.text = Locale.Text("Start again from the first stage");
        this.stage.text = string.Format(Locale.Text("Start again from the {0}th stage"), Singleton<DataManager>.Instance.userData.GetRestartStage());
    }

    private void Update()
    {
        if (canAutoRestart && enabeCounting)
        {
            if (sumTimeForCount < MAX_FOR_COUNT)
            {
                this.sumTimeForCount += Time.deltaTime;
                // For example, after 3.4 seconds, 10 - 3.4 = 6.6 rounds up to 7, and the button
                // reads "Restart(7s)" in the localized words.
                int remainTime = Mathf.CeilToInt(MAX_FOR_COUNT - sumTimeForCount);
                this.restartButtonTitle.text = string.Format("{0}({1}{2})", Locale.Text("Restart"), remainTime.ToString(),  Locale.Text("s"));
            }
            else
            {
                // Cleared first so the restart fires once; it becomes true again only when
                // ShowPopup reads user data.
                canAutoRestart = false;
                this.OnClickRestart();
            }
        }
    }

    private void OnClosePopupEvent()
    {
        // Closing a covering popup hands focus back and resumes the countdown.
        SetFocus(true);
    }

    private bool GetEnableCounting()
    {
        if (Singleton<DataManager>.Instance.IsAutoRestart() || Singleton<DataManager>.Instance.IsAutoRevive())
            return this.enabeCounting;
        return false;
    }

    public void SetFocus(bool focus)
    {
        if (focus)
        {
            this.enabeCounting = true;
            // Moves UI camera events to the Popup layer and puts this popup on it; losing focus
            // puts the popup back on the UI layer.
            SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
            Util.SetLayer(this.transform, LayerType.Popup);
        }
        else
        {
            this.enabeCounting = false;
            Util.SetLayer(this.transform, LayerType.UI);
        }
    }

    public long GetNeedAmount(AssetType at)
    {
        // Heart gives the restart cost; any other asset type gives the revive jewel cost.
        if (at == AssetType.Heart)
            return DataManager.GetNeedToRestartHeart();
        else
            return DataManager.GetNeedToReviveJewel();
    }

    public void ShowPopup()
    {
        if (SingletonMono<GameManager>.Instance.isPvPMode)
            return;
        
        this.restartButtonTitle.text = Locale.Text("Restart");
		// Read fresh on each opening, so a purchase made since the last game over is picked up.
		this.canAutoRestart = Singleton<DataManager>.Instance.userData.CanAutoRestart ();
        this.needJewel.text = DataManager.GetNeedToReviveJewel().ToString();
        this.count.text = DataManager.GetRestartCount().ToString();
        this.restartCount = DataManager.GetRestartCount();
        // Counting starts at the elapsed time left by the last Close, which resets it to 0.
        this.enabeCounting = true;
        this.stage.text = string.Format(Locale.Text("Start again from the {0}th stage"), Singleton<DataManager>.Instance.userData.GetRestartStage());

        // Each ShowPopup adds one handler to each event, so every call must be matched by a Close
        // that removes them.
        PurchasePopup2.closePopupEvent += this.OnClosePopupEvent;
        PurchasePopup3.closePopupEvent += this.OnClosePopupEvent;
        ConfirmPopup.closePopupEvent += this.OnClosePopupEvent;

		GameObject go = GameObject.Find("/UI Root/Popup/PopupGameOver/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Open, 0);
        // The buttons' coroutine runs once the popup is active.
        this.UpdateAutoButton();

		// The restart hint appears half a second later, only when auto restart is unavailable;
		// Close cancels it if it is still pending.
		if (!canAutoRestart)
			this.Invoke("ShowTooltip", 0.5f);
    }

    void ShowTooltip() {
        SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Restart);
    }

    private void Close()
    {
        this.CancelInvoke("ShowTooltip");
        // 게임오버 팝업 안에 들어갈 경우 창 닫을 때 툴팁도 지워줌 
        if (!canAutoRestart)
            SingletonMono<GameTooltip>.Instance.OnClick();

        GameObject go = GameObject.Find("/UI Root/Popup/PopupGameOver/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(go, PopupAnimationType.Close);
        
        // Stops and rewinds the countdown, so the next opening counts down from 10 again.
        this.enabeCounting = false;
        this.sumTimeForCount = 0.0f;

        PurchasePopup2.closePopupEvent -= this.OnClosePopupEvent;
        PurchasePopup3.closePopupEvent -= this.OnClosePopupEvent;
        ConfirmPopup.closePopupEvent -= this.OnClosePopupEvent;

        this.executedAuto = false;
        if (this.closePopupEvent != null)
            this.closePopupEvent();

        SoundManager.instance.playSound("gameover");
        SoundManager.instance.PlayBGM();
    }

    public void OnClickGameQuit()
    {
        // Gives up focus first, so the countdown pauses under the quit popup.
        SetFocus(false);
        SingletonMono<GameManager>.Instance.GameQuitPopup();
    }

    public void OnClickRestart()
    {
        // Unpauses the battle before restarting.
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
        SingletonMono<GameManager>.Instance.DoRestart();
        this.Close();
    }

    public void OnClickRevive()
    {
        // A zero jewel cost skips the balance check and revives at once.
        if (GetNeedAmount(AssetType.Jewel) == 0)
        {
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
            Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel));
            SingletonMono<GameManager>.Instance.DoRevive();
            this.Close();
            return;
        }

        if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel)))
        {
            SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
            Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount(AssetType.Jewel));
            SingletonMono<GameManager>.Instance.DoRevive();
            this.Close();
        }
        else
        {
            // Too few jewels: the countdown pauses under the NotEnoughRuby popup, and
            // OnConfirmPopupEvent removes itself and restores focus whatever the answer.
            SetFocus(false);
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughRuby);
            ConfirmPopup.confirmPopupEvent += this.OnConfirmPopupEvent;
        }
    }

    private void OnConfirmPopupEvent(bool confirm)
    {
        ConfirmPopup.confirmPopupEvent -= this.OnConfirmPopupEvent;
        this.SetFocus(true);
    }

    public void OnClickAutoRestart()
    {
        Singleton<DataManager>.Instance.SetAutoRestart();
        this.UpdateAutoButton();
    }

    public void OnClickAutoRevive()
    {
        Singleton<DataManager>.Instance.SetAutoRevive();
        this.UpdateAutoButton();
    }

    private void UpdateAutoButton()
    {
        StartCoroutine(coUpdateAutoButton());
    }

    private IEnumerator coUpdateAutoButton()
    {
        // Waits a frame before reading the auto settings, and another before setting the revive
        // sprite.
        yield return null;

        if (Singleton<DataManager>.Instance.IsAutoRestart())
            this.autoRestart.normalSprite = "skillA";
        else
            this.autoRestart.normalSprite = "skillAdisabled";

        yield return null;

        if (Singleton<DataManager>.Instance.IsAutoRevive())
            this.autoRevive.normalSprite = "skillA";
        else
            this.autoRevive.normalSprite = "skillAdisabled";

        // With both auto options off, the count is hidden, the frame is 485 tall and the buttons
        // sit at -197 and -353. Otherwise the frame is 574, the buttons move down to -285 and
        // -443, and the countdown restarts from 0.
        if (!Singleton<DataManager>.Instance.IsAutoRestart() && !Singleton<DataManager>.Instance.IsAutoRevive())
        {
            this.count.gameObject.SetActive(false);
            this.frame.height = 485;
            // Going through a Vector2 drops the position's z, so the button's z becomes 0 when the
            // position is written back.
            Vector2 pos = this.restart.transform.localPosition;
            pos.y = -197;
            this.restart.transform.localPosition = pos;
            pos = this.revive.transform.localPosition;
            pos.y = -353;
            this.revive.transform.localPosition = pos;
        }
        else
        {
            sumTimeForCount = 0.0f;
            this.frame.height = 574;
            Vector2 pos = this.restart.transform.localPosition;
            pos.y = -285;
            this.restart.transform.localPosition = pos;
            pos = this.revive.transform.localPosition;
            pos.y = -443;
            this.revive.transform.localPosition = pos;
            this.count.gameObject.SetActive(true);
        }
    }
}
