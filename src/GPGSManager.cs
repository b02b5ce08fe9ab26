/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind the Unity Social API. Init
 * must run first: it allocates the per-board score counters and activates the platform before
 * logging in. The reporting and profile calls check authentication first and do nothing, or return
 * an empty string or null, when signed out. Showing achievements while signed out opens a confirm
 * popup and moves the popup menu to the UI layer after one second. It moves the menu back to the
 * Popup layer one second after the user answers.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GPGSManager : SingletonMono<GPGSManager> {

	public Texture2D test;
	bool login = false;
	/// <summary>
	/// One counter per board, indexed by the BoardType's int value, so board values must stay below
	/// the 10 slots Init allocates; it is null until Init runs.
	/// </summary>
	long[] myScores = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void Init()
	{
		myScores = new long[10];

		PlayGamesPlatform.Activate ();
		DoLogin ();
	}

	public void DoLogin()
	{
		if (Social.localUser.authenticated == false) {
			Social.localUser.Authenticate (LoginCallback);
		}
	}

	void LoginCallback(bool result)
	{
		if (result) {
			// Only a successful login is stored in PlayerPrefs; a failure leaves the stored flag
			// as it was.
			PlayerPrefs.SetInt ("LogonGPGS", 1);
		}
	}

	public void ShowAchiveUI()
	{
		if (Social.localUser.authenticated == false) {
			Invoke ("SetPopupMeneLayerUI", 1f);
			// OnConfirm removes this handler, so it runs for one answer only.
			ConfirmPopup.confirmPopupEvent += OnConfirm;
			SingletonMono<UIManager>.Instance.ShowConfirmPopup (ConfirmPopupType.NeedToLoginToGPGS);
		} else {
			Social.ShowAchievementsUI ();
		}
	}

	public void ShowLeaderboardUI()
	{
		if (Social.localUser.authenticated == false) {
			// When signed out, this only starts login; the leaderboard is not shown afterwards.
			SingletonMono<GPGSManager>.Instance.DoLogin();
		} else {
			Social.ShowLeaderboardUI ();
		}
	}

	void OnConfirm(bool confirm)
	{
		ConfirmPopup.confirmPopupEvent -= OnConfirm;

		Invoke ("SetPopupMeneLayerPopup", 1f);
	}

	void SetPopupMeneLayerUI()
	{
		// Find needs the full path under UI Root; the layer is applied to the found object's
		// parent, PopupMenu, not to Popup itself.
		GameObject obj = GameObject.Find ("UI Root/Popup/PopupMenu/Popup").gameObject;
		Util.SetLayer (obj.transform.parent, LayerType.UI);
	}

	void SetPopupMeneLayerPopup()
	{
		GameObject obj = GameObject.Find ("UI Root/Popup/PopupMenu/Popup").gameObject;
		Util.SetLayer (obj.transform.parent, LayerType.Popup);
	}

	public void AddScore(BoardType bt, long score)
	{
		if (Social.localUser.authenticated == false) return;

		string sBoard = string.Empty;
		switch (bt) {
		case BoardType.StageClear1:
			sBoard = Global.leaderboard_stage_clear_ranking1;
			break;
		case BoardType.StageClear2:
			sBoard = Global.leaderboard_stage_clear_ranking2;
			break;
		case BoardType.PvPRanking3:
			sBoard = Global.leaderboard_pvp3_ranking;
			break;
		case BoardType.PvPRanking5:
			sBoard = Global.leaderboard_pvp5_ranking;
			break;
		case BoardType.PvPRanking8:
			sBoard = Global.leaderboard_pvp8_ranking;
			break;
		case BoardType.BattlePower:
			sBoard = Global.leaderboard_team_battle_power_ranking;
			break;
		}

		// These two boards get the passed score as is; the others act as counters, e.g. a loaded
		// score of 41 becomes 42 and each later call adds one.
		if (bt == BoardType.BattlePower || bt == BoardType.StageClear1) {
			Social.ReportScore (score, sBoard, delegate(bool success) {});
		} else {
			// Zero means the counter is not seeded. If the player appears in the loaded scores, it
			// is set to the player's loaded score + 1; otherwise to the passed score.
			if (myScores [(int)bt] == 0) {
				// The load is asynchronous, so the counter stays 0 until the callback runs, and a
				// second call made meanwhile also starts a load.
				Social.LoadScores (sBoard,
					(IScore[] scores) => {
						myScores[(int)bt] = score;
						for (int i = 0; i < scores.Length; ++i) {
							if (scores [i].userID == Social.localUser.id) {
								myScores[(int)bt] = scores [i].value + 1;
								break;
							}
						}
						Debug.Log(bt + ", Score:" + myScores[(int)bt]);
						Social.ReportScore (myScores[(int)bt], sBoard, delegate(bool success) {});
					}
				);
			} else {
				myScores[(int)bt]++;
				Debug.Log(bt + ", Score:" + myScores[(int)bt]);
				Social.ReportScore (myScores[(int)bt], sBoard, delegate(bool success) {});
			}
		}
	}

	public void UpdateAchievements()
	{
		if (Social.localUser.authenticated == false) return;
		string id = string.Empty;
		// Only exact milestone stages map to an achievement; any other stage leaves id empty and
		// nothing is reported. GameManager calls this after increasing the stage, so stage 2
		// follows the first clear.
		if (SingletonMono<GameManager>.Instance.stage == 2) {
			id = Global.achievement_first_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 10) {
			id = Global.achievement_10th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 50) {
			id = Global.achievement_50th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 100) {
			id = Global.achievement_100th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 500) {
			id = Global.achievement_500th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 1000) {
			id = Global.achievement_1000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 2000) {
			id = Global.achievement_2000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 3000) {
			id = Global.achievement_3000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 4000) {
			id = Global.achievement_4000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 5000) {
			id = Global.achievement_5000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 6000) {
			id = Global.achievement_6000th_stage_clear;
		} else if (SingletonMono<GameManager>.Instance.stage == 7000) {
			id = Global.achievement_7000th_stage_clear;
		}

		if (id != string.Empty) {
			// Reporting 100 percent unlocks the achievement in one call.
			Social.ReportProgress (id, 100f, delegate(bool success) {});
		}
	}

	public string GetID()
	{
		if (Social.localUser.authenticated == false)	return string.Empty;
		return Social.localUser.id;
	}

	public void DoLogout()
	{
		if (Social.localUser.authenticated) {
			PlayerPrefs.SetInt ("LogonGPGS", 0);
			(Social.Active as PlayGamesPlatform).SignOut ();
		}
	}

	public string GetImageURL()
	{
		if (Social.localUser.authenticated == false)	return string.Empty;
		// The cast relies on PlayGamesPlatform being the active platform, which Init sets by
		// calling Activate.
		return ((PlayGamesPlatform)Social.Active).GetUserImageUrl();
	}

	public Texture2D GetImage()
	{
		if (Social.localUser.authenticated == false)	return null;
		return Social.localUser.image;
	}

	public string GetName()
	{
		if (Social.localUser.authenticated == false)	return string.Empty;
		return Social.localUser.userName;
	}

	public bool IsLogon()
	{
		return Social.localUser.authenticated;
	}
}
