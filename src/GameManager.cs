/*
 * Runs the stage loop: it loads data, counts stage clears, and handles game over, restarts, PvP
 * results and quitting. It also supplies the paused, scaled or throttled frame time that
 * DataManager.Update receives. Start either waits for DataManager's load event or initialises at
 * once when data came from the start scene. coInitGame then sets the stage and starts the UI,
 * sound, units and UIAP in that order. ClearStage raises the stage, pays jewels, reports to Play
 * Games and slides the background on every fifth clear. State lives in public fields that other
 * managers read, such as isPvPMode, isPauseBattle and searchingOpponent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : SingletonMono<GameManager> {
	public bool isPauseBattle = false;
	public bool loadDataComplete = false;
	public int stage = 1;
	public bool isGameOver = true;
	public bool searchingOpponent = false;
	public bool isPvPMode = false;
	public PvPType pvpType;
	/// <summary>
	/// Multiplies every non-zero frame time that GetDeltaTime returns; GetGameSpeedFactor returns
	/// its inverse, 1/1.5 ≈ 0.667 by default.
	/// </summary>
	public float gameSpeed = 1.5f;
	public int lastStage = 0;
	public bool isFinishedPvP = true;
	public static bool isInited = false;
	public int clearedStageCount = 0;

	public static bool isRelease = true;

	public GameObject bgContainer;
	public tk2dSprite[] bg;
	public AnimationCurve animationCurve;
	int currentBgIndex = 0;
	int changeBGCount = 0;

	Vector3 ResetCamera;
	Vector3  Origin;
	Vector3  Diference;
	bool     Drag = false;

	/// <summary>
	/// Static throttle state for GetDeltaTime: the time stored but not yet handed out, the frame it
	/// last ran in, and the value it returned in that frame.
	/// </summary>
	static float sumTime;
	static int sumFrame = -1;
	static float frameDeltaTime;

	void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {
		ResetCamera = Camera.main.transform.position;

		if (DataManager.loadDataFromStartScene == false) {
			SoundManager.instance.SetSoundList ();

			DataManager.Instance.Init ();
			// OnLoadComplete then calls Init, so the game starts only once the data has loaded.
			DataManager.Instance.loadCompleteEvent += OnLoadComplete;
		} else {
			Init ();
		}
	}

	void OnLoadComplete()
	{
		Init ();
	}

	void Init()
	{
		loadDataComplete = true;
		StartCoroutine (coInitGame ());
	}

	IEnumerator coInitGame()
	{
		// The stage resumes from the saved restart stage, not from the field's default of 1.
		stage = DataManager.Instance.userData.GetRestartStage ();
        SingletonMono<UIManager>.Instance.stageText.text = stage.ToString();

		SingletonMono<UIManager>.Instance.Init ();
		// Plays the BGM at once at full volume, then again after 3 s at half volume; both only when music is on.
		SoundManager.instance.PlayBGM (0f, 1f);

		if (DataManager.Instance.soundOn) {
			SoundManager.instance.playSound ("gamestart", 1f);
		}

		if (DataManager.Instance.musicOn) {
			SoundManager.instance.PlayBGM (3f, 0.5f);
		}


		SingletonMono<UnitManager>.Instance.Init ();
		SingletonMono<UIAPManager>.Instance.Init ();

		isInited = true;
		yield return null;
	}

	// Update is called once per frame
	void Update () {
		// blocked while tooltipType pause
		if (SingletonMono<GameTooltip>.Instance.IsShow () && 
			SingletonMono<GameTooltip>.Instance.tooltipType == GameTooltipType.Pause) return;

		DataManager.Instance.Update (GetDeltaTime());

	}

	public void ClearStage()
	{
		// The battle power bonus is shown only when this clear sets a new max stage;
		// DoIncreaseStage later adds the jewels, computed from the increased stage.
		if (DataManager.Instance.userData.IsClearedNewMaxStage (stage) == true) {
            SingletonMono<UIManager>.Instance.ShowClearBonus (DataManager.GetBonusBattlePower (stage), AssetType.Jewel, DataManager.GetBonusJewel (stage));
		} else {
			SingletonMono<UIManager>.Instance.ShowClearBonus (0, AssetType.Jewel, DataManager.GetBonusJewel (stage));
		}

		DataManager.Instance.userData.SetCurrentStage (stage + 1);

		// The event popup shows on stages that are multiples of ASK_REVIEW_COUNT, counted on the
		// stage just cleared.
		if(stage % DataManager.ASK_REVIEW_COUNT == 0)	SingletonMono<UIManager>.Instance.ShowEventPopup ();

		clearedStageCount++;
		DoIncreaseStage ();

		// Started after clearedStageCount is increased, so the slide runs on clears 1, 6, 11 and
		// so on.
		StartCoroutine (coChangeNextBg ());


		SingletonMono<Tutorial>.Instance.Show (eTutorialType.Stat);
		if (clearedStageCount == 5) {
			SingletonMono<Tutorial>.Instance.Show (eTutorialType.Unit);
		}
		if (clearedStageCount == 20) {
			SingletonMono<Tutorial>.Instance.Show (eTutorialType.PvP);
		}
	}

	IEnumerator coChangeNextBg()
	{
		if (isPvPMode == true)	yield break;

		if (clearedStageCount % 5 != 1) yield break;

		currentBgIndex++;
		changeBGCount++;
		// The index wraps round: with 3 backgrounds it goes 1, 2, 0, 1 and so on.
		if (currentBgIndex == bg.Length) {
			currentBgIndex = 0;
		} 

		bg [currentBgIndex].gameObject.SetActive (true);

		float moveX = 5.6f;
		float playTime = 1f;

		float sumTime = 0;
		while (true) {
			float ratio = 1f;

			if (sumTime < playTime) {
				sumTime += Time.deltaTime;
				ratio = sumTime / playTime;
			}

			float y = animationCurve.Evaluate (ratio);

			Vector3 pos = bgContainer.transform.position;
			// changeBGCount keeps growing, so each change moves the container a further 5.6 left;
			// on the second change x goes from -5.6 to -11.2 as the curve value goes from 0 to 1.
			pos.x = -moveX * (changeBGCount - 1) - moveX * y;
			bgContainer.transform.position = pos;

			yield return null;

			// The check comes after the yield, so the final position at ratio 1 is drawn for one
			// frame before the loop ends.
			if (ratio == 1f)	break;
		}

		for (int i = 0; i < bg.Length; i++) {
			if (i == currentBgIndex)	continue;

			Vector3 pos = bg [i].gameObject.transform.position;
			pos.x = moveX;
			bg [i].gameObject.transform.position = pos;
			bg [i].gameObject.SetActive (false);
		}
	}

	public void GameOver()
	{
		isGameOver = true;
		// Resetting the count restarts the background and tutorial counting from zero.
		clearedStageCount = 0;
		StartCoroutine (coGameOver ());
	}

	IEnumerator coGameOver()
	{
		SoundManager.instance.StopBGM ();

		yield return new WaitForSeconds (1f);

		SoundManager.instance.playSound ("gameover", 1f);

		yield return new WaitForSeconds (2f);

		SingletonMono<UIManager>.Instance.ShowPopup (PopupType.GameOver);
	}

	public void DoRestart()
	{
		isGameOver = false;

		SetStage (DataManager.Instance.userData.GetRestartStage ());

		SingletonMono<UnitManager>.Instance.DoRestart ();
	}

	public void DoRestart3()
	{
		isGameOver = false;

		DataManager.Instance.userData.SetMaxStage (DataManager.Instance.userData.GetRestartStage2 ());
		SetStage (DataManager.Instance.userData.GetRestartStage2 ());

		SingletonMono<UnitManager>.Instance.DoRestart ();
	}

	public void WaitForRestart()
	{
		StartCoroutine (coWaitForRestart());
	}

	IEnumerator coWaitForRestart()
	{
		// Polls each frame until at least two enemies are alive, then restarts.
		while (SingletonMono<UnitManager>.Instance.GetEnemyAliveCount () < 2) {
			yield return null;
		}

		DoRestart ();
	}

	public void DoRestart2()
	{
		isGameOver = false;
		// Returns to the stage before lastStage; coPvPOver calls this after a match.
		SetStage (lastStage - 1);

		SingletonMono<UnitManager>.Instance.DoRestart ();
	}

	public void DoRevive()
	{
		isGameOver = false;

		DataManager.Instance.userData.maxClearStage = 1;
		SetStage (1);

		SingletonMono<UnitManager>.Instance.DoRestart ();
	}

	public bool CanRevive()
	{
		if (DataManager.Instance.GetAsset (AssetType.Heart) > 0) {
			return true;
		}
		return false;
	}


	void LateUpdate () {
	}

	void OnDrawGizmos()
	{
	}

	public void SetStage(int stage)
	{
		this.stage = stage;

        SingletonMono<UIManager>.Instance.stageText.text = this.stage.ToString();
	}

	void DoIncreaseStage()
	{
		stage++;

        SingletonMono<UIManager>.Instance.stageText.text = stage.ToString();

		if (stage > 1) {
			SingletonMono<GPGSManager>.Instance.AddScore (BoardType.StageClear2, 1);
			SingletonMono<GPGSManager>.Instance.UpdateAchievements ();
		}

		DataManager.Instance.IncreaseAsset (AssetType.Jewel, DataManager.GetBonusJewel (stage), AssetGainReason.StageClear);
	}

	public bool IsPauseBattle()
	{
		return isPauseBattle;
	}

	public void SetPausePlayBattle(bool pause)
	{
		// Unpausing is refused until UIManager has initialised; pausing is allowed at any time.
		if (UIManager.isInited == false && pause == false) return;

		// 대전 찾는 중에는 SetPause 전역 호출 차단
		if (searchingOpponent && pause == false) return;
		isPauseBattle = pause;
	}

	public static float GetDeltaTime()
	{
		if (SingletonMono<GameManager>.Instance.isPauseBattle) return 0;

		// Level 3 uses the real frame time on each call, capped at 0.05 s; e.g. a 0.2 s hitch
		// gives 0.05 × 1.5 = 0.075.
		if (DataManager.performanceLevel == 3) {
			return Mathf.Clamp(Time.deltaTime, 0, 0.05f) * SingletonMono<GameManager>.Instance.gameSpeed;
		} else {

			// Lower levels release time only about 30 or 50 times a second: frames return 0 while
			// time is stored, then one frame returns all of it.
			float minLimitDeltaTime = (1f / 30f);
			if (DataManager.performanceLevel == 2) {
				minLimitDeltaTime = (1f / 50f);
			} else {
				minLimitDeltaTime = (1f / 30f);
			}

			// Time builds up once per frame, and every caller in a frame gets the same answer.
			if (sumFrame == Time.frameCount) return frameDeltaTime;
			sumFrame = Time.frameCount;
			frameDeltaTime = 0;

			// Example at level 2 (limit 0.02) with 16 ms frames: two frames store time and return
			// 0, and the third returns (0.032 + 0.016) × 1.5 = 0.072.
			if (sumTime <= minLimitDeltaTime) {
				sumTime += Time.deltaTime;
				return 0;
			}

			float deltaTime = sumTime + Time.deltaTime;
			sumTime = 0;

			frameDeltaTime = deltaTime * SingletonMono<GameManager>.Instance.gameSpeed;
			return frameDeltaTime;
		}
	}

	public int GetCurrentStage() { return stage; }
	/// <summary>
	/// Returns the current stage, the same value as GetCurrentStage, widened to long.
	/// </summary>
	public long GetMaxClearedStage()
	{
		return stage;
	}

	public void GameQuitPopup()
	{
		// The close handler removes itself, so each close is handled once; it unpauses the battle
		// and restores UI input.
		ConfirmPopup.closePopupEvent += OnClosePopupEvent;
		SingletonMono<UIManager>.Instance.ShowConfirmPopup (ConfirmPopupType.Quit);
	}

	void OnClosePopupEvent()
	{
		ConfirmPopup.closePopupEvent -= OnClosePopupEvent;
		SetPausePlayBattle (false);
		SingletonMono<UIManager>.Instance.SetUICameraEventMask (LayerType.UI);
	}

	public void GameQuit()
	{
		SetPausePlayBattle (true);
		DataManager.Instance.userData.SaveToServer ();
		StartCoroutine (coGameQuit ());
	}

	IEnumerator coGameQuit()
	{
		// The app quits 2 s after the forced save is started.
		DataManager.Instance.userData.ForceSaveToServer ();
		yield return new WaitForSeconds (2f);
		Application.Quit ();
	}

	public void SearchingOpponent()
	{
		GameManager.Instance.SetPausePlayBattle (true);
		searchingOpponent = true;
	}

	public void SetPvPMode(bool pvpMode)
	{
		if (pvpMode) {
			isPvPMode = true;
			// Passing false leaves isPvPMode unchanged; coPvPOver clears it at the end of a match.
			SingletonMono<UnitManager>.Instance.Clear ();
		}
	}

	public void StartPvP()
	{
		isFinishedPvP = false;
		SingletonMono<UnitManager>.Instance.InitPvP ();
	}

	public void PvPOver(UnitTeam winnerTeam)
	{
		StartCoroutine (coPvPOver (winnerTeam));
	}

	IEnumerator coPvPOver(UnitTeam winnerTeam)
	{
		isFinishedPvP = true;
		SoundManager.instance.StopBGM ();


		yield return new WaitForSeconds (2f);


		// The battle pauses only after the 2 s wait, so the fight keeps running until then.
		SetPausePlayBattle (true);


		GameObject frame = SingletonMono<UIManager>.Instance.pvpContainer.transform.Find ("Back").gameObject;
		GameObject popup = SingletonMono<UIManager>.Instance.pvpContainer.transform.Find ("Popup3").gameObject;
		tk2dTextMesh title = popup.transform.Find ("Title").gameObject.GetComponent<tk2dTextMesh>();
		if (winnerTeam == UnitTeam.Ally) {
			SingletonMono<WWWManager>.Instance.SendPvPResultWin ();
			SoundManager.instance.playSound ("victory", 1f);
			title.text = "PvP Win!";

			AssetGainReason reason = AssetGainReason.PvP3Win;
			if (SingletonMono<GameManager>.Instance.pvpType == PvPType.PVP5) {
				reason = AssetGainReason.PvP5Win;
			} else if (SingletonMono<GameManager>.Instance.pvpType == PvPType.PVP8) {
				reason = AssetGainReason.PvP8Win;
			}
			// Only the ally team's wins give jewels; the reason stays PvP3Win unless the type is PVP5 or
			// PVP8.
			DataManager.Instance.IncreaseAsset (AssetType.Jewel, DataManager.GetJewelForPvPWin (SingletonMono<GameManager>.Instance.pvpType), reason);

			DataManager.Instance.userData.SetPvPWin (SingletonMono<GameManager>.Instance.pvpType, true);

		} else {
			SoundManager.instance.playSound ("lose", 1f);
			title.text = "PvP Lose!";
			DataManager.Instance.userData.SetPvPWin (SingletonMono<GameManager>.Instance.pvpType, false);

			DataManager.Instance.userData.loseCount++;
		}
		SingletonMono<UIManager>.Instance.pvpContainer.SetActive (true);
		frame.SetActive (true);
		popup.SetActive (true);
		popup.transform.localScale = Vector3.zero;
		Vector3 scaleTo = new Vector3 (1, 1, 1);
		TweenScale tween = TweenScale.Begin (popup, 0.5f, scaleTo);
		tween.animationCurve = SingletonMono<UIManager>.Instance.animationOpenCurve;


		// The result popup stays for 4 s and closes over 0.3 s; then the PvP UI is hidden and
		// normal play resumes one stage before lastStage.
		yield return new WaitForSeconds (4f);
		scaleTo = new Vector3 (0, 0, 1);
		tween = TweenScale.Begin (popup, 0.3f, scaleTo);
		tween.animationCurve = SingletonMono<UIManager>.Instance.animationCloseCurve;
		yield return new WaitForSeconds (0.3f);
		frame.SetActive (false);
		popup.SetActive (false);
		SingletonMono<UIManager>.Instance.pvpContainer.SetActive (false);
		SingletonMono<UIManager>.Instance.lastItem.buttonLabel.text = Locale.Text("Search");
		yield return new WaitForSeconds (0.3f);

		SingletonMono<GameManager>.Instance.isPvPMode = false;
		SetPausePlayBattle (false);

		SoundManager.instance.PlayBGM (0f, 1f);
		DoRestart2 ();

		SingletonMono<UIManager>.Instance.dailyQuest.SetActive (true);

		yield return new WaitForSeconds (0.3f);
		SingletonMono<UIManager>.Instance.SetPvPButtonsEnable ();

		isPvPMode = false;
		searchingOpponent = false;
	}

	public float GetGameSpeedFactor()
	{
		return 1f/gameSpeed;
	}
}
