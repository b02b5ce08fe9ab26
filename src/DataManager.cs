/*
 * Central store for game-wide tuning values and static flags, the player's and an opponent's
 * UserData, and the formulas that turn upgrade levels, runes and equipped items into unit stats.
 * Init sets language and saved options, starts the server load of userData and relays its
 * completion through loadCompleteEvent. Battle code asks it for skill lists and calls SetUnitData
 * when a unit spawns and UpdateUnitData after an upgrade. Asset amounts pass through IncreaseAsset
 * and ConsumeAsset, which update both userData and the local currentAsset mirror that GetAsset
 * reads, then refresh the asset text in the UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataManager : Singleton<DataManager>
{
	public static bool serverOn3 = false;
	public static bool serverOn4 = false;
	public static bool serverOn5 = false;
	public static int eventServer;

	//notice
	public static bool showNotice = false;
	public static bool showBanner = false;
	public static bool showInGameNotice = false;
	public static bool showInGameBanner = false;

	/// <summary>
	/// When false, Init also runs Locale.Init and sets serverTime and clientTime itself.
	/// </summary>
	public static bool loadDataFromStartScene = true;
	/// <summary>
	/// When true, GetUserID returns the fixed DEVICE_ID with no suffix.
	/// </summary>
	public static bool test = false;
	public static int server = 1;

	public static bool serverOn1 = true;
	public static bool serverOn2 = true;
	public static string URL = "http://gameserver.example/server24.php";

	/// <summary>
	/// Update and GetRuneOwner allow this to be null; the opponent lookups, spawn count and slot
	/// accessors dereference it and need it set.
	/// </summary>
	public UserData opponentUserData = null;
	public UserData opponentUserData2 = null;
	public static SystemLanguage language = SystemLanguage.Unknown;
	public static int AD_SHOW_DELAY_TIME = 300;
	public static int ASK_REVIEW_COUNT = 15;

	//reward
	public static ItemID rewardItem;
	public static ItemID rewardItem2;
	public static int rewardJewel;
	public static int rewardGold;

	public static ItemID newRewardItem;
	public static ItemID newRewardItem2;
	public static int newRewardJewel;
	public static int newRewardGold;

	//event
	public static int epicRandomItemNeedJewel = 40000;
	public static ItemID eventRewardItem1;
	public static int eventRewardItem1Amount;
	public static ItemID eventRewardItem2;
	public static int eventRewardItem2Amount;
	public static ItemID eventRewardItem3;
	public static int eventRewardItem3Amount;
	public static ItemID eventRewardItem4;
	public static int eventRewardItem4Amount;

	public static int unreadMessageCount = 0;
	public int reset = 0;

	private bool autoRevive;

	public int ladderSeason;
	public string ladderSeasonEndDate;
	public int newLadderSeason;
	public string newLadderSeasonEndDate;
	public bool canJoinEventLadder;
	public int eventLadderSeason;
	public string eventLadderSeasonEndDate;

	public static string serverTime;
	public static string clientTime;
	
	/// <summary>
	/// Defaults to 3; GetPrefabData reads the saved value and maps 0, the PlayerPrefs result for a
	/// missing key, back to 3. BulletManager skips two skill types at level 1.
	/// </summary>
	public static int performanceLevel = 3;
	public static int goldPerJewel = 10;
	public static int heartPerJewel = 1000;
	public static int needRechargeTime = 300;
	/// <summary>
	/// These three are exposed only through GetRestartCount, GetNeedToRestartHeart and
	/// GetNeedToReviveJewel, the last as the base cost past stage 15.
	/// </summary>
	private const int restartCount = 30;
	private const int needToRestartHeart = 1;
	private const int needToReviveJewel = 20;

	public static int dailyQuestRewardDiv = 5;

	public static float itemDropChance = 0.05f;
	public static float consumeItemChance = 0.05f;
	public static float runeItemChance = 0.2f;
	public static float materialItemChance = 0.3f;
	public static float legendItemChange = 0.0001f;
	public static float epicItemChance = 0.001f;
	public static float rareItemChance = 0.1f;
	public static float plusItemChanceForKilledBoss = 0.3f;

	public static float bossAttackPower = 3f;

	/// <summary>
	/// Returns 500, 300 or 200 jewels for PVP8, PVP5 and PVP3 wins, and 0 for any other type.
	/// </summary>
	public static int GetJewelForPvPWin(PvPType pvpType)
	{
		if (pvpType == PvPType.PVP8)
		{
			return 500;
		}
		else if (pvpType == PvPType.PVP5)
		{
			return 300;
		}
		else if (pvpType == PvPType.PVP3)
		{
			return 200;
		}

		return 0;
	}

	/// <summary>
	/// Jewel ads give 100; every other asset type gives 1000.
	/// </summary>
	public static int GetAmountForAD(AssetType at)
	{
		if (at == AssetType.Jewel)
		{
			return 100;
		}
		else
		{
			return 1000;
		}
	}

	public static int GetJewelForReview()
	{
		return 500;
	}

	/// <summary>
	/// Up to stage 15 the cost is stage times 2, so stage 10 costs 20. From stage 16 it is 20 plus
	/// (stage - 1)^1.4 times 5, so stage 16 costs about 20 + 221, a large step up from 30.
	/// </summary>
	public static long GetNeedToReviveJewel()
	{
		if (GameManager.Instance.stage - 1 < 15)
		{
			return GameManager.Instance.stage * 2;
		}

		return needToReviveJewel + Util.ToLong(Mathf.Pow((GameManager.Instance.stage - 1), 1.4f) * 5);
	}

	/// <summary>
	/// Returns 1 for every stage; the argument is not read.
	/// </summary>
	public static int GetBonusBattlePower(int stage)
	{
		return 1;
	}
	
	public UserData userData = new UserData();
	
	/// <summary>
	/// Raised by OnLoadComplete, which Init attaches to userData's own load-complete event.
	/// </summary>
	public event LoadCompleteEventHandler loadCompleteEvent;

	private string DEVICE_ID = "test5";
	private bool autoRestart = true;

	//옵션값들
	public bool soundOn = true;
	public bool musicOn = true;

	/// <summary>
	/// Local copy of asset amounts indexed by (int)AssetType, so every AssetType used must cast
	/// below 6. GetAsset reads only this copy, so it matches userData only while changes go through
	/// IncreaseAsset and ConsumeAsset.
	/// </summary>
	public long[] currentAsset = new long[6];

	/// <summary>
	/// Advances the player's data and, when one is set, the opponent's; opponentUserData2 is not
	/// advanced here.
	/// </summary>
	public void Update(float deltaTime)
	{
		userData.Update (deltaTime);

		if (opponentUserData != null)
			opponentUserData.Update (deltaTime);
	}
	
	/// <summary>
	/// Reads language and saved options, then starts userData's server load and attaches
	/// OnLoadComplete so completion is forwarded to loadCompleteEvent subscribers.
	/// </summary>
	public void Init()
	{
        suffle = UnityEngine.Random.Range(100000000, int.MaxValue);

		if (loadDataFromStartScene == false)
		{
			Locale.Init();

			serverTime = Util.Now();
			clientTime = Util.Now();
		}

		SetLanguage();
		GetPrefabData();
		
		userData.LoadFromServer();
		userData.loadCompleteEvent += new LoadCompleteEventHandler(OnLoadComplete);
	}

	void SetLanguage()
	{
		language = Application.systemLanguage;
	}
	
	void OnLoadComplete()
	{
		if(loadCompleteEvent != null)
		{
			loadCompleteEvent();
		}
	}

	#region PrefabData
	/// <summary>
	/// Writes SavedData = 1 as the marker GetPrefabData checks, with each boolean stored as 0 or 1;
	/// performanceLevel is read back there but not written here.
	/// </summary>
	public void SaveToPrefab()
	{
		PlayerPrefs.SetInt("SavedData", 1);
        PlayerPrefs.SetInt("AutoRestart", Convert.ToInt32(autoRestart));
        PlayerPrefs.SetInt("AutoRevive", Convert.ToInt32(autoRevive));

		PlayerPrefs.SetInt("SoundOn", Convert.ToInt32(soundOn));
		PlayerPrefs.SetInt("MusicOn", Convert.ToInt32(musicOn));
	}

	/// <summary>
	/// ShowRestartTooltip is reset to 0 on every call. Without the SavedData marker the fields keep
	/// their defaults: autoRestart, sound and music on, autoRevive off.
	/// </summary>
	void GetPrefabData()
	{
		PlayerPrefs.SetInt("ShowRestartTooltip", 0);

        if (PlayerPrefs.GetInt("SavedData") == 1)
        {
            autoRestart = Convert.ToBoolean(PlayerPrefs.GetInt("AutoRestart"));
            autoRevive = Convert.ToBoolean(PlayerPrefs.GetInt("AutoRevive"));

            soundOn = Convert.ToBoolean(PlayerPrefs.GetInt("SoundOn"));
            musicOn = Convert.ToBoolean(PlayerPrefs.GetInt("MusicOn"));

			performanceLevel = PlayerPrefs.GetInt("PerformanceLevel");
			if (performanceLevel == 0)
			{
				performanceLevel = 3;
			}
        }
	}
	#endregion

	#region Unit TurnPhase
	/// <summary>
	/// Reads the reserved casting skills from the player's or the opponent's CharacterData for
	/// unit.unitID, which must exist on that side. Level-0 skills are skipped; each skill that
	/// CanUseSkill allows is returned with the seconds since its readyTime from Util.GetDiffSec.
	/// </summary>
	public List<SortSkill> GetUseableSkillList(Unit unit, bool isAlly = true)
	{
		List<SkillDataInfo> sdiList = null;

		if (isAlly == false)
		{
			sdiList = GetOpponentCharacterData(unit.unitID).GetReservedCastingSkillList();
		}
		else
		{
			sdiList = GetCharacterData(unit.unitID).GetReservedCastingSkillList();
		}
		
		List<SortSkill> useableSkillList = new List<SortSkill>();
		for (int i = 0; i < sdiList.Count; ++i)
		{
			if (sdiList[i].level == 0)
			{
				continue;
			}

			if (sdiList[i].CanUseSkill())
			{
				SortSkill ss = new SortSkill();
				ss.skill = sdiList[i].GetSkill();
				ss.elapseReadyTime = Util.GetDiffSec(sdiList[i].readyTime);
				
				useableSkillList.Add(ss);
			}
		}

		return useableSkillList; 
	}
	
	/// <summary>
	/// Marks only the first reserved skill whose type matches as used; if none matches, nothing
	/// changes.
	/// </summary>
	public void UseSkill(Unit unit, Skill skill, bool isAlly = true)
	{
		List<SkillDataInfo> sdiList = null;
		if (isAlly == true)
		{
			sdiList = GetCharacterData(unit.unitID).GetReservedCastingSkillList();
		}
		else
		{
			sdiList = GetOpponentCharacterData(unit.unitID).GetReservedCastingSkillList();
		}

		for (int i = 0; i < sdiList.Count; ++i)
		{
			if (sdiList[i].skillType == skill.skillType)
			{
				sdiList[i].UseSkill();
				return;
			}
		}
	}
	#endregion
	#region Data
	#region Skill
	/// <summary>
	/// Both return null when GetSelectedCharacterData finds nothing for the selected slot.
	/// </summary>
	public List<SkillDataInfo> GetSelectedCharacterSkillList()
	{
		if (GetSelectedCharacterData() == null)
		{
			return null;
		}

		return GetSelectedCharacterData().skillList;
	}

	public List<SkillDataInfo> GetSelectedCharacterReservedCastingSkillList()
	{
		if (GetSelectedCharacterData() == null)
		{
			return null;
		}

		return GetSelectedCharacterData().GetReservedCastingSkillList();
	}
	#endregion

	/// <summary>
	/// index picks an entry of UpgradeLevel for the unit in the UI's selected slot; an empty slot
	/// (UnitID.NONE) gives 0.
	/// </summary>
	public int GetUpgradeLevel(int index)
	{
		int uiButtonIndex = UIManager.Instance.GetSelectedCharacterButtonIndex();
		if (userData.characterSlot[uiButtonIndex].allocatedUnitID == UnitID.NONE)
		{
			return 0;
		}

		return GetCharacterData(userData.characterSlot[uiButtonIndex].allocatedUnitID).UpgradeLevel[index];
	}

	/// <summary>
	/// Returns the first slot holding unitID, or -1 when no slot does.
	/// </summary>
	int GetCharacterSlotIndexByUnitID(UnitID unitID)
	{
		for (int i = 0; i < userData.characterSlot.Length; ++i)
		{
			if (userData.characterSlot[i].allocatedUnitID == unitID)
			{
				return i;
			}
		}

		return -1;
	}

	public int GetUpgradeLevel(UnitID unitID, StatType ut, bool isAlly = true)
	{
		if (isAlly == true)
		{
			return GetCharacterData(unitID).UpgradeLevel[(int)ut];
		}
		else
		{
			return GetOpponentCharacterData(unitID).UpgradeLevel[(int)ut];
		}
	}
	
	/// <summary>
	/// Bumps the selected hero's level for that stat, then recomputes the stats of its live
	/// allocatedUnit so the change applies at once.
	/// </summary>
	public void IncreaseUpgradeLevel(StatType ut)
	{
		GetSelectedCharacterData().UpgradeLevel[(int)ut]++;
		UpdateUnitData(GetSelectedCharacterData().allocatedUnit);
	}

	/// <summary>
	/// Links the CharacterData to the spawned Unit; a unit with no CharacterData on that side is
	/// left unlinked.
	/// </summary>
	void SetAllocatedUnit(Unit unit, bool isAlly = true)
	{
		if (isAlly == true)
		{
			if (GetCharacterData(unit.unitID) != null)
			{
				GetCharacterData(unit.unitID).allocatedUnit = unit;
			}
		}
		else
		{
			if (GetOpponentCharacterData(unit.unitID) != null)
			{
				GetOpponentCharacterData(unit.unitID).allocatedUnit = unit;
			}
		}
	}
	#region GetCharacterData
	/// <summary>
	/// Uses the UI's selected slot; unlike GetSelectedCharacterData it does not check that slot for
	/// null.
	/// </summary>
	public CharacterData GetCharacterData()
	{
		int uiButtonIndex = UIManager.Instance.GetSelectedCharacterButtonIndex();
		return GetCharacterData(userData.characterSlot[uiButtonIndex].allocatedUnitID);
	}

	public CharacterData GetCharacterData(int index)
	{
		if (userData.characterSlot[index] == null)
		{
			return null;
		}

		return GetCharacterData(userData.characterSlot[index].allocatedUnitID);
	}

	/// <summary>
	/// Linear search of the chosen side's characterDataList; the first entry with a matching unitID
	/// wins, and null comes back when none matches.
	/// </summary>
	public CharacterData GetCharacterData(UnitID unitID, bool isAlly = true)
	{
		if (isAlly == true)
		{
			for (int i = 0; i < userData.characterDataList.Count; ++i)
			{
				if (userData.characterDataList[i].unitID == unitID)
				{
					return userData.characterDataList[i];
				}
			}
		}
		else
		{
			for (int i = 0; i < opponentUserData.characterDataList.Count; ++i)
			{
				if (opponentUserData.characterDataList[i].unitID == unitID)
				{
					return opponentUserData.characterDataList[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Same search as GetCharacterData with isAlly false.
	/// </summary>
	public CharacterData GetOpponentCharacterData(UnitID unitID)
	{
		for (int i = 0; i < opponentUserData.characterDataList.Count; ++i)
		{
			if (opponentUserData.characterDataList[i].unitID == unitID)
			{
				return opponentUserData.characterDataList[i];
			}
		}

		return null;
	}
	
	public CharacterData GetSelectedCharacterData()
	{
		int uiButtonIndex = UIManager.Instance.GetSelectedCharacterButtonIndex();
		if (userData.characterSlot[uiButtonIndex] == null)
		{
			return null;
		}

		return GetCharacterData(userData.characterSlot[uiButtonIndex].allocatedUnitID);
	}

	public List<CharacterData> GetCharacterDataList()
	{
		return userData.characterDataList;
	}
	#endregion

	/// <summary>
	/// Full setup at spawn. Attack and max HP take the stat bonus (excludeBonus false, though
	/// GetStatValue drops it in PvP); regen and defence never do. Defence is set only for Melee,
	/// attack speed only for Range. Cooldowns are reset first and then halved, and the attack timer
	/// starts at half of attackSpeed.
	/// </summary>
	public void SetUnitData(Unit unit, bool isAlly = true)
	{
		SetAllocatedUnit(unit, isAlly);
		CharacterData cd = GetCharacterData(unit.unitID, isAlly);
		cd.ResetSkillCooltime();
		unit.SetAttack(GetStatValue(StatType.Attack, cd, false));
		unit.SetMaxHP(GetStatValue(StatType.Vitility, cd, false));
		unit.hpRegen = GetStatValue(StatType.Regen, cd, true);
		if(cd.unitClass == UnitClass.Melee)
		{
			unit.SetDefence(GetStatValue(StatType.Defence, cd, true));
		}
		else if (cd.unitClass == UnitClass.Range)
		{
			unit.attackSpeed = GetStatValueFloat(StatType.Haste, cd);
		}
		unit.coolTimeRate = GetStatValueFloat(StatType.Cooltime, cd);
		unit.SetCriticalRate(GetStatValueFloat(StatType.Critical, cd));
        unit.evadeRate = GetStatValueFloat(StatType.Evade, cd);
        unit.hitRate = GetStatValueFloat(StatType.Hit, cd);
        unit.toughRate = GetStatValueFloat(StatType.Tough, cd);

		unit.sumTimeAttack = unit.attackSpeed / 2f;
		cd.SetSkillCooltimeHalf();
	}

	/// <summary>
	/// Refresh after an upgrade that leaves cooldowns and the attack timer alone. It uses
	/// UpdateMaxHP rather than SetMaxHP, sets coolTimeRate only for classes other than Melee and
	/// Range, and does not touch hit and tough rates.
	/// </summary>
	public void UpdateUnitData(Unit unit, bool isAlly = true)
	{
		SetAllocatedUnit(unit, isAlly);
		CharacterData cd = GetCharacterData(unit.unitID, isAlly);
		unit.SetAttack(GetStatValue(StatType.Attack, cd, false));
		unit.UpdateMaxHP(GetStatValue(StatType.Vitility, cd, false));
		unit.hpRegen = GetStatValue(StatType.Regen, cd, true);
		if(cd.unitClass == UnitClass.Melee)
		{
			unit.SetDefence(GetStatValue(StatType.Defence, cd, true));
		}
		else if (cd.unitClass == UnitClass.Range)
		{
			unit.SetAttackSpeed(GetStatValueFloat(StatType.Haste, cd));
		}
		else
		{
			unit.coolTimeRate = GetStatValueFloat(StatType.Cooltime, cd);
		}
		unit.SetCriticalRate(GetStatValueFloat(StatType.Critical, cd));
		unit.evadeRate = GetStatValueFloat(StatType.Evade, cd);
	}
	#endregion
	#region PvP
	/// <summary>
	/// Counts slots below Global.MAX_CHARACTER_SLOT that hold a unit; each slot must be non-null.
	/// </summary>
	public int GetToSpawnAllyCount()
	{
		int spawnCount = 0;
		for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
		{
			if (userData.characterSlot[i].allocatedUnitID == UnitID.NONE)
			{
				continue;
			}

			++spawnCount;
		}

		return spawnCount;
	}

	/// <summary>
	/// Same count over opponentUserData's slots.
	/// </summary>
	public int GetToSpawnOppenentCount()
	{
		int spawnCount = 0;
		for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
		{
			if (opponentUserData.characterSlot[i].allocatedUnitID == UnitID.NONE)
			{
				continue;
			}

			++spawnCount;
		}

		return spawnCount;
	}
	#endregion

	/// <summary>
	/// Enemy count by stage: below 10 gives 2, 10 to 19 gives 3, 20 to 39 gives 4, 40 to 99 gives
	/// 5, 100 to 249 gives 6, 250 to 499 gives 7, and 500 or more gives 8.
	/// </summary>
	public int GetToSpawnEnemyCount()
	{
		if (GameManager.Instance.stage < 10)
		{
			return 2;
		}

		if (GameManager.Instance.stage < 20)
		{
			return 3;
		}

		if (GameManager.Instance.stage < 40)
		{
			return 4;
		}

		if (GameManager.Instance.stage < 100)
		{
			return 5;
		}

		if (GameManager.Instance.stage < 250)
		{
			return 6;
		}

		if (GameManager.Instance.stage < 500)
		{
			return 7;
		}

		return 8;
	}

	public static int GetRestartCount()
	{
		return restartCount;
	}

	public bool IsAutoRestart()
	{
		return autoRestart;
	}

	public bool IsAutoRevive()
	{
		return autoRevive;
	}

	/// <summary>
	/// Toggles auto-restart; switching it on clears auto-revive, so these setters never leave both
	/// on, and the choice is saved right away.
	/// </summary>
	public void SetAutoRestart()
	{
		autoRestart = !autoRestart;

		if (autoRestart)
		{
			autoRevive = false;
		}

		SaveToPrefab();
	}

	/// <summary>
	/// Mirror of SetAutoRestart: turning auto-revive on turns auto-restart off.
	/// </summary>
	public void SetAutoRevive()
	{
		autoRevive = !autoRevive;

		if (autoRevive)
		{
			autoRestart = false;
		}

		SaveToPrefab();
	}

	public static int GetNeedToRestartHeart()
	{
		return needToRestartHeart;
	}
	
	public int GetMaxHeartCount()
	{
		return Global.MAX_HEART;
	}

	/// <summary>
	/// userData is updated first, then the local mirror, then the on-screen text.
	/// </summary>
	public void IncreaseAsset(AssetType at, long amount, AssetGainReason reason)
	{
		userData.IncreaseAsset(at, amount, reason);
		currentAsset[(int)at] += amount;
		UIManager.Instance.UpdateAssetText();
	}

	/// <summary>
	/// Subtracts without checking the balance; callers can ask IsConsumeableAsset beforehand. The
	/// mirror and userData are both reduced before the UI refresh.
	/// </summary>
	public void ConsumeAsset(AssetType at, long amount)
	{
		currentAsset[(int)at] -= amount;

		if (at == AssetType.Heart)
		{
			currentAsset[(int)at] = currentAsset[(int)at];
		}

		userData.ConsumeAsset(at, amount);
		UIManager.Instance.UpdateAssetText();
	}

	public bool IsConsumeableAsset(AssetType at, long amount)
	{
		return userData.IsConsumeableAsset(at, amount);
	}
	
	/// <summary>
	/// Reads the mirror, not userData.
	/// </summary>
	public long GetAsset(AssetType at)
	{
		return currentAsset[(int)at];
	}
	
    /// <summary>
    /// Flat stat gain for a level; callers pass UpgradeLevel + 1, so an unupgraded hero uses level
    /// 1. Level 1 gives Attack or SpellPower 4, Vitility 30, Defence 2, Regen 3; Vitility at level
    /// 4 is 30 times 4^1.5 = 240. Any other stat type gives 0.
    /// </summary>
    public static long GetLevelValue(StatType ut, int level)
	{
		long increaseValue = 0;
		if(ut == StatType.Attack || ut == StatType.SpellPower)
		{
            increaseValue = 2 + Util.ToLong(2f * Mathf.Pow(level, 1.7f));
		}
		else if(ut == StatType.Vitility)
		{
            increaseValue = Util.ToLong(30f * Mathf.Pow(level, 1.5f));
		}
		else if(ut == StatType.Defence)
		{
			increaseValue = Util.ToLong(2f * Mathf.Pow(level, 1.7f));
		}
		else if(ut == StatType.Regen)
		{
            increaseValue = Util.ToLong(3f * Mathf.Pow(level, 1.4f));
		}
		return increaseValue;
	}
	
	/// <summary>
	/// Percentage gain for a level: 0.1 times level^1.15 for Evade and Critical, 0.15 times
	/// level^1.15 for Haste and Cooltime, so level 1 gives 0.1 or 0.15; other types give 0.
	/// </summary>
	public static float GetLevelValueFloat(StatType ut, int level)
	{
		float increaseValue = 0f;
		if (ut == StatType.Evade)
		{
            increaseValue = 0.1f * Mathf.Pow(level, 1.15f);
		}
		else if (ut == StatType.Critical)
		{
			increaseValue = 0.1f * Mathf.Pow (level, 1.15f);
		}
		else if (ut == StatType.Haste)
		{
            increaseValue = 0.15f * Mathf.Pow(level, 1.15f);
		}
		else if (ut == StatType.Cooltime)
		{
            increaseValue = 0.15f * Mathf.Pow(level, 1.15f);
		}
		return increaseValue;
	}
	
	/// <summary>
	/// Level value first, plus its rune share from GetRuneOwner; items then add percent (Rate) or
	/// flat amounts. Example: Attack at upgrade 0 is 4, a 0.5 rune bonus adds 2 for 6, a Rate item
	/// whose factor is 50 adds 3 and a flat item of 4 adds 4, giving 13 before any stat bonus.
	/// </summary>
	public static long GetStatValue(StatType ut, CharacterData data, bool excludeBonus = true)
	{
        long baseValue = GetLevelValue(ut, data.UpgradeLevel[(int)ut] + 1);
		baseValue += Util.ToLong (baseValue * GetRuneOwner(data).GetRuneBonus(ut));
        int statBonus = data.GetStatBonus();

		// Mages take their Attack from the SpellPower level but keep the Attack rune bonus.
		if (data.unitClass == UnitClass.Mage && ut == StatType.Attack)
		{
			baseValue = GetLevelValue(StatType.SpellPower, data.UpgradeLevel[(int)StatType.SpellPower] + 1);
			baseValue += Util.ToLong (baseValue * GetRuneOwner(data).GetRuneBonus(StatType.Attack));
		}

		float itemIncrease = 0f;
		for (int i = 0; i < data.itemInfo.Length; ++i)
		{
			ItemInfo itemInfo = data.itemInfo[i];
			if (itemInfo == null)
				continue;
			
			for (int j = 0; j < itemInfo.statAddList.Count; ++j)
			{
				StatAddInfo sai = itemInfo.statAddList[j];
				// SpellPower item stats also count toward Attack, for every class.
				if (ut == StatType.Attack && sai.statType == StatType.SpellPower)
				{

				}
				else if (sai.statType != ut)
				{
					continue;
				}

				if (sai.increaseType == IncreaseType.Rate)
				{
					itemIncrease += baseValue * itemInfo.GetFactorValue(sai.statFactor, 1) * 0.01f;
				}
				else
				{
					itemIncrease += itemInfo.GetFactorIntValue(sai.statFactor, sai.statValue);
				}
			}
		}

		long finalValue = baseValue + Util.ToLong(itemIncrease);
		// PvP always drops the stat bonus, whatever the caller asked for.
		if (GameManager.isInited && GameManager.Instance.isPvPMode)
		{
			excludeBonus = true;
		}
        if (excludeBonus == false)
            finalValue += statBonus;

		return finalValue;
	}

	/// <summary>
	/// The user whose runes count for a hero: the opponent's for the opponent's heroes, the player's
	/// for the player's own, and otherwise the one GetUserData gives (the profile on show).
	/// </summary>
	static UserData GetRuneOwner(CharacterData data)
	{
		DataManager dm = Singleton<DataManager>.Instance;
		// The opponent is checked only when one is loaded, and before the player, so a hero found
		// in both lists counts as the opponent's.
		if (dm.opponentUserData != null && dm.opponentUserData.characterDataList.Contains(data))
		{
			return dm.opponentUserData;
		}
		if (dm.userData.characterDataList.Contains(data))
		{
			return dm.userData;
		}
		return dm.GetUserData();
	}

	public static float GetStatValueFloat(StatType ut, CharacterData data)
	{
		float baseValue = 0f;
		// Tough and Hit have no level curve and start from 0.
		if (ut == StatType.Tough || ut == StatType.Hit)
		{

		}
		else
		{
			baseValue = GetLevelValueFloat(ut, data.UpgradeLevel[(int)ut] + 1);
		}


		float itemIncrease = 0f;
		for (int i = 0; i < data.itemInfo.Length; ++i)
		{
			ItemInfo itemInfo = data.itemInfo[i];
			if (itemInfo == null)
				continue;
			
			for (int j = 0; j < itemInfo.statAddList.Count; ++j)
			{
				StatAddInfo sai = itemInfo.statAddList[j];
				if (sai.statType != ut)
				{
					continue;
				}

				if (sai.increaseType == IncreaseType.Rate)
				{
					// For these stats a Rate item adds its factor directly as percentage points,
					// not scaled by the base as in GetStatValue.
					itemIncrease += itemInfo.GetFactorValue(sai.statFactor, 1);
				}
				else
				{
					itemIncrease += itemInfo.GetFactorIntValue(sai.statFactor, sai.statValue);
				}
			}
		}

		// Haste is turned into a value counted down from 3: upgrade 0 gives base 0.15, so 3 -
		// 0.0045 = 2.9955; an item increase of 10 takes off 0.3 more and a rune bonus of 0.1
		// another 0.3, for 2.3955, kept within 0 to 5 at each step.
		if (ut == StatType.Haste)
		{
			float maxValue = 3f;
			baseValue = Mathf.Abs(maxValue - maxValue * baseValue * 0.01f);
			baseValue = Mathf.Clamp(baseValue - maxValue * itemIncrease * 0.01f, 0f, 5f);

			float runeBonus = maxValue * GetRuneOwner(data).GetRuneBonus(StatType.Haste);
			baseValue = Mathf.Clamp(baseValue - runeBonus, 0, 5f);
		}
		else if (ut == StatType.Cooltime || ut == StatType.Critical || ut == StatType.Evade || ut == StatType.Resist || ut == StatType.Hit || ut == StatType.Tough)
		{
			// Percent stats add item points and the rune bonus scaled by 100: Critical at upgrade
			// 0 with 5 from items and a 0.02 rune bonus gives 0.1 + 5 + 2 = 7.1.
			baseValue = baseValue + itemIncrease + GetRuneOwner(data).GetRuneBonus(ut) * 100f;
		}

		// All six percent stats are capped at 80, the same cap GetMaxValue gives Evade, Critical
		// and Cooltime.
		if (ut == StatType.Cooltime || ut == StatType.Critical || ut == StatType.Evade || ut == StatType.Resist || ut == StatType.Hit || ut == StatType.Tough)
		{
			baseValue = Mathf.Clamp(baseValue, 0f, 80f);
		}

		return baseValue;
	}
	#region Jewel
	/// <summary>
	/// Up to stage 100 the count is 1 + ceil(stage / 20), at least 2: stage 40 gives 3, stage 100
	/// gives 6. Beyond that it is ceil(stage / 150) + 6, so stage 101 gives 7. The player's jewel
	/// rune bonus then adds its floored share (3 with 0.5 becomes 4), and an active
	/// MagicItemFindChance buff doubles it to 8.
	/// </summary>
	public static long GetBonusJewel(long stage)
	{
	    int Num; // number of Gems
        if (stage <= 100)
        {
            Num = 1 + Mathf.Clamp(Mathf.CeilToInt((float)stage / 20), 1, 100);
        }
        else
            Num = Mathf.CeilToInt((float)stage / 150) + 6;

        Num += Mathf.FloorToInt(Num * Singleton<DataManager>.Instance.userData.GetRuneBonus(StatType.Jewel));

		if (Singleton<DataManager>.Instance.userData.IsRemainBuffTime(StoreBuffType.MagicItemFindChance) == true)
		{
			Num *= 2;
		}

        return Num;
	}
	#endregion

	/// <summary>
	/// 100 unless the type is Evade, Critical or Cooltime, which get 80.
	/// </summary>
	public static float GetMaxValue(StatType ut)
	{
		float maxValue = 100f;
		switch(ut)
		{
		case StatType.Attack://n
			break;
		case StatType.SpellPower://c
			break;
		case StatType.Vitility://n
			break;
		case StatType.Defence://n
			break;
		case StatType.Evade://c
			maxValue = 80f;
			break;
		case StatType.Regen://n
			break;
		case StatType.Critical://c
			maxValue = 80f;
			break;
		case StatType.Haste://c
			maxValue = 100f;
			break;
		case StatType.Cooltime://c
			maxValue = 80f;
			break;
		}
		return maxValue;
	}
	
	/// <summary>
	/// Cost per level: 50 for Attack, Defence, Vitility and SpellPower, 100 for the rest, so level
	/// 3 costs 150 or 300.
	/// </summary>
	public static int GetNeedAssetAmount(StatType ut, int level)
	{
		int needAmount = 0;
		if(ut == StatType.Attack || ut == StatType.Defence || ut == StatType.Vitility || ut == StatType.SpellPower)
		{
			needAmount = level * 50;
		}
		else
		{
			needAmount = level * 100;
		}
		return needAmount;
	}

	/// <summary>
	/// Gold is divided by goldPerJewel (250 gold gives 25); any other type is multiplied by
	/// heartPerJewel (2 gives 2000).
	/// </summary>
	public static long GetJewelAmountByAsset(AssetType at, long amount)
	{
		if (at == AssetType.Gold)
		{
			return Util.ToLong((float)amount / goldPerJewel);
		}
		else
		{
			return amount * heartPerJewel;
		}
	}

	#region Data - Character Slot

	/// <summary>
	/// Only current slots exist here; currentSlot false always returns null, as in
	/// GetOpponentSlotData.
	/// </summary>
	public SlotData GetCharacterSlotData(int index, bool currentSlot = true)
	{
		if (currentSlot == true)
		{
			return userData.characterSlot[index];
		}

		return null;
	}

	public SlotData GetOpponentSlotData(int index, bool currentSlot = true)
	{
		if (currentSlot == true)
		{
			return opponentUserData.characterSlot[index];
		}

		return null;
	}
	#endregion

	#region Data - SkillDataInfo
	/// <summary>
	/// Looks up the skill entry in the player's or opponent's CharacterData for the unit; that data
	/// must exist.
	/// </summary>
	public SkillDataInfo GetSkillDataInfo(Unit unit, SkillType skill, bool isAlly = true)
	{
		if (isAlly == true)
		{
			CharacterData cd = GetCharacterData(unit.unitID);
			return cd.GetSkillDataInfo(skill);
		}
		else
		{
			CharacterData cd = GetOpponentCharacterData(unit.unitID);
			return cd.GetSkillDataInfo(skill);
		}
	}
	#endregion

	/// <summary>
	/// Test mode returns DEVICE_ID as is. Otherwise desktops use DEVICE_ID and other devices their
	/// unique identifier, and a suffix chosen by Global.FREE_VERSION and Global.PACKAGE is
	/// appended, so builds with different suffixes get different IDs on one device; an unmatched
	/// free package gets no suffix.
	/// </summary>
	public string GetUserID()
	{
		if (test == true)
		{
			return DEVICE_ID;
		}

		string devicdID = SystemInfo.deviceUniqueIdentifier;
		if (SystemInfo.deviceType == DeviceType.Desktop)
	    {
			devicdID = DEVICE_ID;
	    }

        if (Global.FREE_VERSION == false)
        {
            devicdID += "p";
        }
		else if(Global.PACKAGE == "com.syrefen.minirpgfree")
		{
			devicdID += "v2";
		}
		else if(Global.PACKAGE == "com.syrefen.infinityrpg")
		{
			devicdID += "v2v3";
		}
		else if(Global.PACKAGE == "com.syrefen.pangaeastory")
		{
			devicdID += "v2v3v4";
		}

        return devicdID;
    }

    public string GetUserGID()
    {
		return GPGSManager.Instance.GetID();
    }

    public string GetUserPortrait()
    {
		string userPortrait = GPGSManager.Instance.GetImageURL();
        // An empty image URL from GPGSManager falls back to a fixed portrait.
        if (userPortrait == string.Empty)
        {
            userPortrait = "http://lh3.googleusercontent.com/7I3nsBwpQRWYPeKGICCee3jn99jy_YMFumnRUnbQIPfkp7wT72G1gFqU6uGrIiQbMy8=s96";
        }
        return userPortrait;
    }

    public string GetUserName()
    {
		string userName = GPGSManager.Instance.GetName();
		// Desktop builds always use a fixed name.
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			userName = "hello";
		}
		return userName;
    }

	/// <summary>
	/// Counts occupied current slots; same result as GetToSpawnAllyCount.
	/// </summary>
	public int GetSlotUnitCount()
	{
		int unitCount = 0;
		for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
		{
			if (GetCharacterSlotData(i, true).allocatedUnitID != UnitID.NONE)
			{
				++unitCount;
			}
		}

		return unitCount;
	}

	/// <summary>
	/// PVP5 needs 4 units and PVP8 needs 6; other types need 0.
	/// </summary>
	public int GetNeedPvPUnitCount(PvPType pvpType)
	{
		if (pvpType == PvPType.PVP5)
		{
			return 4;
		}
		else if (pvpType == PvPType.PVP8)
		{
			return 6;
		}

		return 0;
	}

	/// <summary>
	/// PVP3 allows 3, PVP5 allows 5, any other type 8.
	/// </summary>
	public int GetMaxPvPUnitCount(PvPType pvpType)
	{
		if (pvpType == PvPType.PVP3)
		{
			return 3;
		}
		else if (pvpType == PvPType.PVP5)
		{
			return 5;
		}

		return 8;
	}

	/// <summary>
	/// Returns the first occupied slot, skipping null slots, or 0 when none is occupied, which
	/// looks the same as slot 0 being used; CheckAllSlotEmpty tells them apart.
	/// </summary>
	public int GetNonEmptySlotIndex()
	{
		for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
		{
			if (GetCharacterSlotData(i, true) == null)
			{
				continue;
			}

			if (GetCharacterSlotData(i, true).allocatedUnitID != UnitID.NONE)
			{
				return i;
			}
		}

		return 0;
	}

	public bool CheckAllSlotEmpty()
	{
		for (int i = 0; i < Global.MAX_CHARACTER_SLOT; ++i)
		{
			if (GetCharacterSlotData(i, true) == null)
			{
				continue;
			}

			if (GetCharacterSlotData(i, true).allocatedUnitID != UnitID.NONE)
			{
				return false;
			}
		}

		return true;
	}

    /// <summary>
    /// Builds a new list of purchased heroes in characterDataList order.
    /// </summary>
    public List<CharacterData> GetPurchasedCharacterList()
    {
        List<CharacterData> cdList = new List<CharacterData>();
        for (int i = 0; i < userData.characterDataList.Count; ++i)
        {
            CharacterData cd = userData.characterDataList[i];
            if (cd.purchased == false)
                continue;

            cdList.Add(cd);
        }

        return cdList;
    }

	/// <summary>
	/// While the profile popup is showing, its user replaces the player's; before UIManager is set
	/// up the player's data is always used.
	/// </summary>
	public UserData GetUserData()
	{
		if (UIManager.isInited)
		{
			if (PopupUserInfo.Instance.isShow)
			{
				return PopupUserInfo.Instance.userData;
			}

			return userData;
		}

		return userData;
	}

    #region Jewel
    /// <summary>
    /// Set by Init to a random int from 100000000 up to but not including int.MaxValue.
    /// </summary>
    public int suffle = 0;
    #endregion
}
