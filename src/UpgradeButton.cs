/*
 * A stat-upgrade button that spends gold to raise one StatType level and shows what the next level
 * adds. A single click goes through OnClickUpgrade and DoUpgrade, which opens the Purchase2 popup
 * instead when gold is short. Holding the button past 60 frames makes Update upgrade again every
 * clickVelocity frames, and the interval shrinks the longer it is held. The repeat stops on
 * release, when gold runs short, or when the button is disabled. UpdateLabel recomputes all text
 * and disables the button when a percentage stat reaches its cap; every 30th frame
 * UpdateAttackLabel refreshes the attack detail.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
	public StatType upgradeType;
	public UILabel title;
	public UILabel level;
	public UILabel detail;
	public AssetType needAssetType;
	public UILabel needAssetAmount;
	public UISprite icon;

	/// <summary>
	/// Cached by UpdateLabel; until UpdateLabel has run, Update returns before counting frames.
	/// </summary>
	UIButton button;

	public UILabel upgradeLabel;

	bool startClick = false;
	/// <summary>
	/// Holds the argument of the last OnClickUpgrade; auto-repeat runs only while it is false.
	/// </summary>
	bool paid = false;
	/// <summary>
	/// Frames since the last press or release, counted only after data has loaded and the button is
	/// cached.
	/// </summary>
	int frameCount = 0;

	bool canAutoClick;
	int clickVelocity = 10;

	void Update()
	{
		if (!SingletonMono<GameManager>.Instance.loadDataComplete)
			return;

		if (button == null)
		{
			return;
		}
		
		frameCount++;

		if (canAutoClick == false && frameCount > 60)
		{
			canAutoClick = true;
		}

		if (frameCount % clickVelocity == 0 && startClick == true && canAutoClick == true)
		{
			// The stored upgrade level starts at zero, so the shown level is one higher, and the
			// cost is looked up for the shown level.
			int currentLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
			int needAmount = DataManager.GetNeedAssetAmount(upgradeType, currentLevel);
			if (paid == false)
			{
				if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Gold, needAmount) == false)
				{
					startClick = false;
				}
				else
				{
					// UpdateLabel refreshes button.isEnabled first, so a stat at its cap stops the
					// repeat instead of upgrading again.
					UpdateLabel(true);

					if (button.isEnabled == true)
					{
						// The interval is 10 minus frameCount/50 rounded, kept within 2 to 10: at
						// frame 100 it is 8, at frame 250 it is 5, and from frame 400 on it stays
						// at 2.
						clickVelocity = Mathf.Clamp(10 - Mathf.RoundToInt(10f*(frameCount/50f * 0.1f)), 2, 10);

						DoUpgrade(paid);
					}
					else
					{
						startClick = false;
					}
				}
			}
		}

		// The label refresh uses the global frame count and runs whether or not the button is
		// pressed.
		if(UnityEngine.Time.frameCount % 30 != 0)
			return;

		UpdateAttackLabel();
	}
	
	public long GetNeedAmount()
	{
		// Parses the cost text from UpdateLabel, so UpdateLabel must have written a number there
		// first.
		return long.Parse(needAssetAmount.text);
	}

	string GetUpgradeTypeTitle()
	{
		switch(upgradeType)
		{
		case StatType.Attack:
			return Locale.Text("Attack");
		
		case StatType.SpellPower:
			return Locale.Text("Spell Power");
			
		case StatType.Vitility:
			return Locale.Text("Stamina");
			
		case StatType.Defence:
			return Locale.Text("Defence");
			
		case StatType.Evade:
			return Locale.Text("Evade");
			
		case StatType.Critical:
			return Locale.Text("Critical");
			
		case StatType.Regen:
			return Locale.Text("HP Regen");

		case StatType.Haste:
			return Locale.Text("Attack Speed");
			
		case StatType.Cooltime:
			return Locale.Text("Skill CoolTime");

		default :
			return string.Empty;
		}
	}

	string GetUpgradeTypeIcon()
	{
		// Returns an empty sprite name when there is no character data; for Attack the icon
		// depends on whether the character class is Melee.
		if (Singleton<DataManager>.Instance.GetCharacterData() == null)
			return string.Empty;

		switch(upgradeType)
		{
		case StatType.Attack :
			if(Singleton<DataManager>.Instance.GetCharacterData().unitClass == UnitClass.Melee)
				return "Heavy Sword1_4";
			else
				return "Windshot";
			
		case StatType.SpellPower :
			return "Wand2_4";
			
		case StatType.Vitility :
			return "Heavy Armor_4";
			
		case StatType.Defence :
			return "Shield2_4";
			
		case StatType.Evade :
			return "Heavy Boots_4";
			
		case StatType.Critical :
			return "Heavy Belt_4";
			
		case StatType.Regen :
			return "herbs2_64";

		case StatType.Haste :
			return "Leather Glove_4";
			
		case StatType.Cooltime :
			return "Book_00";
		}

		return string.Empty;
	}

	public void UpdateIcon()
	{
		icon.spriteName = GetUpgradeTypeIcon();
	}

	public void UpdateLabel(bool check = true)
	{
		button = gameObject.GetComponent<UIButton>();

		if(upgradeLabel != null)
		{
			upgradeLabel.text = Locale.Text("Upgrade")+":";
		}

		// With check true and no selected character, only the Upgrade caption is set; passing
		// false fills the labels anyway.
		if(check && SingletonMono<UnitManager>.Instance.GetSelectedCharacter() == null)
			return;

		int currentLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
		int nextLevel = currentLevel + 1;

		// These four stats are capped percentages: once the next level would reach
		// DataManager.GetMaxValue, only the cap is shown and the button is disabled. Cooltime is
		// shown with a minus sign because it is a reduction.
		if(upgradeType == StatType.Evade || upgradeType == StatType.Critical ||
			upgradeType == StatType.Haste || upgradeType == StatType.Cooltime)
		{
			float currentPercent = DataManager.GetLevelValueFloat(upgradeType, currentLevel);
			float nextPercent = DataManager.GetLevelValueFloat(upgradeType, nextLevel);
			float addPercent = nextPercent - currentPercent;

			if(nextPercent >= DataManager.GetMaxValue(upgradeType))
			{
				title.text = GetUpgradeTypeTitle();
				detail.text = DataManager.GetMaxValue(upgradeType)+"%";
				button.isEnabled = false;
			}
			else
			{
				button.isEnabled = true;

				if(upgradeType == StatType.Cooltime)
				{
					title.text = GetUpgradeTypeTitle() + " -" + Util.ToString(addPercent) + "%";
					detail.text = Locale.Text("Now") + ":" + Util.ToString(currentPercent) + "%-> -" + Util.ToString(nextPercent)+"%";
				}
				else
				{
					title.text = GetUpgradeTypeTitle() + " +" + Util.ToString(addPercent) + "%";
					detail.text = Locale.Text("Now") + ":" + Util.ToString(currentPercent) + "%-> " + Util.ToString(nextPercent)+"%";
				}
			}
		}
		else
		{
			button.isEnabled = true;
			
			long currentValue = DataManager.GetLevelValue(upgradeType, currentLevel);
			long nextValue = DataManager.GetLevelValue(upgradeType, nextLevel);
			
			long addedValue = nextValue - currentValue;
			
			title.text = GetUpgradeTypeTitle() + " +" + addedValue.ToString();
			
			// Without character data, this returns before the level and cost labels are updated.
			if (Singleton<DataManager>.Instance.GetCharacterData() == null)
				return;


			// Defaults to Dealer when no unit is allocated. A Tanker shows the stat bonus on
			// Vitility, and other types show it on Attack and SpellPower.
			UnitType statCharacterType = UnitType.Dealer;
			if (Singleton<DataManager>.Instance.GetCharacterData() != null && Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit != null)
			{
				statCharacterType = Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit.unitType;
			}

			if (statCharacterType == UnitType.Tanker)
			{
				if (upgradeType == StatType.Vitility)
				{					
					detail.text = Locale.Text("Now") + ":" + currentValue.ToString() + 
						" (+" + Singleton<DataManager>.Instance.GetCharacterData().GetStatBonus() + ")-> " + 
						(nextValue).ToString();
				}
				else
				{
					detail.text = Locale.Text("Now") + ":" + currentValue.ToString() + "-> " + (nextValue).ToString();
				}
			}
			else if (upgradeType == StatType.Attack || upgradeType == StatType.SpellPower)
			{
				detail.text = Locale.Text("Now") + ":" + currentValue.ToString() +
					" (+" + Singleton<DataManager>.Instance.GetCharacterData().GetStatBonus() + ")-> " +
					(nextValue).ToString();
			} 
			else
			{
				detail.text = Locale.Text("Now") + ":" + currentValue.ToString() + "-> " + (nextValue).ToString();
			}
		}
		level.text = Locale.Text("Level") + ":" + currentLevel.ToString();
		needAssetAmount.text = DataManager.GetNeedAssetAmount(upgradeType, currentLevel).ToString();
	}

	void UpdateAttackLabel()
	{
		// Repeats the attack part of UpdateLabel but shows bonusAttackPower in place of
		// GetStatBonus, and leaves a Tanker's detail text as UpdateLabel wrote it.
		if (upgradeType == StatType.Attack || upgradeType == StatType.SpellPower)
		{
			int currentLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
			int nextLevel = currentLevel + 1;

			long currentValue = DataManager.GetLevelValue(upgradeType, currentLevel);
			long nextValue = DataManager.GetLevelValue(upgradeType, nextLevel);

			long addedValue = nextValue - currentValue;

			title.text = GetUpgradeTypeTitle() + " +" + addedValue.ToString();

			if (Singleton<DataManager>.Instance.GetCharacterData() == null)
				return;

			UnitType statCharacterType = UnitType.Dealer;
			if (Singleton<DataManager>.Instance.GetCharacterData() != null && Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit != null)
			{
				statCharacterType = Singleton<DataManager>.Instance.GetCharacterData().allocatedUnit.unitType;
			}

			if (statCharacterType != UnitType.Tanker)
			{
				detail.text = Locale.Text("Now") + ":" + currentValue.ToString() +
					" (+" + Singleton<DataManager>.Instance.GetCharacterData().bonusAttackPower + ")-> " +
					(nextValue).ToString();
			}
		}
	}

	public void OnClickUpgrade(bool paid = false)
	{
		this.paid = paid;
		DoUpgrade(paid);
	}

	
	public void DoUpgrade(bool paid)
	{
		int currentLevel = Singleton<DataManager>.Instance.GetUpgradeLevel((int)upgradeType) + 1;
		int needAmount = DataManager.GetNeedAssetAmount(upgradeType, currentLevel);

		// A paid upgrade skips the gold check and charge; when gold is short, Purchase2 opens and
		// the level stays unchanged.
		if (paid == false)
		{
			if (Singleton<DataManager>.Instance.IsConsumeableAsset(AssetType.Gold, needAmount) == false)
			{
				SingletonMono<UIManager>.Instance.ShowPopup(PopupType.Purchase2, this);
				return;
			}

			Singleton<DataManager>.Instance.ConsumeAsset(AssetType.Gold, needAmount);
		}
		// After the level rises, user data is recomputed, the labels are refreshed and the data is
		// saved, in that order.
		Singleton<DataManager>.Instance.IncreaseUpgradeLevel(upgradeType);

		Singleton<DataManager>.Instance.userData.UpdateData();
		UpdateLabel();
		Singleton<DataManager>.Instance.SaveToPrefab();		
	}

	public void OnClickInfo()
	{
		if(DataManager.language != SystemLanguage.Korean)
			return;
	}


	public void OnPress()
	{
		// A press restarts the hold with the 60-frame wait and an interval of 10.
		startClick = true;
		canAutoClick = false;
		frameCount = 0;

		clickVelocity = 10;
	}

	public void OnRelease()
	{
		// Release stops the repeat; canAutoClick stays as it is until the next OnPress resets it.
		startClick = false;
		frameCount = 0;

		clickVelocity = 10;
	}
}
