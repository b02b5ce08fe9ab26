/*
 * Drives the main game screen's UI as a scene singleton: Awake caches the UI camera and popup
 * root, and Init fills labels, character and stat buttons, skill slots and asset texts before
 * running the startup popup chain that ends in FinishedInitUI, which sets the static isInited
 * flag. Update polls every frame and spreads its work over Time.frameCount: it recharges hearts,
 * rotates weather, refreshes ad cooldowns and buff badges, and every 20 frames reconciles open
 * popups with the battle pause and the UI camera's event mask. Popups open and close through
 * PopupAnimation, which moves the opened popup onto the Popup layer and narrows input to it; on
 * close it restores the mask, and a delayed coroutine deactivates the popup. The skill slot, skill
 * view and asset text rebuilds run as coroutines whose handles are kept, so a new call stops the
 * previous run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

public class UIManager : SingletonMono<UIManager>, iConnectResult
{
	private void Awake()
	{
		// Both lookups are by scene name, so the scene must contain a "Camera" object with a
		// UICamera and a "UI Root/Popup" object. popupRoot is the object that CloseActivePopup,
		// IsExistActivePopup, SetLayerActivePopup and SetInteraction walk.
		uiCamera = GameObject.Find("Camera").GetComponent<UICamera>();
		popupRoot = GameObject.Find("UI Root/Popup");
	}
	
	/// <summary>
	/// mainMenus and mainMenuButtons are paired by index. OnClickMenuButton activates mainMenus[i]
	/// for the button at index i, and GetCurGameMenu casts the first active index to GameMenu.
	/// </summary>
	public List<GameObject> mainMenus = new List<GameObject>();
	public List<CharacterButton> characterButtons = new List<CharacterButton>();
	public List<UpgradeButton> statUpgradeButtons = new List<UpgradeButton>();
	public List<GameObject> mainMenuButtons = new List<GameObject>();
	public List<GameObject> consumeItemButtons = new List<GameObject>();
	public List<UnitItem> unitItems = new List<UnitItem>();
	public List<PvPItemButton> pvpItems = new List<PvPItemButton>();

	public tk2dTextMesh goldText;
	public tk2dTextMesh jewelText;
	public tk2dTextMesh stageText;
	public tk2dTextMesh stageTitleText;
	public UILabel heartRechargeTime;
	/// <summary>
	/// Seconds accumulated toward the next heart; RechargeHeart resets it to zero when it grants a
	/// heart.
	/// </summary>
	private float sumTimeForHeartRecharge = 0f;
	public UISprite heart;
	public tk2dTextMesh heartText;
	
	public GameObject fog;
	public GameObject snow;
	public GameObject flyingEmber;
	public GameObject fallingLeaves;
	
	public GameObject purchasePopup1;
	public GameObject purchasePopup2;
	public GameObject purchasePopup3;
	public GameObject gameOverPopup;
	public GameObject confirmPopup;
	public GameObject unitPopup;
	public GameObject menuPopup;
	public GameObject menuPopup2;

	public GameObject unitContainer;
	public GameObject skillReservedSlotContainer;
	public GameObject skillControlSlotContainer;
	public GameObject skillView;

	public AnimationCurve updateAssetCurve;
	public AnimationCurve animationOpenCurve;
	public AnimationCurve animationCloseCurve;

	public UICamera uiCamera;

	/// <summary>
	/// Seconds since the weather was last re-rolled; ChangeWeather re-rolls once it reaches 30.
	/// </summary>
	private float randomWeatherSumTime = 0;

	private GameObject popupRoot;

	/// <summary>
	/// Static so other code can test it. It stays false until FinishedInitUI runs, and
	/// SetInteraction does nothing before then.
	/// </summary>
	public static bool isInited = false;

	public GameObject clearBonus1;
	public GameObject clearBonus2;

	public UILabel bonusAttackPower;
	public UILabel bonusMount1;
	public UISprite bonusIcon1;
	public UILabel bonusMount2;
	public UISprite bonusIcon2;
	public UISprite bonusSprite;

	public GameObject inventoryMenu;

	public GameObject pvpContainer;
	public GameObject pvpInfo;
	public UILabel pvpLabel;
	public UITexture portraitAlly;
	public UITexture portraitOpponent;
	public UILabel allyName;
	public UILabel opponentName;

	public UILabel teamButtonName;
	public UILabel[] menuName;

	public UILabel[] storeItemTitle;
	public UILabel[] storeItemBonus;
	public UILabel[] storeItemPrice;

	public UILabel[] storeItemSapphireTitle;
	public UILabel[] storeItemSapphireBonus;
	public UILabel[] storeItemSapphirePrice;

	public UILabel storeItemDailyItemPrice;

	public UILabel[] clearBonusTitle;
	public UILabel clearBonusContent;

	public UILabel rewardContent;
	public UILabel rewardButtonTitle;
	public UILabel[] showADTitle;
	public UILabel[] showADContent;
	public UILabel[] showADButtonTitle;

	public UIButton[] adButtons;

	public UILabel resetTitle;
	public UILabel resetContent;
	public UILabel resetPrice;

	public UIFont korFont;
	public UIFont engFont;
	public UIFont jpnFont;
	public Font chnFont;

	public GameObject dailyQuest;

	public UILabel reviewContent;
	public UILabel reviewButtonTitle;

	public GameObject autoRestart;
	public GameObject gameSpeed;

	public UILabel autoRestartRemain;
	public UILabel gameSpeedRemain;

	public GameObject UIMenuFrame;
	public GameObject UIMainMenu;

	public ProductItem[] productItems;
	public RandomBoxItem[] randomBoxItem;
	public UILabel seasonLadderTitle;
	public UILabel newSeasonLadderTitle;
	public UILabel unreadMessageCount;

	//빠른 체크용.
	bool clicked = false;

	public UILabel honorStoreTitle;
	public UILabel honorStoreContent;
	public UILabel honorStoreOpen;

	public UILabel restartTitle;
	public UILabel restartText;
	public UIButton restartButton;

	public UILabel restartTitle2;
	public UILabel restartText2;
	public UIButton restartButton2;

	public UILabel changeTitle;
	public UILabel changeText;	

	/// <summary>
	/// The PvP item that started the current match, stored by coShowPvPContainer once the opponent
	/// portrait has loaded.
	/// </summary>
	public PvPItemButton lastItem;
	
	void Update()
	{
		// Runs every frame but spreads the costlier refreshes over frame counts: the buff text
		// every 300 frames, honor points, buff badges and game speed every 60, popup and input
		// reconciliation every 20, fonts every 30, and ad buttons every 5 inside ADButtonState.
		RechargeHeart();
		ChangeWeather();
		ADButtonState();

		// While the pause tooltip is up, the battle is paused again every frame, so any code that
		// resumes it in between is overridden until the tooltip closes.
		if(GameTooltip.Instance.IsShow() && GameTooltip.Instance.tooltipType == GameTooltipType.Pause)
		{
			GameManager.Instance.SetPausePlayBattle(true);
		}

		//현재 남은 버프시간 표시.
		if(Time.frameCount % 300 == 0)
		{
			// Rewrites the daily package description with either the remaining buff time,
			// formatted against the server time, or the unapplied text.
			int remainTime = DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.Daily1);
			if(remainTime > 0)
			{
				string remainTime2 = Util.GetAddedTimeMin(DataManager.serverTime, remainTime);
				storeItemBonus[7].text = string.Format("{0}\r\n{1} {2}", Locale.Text("Daily: Game Speed 2X(6 Hour), Jewel 5,000ea"), Locale.Text("Current Applied:"), remainTime2);
			}
			else
			{
				string remainTime2 = Locale.Text("Unapplied");
				storeItemBonus[7].text = string.Format("{0}\r\n{1} {2}", Locale.Text("Daily: Game Speed 2X(6 Hour), Jewel 5,000ea"), Locale.Text("Current Applied:"), remainTime2);
			}
		}

		if(Time.frameCount % 60 == 0)
		{
			honorStoreContent.text = string.Format("{0}: {1}", Locale.Text("My Honor Point"), Util.GetNumberFormat(DataManager.Instance.GetAsset(AssetType.HonorPoint)));
			
			// Clearing clicked here turns it into a throttle for the ranking, info, gift box and
			// PvP log buttons: at most one of them opens per 60-frame window.
			if(clicked) clicked = false;

			bool autoRestartShown = false;
			
			int remainTime = DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.MagicItemFindChance);
			if(remainTime > 0)
			{
				autoRestartShown = true;
				autoRestart.gameObject.SetActive(true);
				// Whole minutes are shown when any remain, otherwise seconds. For example, 125 s
				// gives min 2 and "2m", and 45 s gives min 0, sec 45 and "45s".
				int min = remainTime / 60;
				int sec = remainTime - 60 * min;
				if (min > 0) {
					autoRestartRemain.text = string.Format("{0}{1}", min, Locale.Text("m"));
				} else {
					autoRestartRemain.text = string.Format("{0}{1}", sec, Locale.Text("s"));
				}
			}
			else
			{
				autoRestart.gameObject.SetActive(false);
			}
			
			remainTime = DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.GameSpeedUp);
			if(remainTime > 0)
			{
				// The game speed badge sits at one of two heights, depending on whether the first
				// badge was shown in this same pass.
				if(autoRestartShown)
				{
					gameSpeed.transform.localPosition = new Vector3(189.31f, 211.2f, 0);
				}
				else
				{
					gameSpeed.transform.localPosition = new Vector3(189.31f, 254.5f, 0);
				}
				gameSpeed.gameObject.SetActive(true);
				
				int min = remainTime / 60;
				int sec = remainTime - 60 * min;
				if (min > 0) {
					gameSpeedRemain.text = string.Format("{0}{1}", min, Locale.Text("m"));
				} else {
					gameSpeedRemain.text = string.Format("{0}{1}", sec, Locale.Text("s"));
				}

				// Game speed is forced from the buff state every 60 frames: 3 while the speed-up
				// buff lasts and 1.5 otherwise. A value set elsewhere is overwritten within 60
				// frames.
				GameManager.Instance.gameSpeed = 3f;
			}	
			else
			{
				GameManager.Instance.gameSpeed = 1.5f;
				gameSpeed.gameObject.SetActive(false);
			}
		}

		if(Time.frameCount % 20 == 0)
		{
			SetInteraction();
		}
		
		// Every frame, the header switches to the arena title in PvP and hides the stage number
		// there.
		if (GameManager.Instance.isPvPMode) {
			stageTitleText.text = "arena";
			stageText.gameObject.SetActive(false);
		} else {
			stageTitleText.text = "stage";
			stageText.gameObject.SetActive(true);
		}
		if (pvpInfo.activeSelf) {
			pvpLabel.text = string.Format(Locale.Text("Total Record: {0}/{1}  Win Rate: {2}%"), DataManager.Instance.userData.GetTotalWin(), DataManager.Instance.userData.GetTotalLoose(), DataManager.Instance.userData.GetTotalWinRate());
		}

		if(Time.frameCount % 30 == 0)
		{
			UpdateUIFont();
		}
	}

	public void UpdateUIFont()
	{
		// Korean and English keep the fonts set in the scene. Every other language reapplies
		// Util.SetFont over the whole UI Root, and Update repeats this every 30 frames.
		if(DataManager.language != SystemLanguage.Korean && DataManager.language != SystemLanguage.English)
			Util.SetFont(GameObject.Find("UI Root").transform);
	}

	public void Init()
	{
		// Order matters here. Managers, buttons and localized labels are set up before
		// ShowInitPopup starts the startup chain. That chain reaches FinishedInitUI directly,
		// through the reward popup flow, or through FinishedTutorial.
		Tutorial.Instance.SetText();

		ADMobManager.Instance.Init();

		Inventory.Instance.Init();
		RuneInventory.Instance.Init();

		InitCharacterSlotButton();
		InitStatUpgradeButton();
		InitUnitItem();
		InitUILabel();
		PopupCharacter.Instance.Init();
		
		InitUI();

		DailyQuest.Instance.SetQuest();

		UpdateSkillSlot();
		UpdateSkillView();
		UpdateAssetText();

		foreach(var productItem in productItems)
		{
			productItem.Init();
		}

		if(DataManager.language == SystemLanguage.Japanese)
			Util.SetFont(GameObject.Find("UI Root").transform);
		
		UpdateUIFont();

		DataManager.Instance.userData.LoadPortrait();

		ShowInitPopup();

		foreach(var item in randomBoxItem)
		{
			item.Init();
		}

		PopupUserInfo.Instance.ClearCharacterList();

		// The restart buttons start enabled or disabled according to the saved canRestart flag.
		if(DataManager.Instance.userData.canRestart)
		{
			SetEnableRestart();
		}
		else
		{
			SetDisableRestart();
		}
	}

	void InitUI()
	{
		// Only the free build changes layout: it moves the main menu, shortens the menu frame and
		// gives each of the six menu panels a smaller clip region. Other builds keep the scene
		// layout.
		if (!Global.FREE_VERSION) return;

		//mainmenu
		GameObject go;
		go = GameObject.Find("/UI Root/MainMenu");
		// Reads the world position but writes it back as localPosition, with only x and y
		// replaced.
		var pos = go.transform.position;
		pos.x = 0;
		pos.y = 68.99f;
		go.transform.localPosition = pos;

		go = GameObject.Find("/UI Root/UI/MenuFrame");
		var widget = go.GetComponent<UIWidget>();
		widget.height = 309;

		//camp
		var panel = mainMenus[2].GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -66.9f);
		panel.baseClipRegion = new Vector4(0, 0, 401.4f, 181.4f);
		
		//stat
		go = mainMenus[0];
		panel = go.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -88.80002f);
		panel.baseClipRegion = new Vector4(0, 0, 410, 286.2f);

		go = mainMenus[1];
		panel = go.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -88.80002f);
		panel.baseClipRegion = new Vector4(0, 0, 410, 286.2f);

		//store
		go = mainMenus[3];
		panel = go.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -108.965f);
		panel.baseClipRegion = new Vector4(0, 0, 410, 224f);
		
		go = mainMenus[4];
		panel = go.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -105.6f);
		panel.baseClipRegion = new Vector4(0, 0, 410, 286.2f);

		go = mainMenus[5];
		panel = go.GetComponent<UIPanel>();
		panel.clipOffset = new Vector2(0, -105.6f);
		panel.baseClipRegion = new Vector4(0, 0, 410, 286.2f);

	}

	public void FinishedInitUI()
	{
		DataManager.Instance.userData.IsNeedToReward();

		// Marks init as complete, which unlocks SetInteraction, and then resumes the battle.
		isInited = true;
		GameManager.Instance.SetPausePlayBattle(false);

		GameTooltip.Instance.Show(GameTooltipType.Skill, string.Empty, 0f);

		UIManager.Instance.SetUnReadMessageCount(DataManager.unreadMessageCount);

		// Invoke finds methods by name, so renaming RunWidget or ShowGiftBoxTooltip silently stops
		// these delayed calls at 10 s and 5 s.
		Invoke("RunWidget", 10f);
		Invoke("ShowGiftBoxTooltip", 5f);

		// A reset value of 0 enables the restart buttons, resets every character's stats and
		// skills, and shows the Reset confirm popup.
		if(DataManager.Instance.reset == 0)
		{
			UIManager.Instance.SetEnableRestart();
			DataManager.Instance.userData.ResetStatsAndSkills();
			//팝업 보여줌.
			UIManager.Instance.ShowConfirmPopup(ConfirmPopupType.Reset);
		}
	}

	void ShowGiftBoxTooltip()
	{
		Tutorial.Instance.Show(eTutorialType.Gift);
	}

	void ShowInitPopup()
	{
		// Users who have not set a name get the tutorial. Others skip the name popup and go
		// straight to the daily reward check.
		if(!DataManager.Instance.userData.setName)
		{
			Tutorial.Instance.Show();
		}
		else
		{
			PopupSetName.Instance.Deactive();
			ShowRewardPopup();
		}
	}

	public void FinishedTutorial()
	{
		FinishedInitUI();
	}

	void ResumeGame()
	{
		GameManager.Instance.SetPausePlayBattle(false);
	}

	void RunWidget()
	{
		// Runs only for Korean. The notice view takes priority over the home banner, and with both
		// flags off nothing opens.
		if(DataManager.language == SystemLanguage.Korean)
		{
			if(DataManager.showInGameNotice)
			{
				GLink.sharedInstance().executeNotice();
			}
			else if(DataManager.showInGameBanner)
			{
				GLink.sharedInstance().executeHome();
			}
		}
	}

	void OnCloseSetNamePopup()
	{
		// Unsubscribes itself so the handler runs once per subscription and is not left attached
		// to the static event.
		PopupSetName.closePopupEvent -= OnCloseSetNamePopup;
		PopupSetName.Instance.Deactive();
	}

	public void ShowJoinEvent()
	{
		// Subscribes before showing the popup; the close handler unsubscribes and continues to the
		// reward check.
		PopupJoinEvent.closePopupEvent += OnCloseJoinEventPopup;
		PopupJoinEvent.Instance.Show();
	}

	void OnCloseJoinEventPopup()
	{
		PopupJoinEvent.closePopupEvent -= OnCloseJoinEventPopup;

		ShowRewardPopup();
	}

	public void ShowRewardPopup()
	{
		// The daily reward popup leads to the spin, whose Close finishes the init.
		if (DataManager.Instance.userData.IsNeedToReward())
			PopupAnimation(GameObject.Find("/UI Root/Popup/PopupReward/Popup"), PopupAnimationType.Open, 0f);
		else
			FinishedInitUI();
	}

	void InitUILabel()
	{
		teamButtonName.text = Locale.Text("Team");
		menuName[0].text = Locale.Text("Stat");
		// Greys the Stat button with the same color that OnClickMenuButton gives the selected
		// menu, so Stat appears selected at start.
		mainMenuButtons[0].GetComponent<UIButton>().defaultColor = new Color(154/255f, 154/255f, 154/255f);
		menuName[1].text = Locale.Text("Skill");
		menuName[2].text = Locale.Text("Inventory");
		menuName[3].text = Locale.Text("PvP");
		menuName[4].text = Locale.Text("Camp");
		menuName[5].text = Locale.Text("Store");

		// The store arrays are indexed directly: storeItemTitle needs at least 16 entries,
		// storeItemBonus 13 and storeItemPrice 14, or these lines throw.
		storeItemTitle[0].text = Locale.Text("Jewel 2,000");
		storeItemTitle[1].text = Locale.Text("Jewel 10,000");
		storeItemTitle[2].text = Locale.Text("Jewel 30,000");
		storeItemTitle[3].text = Locale.Text("Jewel 50,000");
		storeItemTitle[4].text = Locale.Text("Jewel 100,000");
		storeItemTitle[5].text = Locale.Text("Jewel 150,000");
		storeItemTitle[6].text = Locale.Text("Jewel 200,000");
		storeItemTitle[7].text = Locale.Text("5,000 Gold");
		storeItemTitle[8].text = Locale.Text("100,000 Gold");
		storeItemTitle[9].text = Locale.Text("Heart 1");
		resetTitle.text = Locale.Text("Reset Stats and Skills of All Characters");
		storeItemTitle[10].text = Locale.Text("Daily Item Box(30 days)");
		storeItemTitle[11].text = Locale.Text("VIP Package 2");
		storeItemTitle[12].text = Locale.Text("Game Speed x2 30M");
		storeItemTitle[13].text = Locale.Text("Game Speed x2 2H");
		storeItemTitle[14].text = Locale.Text("Game Speed x2 6H");
		storeItemTitle[15].text = Locale.Text("Game Speed x2 12H");

		storeItemSapphireTitle[0].text = string.Format("{0} {1}{2}", Locale.Text("Sapphire"), 99, Locale.Text("ea"));
		storeItemSapphireTitle[1].text = string.Format("{0} {1}{2}", Locale.Text("Sapphire"), 250, Locale.Text("ea"));
		
		storeItemBonus[0].text = Locale.Text("Bonus: +500");
		storeItemBonus[1].text = Locale.Text("Bonus: +5,000") + ", " + Locale.Text("Game Speed x2 2H");
		storeItemBonus[2].text = Locale.Text("Bonus: +15,000") + ", " + Locale.Text("Game Speed x2 4H");
		storeItemBonus[3].text = Locale.Text("Bonus: +25,000") + ", " + Locale.Text("Game Speed x2 6H");
		storeItemBonus[4].text = Locale.Text("Bonus: +50,000") + ", " + Locale.Text("Game Speed x2 12H");
		storeItemBonus[5].text = Locale.Text("Bonus: +75,000") + ", " + Locale.Text("Game Speed x2 24H");
		storeItemBonus[6].text = Locale.Text("Bonus: +100,000") + ", " + Locale.Text("Game Speed x2 48H");

		//남은 시간.
		string remainTime = Locale.Text("Unapplied");
		
		storeItemBonus[7].text = string.Format("{0}\r\n{1} {2}", Locale.Text("Daily: Game Speed 2X(6 Hour), Jewel 5,000ea"), Locale.Text("Current Applied:"), remainTime);
		storeItemBonus[8].text = Locale.Text("Daily: Game Speed 2X(12 Hour), Magic Item Find Change +30%(12 Hour)");

		storeItemBonus[9].text = Locale.Text("Applied for 30 mins(Once a day)");
		
		storeItemBonus[10].text = Locale.Text("Applied for 2 hours");
		storeItemBonus[11].text = Locale.Text("Applied for 6 hours");
		storeItemBonus[12].text = Locale.Text("Applied for 12 hours");

		storeItemSapphireBonus[0].text = Locale.Text("Items upgrading material.");
		storeItemSapphireBonus[1].text = Locale.Text("Items upgrading material.");

		resetContent.text = Locale.Text("The investment will be paid back with golds and jewels.");

		// Prices also pass through Locale.Text, so a locale table can replace each displayed price
		// string.
		storeItemPrice[0].text = Locale.Text("0.99$");
		storeItemPrice[1].text = Locale.Text("3.99$");
		storeItemPrice[2].text = Locale.Text("11.99$");
		storeItemPrice[3].text = Locale.Text("20.99$");
		storeItemPrice[4].text = Locale.Text("40.99$");
		storeItemPrice[5].text = Locale.Text("59.99$");
		storeItemPrice[6].text = Locale.Text("79.99$");
		storeItemPrice[7].text = Locale.Text("2.57$");
		storeItemPrice[8].text = Locale.Text("3.49$");
		storeItemPrice[10].text = Locale.Text("0.99$");
		storeItemPrice[11].text = Locale.Text("1.49$");
		storeItemPrice[12].text = Locale.Text("2.49$");

		storeItemSapphirePrice[0].text = Locale.Text("5.99$");
		storeItemSapphirePrice[1].text = Locale.Text("16.99$");

		storeItemDailyItemPrice.text = Locale.Text("8.49$");

		resetPrice.text = Locale.Text("25.99$");

		storeItemPrice[9].text = Locale.Text("Free");

		// This price slot shows the jewel cost of a heart as a plain number, without localization.
		storeItemPrice[13].text = DataManager.heartPerJewel.ToString();

		clearBonusTitle[0].text = Locale.Text("Stage Clear Bonus");
		clearBonusTitle[1].text = Locale.Text("Stage Clear Bonus");
		clearBonusContent.text = Locale.Text("Unit Stat");

		rewardContent.text = Locale.Text("You can get the daily reward.");
		rewardButtonTitle.text = Locale.Text("Show Roulette");
		showADTitle[0].text = Locale.Text("Get Jewel");
		showADTitle[1].text = Locale.Text("Get Gold");

		showADContent[0].text = string.Format(Locale.Text("You will get the {0} jewels when see the advertisement."), DataManager.GetAmountForAD(AssetType.Jewel));
		showADContent[1].text = string.Format(Locale.Text("You will get the {0} golds when see the advertisement."), DataManager.GetAmountForAD(AssetType.Gold));
		showADButtonTitle[0].text = Locale.Text("Show AD");
		showADButtonTitle[1].text = Locale.Text("Show AD");

		// The format string uses only {0}, so string.Format ignores the second argument.
		reviewContent.text = string.Format(Locale.Text("If you write a review, you can receive {0} jewels."), DataManager.GetJewelForReview(), DataManager.GetJewelForReview());
		reviewButtonTitle.text = Locale.Text("Write Review");

		seasonLadderTitle.text = Locale.Text("Season Ladder");
		newSeasonLadderTitle.text = Locale.Text("Season Ladder");

		honorStoreTitle.text = Locale.Text("Honor Point Store");
		honorStoreContent.text = string.Format("{0}: {1}", Locale.Text("My Honor Point"), Util.GetNumberFormat(DataManager.Instance.GetAsset(AssetType.HonorPoint)));
		honorStoreOpen.text = Locale.Text("Open Store");

		changeTitle.text = Locale.Text("Device Change");
		changeText.text = Locale.Text("Change");

		restartTitle.text = Locale.Text("Stage Adjust");
		restartTitle2.text = Locale.Text("Stage Adjust");
		// Both restart labels show the stage from GetRestartStage2. SetEnableRestart and
		// SetDisableRestart write the same text again.
		restartText.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
		restartText2.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
	}

	public void InitCharacterSlotButton()
	{
		for(int i = 0; i < characterButtons.Count; i++)
		{
			characterButtons[i].InitButton(i);
		}
	}

	private void InitStatUpgradeButton()
	{
		for(int i = 0; i < statUpgradeButtons.Count; i++)
		{
			statUpgradeButtons[i].UpdateLabel(false);
		}
	}

	void InitUnitItem()
	{
		// Clears the container and then creates one UnitItem per character data entry, named
		// Item0, Item1 and so on, repositioning the grid after each one.
		Util.DestroyChild(unitContainer.transform);

		List<CharacterData> characterDataList = DataManager.Instance.GetCharacterDataList();
		UIGrid grid = unitContainer.GetComponent<UIGrid>();
		for(int i = 0; i < characterDataList.Count; i++)
		{
			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "UnitItem");
			go.transform.parent = unitContainer.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = Vector3.zero;
			go.name = "Item" + i;
		
			UnitItem item = go.GetComponent<UnitItem>();
			item.SetItem(characterDataList[i]);
			
			grid.Reposition();
		}
	}

	bool IsAnyPopupOpenNow()
	{
		// Looks the popup root up again instead of using the cached field. Returns true as soon as
		// any direct child of the root is active, the character popup included.
		var popupRoot = GameObject.Find("UI Root/Popup").gameObject;
		foreach(var child in popupRoot.transform)
		{
			if(((Transform)child).gameObject.activeSelf) return true;
		}
		return false;
	}

	public void SetUpdateSelectCharacterButton()
	{
		// Delayed by one second, with the method found by name through Invoke.
		Invoke("InitCharacterSlotButton", 1f);
	}

	#region Skill
	public void UpdateReservedCastingSkill()
	{
		StartCoroutine(coUpdateReservedCastingSkill());
	}

	IEnumerator coUpdateReservedCastingSkill()
	{
		// Waits one frame before repositioning the reserved skill grid.
		yield return null;
		UIGrid grid = skillReservedSlotContainer.GetComponent<UIGrid>();
		grid.Reposition();
	}

	/// <summary>
	/// Counter used to name reserved skill buttons. It only grows, so names stay unique across
	/// ResetReservedCastingSkill calls.
	/// </summary>
	int itemIndex = 0;
	public void AddReservedCastingSkill(SkillDataInfo skill)
	{
		var list = DataManager.Instance.GetSelectedCharacterSkillList();
		
		if (list == null) return;
		
		UIGrid grid = skillReservedSlotContainer.GetComponent<UIGrid>();
		
		// Matches by reference against the selected character's skill list. A skill not in the
		// list adds nothing, and a skill listed twice adds two buttons.
		for (int i = 0; i < list.Count; i++) {
			if (list[i] != skill) continue;
			
			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "BtnUseSkill");
			go.transform.parent = skillReservedSlotContainer.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.name = "Item" + itemIndex;
			itemIndex++;
			
			SkillSlotButton item = go.GetComponent<SkillSlotButton>();
			item.SetSkillData(list[i], true);
			
			grid.Reposition();
		}
	}

	public void ResetReservedCastingSkill()
	{
		Util.DestroyChild(skillReservedSlotContainer.transform, false);
	}
	IEnumerator coResetReservedCastingSkill()
	{
		yield break;
	}

	IEnumerator ieUpdateSkillSlot;
	public void UpdateSkillSlot()
	{
		// Stopping the previous run first keeps two rebuilds from interleaving and creating
		// duplicate buttons.
		if(ieUpdateSkillSlot != null) StopCoroutine(ieUpdateSkillSlot);
		ieUpdateSkillSlot = coUpdateSkillSlot();
		StartCoroutine(ieUpdateSkillSlot);
	}
	IEnumerator coUpdateSkillSlot()
	{
		Util.DestroyChild(skillControlSlotContainer.transform, false);
		List<SkillDataInfo> list = DataManager.Instance.GetSelectedCharacterSkillList();

		UIGrid grid = skillControlSlotContainer.GetComponent<UIGrid>();

		if (list == null) yield break;

		int hasSkillCount = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// Skills at level 0 get no button. The x position comes from hasSkillCount rather than
			// i, so learned skills sit side by side; for example, levels [1, 0, 2] give Item0 at 0
			// and Item2 at one cellWidth.
			if(list[i].level == 0)
				continue;

			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "BtnUseSkill");
			go.transform.parent = skillControlSlotContainer.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = new Vector3(hasSkillCount * grid.cellWidth, 0f, 0f);
			go.name = "Item" + i;

			var skillSlot = go.GetComponent<SkillSlotButton>();
			skillSlot.SetSkillData(list[i], false);

			grid.Reposition();
			hasSkillCount++;
			// One button is built per frame.
			yield return null;
		}
		grid.Reposition();
		yield return null;
	}

	IEnumerator ieUpdateSkillView;
	public void UpdateSkillView()
	{
		if(ieUpdateSkillView != null) StopCoroutine(ieUpdateSkillView);
		ieUpdateSkillView = coUpdateSkillView();
		StartCoroutine(ieUpdateSkillView);
	}
	IEnumerator coUpdateSkillView()
	{
		// Clears the view and builds a fresh vertical grid of 400 by 85 cells sorted by name. It
		// then waits a frame before filling the grid with one SkillItem per skill, unlearned
		// skills included.
		Util.DestroyChild(skillView.transform, false);

		GameObject gridObject = new GameObject();
		UIGrid grid = gridObject.AddComponent<UIGrid>();
		gridObject.transform.parent = skillView.transform;
		grid.name = "Grid";
		grid.transform.localPosition = new Vector3(0f, 12.3f, 0f);
		grid.transform.localScale = new Vector3(1f, 1f, 1f);
		grid.cellWidth = 400f;
		grid.cellHeight = 85f;
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.animateSmoothly = false;
		grid.hideInactive = false;

		yield return null;

		List<SkillDataInfo> list = DataManager.Instance.GetSelectedCharacterSkillList();
		if (list == null) yield break;

		for (int i = 0; i < list.Count; i++)
		{
			GameObject go = Util.CreateGameObject(GamePrefabType.UI, "SkillItem");
			go.transform.parent = gridObject.transform;
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.transform.localPosition = new Vector3(0, i * grid.cellHeight, 0);
			go.name = "Item" + i;
			
			// Each SkillItem prefab must have a child named PurchaseButton that carries a
			// SkillItemButton.
			var skillItem = go.transform.Find("PurchaseButton").GetComponent<SkillItemButton>();
			skillItem.SetSkillData(list[i]);
			grid.Reposition();
		}
		grid.Reposition();
		yield return null;
	}
	#endregion

	private void ChangeWeather()
	{
		//worst 보다 낮으면 날씨 이펙트 꺼버림.
		if(DataManager.performanceLevel == 1) return;

		//전투중일때만.
		if(GameManager.Instance.IsPauseBattle()) return;

		// The timer advances only while the battle runs and the performance level is not the
		// lowest. Every 30 seconds all four effects are switched off and a draw from 0 to 9 picks
		// the next one: 1, 2 and 3 turn on ember, leaves and snow, and other draws leave the sky
		// clear.
		if(randomWeatherSumTime < 30)
		{
			randomWeatherSumTime += Time.deltaTime;
		}
		else
		{
			randomWeatherSumTime = 0f;

			fog.gameObject.SetActive(false);
			snow.gameObject.SetActive(false);
			flyingEmber.gameObject.SetActive(false);
			fallingLeaves.gameObject.SetActive(false);

			int random = UnityEngine.Random.Range(0, 10);
			if(random == 99)
			{
				fog.gameObject.SetActive(true);
			}
			else if(random == 1)
			{
				flyingEmber.gameObject.SetActive(true);
			}
			else if(random == 2)
			{
				fallingLeaves.gameObject.SetActive(true);
			}
			else if(random == 3)
			{
				snow.gameObject.SetActive(true);
			}
		}

		//1500프레임당 한번씩 재생.
		if(Time.frameCount % 1500 == 0)
		{
			// Picks birds1, birds2 or birds3, because the upper bound of the integer Range is
			// exclusive.
			int random = UnityEngine.Random.Range(1, 4);
			SoundManager.instance.playSound("birds" + random, 1f);
		}
	}

	public void SetUICameraEventMask(LayerType layerType)
	{
		// Sets a single-bit mask so only that layer receives UI events; for example, a layer value
		// of 5 gives 1 << 5 = 32.
		uiCamera.eventReceiverMask = 1 << (int)layerType;
	}

	#region StatUpgrade
	public void UpdateStatUpgradeButtons()
	{
		// Assumes at least six stat buttons. UpdateStatUpgradeButton(UnitID) later changes slots 0
		// and 2 according to the unit's class.
		statUpgradeButtons[0].upgradeType = StatType.Attack;
		statUpgradeButtons[1].upgradeType = StatType.Vitility;
		statUpgradeButtons[2].upgradeType = StatType.Defence;
		statUpgradeButtons[3].upgradeType = StatType.Evade;
		statUpgradeButtons[4].upgradeType = StatType.Critical;
		statUpgradeButtons[5].upgradeType = StatType.Regen;

		for(int i = 0; i < statUpgradeButtons.Count; i++)
		{
			statUpgradeButtons[i].UpdateIcon();
			statUpgradeButtons[i].UpdateLabel(true);
		}
	}
	#endregion

	#region Asset
	private void RechargeHeart()
	{
		// Below the maximum, time accumulates and the heart icon fills by the ratio; when it
		// reaches needRechargeTime, one heart is added and the timer restarts. At or above the
		// maximum, the icon is shown full and the timer label hidden, but the accumulated time is
		// kept.
		if(DataManager.Instance.GetAsset(AssetType.Heart) < DataManager.Instance.GetMaxHeartCount())
		{
			heartRechargeTime.gameObject.SetActive(true);
			if(sumTimeForHeartRecharge < DataManager.needRechargeTime)
			{
				sumTimeForHeartRecharge += Time.deltaTime;

				heart.fillAmount = sumTimeForHeartRecharge / DataManager.needRechargeTime;
				if(DataManager.needRechargeTime - sumTimeForHeartRecharge > 60)
				{
					// With more than a minute left, the label shows rounded minutes; otherwise it
					// shows seconds rounded up. For example, with 600 s needed and 100 elapsed,
					// 500 / 60 = 8.33 rounds to "8m", and 45.2 s left rounds up to "46s".
					int currSeconds = Mathf.RoundToInt((DataManager.needRechargeTime - sumTimeForHeartRecharge) / 60);
					heartRechargeTime.text = currSeconds + "m";
				}
				else
				{
					int currSeconds = Mathf.CeilToInt(DataManager.needRechargeTime - sumTimeForHeartRecharge);
					heartRechargeTime.text = currSeconds + "s";
				}
			}
			else
			{
				DataManager.Instance.IncreaseAsset(AssetType.Heart, 1, AssetGainReason.HeartRecharge);

				sumTimeForHeartRecharge = 0f;
				UpdateHeartText();
			}
		}
		else
		{
			heart.fillAmount = 1f;
			heartRechargeTime.gameObject.SetActive(false);	
		}
	}

	/// <summary>
	/// Handle of the running asset count coroutine, or null when none is running.
	/// </summary>
	IEnumerator ieUpdateAssetText = null;
	public void UpdateAssetText()
	{
		// Restarts the counting animation from the numbers currently displayed, so a new change
		// that arrives mid-count continues from where the text stands.
		if(ieUpdateAssetText != null)
		{
			StopCoroutine(ieUpdateAssetText);
			ieUpdateAssetText = null;
		}

		ieUpdateAssetText = coUpdateAssetText();
		StartCoroutine(ieUpdateAssetText);

		UpdateHeartText();
	}
	IEnumerator coUpdateAssetText()
	{
		float sumTime = 0f;
		float playTime = 0.5f;

		// The labels must hold plain integers, as this coroutine writes them, because long.Parse
		// throws on anything else.
		long prevGold = long.Parse(goldText.text);
		long curGold = DataManager.Instance.GetAsset(AssetType.Gold);
		long prevJewel = long.Parse(jewelText.text);
		long curJewel = DataManager.Instance.GetAsset(AssetType.Jewel);

		while(true)
		{
			if(sumTime < playTime)
			{
				float curRatio = updateAssetCurve.Evaluate(sumTime / playTime);
				if(curRatio > 1f) curRatio = 1f;

				// Counts from the shown value toward the stored one along the curve, capped at 1.
				// For example, gold shown as 100, stored as 300 and a curve value of 0.5 display
				// 100 + floor(200 × 0.5) = 200.
				goldText.text = (prevGold + Mathf.FloorToInt((curGold - prevGold) * curRatio)).ToString();
				jewelText.text = (prevJewel + Mathf.FloorToInt((curJewel - prevJewel) * curRatio)).ToString();

				sumTime += Time.deltaTime;
			}
			else
			{
				// After 0.5 s the exact stored values are written, whatever value the curve ended
				// at.
				goldText.text = DataManager.Instance.GetAsset(AssetType.Gold).ToString();
				jewelText.text = DataManager.Instance.GetAsset(AssetType.Jewel).ToString();

				break;
			}

			yield return null;
		}
		ieUpdateAssetText = null;
	}

	public void UpdateHeartText()
	{
		heartText.text = DataManager.Instance.GetAsset(AssetType.Heart).ToString() + "/" + DataManager.Instance.GetMaxHeartCount().ToString();
	}
	#endregion

	#region UnitSlot
	public int GetSelectedCharacterButtonIndex()
	{
		// Returns 0 when no button is selected, which callers cannot tell apart from slot 0 being
		// selected.
		for(int i = 0; i < characterButtons.Count; i++)
		{
			if(characterButtons[i].isSelected)
			{
				return i;
			}
		}
		return 0;
	}
	
	public void UnselectedCharacterButtons(CharacterButton caller)
	{
		// Walks Global.MAX_CHARACTER_SLOT buttons, so the list must hold at least that many.
		// Passing null unselects every button.
		for(int i = 0; i < Global.MAX_CHARACTER_SLOT; i++)
		{
			if(characterButtons[i] != caller)
			{
				characterButtons[i].UpdateUnselected();
			}
		}
	}
	
	public void SetSelectCharacterButton(CharacterButton caller)
	{
		UnselectedCharacterButtons(null);
		
		caller.SetSelect(true);
	}
	public void SetSelectCharacterButton(int index)
	{
		UnselectedCharacterButtons(null);
		
		characterButtons[index].SetSelect(true);
	}
	
	public void SelectNextCharacterButton()
	{
		UnselectedCharacterButtons(null);
		
		// Selects the first slot whose allocated unit is alive; if none qualifies, every button
		// stays unselected.
		for(int i=0; i< Global.MAX_CHARACTER_SLOT; i++)
		{
			CharacterData cd = DataManager.Instance.GetCharacterData(i);
			if(cd == null) continue;
			
			if(cd.allocatedUnit != null && cd.allocatedUnit.IsAlive())
			{
				characterButtons[i].SetSelect(true);
				return;
			}
		}
	}
	#endregion

	#region Popup
	public void ShowPopup(PopupType pt, UnityEngine.Object caller = null)
	{
		if(pt == PopupType.Purchase)
		{
		}
		else if(pt == PopupType.Purchase2)
		{
			purchasePopup2.GetComponent<PurchasePopup2>().ShowPopup(caller);
		}
		else if(pt == PopupType.Purchase3)
		{
			purchasePopup3.GetComponent<PurchasePopup3>().ShowPopup();
		}
		else if(pt == PopupType.GameOver)
		{
			gameOverPopup.GetComponent<GameOverPopup>().ShowPopup();
		}
		else if(pt == PopupType.Menu)
		{
			menuPopup.GetComponent<MenuPopup>().ShowPopup();
		}
	}

	public void ShowConfirmPopup(ConfirmPopupType cpt)
	{
		// Both overloads pass the type, and optionally extra text, to the single ConfirmPopup
		// component.
		confirmPopup.GetComponent<ConfirmPopup>().ShowPopup(cpt);
	}

	public void ShowConfirmPopup(ConfirmPopupType cpt, string add)
	{
		confirmPopup.GetComponent<ConfirmPopup>().ShowPopup(cpt, add);
	}
	#endregion

	public void UpdateStatUpgradeButton(CharacterButton cb)
	{
		// First resets all six stat types, then specializes slots 0 and 2 for the character's
		// class. A button without character data keeps the reset types.
		UpdateStatUpgradeButtons();

		if (cb.GetCharacterData() == null) {
			return;
		}

		UpdateStatUpgradeButton(cb.GetCharacterData().unitID);
	}

	public void UpdateStatUpgradeButton()
	{
		int index = GetSelectedCharacterButtonIndex();
		// Uses the selected slot, or slot 0 when none is selected.
		UpdateStatUpgradeButton(DataManager.Instance.GetCharacterSlotData(index).allocatedUnitID);
	}

	public void UpdateStatUpgradeButton(UnitID unitID)
	{
		int index = 0;
		for(int i=0; i < characterButtons.Count; i++)
		{
			if(DataManager.Instance.GetCharacterSlotData(i).allocatedUnitID == unitID)
			{
				index = i;
				break;
			}
		}

		var unitClass = UnitManager.Instance.GetUnitClass(unitID, UnitTeam.Ally);

		// Melee and ranged units upgrade Attack in slot 0, and all others SpellPower. Slot 2
		// becomes Defence for melee, Haste for ranged and Cooltime otherwise.
		if (unitClass == UnitClass.Melee || unitClass == UnitClass.Range) {
			statUpgradeButtons[0].upgradeType = StatType.Attack;
		} else {
			statUpgradeButtons[0].upgradeType = StatType.SpellPower;
		}

		statUpgradeButtons[0].UpdateLabel(true);
		statUpgradeButtons[0].UpdateIcon();

		if (unitClass == UnitClass.Melee) {
			statUpgradeButtons[2].upgradeType = StatType.Defence;
		} else if (unitClass == UnitClass.Range) {
			statUpgradeButtons[2].upgradeType = StatType.Haste;
		} else {
			statUpgradeButtons[2].upgradeType = StatType.Cooltime;
		}

		statUpgradeButtons[2].UpdateLabel(true);
		statUpgradeButtons[2].UpdateIcon();
	}
	
	public void ShowMenu(GameMenu menu)
	{
		if(GameManager.Instance.isPvPMode) return;

		// The GameMenu value indexes mainMenuButtons directly, so the enum order must match the
		// button list.
		GameObject go = mainMenuButtons[(int)menu];
		OnClickMenuButton(go);
	}

	public GameMenu GetCurGameMenu() {
		for (int i = 0; i < mainMenus.Count; i++) {
			if (mainMenus[i].activeSelf) {
				return (GameMenu) i;
			}
		}
		// Falls back to Stat when no menu panel is active.
		return GameMenu.Stat;
	}

	#region OnClick
	public void OnClickMenuButton(GameObject sender)
	{
		// Ignored during PvP or while an opponent search is running. Otherwise it saves user data,
		// hides every menu, the inventory and the PvP info, and whitens every button, then greys
		// the sender and opens its matching menu.
		if(GameManager.Instance.isPvPMode || GameManager.Instance.searchingOpponent) return;

		DataManager.Instance.SaveToPrefab();

		for(int i = 0; i < mainMenuButtons.Count; i++)
		{
			mainMenus[i].SetActive(false);
			mainMenuButtons[i].GetComponent<UIButton>().defaultColor = Color.white;
		}
		ResetReservedCastingSkill();
		inventoryMenu.SetActive(false);
		pvpInfo.SetActive(false);

		sender.GetComponent<UIButton>().defaultColor = new Color(154/255f, 154/255f, 154/255f);
		ItemTooltip.Instance.DisapearTooltip();

		bool inventoryShown = false;
		for(int i = 0; i < mainMenuButtons.Count; i++)
		{
			if(mainMenuButtons[i] == sender)
			{
				mainMenus[i].SetActive(true);
				
				// Indices 0, 1 and 3 hide the tutorial. Index 2 also shows the inventory and, the
				// first time the PlayerPrefs flag is unset, opens the character popup. Index 3
				// also shows the PvP record panel, which Update refreshes while it is active.
				if(i == 0 || i == 1 || i == 3)
				{
					Tutorial.Instance.Disappear();
				}
				if (i == 2) {
					inventoryShown = true;
					inventoryMenu.SetActive(true);
					Inventory.Instance.SetEnable();
					if (PlayerPrefs.GetInt("OpenInventory") == 0) {
						PlayerPrefs.SetInt("OpenInventory", 1);
						PopupCharacter.Instance.Open();
					}
				} else if (i == 3) {
					pvpInfo.SetActive(true);
				}
			}
		}
		// The character popup is closed whenever the chosen menu is not the inventory.
		if (!inventoryShown) {
			PopupCharacter.Instance.Close();
		}
	}
	
	public void OnClickCharacterSlotButton(GameObject sender)
	{
		var characterButton = sender.GetComponent<CharacterButton>();
		characterButton.OnButtonClick();
		// Skill slots and the skill view are rebuilt after every character button click, since
		// both list the selected character's skills.
		UpdateView();
	}

	public void UpdateView()
	{
		// Both calls restart their coroutines, so repeated calls keep only the latest rebuild.
		UpdateSkillSlot();
		UpdateSkillView();
	}

	public void OnClickStoreItem(GameObject sender)
	{
		StoreItemButton storeItem = sender.GetComponent<StoreItemButton>();
		storeItem.OnClickPurchase();
	}

	public void OnClickSkillItem(GameObject sender)
	{
		SkillItemButton item = sender.GetComponent<SkillItemButton>();
		item.OnClickUpgrade();
	}

	public void OnClickSkillSetAuto(GameObject sender)
	{
		SkillItemButton skillItem = sender.GetComponent<SkillItemButton>();
		Debug.Log(skillItem.title.text);
	}
	
	public void OnClickSkillSlot(GameObject sender)
	{
		// Skill slots ignore clicks while the character popup is open.
		if(PopupCharacter.Instance.IsOpen ()) {
			return;
		}
		SkillSlotButton skillSlot = sender.GetComponent<SkillSlotButton>();
		skillSlot.OnClick();
	}

	public void OnClickTeamButton()
	{
		// The team button is ignored in PvP or while a PvP search is running.
		if(GameManager.Instance.isPvPMode || PvPItemButton.searchingPVP) return;

		UnitPopup.Instance.ShowPopup(-1);
	}

	#endregion

	/// <summary>
	/// Updates the character buttons.
	/// </summary>
	public void UpdateCharacterButtons()
	{
		// Requires at least MAX_CHARACTER_SLOT buttons in the list.
		for(int i=0; i<Global.MAX_CHARACTER_SLOT; i++)
		{
			characterButtons[i].SetInfo();
		}
	}
	
	public void PopupAnimation(GameObject go, PopupAnimationType pat, float delay = 0f)
	{
		// Opening pauses the battle and narrows UI events to the Popup layer. It moves all of UI
		// Root to the UI layer and only this popup's container to Popup, then scales the popup
		// from zero to one over 0.3 s after the delay. Closing returns events to the UI layer and
		// scales to zero, and coClosePopup deactivates the popup. The parent must have a child
		// named Sprite, or Find returns null and this throws.
		ItemTooltip.Instance.DisapearTooltip();

		AnimationCurve curve = null;
		Vector3 endScale = Vector3.zero;
		
		GameObject parent = go.transform.parent.gameObject;
		GameObject frame = parent.transform.Find("Sprite").gameObject;

		if(pat == PopupAnimationType.Open)
		{
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
			Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
			Util.SetLayer(go.transform.parent, LayerType.Popup);
			
			parent.SetActive(true);
			go.SetActive(true);
			frame.SetActive(true);
			go.transform.localScale = Vector3.zero;
			
			curve = animationOpenCurve;
			endScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
			
			endScale = new Vector3(0f, 0f, 1f);
			curve = animationCloseCurve;

			StartCoroutine(coClosePopup(go, frame));
		}

		TweenScale ts = TweenScale.Begin(go, 0.3f, endScale);
		ts.duration = 0.3f;
		ts.delay = delay;
		ts.animationCurve = curve;
	}

	public void PopupAnimation(GameObject go, PopupAnimationType pat, bool ignoreMask)
	{
		// Works like the other overload with no delay, except that it also hides the game tooltip,
		// ignoreMask skips the layer and mask changes on open, and closing leaves the event mask
		// untouched for SetInteraction to restore.
		GameTooltip.Instance.DisappearTooltip();
		ItemTooltip.Instance.DisapearTooltip();

		AnimationCurve curve = null;
		Vector3 endScale = Vector3.zero;
		
		GameObject parent = go.transform.parent.gameObject;
		GameObject frame = parent.transform.Find("Sprite").gameObject;

		if(pat == PopupAnimationType.Open)
		{
			SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

			if(!ignoreMask)
			{
				SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
				Util.SetLayer(GameObject.Find("UI Root").transform, LayerType.UI);
				Util.SetLayer(go.transform.parent, LayerType.Popup);
			}
			
			parent.SetActive(true);
			go.SetActive(true);
			frame.SetActive(true);
			go.transform.localScale = Vector3.zero;
			
			curve = animationOpenCurve;
			endScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			endScale = new Vector3(0f, 0f, 1f);
			curve = animationCloseCurve;

			StartCoroutine(coClosePopup(go, frame));
		}

		TweenScale ts = TweenScale.Begin(go, 0.3f, endScale);
		ts.duration = 0.3f;
		ts.delay = 0f;
		ts.animationCurve = curve;
	}

	IEnumerator ieClosePopup;
	IEnumerator coClosePopup(GameObject go, GameObject frame)
	{
		// Waits out the 0.3 s close tween before deactivating the container, the popup and its
		// frame.
		yield return new WaitForSeconds(0.3f);
		
		go.transform.parent.gameObject.SetActive(false);
		go.SetActive(false);

		if(frame != null)
			frame.SetActive(false);

		// Unless the inventory menu is open, another popup that is still active gets the Popup
		// layer and input focus back.
		if(!mainMenus[2].activeSelf)
			SetLayerActivePopup();
	}

	public void AllPopupClose()
	{
		if(UnitPopup.Instance.gameObject.activeSelf)
		{
			var unitPopupComponent = UnitPopup.Instance.gameObject.GetComponent<UnitPopup>();
			if(unitPopupComponent != null)
			{
			}
		}
	}
	
	public void CloseActivePopup()
	{
		// Closes only the first active popup, in child order, whose Popup child is on the Popup
		// layer. Each active child must have a child named Popup.
		foreach(Transform popup in popupRoot.transform)
		{
			if(!popup.gameObject.activeSelf)
				continue;
			
			var curPopup = popup.gameObject.transform.Find("Popup");
			if(curPopup.gameObject.layer == (int)LayerType.Popup)
			{
				UIManager.Instance.PopupAnimation(curPopup.gameObject, PopupAnimationType.Close);
				break;
			}
		}
	}

	public bool IsExistActivePopup()
	{
		// Applies the same test as CloseActivePopup but only reports whether such a popup exists.
		foreach(Transform popup in popupRoot.transform)
		{
			if(!popup.gameObject.activeSelf)
				continue;
			
			var curPopup = popup.gameObject.transform.Find("Popup");
			if(curPopup.gameObject.layer == (int)LayerType.Popup)
			{
				return true;
			}
		}
		return false;
	}

	private void SetLayerActivePopup()
	{		
		// Handles only the first active popup in child order, making it the input target and
		// pausing the battle. With none active, nothing changes.
		foreach(Transform popup in popupRoot.transform)
		{
			if(!popup.gameObject.activeSelf)
				continue;
			
			var curPopup = popup.gameObject.transform.Find("Popup");
			Util.SetLayer(curPopup.parent, LayerType.Popup);
			UIManager.Instance.SetUICameraEventMask(LayerType.Popup);
			GameManager.Instance.SetPausePlayBattle(true);
			break;
		}
	}

	private void SetInteraction()
	{
		// Runs every 20 frames to reconcile popups with the pause state and input. It is skipped
		// before init and while a game tooltip or a system popup is showing.
		if(!isInited) return;

		//툴팁이 나오고 있으면 무시.
		if(GameTooltip.Instance.IsShow()) return;
		
		if(Util.isShowSystemPopup) return;
		

		bool canResumeBattle = true;
                
		int count = 0;
		GameObject go = null;
		foreach(Transform popup in popupRoot.transform)
		{
			var container = popup.gameObject;
			// The character popup is not counted: it takes no input focus, but it blocks resuming
			// the battle.
			if (container.activeSelf && container.name == "PopupCharacter") {
				canResumeBattle = false;
			} else if(container.activeSelf)
			{
				count++;
				go = container;
			}
		}
		
		if(count > 0)
		{
			// With exactly one other popup open, that popup gets focus and the battle pauses. With
			// two or more, nothing is changed and the existing mask stays.
			if(count == 1)
			{
				SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);
				SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
				var parent = go.transform.Find("Popup");
				Util.SetLayer(parent, LayerType.Popup);
			}
		}
		else
		{
			// With no popup open, input returns to the UI layer and the battle resumes, unless in
			// PvP or the character popup is open.
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.UI);
			if (!GameManager.Instance.isPvPMode && canResumeBattle) {
				GameManager.Instance.SetPausePlayBattle(false);	
			}
		}
	}
	
	public void ShowClearBonus(long attack, AssetType at, long amount)
	{
		StartCoroutine(coShowClearBonus(attack, at, amount));
	}
	/// <summary>
	/// Every wait and tween length is multiplied by GetGameSpeedFactor; for example, with a factor
	/// of 2 the banner holds for 10 s instead of 5.
	/// </summary>
	IEnumerator coShowClearBonus(long attack, AssetType at, long amount)
	{
		//배틀 딜레이.
		yield return new WaitForSeconds(0.5f * GameManager.Instance.GetGameSpeedFactor());
        
		clearBonus1.SetActive(false);
		clearBonus2.SetActive(false);

		GameObject go = null;

		if(DataManager.language == SystemLanguage.Japanese) {
			Util.SetFont(GameObject.Find("UI Root").transform);
		}
		
		// A positive attack bonus uses the first banner with the attack line; otherwise the second
		// banner shows only the asset amount. Any asset type other than Jewel shows the gold icon.
		if(attack > 0)
		{
			clearBonus1.SetActive(true);
			go = clearBonus1;

			if(at == AssetType.Jewel)
				bonusIcon1.spriteName = "jewel";
			else
				bonusIcon1.spriteName = "gold";

			bonusMount1.text = "+" + amount;
			bonusAttackPower.text = "+" + attack;

			if(DataManager.language == SystemLanguage.Japanese) {
				bonusSprite.transform.localPosition = new Vector3(9.79f, 0, 0);
				bonusSprite.width = 193;
			}
		}
		else
		{
			clearBonus2.SetActive(true);
			go = clearBonus2;

			if(at == AssetType.Jewel)
				bonusIcon2.spriteName = "jewel";
			else
				bonusIcon2.spriteName = "gold";

			bonusMount2.text = "+" + amount;
		}
        
		// The banner slides in from the start x to the end x at the same height, holds, and slides
		// back, and both banners are hidden at the end.
		Vector3 startPos = new Vector3(-283.78f, 323.6f, 0f);
		go.transform.position = startPos;

		yield return null;
        
		Vector3 endPos = new Vector3(-130.44f, 323.6f, 0f);
		var tween = TweenPosition.Begin(go, 0.3f * GameManager.Instance.GetGameSpeedFactor(), endPos);
		tween.from = startPos;
		tween.animationCurve = animationOpenCurve;

		yield return new WaitForSeconds(5f * GameManager.Instance.GetGameSpeedFactor());

		tween = TweenPosition.Begin(go, 0.3f * GameManager.Instance.GetGameSpeedFactor(), startPos);
		tween.from = endPos;
		tween.animationCurve = animationCloseCurve;

		yield return new WaitForSeconds(0.5f * GameManager.Instance.GetGameSpeedFactor());

		clearBonus1.SetActive(false);
		clearBonus2.SetActive(false);
	}

	public void OnClickPvPMatching (GameObject go) {
		
		if(!GameManager.Instance.isPvPMode)
		{
			// Outside PvP, every matching button is disabled before the clicked one starts
			// matching. SetPvPButtonsEnable reverses this and clears the static search flag.
			for(int i = 0; i < pvpItems.Count; i++)
			{
				pvpItems[i].SetDisable();
			}
		}
		
		PvPItemButton item = go.GetComponent<PvPItemButton>();
		item.OnClickMatch();
	}

	public void SetPvPButtonsEnable () {
		for(int i = 0; i < pvpItems.Count; i++)
		{
			pvpItems[i].SetEnable();
		}

		PvPItemButton.searchingPVP = false;
	}

	public void ShowPvPContainer (PvPItemButton item) {
		StartCoroutine(coShowPvPContainer(item));
	}

	IEnumerator coShowPvPContainer (PvPItemButton item) {

		// Remembers the current stage before PvP starts.
		GameManager.Instance.lastStage = GameManager.Instance.GetCurrentStage();

		dailyQuest.SetActive(false);

		// Polls each frame until the opponent portrait has loaded; nothing below runs until then.
		while(!DataManager.Instance.opponentUserData.loadPortrait)
		{
			yield return null;
		}

		lastItem = item;

		SoundManager.instance.playSound("bell");
		UnitManager.Instance.StopStageBattle();
		
		Vector3 scaleTo = Vector3.zero;
		GameObject frame = pvpContainer.transform.Find("Back").gameObject;
		GameObject popup = pvpContainer.transform.Find("Popup").gameObject;
		GameObject popup2 = pvpContainer.transform.Find("Popup2").gameObject;
		
		pvpContainer.SetActive(true);
		popup.SetActive(true);
		popup2.SetActive(false);
		frame.SetActive(true);
		popup.transform.localScale = scaleTo;

		// PvP mode is switched on before the intro, so menu and team clicks are blocked and Update
		// shows the arena title during it.
		GameManager.Instance.SetPvPMode(true);

		scaleTo = new Vector3(1f, 1f, 1f);
		var tween = TweenScale.Begin(popup, 0.5f, scaleTo);
		tween.animationCurve = animationOpenCurve;

		yield return new WaitForSeconds(0.5f);

		allyName.gameObject.SetActive(true);
		opponentName.gameObject.SetActive(true);

		// Intro timing is 0.5 s to open, 4 s with the names shown and 0.3 s to close, followed by
		// the countdown.
		yield return new WaitForSeconds(4f);

		scaleTo = new Vector3(0f, 0f, 1f);
		tween = TweenScale.Begin(popup, 0.3f, scaleTo);
		tween.animationCurve = animationCloseCurve;

		allyName.gameObject.SetActive(false);
		opponentName.gameObject.SetActive(false);

		yield return new WaitForSeconds(0.3f);

		popup.SetActive(false);
		popup2.SetActive(true);
		popup.transform.localScale = Vector3.zero;

		scaleTo = new Vector3(1f, 1f, 1f);
		tween = TweenScale.Begin(popup2, 0.5f, scaleTo);
		tween.animationCurve = animationOpenCurve;

		var count = pvpContainer.transform.Find("Popup2/Count").gameObject.GetComponent<tk2dTextMesh>();
		// Shows 5 down to 1, one per second, with a timer sound after each of the first four. The
		// start sound follows 0.1 s later, so the battle starts about 10.2 s after the portrait
		// loaded.
		for (int i = 0; i < 5; i++) {
			count.text = (5 - i).ToString();
			yield return new WaitForSeconds(1f);
			
			if(i < 4)
				SoundManager.instance.playSound("timer");
		}

		yield return new WaitForSeconds(0.1f);

		SoundManager.instance.playSound("gamestart");

		scaleTo = new Vector3(0f, 0f, 1f);
		tween = TweenScale.Begin(popup2, 0.3f, scaleTo);
		tween.animationCurve = animationCloseCurve;

		yield return new WaitForSeconds(0.3f);

		
		GameManager.Instance.StartPvP();
		
		frame.SetActive(false);
		pvpContainer.SetActive(false);

		// The opponent search flag is cleared and the battle resumed only after StartPvP.
		GameManager.Instance.searchingOpponent = false;

		GameManager.Instance.SetPausePlayBattle(false);
		item.SetBattleButton();
	}

	public void OnClickReward()
	{
		var go = GameObject.Find("/UI Root/Popup/PopupReward/Popup");
		// Closes the reward popup and opens the spin popup. The resume here is followed at once by
		// the open, which pauses the battle again.
		UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);

		GameManager.Instance.SetPausePlayBattle(false);
		
		go = GameObject.Find("/UI Root/Popup/PopupSpin/Popup");
		UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);
	}

	public void ShowEventPopup()
	{
		// Shown only to users who have not reviewed.
		if(!DataManager.Instance.userData.reviewed)
		{
			var go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
			UIManager.Instance.PopupAnimation(go, PopupAnimationType.Open, 0f);

			GameManager.Instance.SetPausePlayBattle(true);
		}
	}

	public void OnClickCloseEvent()
	{
		var go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
		UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
	}

	public void OnClickEvent()
	{
		// Opens Global.REVIEW_URL, records the review, resumes the battle and closes the event
		// popup.
		Application.OpenURL(Global.REVIEW_URL);
		DataManager.Instance.userData.CheckReview();
		GameManager.Instance.SetPausePlayBattle(false);
		var go = GameObject.Find("/UI Root/Popup/PopupEvent/Popup");
		UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
	}

	public void OnClickShowAD1()
	{
		// Marks ad slot 0 (jewel) as shown, with the current time. ADButtonState uses this flag
		// and time to lock the button until AD_SHOW_DELAY_TIME has passed; slot 1 below is the
		// gold ad.
		PlayerPrefs.SetInt("AD0", 1);
		PlayerPrefs.SetString("ADTIME0", Util.Now());

		//로그.
		WWWManager.Instance.ADLog(AssetType.Jewel);
	}
	public void OnClickShowAD2()
	{
		PlayerPrefs.SetInt("AD1", 1);
		PlayerPrefs.SetString("ADTIME1", Util.Now());

		//로그.
		WWWManager.Instance.ADLog(AssetType.Gold);
	}

	private void ADButtonState()
	{
		// Runs every 5 frames over the two ad slots.
		if(Time.frameCount % 5 != 0) return;
		
		for(int i = 0; i < 2; i++)
		{
			bool showADFlag = PlayerPrefs.GetInt("AD" + i) == 0 ? false : true;
			if(!showADFlag)
			{
				showADButtonTitle[i].text = Locale.Text("Show AD");
				adButtons[i].isEnabled = true;
			}
			else
			{
				string showTime = PlayerPrefs.GetString("ADTIME" + i);
				// Once the delay has passed, the flag is cleared and the button is enabled again
				// on the next check 5 frames later. Until then the button stays disabled and its
				// title shows the remaining time.
				bool overTime = Util.IsOverTime(showTime, DataManager.AD_SHOW_DELAY_TIME);
				if(overTime)
				{
					PlayerPrefs.SetInt("AD" + i, 0);
				}
				else
				{
					showADButtonTitle[i].text = Util.GetDiffTime(showTime, DataManager.AD_SHOW_DELAY_TIME);
					adButtons[i].isEnabled = false;
				}
			}
		}
	}

	
    public void OnClickRanking()
	{
		if(GameManager.Instance.isPvPMode) return;

		//랭킹.
		if(!clicked)
		{
			// clicked is cleared every 60 frames in Update, which reopens these buttons.
			clicked = true;
			PopupRanking.Instance.Show();
		}
	}

	public void OnClickMyInfo()
	{
		if(GameManager.Instance.isPvPMode) return;

		if(!clicked)
		{
			clicked = true;
			PopupUserInfo.Instance.Show(string.Empty, 8);
		}
	}


	public void OnClickMyGiftBox()
	{
		ItemTooltip.Instance.DisapearTooltip();

		if(GameManager.Instance.isPvPMode) return;

		if(!clicked)
		{
			clicked = true;
			PopupGiftBox.Instance.Show();
		}
	}

	public void OnClickPvPLog()
	{
		if(GameManager.Instance.isPvPMode) return;

		if(!clicked)
		{
			clicked = true;
			PopupPvPLog.Instance.Show();
		}
	}

	bool pauseNow = false;
	public void OnClickPause()
	{
		// Toggles the pause. Pausing shows the pause tooltip, and Update keeps the battle paused
		// while it is up.
		if(GameManager.Instance.isPauseBattle == false)
		{
			pauseNow = true;
			GameManager.Instance.SetPausePlayBattle(true);
			GameTooltip.Instance.Show(GameTooltipType.Pause);
		}
		else
		{
			pauseNow = false;
			GameManager.Instance.SetPausePlayBattle(false);
			GameTooltip.Instance.DisappearTooltip();
		}
	}

	public void SetUnReadMessageCount(int count)
	{
		unreadMessageCount.text = count.ToString();
	}

	public void OnClickHonorStoreOpen()
	{
		PopupHonorPointStore.Instance.Show();
	}

	public void OnClickCloseEvent2()
	{
		var go = GameObject.Find("/UI Root/Popup/PopupEvent2/Popup");
		UIManager.Instance.PopupAnimation(go, PopupAnimationType.Close, 0f);
	}

	public void OnClickInstall()
	{
		// Opens a fixed external page in the browser.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.syrefen.everyonerpgx3");
	}

	public void OnClickRestart()
	{
		// Disabling the buttons first stops repeated taps while the connection check runs. This
		// object is passed as the iConnectResult, and its CheckResult handles the answer.
		SetDisableRestart();
		WWWManager.Instance.CheckConnect(this);
	}

	public void CheckResult(bool canConnect)
	{
		// On success, the active popup closes, the restart runs, and canRestart is cleared and
		// saved to the server. On failure, the buttons are enabled again.
		if(canConnect)
		{
			CloseActivePopup();
			GameManager.Instance.DoRestart3();
			UIManager.Instance.SetDisableRestart();
			DataManager.Instance.userData.canRestart = false;

			DataManager.Instance.userData.ForceSaveToServer();
		}
		else
		{
			SetEnableRestart();
		}
	}

	public void SetEnableRestart()
	{
		// Enable and disable differ only in isEnabled; both refresh the label text.
		restartButton.isEnabled = true;
		restartButton2.isEnabled = true;

		restartText.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
		restartText2.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
	}

	public void SetDisableRestart()
	{
		restartButton.isEnabled = false;
		restartButton2.isEnabled = false;

		restartText.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
		restartText2.text = string.Format("{0} - {1}th", Locale.Text("Restart"), DataManager.Instance.userData.GetRestartStage2());
	}
}
