/*
 * Holds one player's account state: currencies, stage progress, PvP records, character slots,
 * characters with their skills and equipment, inventories and timed store buffs. SetData turns the
 * raw comma- and bar-separated strings into objects, computes battle power, sets loadComplete and
 * raises loadCompleteEvent. After that, Update runs each frame: it sends saves requested through
 * needToSave at a throttled pace and ticks skill cooldowns. SaveToServer and ForceSaveToServer
 * re-encode slots and characters into the same string formats before WWWManager sends them. An
 * instance can also describe another user, which is why isAlly and userID are checked.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Type of loadCompleteEvent, which SetData raises with no arguments after decoding and
/// battle-power calculation have finished.
/// </summary>
public delegate void LoadCompleteEventHandler();

public class UserData
{
	// 서버에 초당 저장 횟수가 제한되기 때문에 일정 시간 주기로 저장
	private const float SAVE_TIME_TICK = 5f;

	// 유저정보
	public string userID;
	public string userGID;
	public string userPortrait;		// 대표이미지
	public string userName;
	public int currentStage;
	public int maxClearStage;
	/// <summary>
	/// GetRealMaxClearStage returns the larger of this and maxClearStage, while GetRestartStage2
	/// reads only this field.
	/// </summary>
	public int realMaxClearStage;
	/// <summary>
	/// The four currency fields hold values already passed through Shuffle; read and write them
	/// only through gold, heart, jewel and honorPoint so that Unshuffle and Shuffle are applied.
	/// </summary>
	private long mGold;
	private long mHeart;
	private long mJewel;
	private long mHonorPoint;
	public bool canRestart;		// 자동 환생 여부
	public bool finishedTutorial;
	public int winCount;
	public int loseCount;
	//
	public int slotDataNo;
	/// <summary>
	/// Comma list of "open flag,unit ID" pairs, one per slot. For example, "1,3,0,0," is an open
	/// slot holding unit 3 followed by a closed slot holding unit 0. EncodeSlotData writes it with
	/// a trailing comma.
	/// </summary>
	public string slotData;
	//
	public int charDataNo;
	/// <summary>
	/// Comma list of "unit ID,purchased flag,bonus attack power" triples, one per character, in
	/// characterDataList order.
	/// </summary>
	public string charData;
	//
	public string statLevelData;
	//
	public string skillLevelData;
	//
	public string gameInventoryData;
	public string gameRuneInventoryData;
	public string charInventoryData;
	//
	public int SeasonLadderRating;
	public int NewSeasonLadderRating;
	public int PvP3Rating;
	public int PvP5Rating;
	public int PvP8Rating;
	public int LastSeasonLadderRanking;
	public int SeasonLadderRanking;
	public int NewSeasonLadderRanking;
	public int PvP3Ranking;
	public int PvP5Ranking;
	public int PvP8Ranking;
	public long PvP3Power;
	public long PvP5Power;
	public long PvP8Power;
	//
	public int PvPDataNo;
	/// <summary>
	/// "wins,losses" text, decoded into PvP3Win, PvP3Loose and PvP3Rate and rebuilt by
	/// EncodeCharData; the 5 and 8 variants below follow the same layout.
	/// </summary>
	public string PvP3Data;
	public int PvP3Win;
	public int PvP3Loose;
	public float PvP3Rate;
	public string PvP5Data;
	public int PvP5Win;
	public int PvP5Loose;
	public float PvP5Rate;
	public string PvP8Data;
	public int PvP8Win;
	public int PvP8Loose;
	public float PvP8Rate;
	//
	public string lastLoginDate = string.Empty;
	public string lastPvPDate;
	public string joinDate;
	public string heartRegenDate;
	public bool loadComplete;	// 로딩 완료 여부
	/// <summary>
	/// Seconds accumulated while canSave is false; Update resets it to zero when the wait ends.
	/// </summary>
	private float sumTimeForSave;
	private bool canSave = true;
	/// <summary>
	/// Set by most mutators and by SetNeedToSave, and cleared by Update once a save is sent or by
	/// ForceSaveToServer.
	/// </summary>
	private bool needToSave;
	public bool loadPortrait;
	public bool reviewed;
	public bool setName;
	public bool isAlly = true;
    public int expandInventoryRow;
    public int expandRuneInventoryCol;
    public int gift;
	public string language;
	public int pvpHistoryNo;
	public int gameInventoryColCount = 8;
	public VIPType vipType;
	public bool bannerMode = true;
	public int dailyQuestStep;
	public int dailyQuestCurCount;
    public string rareItemDate;
    public string linenItemDate;
    public string woodItemDate;
    public string oreItemDate;
    public string substanceItemDate;
    public string reagentItemDate;
	public string speedItemDate;

	/// <summary>
	/// Only SaveToServer touches this, and only to skip the first call it receives.
	/// </summary>
	private int callCount;
    public long totalRefundGold;
    public long totalRefundJewel;

	public List<ItemInfo> gameInventoryDataList = new List<ItemInfo>();
	public List<ItemInfo> gameRuneInventoryDataList = new List<ItemInfo>();
	/// <summary>
	/// Entries stay null until DecodeSlotData creates them; EncodeSlotData and UpdateBattlePower
	/// read every index, so all MAX_CHARACTER_SLOT entries must be filled first.
	/// </summary>
	public SlotData[] characterSlot = new SlotData[Global.MAX_CHARACTER_SLOT];
	public List<CharacterData> characterDataList = new List<CharacterData>();
	public List<StoreItem> storeItemList = new List<StoreItem>();
	/// <summary>
	/// Comma list of "item number,buff type,finish date" triples, decoded into storeItemList.
	/// </summary>
	public string storeItemData = string.Empty;

    public UserData()
	{
	}

	public event LoadCompleteEventHandler loadCompleteEvent;

	public long gold
	{
		get { return Unshuffle(mGold); }
		set { mGold = Shuffle(value); }
	}

	public long heart
	{
		get { return Unshuffle(mHeart); }
		set { mHeart = Shuffle(value); }
	}

	public long jewel
	{
		get { return Unshuffle(mJewel); }
		set { mJewel = Shuffle(value); }
	}

	public long honorPoint
	{
		get { return Unshuffle(mHonorPoint); }
		set { mHonorPoint = Shuffle(value); }
	}

	/// <summary>
	/// Each of the first four steps swaps two groups of bits chosen by its mask, and doing such a
	/// step twice restores the input. The masks only reach the low 32 bits, so the high 32 bits
	/// change only through the final XOR with DataManager's suffle value.
	/// </summary>
	private long Shuffle(long x) {
		long t;
		t = (x ^ (x >> 8)) & 0xff00L; x = x ^ t ^ (t << 8);
		t = (x ^ (x >> 4)) & 0x00f000f0L; x = x ^ t ^ (t << 4);
		t = (x ^ (x >> 2)) & 0x0c0c0c0cL; x = x ^ t ^ (t << 2);
		t = (x ^ (x >> 1)) & 0x22222222L; x = x ^ t ^ (t << 1);
		// The XOR uses the DataManager value at call time, so that value must stay the same
		// between a Shuffle and the matching Unshuffle.
		x ^= Singleton<DataManager>.Instance.suffle;
		return x;
	}

	/// <summary>
	/// Reverses Shuffle by undoing the XOR first and then repeating the same swap steps in the
	/// opposite order. Because each step undoes itself, Unshuffle(Shuffle(x)) == x for any long.
	/// </summary>
	private long Unshuffle(long x) {
		long t;
		x ^= Singleton<DataManager>.Instance.suffle;
		t = (x ^ (x >> 1)) & 0x22222222L; x = x ^ t ^ (t << 1);
		t = (x ^ (x >> 2)) & 0x0c0c0c0cL; x = x ^ t ^ (t << 2);
		t = (x ^ (x >> 4)) & 0x00f000f0L; x = x ^ t ^ (t << 4);
		t = (x ^ (x >> 8)) & 0xff00L; x = x ^ t ^ (t << 8);
		return x;
	}

	public void SetData()
	{
		// The heart regeneration timestamp restarts from the moment data is applied, not from any
		// stored value.
		heartRegenDate = Util.Now();

		// Slots and characters must both be decoded before UpdateData, because battle power pairs
		// each slot's unit ID with a purchased character.
		this.DecodeSlotData();
		this.DecodeCharacterData();
		this.UpdateData();

		// Update does nothing until this flag is set, so saves and cooldowns start only after
		// decoding has finished.
		this.loadComplete = true;

		if (this.loadCompleteEvent != null)
		{
			this.loadCompleteEvent();
		}

		if (this.isAlly == false) {
			this.LoadPortrait();
		}

		// Only the player's own power goes to the board, not an opponent's or a profile's.
		if (this.userID == Singleton<DataManager>.Instance.userData.userID) {
			SingletonMono<GPGSManager>.Instance.AddScore(BoardType.BattlePower, PvP8Power);
		}
	}

	/// <summary>
	/// Currently only recomputes PvP3Power, PvP5Power and PvP8Power from the slots and characters.
	/// </summary>
	public void UpdateData()
	{
		UpdateBattlePower();		
	}
	//
	//
	//
	private void DecodeSlotData()
	{
		// Slots come from pairs. The index check stops after MAX_CHARACTER_SLOT pairs, and that is
		// also what keeps the loop off the empty element after EncodeSlotData's trailing comma.
		// Slots beyond the pairs present stay null.
		string[] strArray = slotData.Split(',');
		int index = 0;
		for (int i = 0; i < strArray.Length; i += 2) {
			if (index > Global.MAX_CHARACTER_SLOT - 1) {
				break;
			}
			
			characterSlot [index] = new SlotData ();
			characterSlot [index].isOpen = strArray[i] == "1" ? true : false;
			characterSlot [index].allocatedUnitID = (UnitID)int.Parse (strArray [i + 1]);
			index++;
		}

		strArray = storeItemData.Split(',');
		// The bound Length - 1 skips the empty element after a trailing comma. For example,
		// "5,1,date," splits into four parts and yields one item, and an empty string yields none.
		// Items are appended to storeItemList without clearing it first.
		for (int i = 0; i < strArray.Length - 1; i += 3) {
			StoreItem storeItem = new StoreItem();
			storeItem.itemNo = int.Parse(strArray[i]);
			storeItem.itemBuffType = (StoreBuffType)int.Parse(strArray[i + 1]);
			storeItem.finishDate = strArray[i + 2];
			storeItemList.Add(storeItem);
		}
	}

	/// <summary>
	/// Decodes the three PvP records, then characters, skills, stat levels, the two inventories and
	/// equipped items. Every bar-separated block is matched to characterDataList by position, so
	/// its order must match the order EncodeCharData writes.
	/// </summary>
	private void DecodeCharacterData()
	{
		string[] strArray = PvP3Data.Split(',');
		PvP3Win = int.Parse(strArray[0]);
		// When the text holds one number, that number is used for both wins and losses.
		PvP3Loose = strArray.Length > 1 ? int.Parse(strArray[1]) : int.Parse(strArray[0]);
		PvP3Rate = (float)PvP3Win / (float)(PvP3Win + PvP3Loose);

		strArray = PvP5Data.Split(',');
		PvP5Win = int.Parse(strArray[0]);
		PvP5Loose = strArray.Length > 1 ? int.Parse(strArray[1]) : int.Parse(strArray[0]);
		PvP5Rate = (float)PvP5Win / (float)(PvP5Win + PvP5Loose);

		strArray = PvP8Data.Split(',');
		PvP8Win = int.Parse(strArray[0]);
		PvP8Loose = strArray.Length > 1 ? int.Parse(strArray[1]) : int.Parse(strArray[0]);
		PvP8Rate = (float)PvP8Win / (float)(PvP8Win + PvP8Loose);

		strArray = charData.Split(',');
		int index = 0;

		// Triples are read up to MAX_CHARACTER_DATA characters; that limit also stops the loop
		// before the empty element after the trailing comma.
		for (int i = 0; i < strArray.Length; i += 3)
		{
			if (index > Global.MAX_CHARACTER_DATA - 1)
			{
				break;
			}
			
			CharacterData characterData = new CharacterData();
			characterData.SetUnitID((UnitID)int.Parse(strArray[i]), strArray[i + 1] == "1" ? true : false, int.Parse(strArray[i + 2]));
			characterDataList.Add(characterData);

			index++;
		}

		// Must run before skill levels are read below, because it builds the skillList entries
		// that those levels are written into.
		this.SetCharacterSkillData();
		
		strArray = statLevelData.Split('|');

		// Length - 1 skips the empty part after the final '|', and the inner Length - 1 skips the
		// empty part after each block's trailing comma.
		for (int i = 0; i < strArray.Length - 1; i++)
		{
			string[] data = strArray[i].Split(',');

			for (int j = 0; j < data.Length - 1; j++)
			{
				this.characterDataList[i].UpgradeLevel[j] = int.Parse(data[j]);
			}
		}

		strArray = skillLevelData.Split('|');

		for (int i = 0; i < strArray.Length - 1; i++)
		{
			string[] data = strArray[i].Split(',');

			for (int j = 0; j < data.Length - 1; j++)
			{
				// Stored skill levels beyond the number of skills the character class currently
				// has are ignored.
				if (j > this.characterDataList[i].skillList.Count - 1)
				{
					break;
				}

				this.characterDataList[i].skillList[j].level = int.Parse(data[j]);
				this.characterDataList[i].skillList[j].SetCharData(this.characterDataList[i]);
				this.characterDataList[i].skillList[j].UpdateSkillDetailInfo();
			}
		}
		
		strArray = gameInventoryData.Split(',');

		// Pairs of "item ID,count"; the item object is taken from ItemData and its count is set
		// from the second number.
		for (int i = 0; i < strArray.Length - 1; i += 2)
		{
			ItemID itemID = (ItemID)int.Parse(strArray[i]);
			ItemInfo tempItem = Singleton<ItemData>.Instance.GetItem(itemID);
            tempItem.SetCount(int.Parse(strArray[i+1]));
			gameInventoryDataList.Add(tempItem);
		}

		strArray = gameRuneInventoryData.Split(',');

		for (int i = 0; i < strArray.Length - 1; i += 2)
		{
			ItemID itemID = (ItemID)int.Parse(strArray[i]);
			ItemInfo tempItem = Singleton<ItemData>.Instance.GetItem(itemID);
			// Entries whose item type is not Rune are skipped, so only runes enter
			// gameRuneInventoryDataList.
			if (tempItem.itemType != ItemType.Rune) {
				continue;
			}
            tempItem.SetCount(int.Parse(strArray[i+1]));
			gameRuneInventoryDataList.Add(tempItem);
		}

		strArray = charInventoryData.Split('|');

		for (int i = 0; i < strArray.Length - 1; i++)
		{
			string[] data = strArray[i].Split(',');
			index = 0;

			// Character inventory entries are pairs of item ID and level. index advances even for
			// ItemID.None, so equipment slots keep their positions.
			for (int j = 0; j < data.Length - 1; )
			{
				ItemID itemID = (ItemID)int.Parse(data[j]);

				if (itemID != ItemID.None)
				{
					this.characterDataList[i].itemInfo[index] = Singleton<ItemData>.Instance.GetItem(itemID);
					// The second number of each pair is applied as the item's level; slots holding
					// ItemID.None keep whatever itemInfo already held.
					this.characterDataList[i].itemInfo[index].level = int.Parse(data[j + 1]);
				}

				j += 2;
				index++;
			}
		}
	}

	/// <summary>
	/// Gives every character a fresh SkillDataInfo for each skill type that SkillManager lists for
	/// its class and type, in list order; the skill-level decoding relies on that order.
	/// </summary>
	private void SetCharacterSkillData()
	{
		for (int i = 0; i < characterDataList.Count; i++) {
			List<SkillType> skillTypeList = SkillManager.GetSkillList (characterDataList[i].unitClass, characterDataList[i].unitType, false);
			SkillDataInfo skillDataInfo;
			for (int j = 0; j < skillTypeList.Count; j++) {
				skillDataInfo = new SkillDataInfo ();
				skillDataInfo.skillType = skillTypeList [j];
				skillDataInfo.UpdateSkillDetailInfo ();
				characterDataList[i].skillList.Add (skillDataInfo);
			}
		}
	}

	/// <summary>
	/// Rebuilds slotData from every slot with a trailing comma, so DecodeSlotData can read it back
	/// unchanged.
	/// </summary>
	private void EncodeSlotData()
	{
		string slotData = string.Empty;
		
		for (int index = 0; index < Global.MAX_CHARACTER_SLOT; index++)
		{
			int isOpen = this.characterSlot[index].isOpen ? 1 : 0;
			int allocatedUnitID = (int)this.characterSlot[index].allocatedUnitID;
			slotData += (isOpen + "," + allocatedUnitID + ",");
		}
		
		this.slotData = slotData;
	}
	
	/// <summary>
	/// Rewrites the PvP, character, stat, skill and equipment strings. It indexes characterDataList
	/// from 0 to MAX_CHARACTER_DATA - 1, so the list must hold at least that many characters.
	/// </summary>
	private void EncodeCharData()
	{
		PvP3Data = PvP3Win + "," + PvP3Loose;
		PvP5Data = PvP5Win + "," + PvP5Loose;
		PvP8Data = PvP8Win + "," + PvP8Loose;

		string charData = string.Empty;
		string statLevelData = string.Empty;
		string skillLevelData = string.Empty;
		string charInventoryData = string.Empty;

		for (int index = 0; index < Global.MAX_CHARACTER_DATA; index++)
		{
			int unitID = (int)characterDataList[index].unitID;
			int purchased = characterDataList[index].purchased ? 1 : 0;
			int bonusAttackPower = characterDataList[index].bonusAttackPower;
			charData += (unitID + "," + purchased + "," + bonusAttackPower + ",");

			for (int j = 0; j < this.characterDataList[index].UpgradeLevel.Length; j++)
			{
				int upgradeLevel = this.characterDataList[index].UpgradeLevel[j];
				// Each character's block ends with a trailing comma and then '|', for example
				// "3,1,0,|" for three levels; the decoder's Length - 1 bounds expect that layout.
				statLevelData += (upgradeLevel + ",");
			}

			statLevelData += "|";

			for (int j = 0; j < this.characterDataList[index].skillList.Count; j++)
			{
				int skillLevel = this.characterDataList[index].skillList[j].level;
				skillLevelData += (skillLevel + ",");
			}

			skillLevelData += "|";

			for (int j = 0; j < this.characterDataList[index].itemInfo.Length; j++)
			{
				int itemID = (int)this.characterDataList[index].itemInfo[j].itemID;
                int itemCount = this.characterDataList[index].itemInfo[j].GetCount();
				charInventoryData += (itemID + "," + itemCount + ",");
			}

			charInventoryData += "|";
		}

		this.charData = charData;
		this.statLevelData = statLevelData;
		this.skillLevelData = skillLevelData;
		this.charInventoryData = charInventoryData;
		// Both inventory strings are taken from the live RuneInventory and Inventory singletons,
		// not from the lists kept on this object.
		this.gameRuneInventoryData = SingletonMono<RuneInventory>.Instance.GetEncodeData();
		this.gameInventoryData = SingletonMono<Inventory>.Instance.GetEncodeData();
	}

	/// <summary>
	/// Walks the slots in order and adds the battle power of the first purchased character matching
	/// each slot's unit. totalCharCount counts only matched characters, so PvP3Power sums the first
	/// three matches and PvP5Power the first five. For example, with powers 10, 20, 30 and 40 in
	/// four filled slots, the results are 60, 100 and 100.
	/// </summary>
	private void UpdateBattlePower()
	{
		long pvp3Power = 0;
		long pvp5Power = 0;
		long pvp8Power = 0;
		int totalCharCount = 0;			// 투입된 캐릭터 수
		for (int index = 0; index < Global.MAX_CHARACTER_SLOT; index++)
		{
			UnitID unitID = characterSlot[index].allocatedUnitID;		// 슬롯별로 할당되어있는 캐릭터의 ID
			
			if (unitID == UnitID.NONE) {
				continue;
			}

			long data = 0;

			for (int i = 0; i < characterDataList.Count; i++)
			{
				if (characterDataList[i].unitID != unitID)
				{
					continue;
				}
				
				if (characterDataList[i].purchased == false)
				{
					continue;
				}

				data = characterDataList[i].GetBattlePower();
				
				totalCharCount++;

				break;
			}

			// Slots with no purchased match leave data at 0, so they add nothing to any total.
			if (totalCharCount <= 3) {
				pvp3Power += data;
			}
			
			if (totalCharCount <= 5) {
				pvp5Power += data;
			}
			
			pvp8Power += data;
		}

		this.PvP3Power = pvp3Power;
		this.PvP5Power = pvp5Power;
		this.PvP8Power = pvp8Power;
	}

	public void LoadFromServer()
	{
		SingletonMono<WWWManager>.Instance.LoadGameData();
	}

	/// <summary>
	/// The first call after construction only increments callCount and sends nothing; every later
	/// call encodes and sends.
	/// </summary>
	public void SaveToServer()
	{
		if (callCount > 0) {
			EncodeSlotData();
			EncodeCharData();
			SingletonMono<WWWManager>.Instance.SaveGameData();
		} else {
			callCount++;
		}
	}
	
	/// <summary>
	/// Clears needToSave before sending, so Update won't send a second save for the same changes.
	/// </summary>
	public void ForceSaveToServer()
	{
		needToSave = false;
		EncodeSlotData();
		EncodeCharData();
		SingletonMono<WWWManager>.Instance.ForceSaveGameData();
	}
	
	public void ResetSkillCooltime()
	{
		for (int i = 0; i < characterDataList.Count; i++)
		{
			this.characterDataList[i].ResetSkillCooltime();
		}
	}
	
	/// <summary>
	/// Save throttling: when a save is requested and canSave is true, the save is sent and canSave
	/// turns false. The method then waits until sumTimeForSave reaches SAVE_TIME_TICK, clears the
	/// timer and allows the next save. Requests made during the wait stay in needToSave and are
	/// sent once the wait ends.
	/// </summary>
	public void Update(float deltaTime)
	{
		if (!this.loadComplete)
		{
			return;
		}

		if (!this.canSave)
		{
			if (this.sumTimeForSave < SAVE_TIME_TICK)
			{
				this.sumTimeForSave += deltaTime;
			}
			else
			{
				this.canSave = true;
				this.sumTimeForSave = 0f;
			}
		}
		else
		{
			if (this.needToSave)
			{
				this.canSave = false;
				this.needToSave = false;
				this.SaveToServer();
			}
		}
		
		// Skill cooldowns freeze during a battle pause, but save throttling above still runs.
		if (SingletonMono<GameManager>.Instance.IsPauseBattle())
		{
			return;
		}

		for (int i = 0; i < characterDataList.Count; i++)
		{
			for (int j = 0; j < characterDataList[i].skillList.Count; j++)
			{
				// Only learned skills (level above 0) of characters with a unit on the field tick,
				// scaled by that unit's coolTimeRate.
				if (this.characterDataList[i].skillList[j].level > 0 && this.characterDataList[i].allocatedUnit != null)
				{
					this.characterDataList[i].skillList[j].UpdateCoolTime(deltaTime, this.characterDataList[i].allocatedUnit.coolTimeRate);
				}
			}
		}
	}
	
	public void SetNeedToSave()
	{
		this.needToSave = true;
	}
	
	/// <summary>
	/// Returns the unshuffled balance; asset types not listed give 0.
	/// </summary>
	public long GetAsset(AssetType asset)
	{
		switch (asset)
		{
		case AssetType.Gold:
			return this.gold;			
		case AssetType.Heart:
			return this.heart;
		case AssetType.HonorPoint:
			return this.honorPoint;
		case AssetType.Jewel:
			return this.jewel;
		}

		return 0;
	}
	
	/// <summary>
	/// Reports the gain to analytics with the balance before the change. beforeAmount starts as
	/// gold and is replaced for the other types. Heart gains skip analytics, but the UI asset text
	/// is still refreshed.
	/// </summary>
	public void IncreaseAsset(AssetType asset, long amount, AssetGainReason reason)
	{
		long beforeAmount = gold;
		if (asset == AssetType.Gold)
		{
			this.gold += amount;
		}
		else if (asset == AssetType.Heart)
		{
			beforeAmount = heart;
			this.heart += amount;
		}
		else if (asset == AssetType.HonorPoint)
		{
			beforeAmount = honorPoint;
			this.honorPoint += amount;
		}
		else if (asset == AssetType.Jewel)
		{
			beforeAmount = jewel;
			this.jewel += amount;
		}

		if (asset != AssetType.Heart) {
			SingletonMono<GAnalyticsManager>.Instance.IncreaseAsset(asset, amount, reason, beforeAmount);
		}

		SingletonMono<UIManager>.Instance.UpdateAssetText();

		this.needToSave = true;
	}
	
	/// <summary>
	/// The new balance is copied from DataManager.currentAsset at the enum's integer index rather
	/// than computed from amount, so that array must already hold the reduced value.
	/// </summary>
	public void ConsumeAsset(AssetType at, long amount)
	{
		// UI에서 감소시키지 않고 계산값으로 체크
		if (at == AssetType.Gold)
		{
			this.gold = Singleton<DataManager>.Instance.currentAsset[(int)at];
		}
		else if (at == AssetType.Heart)
		{
			this.heart = Singleton<DataManager>.Instance.currentAsset[(int)at];
		}
		else if (at == AssetType.Jewel)
		{
			this.jewel = Singleton<DataManager>.Instance.currentAsset[(int)at];
		}
		else if (at == AssetType.HonorPoint)
		{
			this.honorPoint = Singleton<DataManager>.Instance.currentAsset[(int)at];
		}
		
		this.needToSave = true;
	}
	
	/// <summary>
	/// Compares against DataManager.currentAsset, not the shuffled fields here.
	/// </summary>
	public bool IsConsumeableAsset(AssetType at, long amount)
	{
		if (Singleton<DataManager>.Instance.currentAsset[(int)at] >= amount)
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsClearedNewMaxStage(int stage)
	{
		// Accounts start at max 1 before stage 1 is cleared, so stage 1 at max 1 still counts as new.
		if (stage > this.maxClearStage || stage == 1 && this.maxClearStage == 1)
		{
			// The bonus is granted before maxClearStage is raised, and only for characters that
			// have a unit allocated.
			this.IncreaseBonusAttackPower(DataManager.GetBonusBattlePower(stage));
			this.maxClearStage = stage;
			SingletonMono<GPGSManager>.Instance.AddScore(BoardType.StageClear1, this.maxClearStage);
			SingletonMono<GPGSManager>.Instance.UpdateAchievements();
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The restart stage drops back by a step that grows with maxClearStage. For example, 5 gives
	/// 1, 19 gives 14, 20 gives 10, 40 gives 20, 60 gives 35, 100 gives 70 and 400 gives 360.
	/// </summary>
	public int GetRestartStage()
	{
		if (this.maxClearStage <= 5)
		{
			return 1;
		}
		else if (this.maxClearStage > 5 && this.maxClearStage < 20)
		{
			return this.maxClearStage - 5;
		}
		else if (this.maxClearStage >= 20 && this.maxClearStage < 40)
		{
			return this.maxClearStage - 10;
		}
		else if (this.maxClearStage >= 40 && this.maxClearStage < 60)
		{
			return this.maxClearStage - 20;
		}
		else if (this.maxClearStage >= 60 && this.maxClearStage < 100)
		{
			return this.maxClearStage - 25;
		}
		else if (this.maxClearStage >= 100 && this.maxClearStage < 400)
		{
			return this.maxClearStage - 30;
		}
		else
		{
			return this.maxClearStage - 40;
		}
	}

	/// <summary>
	/// Below 10 the stage is kept; otherwise about a fifth is removed. For example, 50 gives 50 -
	/// 10 = 40 and 12 gives 12 - RoundToInt(2.4) = 10.
	/// </summary>
	public int GetRestartStage2()
	{
		if (this.realMaxClearStage < 10)
		{
			return this.realMaxClearStage;
		}
		else {
			int stage = this.realMaxClearStage - Mathf.RoundToInt(this.realMaxClearStage * 0.2f);
			return stage;
		}
	}
	
	/// <summary>
	/// Unlike SetCurrentStage, this doesn't set needToSave.
	/// </summary>
	public void SetMaxStage(int stage)
	{
		this.maxClearStage = stage;
	}
	
	public void SetCurrentStage(int stage)
	{
		this.currentStage = stage;
		this.needToSave = true;
	}
	
	/// <summary>
	/// Only characters whose allocatedUnit is set receive the bonus.
	/// </summary>
	public void IncreaseBonusAttackPower(int power)
	{
		for (int i = 0; i < characterDataList.Count; i++)
		{
			CharacterData characterData = characterDataList[i];

			if (characterData.allocatedUnit != null)
			{
				characterData.bonusAttackPower += power;
			}
		}
	}
	
	public void ClearAsset()
	{
		this.gold = 0;
		this.jewel = 0;
	}
	
	/// <summary>
	/// A win reports the updated win count to the matching leaderboard; losses only increase the
	/// local counter.
	/// </summary>
	public void SetPvPWin(PvPType pvpType, bool win)
	{
		if (pvpType == PvPType.PVP3) {
			if (win) {
				PvP3Win++;
				SingletonMono<GPGSManager>.Instance.AddScore(BoardType.PvPRanking3, PvP3Win);
			} else {
				PvP3Loose++;
			}
		} else if (pvpType == PvPType.PVP5) {
			if (win) {
				PvP5Win++;
				SingletonMono<GPGSManager>.Instance.AddScore(BoardType.PvPRanking5, PvP5Win);
			} else {
				PvP5Loose++;
			}
		} else if (pvpType == PvPType.PVP8) {
			if (win) {
				PvP8Win++;
				SingletonMono<GPGSManager>.Instance.AddScore(BoardType.PvPRanking8, PvP8Win);
			} else {
				PvP8Loose++;
			}
		}

		needToSave = true;
	}

	public long GetTotalBattlePower()
	{
		return PvP8Power;
	}
	
	public int GetTotalWin()
	{
		return this.winCount;
	}
	
	public int GetTotalLoose()
	{
		return this.loseCount;
	}
	
	/// <summary>
	/// Rounded percentage, for example 3 wins and 1 loss give 75. Zero wins returns 0 before the
	/// division, which also covers 0 wins and 0 losses.
	/// </summary>
	public int GetTotalWinRate()
	{
		if (this.GetTotalWin() == 0)
		{
			return 0;
		}
		
		int winRate = Mathf.RoundToInt(Mathf.Clamp((this.GetTotalWin() / ((float)this.GetTotalWin() + this.GetTotalLoose())) * 100f, 0f, 100f));
		return winRate;
	}
	
	/// <summary>
	/// Subscribes to WWWManager's static loadImageEvent before starting the request, so the handler
	/// is attached when the event is raised.
	/// </summary>
	public void LoadPortrait()
	{
		this.loadPortrait = false;
		WWWManager.loadImageEvent += OnLoadPortrait;
		SingletonMono<WWWManager>.Instance.LoadImage(userPortrait, this.isAlly);
	}
	
	private void OnLoadPortrait()
	{
		// Unsubscribes so the handler runs once per LoadPortrait call.
		WWWManager.loadImageEvent -= OnLoadPortrait;
		this.loadPortrait = true;
	}
	
	/// <summary>
	/// The review jewel reward is granted only the first time, but a save is requested on every
	/// call.
	/// </summary>
	public void CheckReview()
	{
		if (!this.reviewed)
		{
			this.reviewed = true;
			Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, DataManager.GetJewelForReview(), AssetGainReason.Review);
		}
		
		this.needToSave = true;
	}
	
	/// <summary>
	/// Keys are suffixed with the server name, so each server tracks its own date. A missing date
	/// counts as a new day and resets the daily quest step and the speed-up flag. Later calls
	/// compare whole elapsed days, so 23 hours after the stored time gives Days == 0 and no reward.
	/// </summary>
	public bool IsNeedToReward()
	{
		string lastDate = PlayerPrefs.GetString("LastLoginDate" + DataManager.server.ToString());
		if (lastDate == string.Empty) {
			this.lastLoginDate = Util.Now();
			PlayerPrefs.SetString("LastLoginDate" + DataManager.server.ToString(), Util.Now());
			PlayerPrefs.SetInt("DailyQuestStep" + DataManager.server.ToString(), 0);
			PlayerPrefs.SetInt("GameSpeedUp30Min" + DataManager.server.ToString(), 0);
			return true;
		}
		
		if ((DateTime.Parse(Util.Now()) - DateTime.Parse(lastDate)).Days > 0) {
  			PlayerPrefs.SetString("LastLoginDate" + DataManager.server.ToString(), Util.Now());
  			PlayerPrefs.SetInt("DailyQuestStep" + DataManager.server.ToString(), 0);
  			PlayerPrefs.SetInt("GameSpeedUp30Min" + DataManager.server.ToString(), 0);
			return true;
		}
		
		return false;
	}

	public bool CanPvP()
	{
		return true;
	}
	
	/// <summary>
	/// Remaining wait is CAN_PVP_DELAY_MIN minutes minus the seconds since lastPvPDate. For
	/// example, with a 10-minute delay and 125 seconds elapsed, 475 seconds remain and the string
	/// shows 7 minutes and 55 seconds with localized unit text.
	/// </summary>
	public string GetPvPRemainTime()
	{
		TimeSpan span = DateTime.Parse(Util.Now()) - DateTime.Parse(lastPvPDate);

		int totalSec = Global.CAN_PVP_DELAY_MIN * 60 - (int)span.TotalSeconds;

		int min = totalSec / 60;
		string str = string.Empty;

		if (min > 0) {
			totalSec -= min * 60;
			str = string.Format("{0}{2} {1}{3}", min, totalSec, Locale.Text("m"), Locale.Text("s"));
		} else {
			str = string.Format("{0}{1}", totalSec, Locale.Text("s"));
		}
		
		return str;
	}
	
	/// <summary>
	/// Saves at once instead of waiting for the throttled save.
	/// </summary>
	public void SetLastPvPDateNow()
	{
		lastPvPDate = Util.Now();
		ForceSaveToServer();
	}

	public void DoReward()
	{
		IncreaseAsset(AssetType.Jewel, Global.DAY_REWARD_JEWEL, AssetGainReason.DailyReward);
		needToSave = true;
	}

	public void ExpandInventoryRow() {
		expandInventoryRow++;
	}

	public void ExpandRuneInventoryCol() {
		expandRuneInventoryCol++;
	}

	/// <summary>
	/// Maps the store item to a buff type (GameSpeedUp unless it is a MagicItemFind or Daily1 item)
	/// and to a duration in hours; 0 stands for 30 minutes and Daily1 gives 720 hours.
	/// </summary>
	public void AddStoreItemBuff(StoreItemType itemType) {
		StoreBuffType storeBuff = StoreBuffType.GameSpeedUp;
		switch (itemType) {
		case StoreItemType.MagicItemFind30Min:
		case StoreItemType.MagicItemFind2Hour:
		case StoreItemType.MagicItemFind6Hour:
		case StoreItemType.MagicItemFind12Hour:
			storeBuff = StoreBuffType.MagicItemFindChance;
			break;
		case StoreItemType.Daily1:
			storeBuff = StoreBuffType.Daily1;
			break;
		}

		int hour = 0;
		switch (itemType) {
		case StoreItemType.MagicItemFind30Min:
		case StoreItemType.GameSpeedUp30Min:
			hour = 0;
			break;
		case StoreItemType.MagicItemFind2Hour:
		case StoreItemType.GameSpeedUp2Hour:
			hour = 2;
			break;
		case StoreItemType.GameSpeedUp4Hour:
			hour = 4;
			break;
		case StoreItemType.MagicItemFind6Hour:
		case StoreItemType.GameSpeedUp6Hour:
			hour = 6;
			break;
		case StoreItemType.MagicItemFind12Hour:
		case StoreItemType.GameSpeedUp12Hour:
			hour = 12;
			break;
		case StoreItemType.GameSpeedUp24Hour:
			hour = 24;
			break;
		case StoreItemType.GameSpeedUp48Hour:
			hour = 48;
			break;
		case StoreItemType.Daily1:
			hour = 720;
			break;
		}
		// An existing buff of the same type is extended from its own finish date, not from now.
		// For example, a buff ending at 14:00 plus a 2-hour purchase ends at 16:00.
		string finishDate = Util.NowServer ();
		StoreItem storeItem = null;
		for (int i = 0; i < storeItemList.Count; i++) {
			if (storeItemList [i].itemBuffType == storeBuff) {
				storeItem = storeItemList [i];
				finishDate = storeItemList [i].finishDate;
				break;
			}
		}
		if (hour == 0) {
			finishDate = Util.GetAddedTime (finishDate, 30 * 60);
		} else {
			finishDate = Util.GetAddedTime (finishDate, hour * 60 * 60);
		}

		// New buffs are added on the server, and existing ones are updated there.
		if (storeItem == null) {
			storeItem = new StoreItem ();
			storeItem.itemBuffType = storeBuff;
			storeItem.finishDate = finishDate;
			storeItemList.Add (storeItem);
			SingletonMono<WWWManager>.Instance.AddStoreItem (storeItem);
		} else {
			storeItem.finishDate = finishDate;
			SingletonMono<WWWManager>.Instance.UpdateStoreItem(storeItem);
		}
	}

	/// <summary>
	/// Same extension rule as AddStoreItemBuff, fixed to the GameSpeedUp buff with a caller-chosen
	/// number of hours.
	/// </summary>
	public void AddSpeedItemBuff(int hour) {
		StoreBuffType storeBuff = StoreBuffType.GameSpeedUp;
		string finishDate = Util.NowServer ();
		StoreItem storeItem = null;
		for (int i = 0; i < storeItemList.Count; i++) {
			if (storeItemList [i].itemBuffType == storeBuff) {
				storeItem = storeItemList [i];
				finishDate = storeItemList [i].finishDate;
				break;
			}
		}
		finishDate = Util.GetAddedTime (finishDate, hour * 60 * 60);
		
		if (storeItem == null) {
			storeItem = new StoreItem ();
			storeItem.itemBuffType = storeBuff;
			storeItem.finishDate = finishDate;
			storeItemList.Add (storeItem);
			SingletonMono<WWWManager>.Instance.AddStoreItem (storeItem);
		} else {
			storeItem.finishDate = finishDate;
			SingletonMono<WWWManager>.Instance.UpdateStoreItem(storeItem);
		}
	}
	
	/// <summary>
	/// Adds 6 hours of GameSpeedUp the same way, but only in the local list; nothing is sent to
	/// WWWManager.
	/// </summary>
	public void AddSpeedItemBuff() {
		StoreBuffType storeBuff = StoreBuffType.GameSpeedUp;
		int hour = 6;
		string finishDate = Util.NowServer ();
		StoreItem storeItem = null;
		for (int i = 0; i < storeItemList.Count; i++) {
			if (storeItemList [i].itemBuffType == storeBuff) {
				storeItem = storeItemList [i];
				finishDate = storeItemList [i].finishDate;
				break;
			}
		}
		finishDate = Util.GetAddedTime (finishDate, hour * 60 * 60);

		if (storeItem == null) {
			storeItem = new StoreItem ();
			storeItem.itemBuffType = storeBuff;
			storeItem.finishDate = finishDate;
			storeItemList.Add (storeItem);
		} else {
			storeItem.finishDate = finishDate;
		}
	}

	public bool CanAutoRestart()
	{
		return true;
	}

	/// <summary>
	/// Uses the first entry of the requested type. If its time has run out, the method asks
	/// WWWManager to delete it and returns 0.
	/// </summary>
	public int GetRemainBuffTime(StoreBuffType buffType) {
		for (int i = 0; i < storeItemList.Count; i++) {
			if (storeItemList[i] == null) {
				continue;
			}
			if (storeItemList [i].itemBuffType == buffType) {
				int sec = Util.GetRemainSecs(storeItemList [i].finishDate);
				if (sec > 0) {
					return Util.GetRemainSecs(storeItemList [i].finishDate);
				} else {
					SingletonMono<WWWManager>.Instance.DeleteStoreItem(storeItemList [i]);
					return 0;
				}
			}
		}
		return 0;
	}

	public bool IsRemainBuffTime(StoreBuffType buffType) {
		if (GetRemainBuffTime(buffType) > 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds that aren't the free version never show banners, whatever bannerMode holds.
	/// </summary>
	public bool GetBannerMode() {
		if (!Global.FREE_VERSION) {
			return false;
		}
		return bannerMode;
	}

	// 닉네임번경
	public void SetUserName(string userName)
	{
		// Also updates the ally name label in the UI right away; no save is requested here.
		this.userName = userName;
		setName = true;
		SingletonMono<UIManager>.Instance.allyName.text = userName;
	}

	/// <summary>
	/// Log base shrinks as the stage grows. For example, stage 50 gives log base 1.2 of 50, about
	/// 21.5, and stage 100 gives log base 1.1 of 100, about 48.3.
	/// </summary>
	public float GetCurrentPlusDropRate() {
		if (maxClearStage < 100) {
			return Mathf.Log(maxClearStage, 1.2f);
		} else if (maxClearStage < 500) {
			return Mathf.Log(maxClearStage, 1.1f);
		} else if (maxClearStage < 1000) {
			return Mathf.Log(maxClearStage, 1.05f);
		} else if (maxClearStage < 2000) {
			return Mathf.Log(maxClearStage, 1.03f);
		} else {
			return Mathf.Log(maxClearStage, 1.02f);
		}
	}

	/// <summary>
	/// The rune bonus comes from DataManager's own userData, not from this instance, and is scaled
	/// by 100. Only the Rare result is clamped to the range 0 to 90.
	/// </summary>
	public float GetDropRate(ItemQuality quality) {
		float newbieSkillBonus = 0f;
		float runeBonus = Singleton<DataManager>.Instance.userData.GetRuneBonus(StatType.Item) * 100f;
		if (quality == ItemQuality.Rare) {
			return Mathf.Clamp(DataManager.rareItemChance + GetCurrentPlusDropRate()*0.1f + newbieSkillBonus + runeBonus, 0f, 90f);
		} else if (quality == ItemQuality.Epic) {
			return DataManager.epicItemChance + GetCurrentPlusDropRate()*0.005f + newbieSkillBonus*0.01f + runeBonus*0.05f;
		} else if (quality == ItemQuality.Legend) {
			return DataManager.legendItemChange + GetCurrentPlusDropRate()*0.0001f + newbieSkillBonus*0.001f + runeBonus*0.005f;
		} else {
			return DataManager.itemDropChance + GetCurrentPlusDropRate();
		}
	}

	/// <summary>
	/// Formats with one to three decimals, for example 21.4567 becomes "21.457" and 5 becomes
	/// "5.0".
	/// </summary>
	public string GetDropRateString(ItemQuality quality) {
		return GetDropRate(quality).ToString ("0.0##");
	}

	public long GetRealMaxClearStage() {
		if (realMaxClearStage < maxClearStage) {
			return maxClearStage;
		} else {
			return realMaxClearStage;
		}
	}

	// 아이템 강화시 모루를 위해 사용할 아이템 리스트를 가져옴.
	public List<ItemInfo> GetItemList (ItemInfo searchItem) {
		// Gathers the matching item from each purchased character through CharacterData.GetItem,
		// leaving out the search item itself by reference.
		List<ItemInfo> itemList = new List<ItemInfo> ();
		
		for (int i = 0; i < characterDataList.Count; i++) {
			if (characterDataList [i].purchased == false) {
				continue;
			}

			ItemInfo getItem = characterDataList [i].GetItem (searchItem);
			if (getItem == null) {
				continue;
			}
			if (getItem == searchItem) {
				continue;
			}
			itemList.Add (getItem);
		}
		
		return itemList;
	}

	// 아이템 합성을 할때 모루로 사용된 Item을 인벤토리에서 제거함.
	public void RemoveItem(ItemInfo removeItem) {
		// Unequips the item only from a character that holds this exact instance, by clearing its
		// equipment slot.
		for (int i = 0; i < characterDataList.Count; i++) {
			if (characterDataList [i].purchased == false) {
				continue;
			}
			ItemInfo getItem = characterDataList [i].GetItem (removeItem);
			if (getItem == null) {
				continue;
			}
			if (getItem == removeItem) {
				characterDataList [i].SetItem (null, removeItem.equipmentType);
			}
		}
	}

	// 합쳐진 룬인벤토리 리스트
	public List<StatAddInfo> GetAddStatList () {
		// Returns an empty list until both UIManager and RuneInventory are initialized. For the
		// local player the rune list is refreshed from RuneInventory first. Factors of the same
		// stat type are summed, then scaled by 0.01, so two runes giving 5 each for Item end at
		// 0.1.
		List<StatAddInfo> statAddList = new List<StatAddInfo> ();
		if (!UIManager.isInited) {
			return statAddList;
		}
		if (!RuneInventory.isInited) {
			return statAddList;
		}
		
		if (this == Singleton<DataManager>.Instance.userData) {
			gameRuneInventoryDataList = SingletonMono<RuneInventory>.Instance.GetItemList ();
		}

		for (int i = 0; i < gameRuneInventoryDataList.Count; i++) {
			ItemInfo item = gameRuneInventoryDataList [i];
			for (int j = 0; j < item.statAddList.Count; j++) {
				bool isAdd = true;
				for (int k = 0; k < statAddList.Count; k++) {
					if (statAddList[k].statType == item.statAddList[j].statType) {
						isAdd = false;
						statAddList[k].statFactor += item.GetFactorValue(item.statAddList[j].statFactor, 1);
						break;
					}
				}
				if (isAdd) {
					StatAddInfo addInfo = new StatAddInfo ();
					addInfo.statType = item.statAddList[j].statType;
					addInfo.statFactor = item.GetFactorValue(item.statAddList[j].statFactor, 1);
					statAddList.Add (addInfo);
				}
			}
		}

		for (int i = 0; i < statAddList.Count; i++) {
			statAddList [i].statFactor *= 0.01f;
		}

		return statAddList;
	}

	/// <summary>
	/// Rebuilds the merged list on every call and returns the first factor for the stat, or 0 if
	/// none is found.
	/// </summary>
	public float GetRuneBonus (StatType stat) {
		float addValue = 0f;
		List<StatAddInfo> statAddList = GetAddStatList ();
		for (int i = 0; i < statAddList.Count; i++) {
			if (statAddList[i].statType == stat) {
				return statAddList[i].statFactor;
			}
		}
		return addValue;
	}

    /// <summary>
    /// Sums the stat refund of purchased characters only.
    /// </summary>
    public long GetAllCharacterStatsGoldAmount()
    {
        long result = 0;
        for (var i=0;i<characterDataList.Count;i++)
        {
            if (characterDataList[i].purchased)
            {
                result += characterDataList[i].GetRefundStatsAmount();
            }
        }
        return result;
    }
    public long GetAllCharacterSkillsJewelAmount()
    {
        long result = 0;
        for (var i = 0; i < characterDataList.Count; i++)
        {
            if (characterDataList[i].purchased)
            {
                result += characterDataList[i].GetRefundSkillsAmount();
            }
        }
        return result;
    }
    // 능력치초기화, 스킬초기화 때 이 코드 사용    
    public void ResetStatsAndSkills()
    {
        // Refunds are totaled and paid before ResetStats and ResetSkills run. Afterwards the UI is
        // refreshed, stage progress returns to 1, a restart begins and the result is saved at
        // once.
        totalRefundGold = GetAllCharacterStatsGoldAmount();
        totalRefundJewel = GetAllCharacterSkillsJewelAmount();
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Gold, totalRefundGold, AssetGainReason.Purchase);
        Singleton<DataManager>.Instance.IncreaseAsset(AssetType.Jewel, totalRefundJewel, AssetGainReason.Purchase);

        for (var i = 0; i < characterDataList.Count; i++)
        {
            if (characterDataList[i].purchased)
            {
                characterDataList[i].ResetStats();
                characterDataList[i].ResetSkills();
            }            
        }
        for (var i = 0; i < SingletonMono<UIManager>.Instance.statUpgradeButtons.Count; i++) {
            SingletonMono<UIManager>.Instance.statUpgradeButtons[i].UpdateLabel(true);
        }
        SingletonMono<UIManager>.Instance.UpdateSkillView();
        maxClearStage = 1;
        currentStage = 1;
        canRestart = true;
        SingletonMono<GameManager>.Instance.DoRestart();
        ForceSaveToServer();
    }
}
