/*
 * Runs one match button per PvP mode. Start registers it in UIManager.pvpItems and localizes its
 * labels. For the three ladder modes, Update refreshes a season countdown every 60th frame.
 * OnClickMatch runs a chain of eligibility checks; if all pass it starts coWaitForBattle, which
 * animates the label until a battle can start, then asks WWWManager for an opponent and listens on
 * opponentFoundEvent. Hearts are spent only in OnOpponentFoundEvent once an opponent arrives, and
 * each failed check re-enables the PvP buttons instead.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using LitJson;

public class PvPItemButton : MonoBehaviour {
    /// <summary>
    /// Mode this button searches. It is set per instance and compared throughout to pick ladder
    /// behaviour and the reward popup.
    /// </summary>
    public PvPType pvpType = PvPType.PVP3;
    /// <summary>
    /// Hearts required to start a search; they are spent only once an opponent is found.
    /// </summary>
    public int needHeart = 1;
    public UIButton button;
    public UILabel buttonLabel;
    public UILabel rewardLabel;
    public UIButton rewardButton;
    public UILabel info;

    /// <summary>
    /// Time accumulated by UpdateLadderInfo toward its five-second refresh threshold.
    /// </summary>
    float sumTime;
    /// <summary>
    /// Set true by every OnClickMatch call, before any check runs.
    /// </summary>
    public static bool searchingPVP = false;

    void Start() {
        SingletonMono<UIManager>.Instance.pvpItems.Add(this);

        rewardLabel.text = Locale.Text("Reward") + ":";
        buttonLabel.text = Locale.Text("Search");

        // The reward amount label is written only when this mode pays a jewel reward above zero.
        if (DataManager.GetJewelForPvPWin(pvpType) > 0) {
            transform.Find("Amount").GetComponent<UILabel>().text = DataManager.GetJewelForPvPWin(pvpType).ToString();
        }

        if (pvpType == PvPType.NewSeasonLadder) {
            transform.Find("Sprite/Icon/Label").GetComponent<UILabel>().text = Locale.Text("Newbie");
        } else if (pvpType == PvPType.EventSeasonLadder) {
            transform.Find("Sprite/Icon/Label").GetComponent<UILabel>().text = Locale.Text("Event");
        }
    }

    void Update() {
        // Non-ladder modes have no countdown.
        if (pvpType != PvPType.Ladder && pvpType != PvPType.NewSeasonLadder && pvpType != PvPType.EventSeasonLadder) {
            return;
        }

        // Countdown text is refreshed only on every 60th frame.
        if (Time.frameCount % 60 != 0) {
            return;
        }

        if (pvpType == PvPType.Ladder) {
            // A countdown at zero seconds appears as "0" followed by the localized "s" unit. At
            // that point the label reads End and a ladder refresh is attempted.
            if (Util.GetRemainServerDate(Singleton<DataManager>.Instance.ladderSeasonEndDate) == string.Format("0{0}", Locale.Text("s"))) {
                rewardLabel.text = Locale.Text("End");

                //종료되면 다시 정보를 갱신
                UpdateLadderInfo();
            } else {
                // While the season end date is still empty, the label keeps its previous text.
                if (Singleton<DataManager>.Instance.ladderSeasonEndDate != string.Empty) {


                    rewardLabel.text = string.Format("{0}: {1}", Locale.Text("Remain"), Util.GetRemainServerDate(Singleton<DataManager>.Instance.ladderSeasonEndDate));
                }
            }
        } else if (pvpType == PvPType.NewSeasonLadder) {
            if (Util.GetRemainServerDate(Singleton<DataManager>.Instance.newLadderSeasonEndDate) == string.Format("0{0}", Locale.Text("s"))) {
                rewardLabel.text = Locale.Text("End");

                //종료되면 다시 정보를 갱신
                UpdateLadderInfo();
            } else {
                if (Singleton<DataManager>.Instance.newLadderSeasonEndDate != string.Empty) {


                    rewardLabel.text = string.Format("{0}: {1}", Locale.Text("Remain"), Util.GetRemainServerDate(Singleton<DataManager>.Instance.newLadderSeasonEndDate));
                }
            }
        } else if (pvpType == PvPType.EventSeasonLadder) {
            if (Util.GetRemainServerDate(Singleton<DataManager>.Instance.eventLadderSeasonEndDate) == string.Format("0{0}", Locale.Text("s"))) {
                rewardLabel.text = Locale.Text("End");

                //종료되면 다시 정보를 갱신
                UpdateLadderInfo();
            } else {
                if (Singleton<DataManager>.Instance.eventLadderSeasonEndDate != string.Empty) {


                    rewardLabel.text = string.Format("{0}: {1}", Locale.Text("Remain"), Util.GetRemainServerDate(Singleton<DataManager>.Instance.eventLadderSeasonEndDate));
                }
            }
        }
    }

    void UpdateLadderInfo() {
        // This runs only from Update's 60th-frame passes, so sumTime grows by one frame's
        // deltaTime per call. At 60 fps that is about 0.0167 per call, so roughly 300 calls pass
        // before the 5.0 threshold triggers a server refresh and resets the counter.
        if (sumTime < 5.0f) {
            sumTime += Time.deltaTime;
        } else {
            sumTime = 0.0f;
            SingletonMono<WWWManager>.Instance.UpdateLadderInfo();
        }
    }

    public void OnClickMatch() {
        searchingPVP = true;

        // The event ladder refuses players flagged as unable to join, before hearts are checked.
        if (pvpType == PvPType.EventSeasonLadder && !Singleton<DataManager>.Instance.canJoinEventLadder) {
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("Previous season ranker can not participation.\r\nYou can participation next season."));
            SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        } else if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Heart, needHeart)) {
            bool canPvP = Singleton<DataManager>.Instance.userData.CanPvP();

            // The regular ladder skips the battle-delay result from CanPvP.
            if (pvpType == PvPType.Ladder)
                canPvP = true;

            if (!canPvP) {
                SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughBattleDelay);
                SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
            } else if (Singleton<DataManager>.Instance.userData.GetTotalBattlePower() < 20) {
                SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughBattlePower);
                SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
            } else if (Singleton<DataManager>.Instance.GetSlotUnitCount() < Singleton<DataManager>.Instance.GetNeedPvPUnitCount(pvpType)) {
                // PVP5 and the other modes show different unit-count popups.
                if (pvpType == PvPType.PVP5) {
                    SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughUnitCount1);
                } else {
                    SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughUnitCount2);
                }
                SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
            } else if (pvpType == PvPType.NewSeasonLadder) {
                // The newbie ladder is open only while the account is at most 14 days past its
                // join date.
                int joinDay = Util.GetDiffDay(Singleton<DataManager>.Instance.userData.joinDate);

                if (joinDay <= 14) {
                    StartCoroutine(coWaitForBattle());
                } else {
                    SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("You can not participation."));
                    SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
                }
            } else {
                StartCoroutine(coWaitForBattle());
            }
        } else {
            // Unlike the other failures, this one also restores the Search label through
            // ResetButton.
            SingletonMono<UIManager>.Instance.ShowConfirmPopup(ConfirmPopupType.NotEnoughHeart);

            ResetButton();
        }
    }

    void ResumeBattle() {
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);
    }

    IEnumerator coWaitForBattle() {
        float sumTimeToBegin = 0.0f;

        // This local sumTime shadows the field and only paces the dot animation.
        float sumTime = 0.0f;
        string s = Locale.Text("Searching");
        int count = 0;
        float timeForWait = Random.Range(5.0f, 12.0f);


        // Loops once per frame while UnitManager disallows PvP or no ally unit is alive.
        while (!SingletonMono<UnitManager>.Instance.CanPvPNow() || SingletonMono<UnitManager>.Instance.GetAllyAliveCount() == 0) {
            // count advances every 0.3 seconds, and count % 3 cycles the label through no dots,
            // one dot and two dots.
            if (sumTime < 0.3f) {
                sumTime += Time.deltaTime;
            } else {
                count++;
                sumTime = 0.0f;
            }


            if (count % 3 == 0) {
                buttonLabel.text = s;
            } else if (count % 3 == 1) {
                buttonLabel.text = s + ".";
            } else {
                buttonLabel.text = s + "..";
            }

            sumTimeToBegin += Time.deltaTime;

            yield return null;
        }
        // The selected mode is handed to GameManager before the search begins.
        SingletonMono<GameManager>.Instance.pvpType = pvpType;

        SoundManager.instance.playSound("button", 1.0f);

        SingletonMono<GameManager>.Instance.SearchingOpponent();
        // Subscribing before the request means a reply raised during GetOpponent still reaches
        // this handler.
        WWWManager.opponentFoundEvent += OnOpponentFoundEvent;
        SingletonMono<WWWManager>.Instance.GetOpponent(pvpType);
    }

    void OnConfirmPopupEvent(bool confirm) {
        if (confirm) {
            SingletonMono<GameManager>.Instance.PvPOver(UnitTeam.Enemy);
            ResetButton();
        }
    }

    void OnOpponentFoundEvent(UserData opponent) {
        // Unsubscribing first means each request is handled once and handlers do not pile up
        // across searches.
        WWWManager.opponentFoundEvent -= OnOpponentFoundEvent;

        if (opponent != null) {
            // Only a found opponent costs hearts and resets the PvP waiting time.
            Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Heart, needHeart);

            //PVP 대기시간을 초기화
            Singleton<DataManager>.Instance.userData.SetLastPvPDateNow();

            Singleton<DataManager>.Instance.opponentUserData = opponent;
            SingletonMono<UIManager>.Instance.ShowPvPContainer(this);
        } else {
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.GetItem, Locale.Text("We couldn't find a suitable opponent."));
            ResetButton();
            // A failed search also clears GameManager.searchingOpponent.
            SingletonMono<GameManager>.Instance.searchingOpponent = false;
        }
    }

    public void SetBattleButton() {
    }

    public void ResetButton() {
        SingletonMono<UIManager>.Instance.SetPvPButtonsEnable();
        buttonLabel.text = Locale.Text("Search");
    }

    public void SetEnable() {
        // Re-enabling is delayed three seconds. Invoke finds coSetEnable by its name string, so
        // renaming that method stops it from running.
        Invoke("coSetEnable", 3f);
    }

    void coSetEnable() {
        button.isEnabled = true;
        // Reward buttons are toggled only for the three ladder modes.
        if (pvpType == PvPType.Ladder || pvpType == PvPType.NewSeasonLadder || pvpType == PvPType.EventSeasonLadder) {
            rewardButton.isEnabled = true;
        }
    }

    public void SetDisable() {
        button.isEnabled = false;
        if (pvpType == PvPType.Ladder || pvpType == PvPType.NewSeasonLadder || pvpType == PvPType.EventSeasonLadder) {
            rewardButton.isEnabled = false;
        }
    }

    public void OnClickReward() {
        // Each ladder mode opens its own reward popup; other modes do nothing.
        if (pvpType == PvPType.Ladder) {
            SingletonMono<PopupSeasonLadderReward>.Instance.Show();
        } else if (pvpType == PvPType.NewSeasonLadder) {
            SingletonMono<PopupNewSeasonLadderReward>.Instance.Show();
        } else if (pvpType == PvPType.EventSeasonLadder) {
            SingletonMono<PopupEventSeasonLadderReward>.Instance.Show();
        }
    }
}
