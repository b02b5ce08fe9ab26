/*
 * Runs the in-game options popup: localized labels, music and sound toggles, Google Play Games
 * login, performance level, links and account change. Start fills the static texts once. ShowPopup
 * opens the popup, pauses battle and refreshes the toggles and performance list on every opening,
 * and OnClickClose resumes battle. Toggle handlers flip the flag in DataManager, save it, apply it
 * to SoundManager and refresh the matching label. Performance level is kept as 1 (Low), 2 (Midium)
 * or 3 (High) in DataManager and PlayerPrefs.
 */
using UnityEngine;
using System;

public class MenuPopup : MonoBehaviour {

    public UILabel loginID;
    public UILabel sound;
    public UILabel music;
    public UILabel login;
    
    private bool showPopup;
    private bool clickReview;

    /// <summary>
    /// Start uses indices 0..13, so the array needs at least 14 labels assigned in the inspector.
    /// </summary>
    public UILabel[] label;

    public GameObject site;

    public UIPopupList popup;
    public UILabel popupLabel;
    
    public UILabel siteTitleLabel;
    public UILabel siteButtonLabel;

    public GameObject change;
    public UILabel changeTitleLabel;
    public UILabel changeLabel;

    public UILabel performanceTitle;
    public UIPopupList performance;
    public UILabel performanceLabel;

    public UILabel versionTitleLabel;
    public UILabel versionLabel;

    void Start()
    {
        label[0].text = Locale.Text("Ranking");
        label[1].text = Locale.Text("View");
        label[2].text = Locale.Text("Achievement");
        label[3].text = Locale.Text("View");
        label[4].text = Locale.Text("Music");
        // Toggle labels name the action, so "Off" is shown while music is on.
        if(Singleton<DataManager>.Instance.musicOn)
            label[5].text = Locale.Text("Off");
        else
            label[5].text = Locale.Text("On");
        label[6].text = Locale.Text("Sound");
        if(Singleton<DataManager>.Instance.soundOn)
            label[7].text = Locale.Text("Off");
        else
            label[7].text = Locale.Text("On");
        label[8].text = Locale.Text("Write Review");
        label[9].text = Locale.Text("Review");
        label[10].text = Locale.Text("Google Play Login");
        // This label is set only at Start; SetLoginLabel keeps the separate login label current
        // afterwards.
        if(SingletonMono<GPGSManager>.Instance.IsLogon())
            label[11].text = Locale.Text("Connected");
        else
            label[11].text = Locale.Text("Login");
        label[12].text = Locale.Text("Contact us");
        label[13].text = Locale.Text("Contact");
        performanceTitle.text = Locale.Text("Performance");
        siteTitleLabel.text = Locale.Text("Official Website");
        siteButtonLabel.text = Locale.Text("Facebook");
        versionTitleLabel.text = Locale.Text("Check Latest Version");
        if(Global.NeedToUpdate())
            versionLabel.text = Locale.Text("Need to update");
        else
            versionLabel.text = Locale.Text("Latest Version");

        site.SetActive(true);
        
        changeTitleLabel.text = Locale.Text("Device Change");
        changeLabel.text = Locale.Text("Change");
        change.SetActive(true);
    }

    void OnEnable()
    {
        if (clickReview)
        {
        }
    }

    private void SetMusicLabel()
    {
        if (Singleton<DataManager>.Instance.musicOn)
            music.text = Locale.Text("Off");
        else
            music.text = Locale.Text("On");
    }

    private void SetSoundLabel()
    {
        if (Singleton<DataManager>.Instance.soundOn)
            sound.text = Locale.Text("Off");
        else
            sound.text = Locale.Text("On");
    }

    private void SetLoginLabel()
    {
        if (SingletonMono<GPGSManager>.Instance.IsLogon())
            login.text = Locale.Text("Connected");
        else
            login.text = Locale.Text("Login");
    }

