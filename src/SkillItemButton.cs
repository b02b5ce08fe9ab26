/*
 * A skill list entry that shows a SkillDataInfo and buys levels for it with jewels. A single tap
 * goes through OnClickUpgrade, which either spends the price or opens the purchase popup. Holding
 * the button, from OnPress until OnRelease, makes Update repeat the purchase faster the longer it
 * is held, until jewels run out. The price is read back from the amount label that UpdateItem
 * fills, so the label and the charge always match.
 */
using UnityEngine;

public class SkillItemButton : MonoBehaviour
{
	public UISprite icon;

	public UILabel title;

	public UILabel damage;

	public UILabel cooltime;

	public UISprite setAuto;

	public UILabel buttonLabel;

	public UILabel amount;

	public SkillDataInfo skillData;

	public UILabel upgradeLabel;

	/// <summary>
	/// Frames since the last press or release; it drives both the hold delay and the repeat speed.
	/// </summary>
	private int frameCount;

	private bool canAutoClick;

	private bool startClick;

	/// <summary>
	/// Frames between repeated purchases while held; reset to 10 on press and on release.
	/// </summary>
	private int clickVelocity = 10;

	private void Start()
	{
		Util.AddClickEventToUIManager(base.gameObject, "OnClickSkillItem");
	}

	private void Update()
	{
		frameCount++;
		// Repeating starts only after 60 frames of holding, so a normal tap does not buy twice.
		if (!canAutoClick && frameCount > 60)
		{
			canAutoClick = true;
		}
		if (frameCount % clickVelocity == 0 && startClick && canAutoClick)
		{
			// Running out of jewels ends the hold; repeating restarts only with a new OnPress.
			if (!Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount()))
			{
				startClick = false;
				return;
			}
			Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount());
			// Works out to 10 - round(frameCount / 50), clamped to 2..10: at frame 100 it is 8, at
			// frame 300 it is 4, and by frame 400 it has reached 2, where it stays.
			clickVelocity = Mathf.Clamp(10 - Mathf.RoundToInt(10f * (frameCount / 50f * 0.1f)), 2, 10);
			skillData.IncreaseLevel();
			UpdateItem();
			SingletonMono<UIManager>.Instance.UpdateAssetText();
			SingletonMono<UIManager>.Instance.UpdateSkillSlot();
		}
	}

	public void SetSkillData(SkillDataInfo data)
	{
		skillData = data;
		UpdateItem();
	}

	public void UpdateItem()
	{
		icon.spriteName = skillData.detailInfo.icon;
		title.text = skillData.detailInfo.title;
		damage.text = skillData.detailInfo.valueText;
		cooltime.text = skillData.detailInfo.coolTime;
		// Level 0 means the skill is not learned yet, so the button reads Learn instead of
		// Upgrade.
		if (skillData.level == 0)
		{
			buttonLabel.text = Locale.Text("Learn");
		}
		else
		{
			buttonLabel.text = Locale.Text("Upgrade");
		}
		amount.text = skillData.detailInfo.needAmount.ToString();
	}

	/// <summary>
	/// Parses the amount label, so that label must hold a plain integer; long.Parse throws on
	/// anything else.
	/// </summary>
	public long GetNeedAmount()
	{
		return long.Parse(amount.text);
	}

	public void OnClickUpgrade()
	{
		if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Jewel, GetNeedAmount()))
		{
			Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Jewel, GetNeedAmount());
			DoPurchase();
		}
		else
		{
			// When jewels are short, the Purchase3 popup opens instead of charging.
			SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase3, null);
		}
	}

	public void DoPurchase()
	{
		skillData.IncreaseLevel();
		UpdateItem();
		SingletonMono<UIManager>.Instance.UpdateSkillSlot();
	}

	/// <summary>
	/// Removes itself from PurchasePopup3.confirmPopupEvent so it runs once per subscription,
	/// restores the popup layer and opens the store only on confirm.
	/// </summary>
	private void OnStoreConfirmPopupEvent(bool confirm)
	{
		Util.SetLayer(base.transform, LayerType.Popup);
		PurchasePopup3.confirmPopupEvent -= OnStoreConfirmPopupEvent;
		if (confirm)
		{
			SingletonMono<UIManager>.Instance.ShowMenu(GameMenu.Store);
		}
	}

	public void OnClickInfo()
	{
		// The info tooltip appears only when the language is Korean; in other languages the click
		// does nothing.
		if (DataManager.language != SystemLanguage.Korean)
		{
			return;
		}
		SingletonMono<CommonTooltip>.Instance.ShowTooltip(icon.transform.position, skillData.detailInfo.title, skillData.detailInfo.tooltipText, skillData.detailInfo.tooltipDesc, this, 1f, 7);
	}

	/// <summary>
	/// Resets the hold state so the 60-frame delay and the slow repeat rate start over with each
	/// press.
	/// </summary>
	public void OnPress()
	{
		startClick = true;
		canAutoClick = false;
		frameCount = 0;
		clickVelocity = 10;
	}

	public void OnRelease()
	{
		startClick = false;
		frameCount = 0;
		clickVelocity = 10;
	}
}
