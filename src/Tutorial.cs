/*
 * Runs the first-run guide and the one-time hint panels. Show starts the step panels step1 to
 * step4 for Korean players, with the name popup between steps 2 and 3; for other languages it
 * opens the name popup directly and ends the guide when that popup closes. While isShow is set,
 * Update keeps battle paused and points UI camera input at the Tutorial layer, or at the Popup
 * layer while the name popup is open. Show(eTutorialType) shows a hint panel once, and Disappear
 * hides it along with any pause tooltip it opened.
 */
using UnityEngine;

public class Tutorial : SingletonMono<Tutorial>
{
	public GameObject bg;
	public GameObject step1;
	public UILabel textStep1;
	public GameObject step2;
	public UILabel textStep2;
	public GameObject step3;
	public UILabel textStep3;
	public GameObject step4;
	public UILabel textStep4;

	public GameObject gift;
	public UILabel textGift;
	public GameObject stat;
	public UILabel textStat;
	public GameObject unit;
	public UILabel textUnit;
	public GameObject pvp;
	public UILabel textPvP;

	/// <summary>
	/// Set by Show and cleared by OnClickStep4 or OnCloseSetNamePopup2; Update does nothing while
	/// it is false.
	/// </summary>
	public bool isShow = false;

	void Update ()
	{
		if (isShow == false)
			return;

		// Pause is set again on every frame while the guide is visible, so any code that unpauses
		// in the meantime is overridden until isShow clears.
		SingletonMono<GameManager>.Instance.SetPausePlayBattle(true);

		if(SingletonMono<PopupSetName>.Instance.isShow == false)
		{
			// Every 60th frame the whole Tutorial subtree is moved back onto the Tutorial layer,
			// while the event mask is set on every frame.
			if(UnityEngine.Time.frameCount % 60 == 0)
			{
				GameObject targetObj = GameObject.Find("UI Root/Tutorial");
				Util.SetLayer(targetObj.transform, LayerType.Tutorial);
			}
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Tutorial);
		}
		else
		{
			SingletonMono<UIManager>.Instance.SetUICameraEventMask(LayerType.Popup);
		}
	}

	public void SetText()
	{
		textStep1.text = string.Format("모두의알피지에 오신걸 환영합니다.\r\n전 당신을 안내할 가이드 '라라'라고 해요.");
		textStep2.text = string.Format("실례가 안된다면 당신의 이름을 제게 알려주지 않겠어요?");
		textStep4.text = string.Format("모두의알피지는 방치형 게임으로 전투는 자동으로 진행된답니다.\r\n자, 그럼 멋진 모험을 떠나보세요.");

		textGift.text = string.Format("선물함을 확인하고,\r\n받은 장비를 장착해 보세요.");
		textStat.text = string.Format("전투를 통해 획득한 골드와 보석으로 스텟과 스킬을 올려보세요.");
		textUnit.text = string.Format("동료를 추가해 팀을 강화해 보세요.");
		textPvP.text = string.Format("PvP를 통해 다른 유저와 대결하고,\r\n다양한 보상을 획득해보세요.");
	}

	public void Show()
	{
		isShow = true;

		if (DataManager.language == SystemLanguage.Korean)
		{
			bg.SetActive(true);
			step1.SetActive(true);
		}
		else
		{
			// The handler is subscribed before the popup opens so that the popup's close reaches
			// it.
			PopupSetName.closePopupEvent += OnCloseSetNamePopup2;
			SingletonMono<PopupSetName>.Instance.Show();
		}
	}

	public void Show(eTutorialType tutorial)
	{
		if (DataManager.language != SystemLanguage.Korean)
			return;

		// All hint panels are hidden first, even when the saved key below stops a new one from
		// showing.
		gift.SetActive(false);
		stat.SetActive(false);
		unit.SetActive(false);
		pvp.SetActive(false);

		// The key is "Tutorial" plus the enum name, for example "TutorialGift". It is set to 1
		// before the panel appears, so each hint shows only while that key is not yet 1.
		string saveKey = "Tutorial" + tutorial;
		if (PlayerPrefs.GetInt(saveKey) == 1)
			return;
		PlayerPrefs.SetInt(saveKey, 1);

		if (tutorial == eTutorialType.Gift)
		{
			gift.SetActive(true);
			// Gift and Stat hints also open a pause tooltip, which Disappear closes; Unit and PvP
			// hints do not open one.
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Pause, string.Empty, 0); 
		}
		else if (tutorial == eTutorialType.Stat)
		{
			stat.SetActive(true);
			SingletonMono<GameTooltip>.Instance.Show(GameTooltipType.Pause, string.Empty, 0); 
		}
		else if (tutorial == eTutorialType.Unit)
		{
			unit.SetActive(true);
		}
		else if (tutorial == eTutorialType.PvP)
		{
			pvp.SetActive(true);
		}
	}

	public void Disappear()
	{
		if (gift.activeSelf || stat.activeSelf || unit.activeSelf || pvp.activeSelf)
		{
			// The tooltip is closed only when a hint panel was visible and the tooltip is of the
			// Pause type.
			if (SingletonMono<GameTooltip>.Instance.IsShow() && SingletonMono<GameTooltip>.Instance.tooltipType == GameTooltipType.Pause)
			{
				SingletonMono<GameTooltip>.Instance.DisappearTooltip();
			}
		}

		gift.SetActive(false);
		stat.SetActive(false);
		unit.SetActive(false);
		pvp.SetActive(false);
	}
	
	public void OnClickStep1()
	{
		step1.SetActive(false);
		step2.SetActive(true);
	}

	public void OnClickStep2()
	{
		PopupSetName.closePopupEvent += OnCloseSetNamePopup;
		SingletonMono<PopupSetName>.Instance.Show();
	}

	void OnCloseSetNamePopup()
	{
		// Unsubscribing first keeps later closes of the shared name popup from running this step
		// again.
		PopupSetName.closePopupEvent -= OnCloseSetNamePopup;

		SingletonMono<PopupSetName>.Instance.Deactive();

		// Step 3 text is built here and not in SetText because it needs the name that was just
		// entered.
		textStep3.text = string.Format("{0} 님이라, 굉장히 멋진 이름이네요.\r\n어쩐지 혼란한 이 세계를 구원해 줄 것만 같은 느낌이 들어요.", Singleton<DataManager>.Instance.userData.userName);
		step2.SetActive(false);
		step3.SetActive(true);
	}

	void OnCloseSetNamePopup2()
	{
		PopupSetName.closePopupEvent -= OnCloseSetNamePopup2;

		SingletonMono<PopupSetName>.Instance.Deactive();

		isShow = false;

		SingletonMono<UIManager>.Instance.FinishedTutorial();
	}

	public void OnClickStep3()
	{
		step3.SetActive(false);
		step4.SetActive(true);
	}

	public void OnClickStep4()
	{
		step4.SetActive(false);
		bg.SetActive(false);
		isShow = false;

		SingletonMono<UIManager>.Instance.FinishedTutorial();
	}
}