    public void ShowPopup()
    {
        // The popup does not open during PvP or while the character popup is open.
        if (SingletonMono<GameManager>.Instance.isPvPMode)
            return;

        if (SingletonMono<PopupCharacter>.Instance.IsOpen()) return;

        var popup = GameObject.Find("/UI Root/Popup/PopupMenu/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Open);
        // Battle stays paused while the popup is open, and only OnClickClose resumes it.
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
        showPopup = true;
        
        // The list is rebuilt on each opening, so the entries follow the current Locale.
        performance.items = new System.Collections.Generic.List<string>();
        performance.items.Add(Locale.Text("High"));
        performance.items.Add(Locale.Text("Midium"));
        performance.items.Add(Locale.Text("Low"));

        // Level 1 shows Low, 2 shows Midium and any other value shows High, matching the values
        // OnPerformanceChange writes.
        if(DataManager.performanceLevel == 1) performanceLabel.text = Locale.Text("Low");
        else if(DataManager.performanceLevel == 2) performanceLabel.text = Locale.Text("Midium");
        else performanceLabel.text = Locale.Text("High");
        performance.value = performanceLabel.text;
        

        SetMusicLabel();
        SetSoundLabel();
        SetLoginLabel();
    }

    public void OnClickClose()
    {
        SingletonMono<GameManager>.Instance.SetPausePlayBattle(false);

        var popup = GameObject.Find("/UI Root/Popup/PopupMenu/Popup");
        SingletonMono<UIManager>.Instance.PopupAnimation(popup, PopupAnimationType.Close);
    }

    public void OnClickReview()
    {
        clickReview = true;
        Application.OpenURL(Global.REVIEW_URL);
        Singleton<DataManager>.Instance.userData.CheckReview();
    }

    public void OnClickRanking()
    {
        SingletonMono<GPGSManager>.Instance.ShowLeaderboardUI();
    }

    public void OnClickArchive()
    {
        SingletonMono<GPGSManager>.Instance.ShowAchiveUI();
    }

    public void OnClickMusic()
    {
        if(Singleton<DataManager>.Instance.musicOn)
        {
            // Both branches flip and save the flag before stopping or starting the BGM.
            Singleton<DataManager>.Instance.musicOn = !Singleton<DataManager>.Instance.musicOn;
            Singleton<DataManager>.Instance.SaveToPrefab();
            SoundManager.instance.StopBGM();
        }
        else
        {
            Singleton<DataManager>.Instance.musicOn = !Singleton<DataManager>.Instance.musicOn;
            Singleton<DataManager>.Instance.SaveToPrefab();
            SoundManager.instance.PlayBGM(0, 1f);
        }
        SetMusicLabel();
    }

    public void OnClickSound()
    {
        // Sound is paused or resumed according to the old flag before it flips. With sound on,
        // PauseSound2 runs and soundOn becomes false.
        if(Singleton<DataManager>.Instance.soundOn)
        {
            SoundManager.instance.PauseSound2();
        }
        else
        {
            SoundManager.instance.ResumeSound2();
        }
        Singleton<DataManager>.Instance.soundOn = !Singleton<DataManager>.Instance.soundOn;
        Singleton<DataManager>.Instance.SaveToPrefab();
        SetSoundLabel();
    }

    public void OnClickLogin()
    {
        if(SingletonMono<GPGSManager>.Instance.IsLogon())
        {
            SingletonMono<GPGSManager>.Instance.DoLogout();
        }
        else
        {
            SingletonMono<GPGSManager>.Instance.DoLogin();
        }
        SetLoginLabel();
    }

    public void OnClickContact()
    {
        SingletonMono<PopupContact2>.Instance.Show();
    }

    public void OnClickClearAsset()
    {
        Singleton<DataManager>.Instance.userData.ClearAsset();
    }

    public void OnClickSite()
    {
        // Korean gets its own community page; Japanese and every other language open the same
        // social page.
        if(DataManager.language == SystemLanguage.Korean)
        {
            Application.OpenURL("http://community.example/board");
        }
        else if(DataManager.language == SystemLanguage.Japanese)
        {
            Application.OpenURL("https://social.example/studio");
        }
        else
        {
            Application.OpenURL("https://social.example/studio");
        }
    }

    public void OnClickChange()
    {
        // Device change needs a login and a non-empty Google ID. Otherwise a custom tooltip
        // message is shown and the account list is not opened.
        if(SingletonMono<GPGSManager>.Instance.IsLogon())
        {
            if(SingletonMono<GPGSManager>.Instance.GetID()==string.Empty)
            {
                SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, "구글 아이디가 유효하지 않습니다.");
                return;
            }
            SingletonMono<PopupMyAccountList>.Instance.Show();
        }
        else
        {
            SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Custom, "구글 계정으로 로그인을 먼저 해주세요");
        }
    }

    public void ShowResultDeviceChange(bool success)
    {
        Debug.Log("success:" + success);
    }

    /// <summary>
    /// Maps the chosen text back to a level by comparing it with Locale.Text, so the items must
    /// come from the same locale. Any text matching neither High nor Midium becomes level 1.
    /// </summary>
    public void OnPerformanceChange()
    {
        int level = 3;
        if(performance.value == Locale.Text("High")) level = 3;
        else if(performance.value == Locale.Text("Midium")) level = 2;
        else level = 1;

        // Saved under the "PerformanceLevel" key and also set in memory.
        PlayerPrefs.SetInt("PerformanceLevel", level);
        DataManager.performanceLevel = level;
        
    }

    public void OnClickCheckVersion()
    {
        SingletonMono<PopupCheckVersion>.Instance.Show();
    }
}
