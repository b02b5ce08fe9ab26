// Stand-in for the game server (not here): one handler per request Mode, each reading and changing ServerState.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		static readonly string[] ItemDateKeys = { "RareItemDate", "LinenItemDate", "WoodItemDate", "OreItemDate", "SubstanceItemDate", "ReagentItemDate", "SpeedItemDate" };
		static readonly int[] ItemDelayMin = { 1440, 30, 60, 60, 120, 120, 1440 };

		// SaveData fields stored as sent (UserName is the Play Games name and is not stored).
		static readonly string[] SaveKeys = {
			"UserPortrait", "DailyQuestStep", "DailyQuestCurCount", "CanRestart", "Gold", "Jewel", "Heart", "HonorPoint", "HeartRegenDate",
			"CurrentStage", "MaxClearStage", "Reviewed", "LastPvPDate", "PvP3Power", "PvP5Power", "PvP8Power", "PvPDataNo", "PvP3Data",
			"PvP5Data", "PvP8Data", "SlotDataNo", "SlotData", "CharDataNo", "CharData", "SkillLevelData", "StatLevelData",
			"ExpandInventoryRow", "ExpandRuneInventoryCol", "GameInventoryData", "GameRuneInventoryData", "CharInventoryData", "LastLoginDate" };
		static readonly HashSet<string> NumericKeys = new HashSet<string> {
			"DailyQuestStep", "DailyQuestCurCount", "CanRestart", "Gold", "Jewel", "Heart", "HonorPoint", "CurrentStage", "MaxClearStage",
			"Reviewed", "PvP3Power", "PvP5Power", "PvP8Power", "PvPDataNo", "SlotDataNo", "CharDataNo", "ExpandInventoryRow", "ExpandRuneInventoryCol" };
		// An empty value of these would break the client's decoders (an empty bag is stored as sent).
		static readonly HashSet<string> NonEmptyKeys = new HashSet<string> {
			"SlotData", "CharData", "PvP3Data", "PvP5Data", "PvP8Data", "HeartRegenDate", "LastPvPDate", "LastLoginDate" };

		ServerConfig Config { get { return State.Config; } }

		Reply Handle(Request q)
		{
			World w = State.GetWorld(q.Int("Server", 1));
			UpdateLadders(w);
			switch (q.Mode) {
				case "GetServerInfo": return GetServerInfo();
				case "GetVersion": return GetVersion(q);
				case "LoadData": return LoadData(w, q);
				case "SaveData": return SaveData(w, q);
				case "CheckConnect": return new Reply().Add("CheckConnect", Config.ServerInfo != "SERVERDOWN");
				case "SetName": return SetName(w, q);
				case "RequestGetFreeItem": return RequestGetFreeItem(w, q);
				case "UpdateItemTime": return UpdateItemTime(w, q);
				case "CheckQuestReward": return CheckQuestReward(w, q);
				case "AddStoreItem": return AddStoreItem(w, q);
				case "UpdateStoreItem": return UpdateStoreItem(w, q);
				case "DeleteStoreItem": return DeleteStoreItem(w, q);
				case "SendDailyItemTaken": return SendDailyItemTaken(w, q);
				case "UpdateVIP": return UpdateVIP(w, q);
				case "MyGiftList": return MyGiftList(w, q);
				case "DeleteGift": return DeleteGift(w, q);
				case "ConsumeGift": return ConsumeGift(w, q);
				case "SendMessage": return SendMessage(w, q);
				case "MyMessageList": return MyMessageList(w, q);
				case "ReadedMessage": return ReadedMessage(w, q);
				case "DeleteMessage": return DeleteMessage(w, q);
				case "FindOpponent": return FindOpponent(w, q);
				case "PvPResultWin": return PvPResultWin(w, q);
				case "UpdateLadderInfo": return new Reply().Add("0", LadderRow(w)).Add("Season", w.SeasonLadder.Season).Add("EndDate", w.SeasonLadder.EndDate)
					.Add("NewSeason", w.NewSeasonLadder.Season).Add("NewEndDate", w.NewSeasonLadder.EndDate);
				case "RankingList": return RankingList(w, q);
				case "GetUserData": return GetUserData(w, q);
				case "GetPvPData": return GetPvPData(w, q);
				case "MyAccountList": return MyAccountList(w, q);
				case "ChangeDevice": return ChangeDevice(w, q);
				case "PurchaseLog":
				case "AssetLog":
				case "SendContact":
				case "ADLog": return new Reply().Add("No", Log(w.Logs, q));
				default:
					Log(State.Logs, q);
					return new Reply();
			}
		}

		int Log(List<LogEntry> logs, Request q)
		{
			LogEntry e = new LogEntry { Mode = q.Mode, Date = State.NowText() };
			foreach (KeyValuePair<string, string> kv in q.Fields) e.Fields[kv.Key] = kv.Value;
			logs.Add(e);
			return logs.Count;
		}

		// ---------------- start-up and session ----------------

		Reply GetServerInfo()
		{
			ServerConfig c = Config;
			Reply r = new Reply().Add("ServerInfo", c.ServerInfo).Add("Description", c.Description).Add("ServerTime", State.NowText());
			for (int i = 0; i < 5; i++) r.Add("Server" + (i + 1), i < c.ServerOn.Length && c.ServerOn[i]);
			return r.Add("EventServer", c.EventServer).Add("ShowNotice", c.ShowNotice).Add("ShowInGameNotice", c.ShowInGameNotice)
				.Add("ShowBanner", c.ShowBanner).Add("ShowInGameBanner", c.ShowInGameBanner);
		}

		Reply GetVersion(Request q)
		{
			State.Logs.Add(new LogEntry { Mode = q.Mode, Date = State.NowText(), Fields = new Dictionary<string, string>(q.Fields) });
			return new Reply().Add("Version", Config.Version).Add("IAPKey", Config.IAPKey).Add("CHANGE_URL", Config.ChangeUrl)
				.AddPlain("NEW_PACKAGE_NAME", Uri.EscapeDataString(Config.NewPackageName));
		}

		Reply LoadData(World w, Request q)
		{
			string uid = q["UserID"];
			if (uid.Length == 0) return new Reply();
			Account a = w.Find(uid);
			if (a == null) {
				a = CreateAccount(w, q);
			} else {
				if (q["UserGID"].Length > 0) a.Set("UserGID", q["UserGID"]);
				if (q.Has("UserPortrait")) a.Set("UserPortrait", q["UserPortrait"]);
				if (q["Language"].Length > 0) a.Set("Language", q["Language"]);
				// The first load on a later day of the server's clock starts that day's quest.
				if (ServerState.Parse(a.Get("LastLoginDate")).Date < State.Now().Date) {
					a.Set("DailyQuestStep", 0);
					a.Set("DailyQuestCurCount", 0);
				}
				if (q["LastLoginDate"].Length > 0) a.Set("LastLoginDate", q["LastLoginDate"]);
				a.NeedToReLogin = false;
			}
			foreach (string k in new[] { "LogonDeviceName", "LogonDeviceModel", "LogonDeviceType", "LogonVersion", "LogonDate", "Package", "Purchased" }) {
				a.Logon[k] = q[k];
			}
			GrantDailyPack(w, a);
			ServerConfig c = Config;
			Reply r = new Reply().Add("0", Record(w, a, a)).Add("ItemDropChance", c.ItemDropChance).Add("ConsumeItemChance", c.ConsumeItemChance)
				.Add("MaterialItemChance", c.MaterialItemChance).Add("LegendItemChange", c.LegendItemChance).Add("EpicItemChance", c.EpicItemChance)
				.Add("RareItemChance", c.RareItemChance).Add("BossAttackPower", c.BossAttackPower);
			// A reset is delivered once: the client resets and saves, but never reports it.
			a.Set("Reset", 1);
			return r;
		}

		/// <summary>A new account with data the client's decoders accept, sized by the counts LoadData sends.</summary>
		public Account CreateAccount(World w, Request q)
		{
			ServerConfig c = Config;
			string now = State.NowText();
			int chars = q.Int("MaxCharCount", c.HeroUnitIDs.Length > 0 ? c.HeroUnitIDs.Length : 20);
			int stats = q.Int("MaxStatCount", 10);
			int skills = q.Int("MaxSkillCount", 5);
			Account a = new Account { No = w.NewNo(), UserID = q["UserID"] };
			StringBuilder charData = new StringBuilder(), statData = new StringBuilder(), skillData = new StringBuilder(), invData = new StringBuilder(), slotData = new StringBuilder();
			for (int i = 0; i < chars; i++) {
				charData.Append(HeroID(i)).Append(',').Append(i < c.StartHeroCount ? 1 : 0).Append(",0,");
				for (int j = 0; j < stats; j++) statData.Append("0,");
				statData.Append('|');
				for (int j = 0; j < skills; j++) skillData.Append("0,");
				skillData.Append('|');
				for (int j = 0; j < c.EquipSlotCount; j++) invData.Append(c.NoneItemID).Append(",0,");
				invData.Append('|');
			}
			for (int i = 0; i < c.MaxCharacterSlot; i++) {
				bool open = i < c.StartHeroCount && i < chars;
				slotData.Append(open ? 1 : 0).Append(',').Append(open ? HeroID(i) : 0).Append(',');
			}
			string past = ServerState.Format(State.Now().AddDays(-2));
			a.Set("UserGID", q["UserGID"]);
			a.Set("UserName", q["UserName"]);
			a.Set("UserPortrait", q["UserPortrait"]);
			a.Set("Language", q["Language"].Length > 0 ? q["Language"] : "English");
			a.Set("CurrentStage", 1);
			a.Set("MaxClearStage", 1);
			a.Set("RealMaxClearStage", 1);
			a.Set("Gold", q.Int("InitGold"));
			a.Set("Heart", c.InitHeart);
			a.Set("Jewel", q.Int("InitJewel"));
			a.Set("HonorPoint", 0);
			a.Set("DailyQuestStep", 0);
			a.Set("DailyQuestCurCount", 0);
			a.Set("HeartRegenDate", now);
			a.Set("SlotDataNo", a.No);
			a.Set("SlotData", slotData);
			a.Set("CharDataNo", a.No);
			a.Set("CharData", charData);
			a.Set("SkillLevelData", skillData);
			a.Set("StatLevelData", statData);
			a.Set("PvPDataNo", a.No);
			foreach (string k in new[] { "PvP3Data", "PvP5Data", "PvP8Data" }) a.Set(k, "0,0");
			foreach (string k in new[] { "PvP3Power", "PvP5Power", "PvP8Power", "ExpandInventoryRow", "ExpandRuneInventoryCol", "Gift", "Reviewed", "SetName", "CanRestart", "VIPType" }) a.Set(k, 0);
			a.Set("CharInventoryData", invData);
			a.Set("GameInventoryData", string.Empty);
			a.Set("GameRuneInventoryData", string.Empty);
			a.Set("LastLoginDate", q["LastLoginDate"].Length > 0 ? q["LastLoginDate"] : now);
			a.Set("JoinDate", now);
			a.Set("LastPvPDate", q["LastPvPDate"].Length > 0 ? q["LastPvPDate"] : now);
			foreach (string k in ItemDateKeys) a.Set(k, past);
			a.Set("CanJoinEventLadder", 1);
			a.Set("Reset", 1);
			w.Accounts[a.UserID] = a;
			return a;
		}

		int HeroID(int i)
		{
			int[] ids = Config.HeroUnitIDs;
			return i < ids.Length ? ids[i] : i + 1;
		}

		Reply SaveData(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) {
				if (q["UserID"].Length == 0) return new Reply();
				a = CreateAccount(w, q);
			}
			int clearReward = 0, rewardJewel = 0, rewardItem = 0;
			bool reLogin = a.NeedToReLogin;
			// After a device change this device holds another account's data: its save is refused.
			if (!reLogin) {
				foreach (string k in SaveKeys) {
					if (!q.Has(k)) continue;
					string v = q[k];
					long n;
					if (NumericKeys.Contains(k) && !long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) continue;
					if (NonEmptyKeys.Contains(k) && v.Length == 0) continue;
					a.Set(k, v);
				}
				foreach (string k in new[] { "OS", "FV", "ClientVersion", "Package" }) a.Logon[k] = q[k];
				long oldReal = a.GetLong("RealMaxClearStage"), newReal = Math.Max(oldReal, a.GetLong("MaxClearStage"));
				a.Set("RealMaxClearStage", newReal);
				int step = Config.StageRewardInterval;
				if (step > 0 && newReal / step > oldReal / step) {
					clearReward = (int)(newReal / step);
					rewardJewel = clearReward * Config.StageRewardJewelPerLevel;
					rewardItem = Config.StageRewardItem;
					State.AddGift(w, a, Config.AssetGold, Config.NoneItemID, clearReward * 1000, string.Empty);
					State.AddGift(w, a, Config.AssetJewel, Config.NoneItemID, rewardJewel, string.Empty);
					State.AddGift(w, a, Config.AssetItem, rewardItem, 1, string.Empty);
				}
				GrantDailyPack(w, a);
			}
			Reply r = new Reply().Add("MyGiftCount", w.Gifts.Count(g => g.OwnerNo == a.No))
				.Add("NeedUpdate", CompareVersion(q["ClientVersion"], Config.Version) < 0)
				.Add("ClearStageReward", clearReward);
			if (clearReward != 0) r.Add("RewardJewel", rewardJewel).Add("RewardItem", rewardItem);
			return r.Add("CanJoinEventLadder", a.Get("CanJoinEventLadder") == "1").Add("UnreadMessageCount", Unread(w, a)).Add("NeedToReLogin", reLogin);
		}

		static int CompareVersion(string a, string b)
		{
			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b)) return 0;
			string[] x = a.Split('.'), y = b.Split('.');
			for (int i = 0; i < Math.Max(x.Length, y.Length); i++) {
				int p, s;
				int.TryParse(i < x.Length ? x[i] : "0", out p);
				int.TryParse(i < y.Length ? y[i] : "0", out s);
				if (p != s) return p.CompareTo(s);
			}
			return 0;
		}

		/// <summary>The shared user record R. The season values and UnreadMessageCount are the requester's view.</summary>
		Reply Record(World w, Account a, Account requester)
		{
			Reply r = new Reply().Add("UserID", a.UserID);
			foreach (string k in new[] { "UserGID", "UserName", "UserPortrait", "CurrentStage", "MaxClearStage", "RealMaxClearStage", "Gold", "Heart", "Jewel",
				"HonorPoint", "DailyQuestStep", "DailyQuestCurCount", "HeartRegenDate", "SlotDataNo", "SlotData", "CharDataNo", "CharData", "SkillLevelData",
				"StatLevelData", "PvPDataNo", "PvP3Data", "PvP5Data", "PvP8Data", "PvP3Power", "PvP5Power", "PvP8Power" }) {
				r.Add(k, a.Get(k));
			}
			string season = SeasonKey(w.SeasonLadder), lastSeason = "SeasonLadder#" + (w.SeasonLadder.Season - 1);
			r.Add("SeasonLadderRanking", Rank(w, season, a)).Add("PvP3Ranking", Rank(w, "PVP3", a)).Add("PvP5Ranking", Rank(w, "PVP5", a)).Add("PvP8Ranking", Rank(w, "PVP8", a));
			r.Add("SeasonLadderRating", Rating(a, season)).Add("PvP3Rating", Rating(a, "PVP3")).Add("PvP5Rating", Rating(a, "PVP5")).Add("PvP8Rating", Rating(a, "PVP8"));
			r.Add("LastSeasonLadderRanking", Rank(w, lastSeason, a)).Add("WinCount", a.WinCount).Add("LoseCount", a.LoseCount);
			foreach (string k in new[] { "CharInventoryData", "GameInventoryData", "GameRuneInventoryData", "ExpandInventoryRow", "ExpandRuneInventoryCol",
				"LastLoginDate", "JoinDate", "LastPvPDate", "Language", "Gift" }) {
				r.Add(k, a.Get(k));
			}
			foreach (string k in ItemDateKeys) r.Add(k, a.Get(k));
			r.Add("Reviewed", a.Get("Reviewed")).Add("SetName", a.Get("SetName"));
			StringBuilder items = new StringBuilder();
			foreach (StoreItem s in w.StoreItems.Where(s => s.OwnerNo == a.No)) items.Append(s.No).Append(',').Append(s.BuffType).Append(',').Append(s.FinishDate).Append(',');
			r.Add("StoreItemData", items.Length == 0 ? "null" : items.ToString());
			r.Add("CanRestart", a.Get("CanRestart")).Add("UnreadMessageCount", Unread(w, requester));
			r.Add("Season", w.SeasonLadder.Season).Add("EndDate", w.SeasonLadder.EndDate);
			r.Add("RewardItem", w.SeasonLadder.RewardItem).Add("RewardItem2", w.SeasonLadder.RewardItem2)
				.Add("RewardJewel", w.SeasonLadder.RewardJewel).Add("RewardGold", w.SeasonLadder.RewardGold);
			r.Add("NewSeason", w.NewSeasonLadder.Season).Add("NewEndDate", w.NewSeasonLadder.EndDate);
			r.Add("NewRewardItem", w.NewSeasonLadder.RewardItem).Add("NewRewardItem2", w.NewSeasonLadder.RewardItem2)
				.Add("NewRewardJewel", w.NewSeasonLadder.RewardJewel).Add("NewRewardGold", w.NewSeasonLadder.RewardGold);
			AddEventLadder(r, w.EventSeasonLadder);
			r.Add("CanJoinEventLadder", requester.Get("CanJoinEventLadder") == "1");
			r.Add("Reset", a == requester ? (a.Get("Reset") == "0" ? 0 : 1) : 1);
			return r;
		}

		static void AddEventLadder(Reply r, Ladder e)
		{
			r.Add("EventSeason", e.Season).Add("EventEndDate", e.EndDate);
			for (int i = 0; i < 4; i++) {
				r.Add("EventRewardItem" + (i + 1), i < e.EventRewardItems.Length ? e.EventRewardItems[i] : 0);
				r.Add("EventRewardItem" + (i + 1) + "Amount", i < e.EventRewardAmounts.Length ? e.EventRewardAmounts[i] : 0);
			}
		}

		Reply LadderRow(World w)
		{
			Ladder s = w.SeasonLadder, n = w.NewSeasonLadder;
			Reply r = new Reply().Add("RewardItem", s.RewardItem).Add("RewardItem2", s.RewardItem2).Add("RewardJewel", s.RewardJewel).Add("RewardGold", s.RewardGold)
				.Add("NewRewardItem", n.RewardItem).Add("NewRewardItem2", n.RewardItem2).Add("NewRewardJewel", n.RewardJewel).Add("NewRewardGold", n.RewardGold);
			AddEventLadder(r, w.EventSeasonLadder);
			return r;
		}

		int Unread(World w, Account a) { return w.Messages.Count(m => m.ToNo == a.No && !m.Readed); }

		// ---------------- name, free items, quest, store buffs ----------------

		Reply SetName(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null || q["UserName"].Length == 0) return new Reply();
			a.Set("UserName", q["UserName"]);
			a.Set("SetName", 1);
			return new Reply().Add("UserName", a.Get("UserName"));
		}

		Reply RequestGetFreeItem(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			int i = Array.IndexOf(ItemDateKeys, q["ItemType"]);
			if (a == null || i < 0) return new Reply().Add("Allow", 0);
			int delay = Math.Max(ItemDelayMin[i], q.Int("DelayMin"));
			DateTime last = ServerState.Parse(a.Get(ItemDateKeys[i]));
			return new Reply().Add("Allow", (State.Now() - last).TotalMinutes >= delay);
		}

		Reply UpdateItemTime(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null || Array.IndexOf(ItemDateKeys, q["ItemType"]) < 0) return new Reply();
			a.Set(q["ItemType"], State.NowText());
			return new Reply().Add("Time", a.Get(q["ItemType"]));
		}

		Reply CheckQuestReward(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply().Add("Allow", 0);
			string day = State.Now().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			if (a.QuestRewardDay != day) { a.QuestRewardDay = day; a.QuestRewardCount = 0; }
			bool allow = a.QuestRewardCount < Config.DailyQuestMaxRewards;
			if (allow) a.QuestRewardCount++;
			return new Reply().Add("Allow", allow);
		}

		Reply AddStoreItem(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply();
			StoreItem s = new StoreItem { No = w.NewNo(), OwnerNo = a.No, BuffType = q.Int("ItemBuffType"), FinishDate = q["FinishDate"] };
			w.StoreItems.Add(s);
			return new Reply().Add("No", s.No);
		}

		Reply UpdateStoreItem(World w, Request q)
		{
			StoreItem s = w.StoreItems.FirstOrDefault(x => x.No == q.Int("ItemNo", -1));
			if (s == null) return new Reply();
			if (q["FinishDate"].Length > 0) s.FinishDate = q["FinishDate"];
			return new Reply().Add("No", s.No).Add("FinishDate", s.FinishDate);
		}

		Reply DeleteStoreItem(World w, Request q)
		{
			int removed = w.StoreItems.RemoveAll(x => x.No == q.Int("ItemNo", -1));
			return removed == 0 ? new Reply() : new Reply().Add("No", q.Int("ItemNo"));
		}

		Reply SendDailyItemTaken(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply();
			DateTime now = State.Now();
			DateTime until = ServerState.Parse(a.DailyPackUntil);
			if (until < now.Date) {
				until = now.Date;
				a.DailyPackLastGrant = ServerState.Format(now.Date.AddDays(-1));
			}
			a.DailyPackUntil = ServerState.Format(until.AddDays(Config.DailyPackDays));
			GrantDailyPack(w, a);
			return new Reply().Add("DailyPackUntil", a.DailyPackUntil);
		}

		/// <summary>The monthly pack: one gift set per day from the purchase day until DailyPackUntil.</summary>
		void GrantDailyPack(World w, Account a)
		{
			if (a.DailyPackUntil.Length == 0) return;
			DateTime today = State.Now().Date, until = ServerState.Parse(a.DailyPackUntil), last = ServerState.Parse(a.DailyPackLastGrant);
			for (DateTime d = last.Date.AddDays(1); d <= today && d < until; d = d.AddDays(1)) {
				State.AddGift(w, a, Config.AssetJewel, Config.NoneItemID, Config.DailyPackJewel, string.Empty);
				State.AddGift(w, a, Config.AssetSpeedItem1, Config.NoneItemID, 6, ServerState.Format(d.AddDays(2)));
				a.DailyPackLastGrant = ServerState.Format(d);
			}
		}

		Reply UpdateVIP(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply();
			a.Set("VIPType", q.Int("VIPType"));
			return new Reply().Add("VIPType", a.Get("VIPType"));
		}

		// ---------------- gift box ----------------

		Reply MyGiftList(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply().Add("Count", 0);
			GrantDailyPack(w, a);
			Reply r = new Reply();
			int n = 0;
			foreach (Gift g in w.Gifts.Where(g => g.OwnerNo == a.No)) {
				r.Add((n++).ToString(CultureInfo.InvariantCulture), new Reply().Add("AssetType", g.AssetType).Add("ItemID", g.ItemID).Add("Amount", g.Amount)
					.Add("No", g.No).Add("Term", g.Term).Add("Date", g.Date));
			}
			return r.Add("Count", n);
		}

		Reply DeleteGift(World w, Request q)
		{
			int removed = w.Gifts.RemoveAll(g => g.No == q.Int("No", -1));
			return removed == 0 ? new Reply() : new Reply().Add("No", q.Int("No"));
		}

		Reply ConsumeGift(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply();
			a.Set("Gift", Math.Max(0, a.GetLong("Gift") - q.Int("Gift")));
			return new Reply().Add("Gift", a.Get("Gift"));
		}

		// ---------------- messages ----------------

		Reply SendMessage(World w, Request q)
		{
			if (w.Find(q["UserID"]) == null) return new Reply();
			return new Reply().Add("No", State.AddMessage(w.Server, q["SenderUserID"], q["UserID"], q["Content"], q["Title"]));
		}

		Reply MyMessageList(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			if (a == null) return new Reply().Add("Count", 0);
			Reply r = new Reply();
			int n = 0;
			foreach (Message m in w.Messages.Where(m => m.ToNo == a.No).OrderByDescending(m => m.No)) {
				Account from = w.ByNo(m.FromNo);
				r.Add((n++).ToString(CultureInfo.InvariantCulture), new Reply().Add("No", m.No).Add("Readed", m.Readed).Add("Title", m.Title).Add("Content", m.Content)
					.Add("Date", m.Date).Add("SenderUserID", from == null ? string.Empty : from.UserID)
					.Add("SenderUserName", from == null ? string.Empty : from.Get("UserName")).Add("SenderUserPortrait", from == null ? string.Empty : from.Get("UserPortrait")));
			}
			return r.Add("Count", n);
		}

		Reply ReadedMessage(World w, Request q)
		{
			Message m = w.Messages.FirstOrDefault(x => x.No == q.Int("No", -1));
			if (m == null) return new Reply();
			m.Readed = true;
			return new Reply().Add("No", m.No);
		}

		Reply DeleteMessage(World w, Request q)
		{
			int removed = w.Messages.RemoveAll(m => m.No == q.Int("No", -1));
			return removed == 0 ? new Reply() : new Reply().Add("No", q.Int("No"));
		}

		// ---------------- PvP, ladders, rankings, profiles ----------------

		static string SeasonKey(Ladder l) { return l.Type + "#" + l.Season; }

		/// <summary>The rating key of a PvP type: PVP3/PVP5/PVP8 as they are, a season ladder (Ladder is the season ladder) with its season.</summary>
		static string RatingKey(World w, string pvpType, int season = 0)
		{
			Ladder l = w.GetLadder(pvpType);
			if (l == null) return pvpType;
			return l.Type + "#" + (season > 0 ? season : l.Season);
		}

		int Rating(Account a, string key)
		{
			int v;
			return a.Ratings.TryGetValue(key, out v) ? v : Config.InitRating;
		}

		/// <summary>The players by rating under key (all of the world's accounts, those without one at InitRating, or only the rated ones).</summary>
		List<Account> Ranked(World w, string key, string lang = null, bool all = false)
		{
			return w.Accounts.Values.Where(a => (all || a.Ratings.ContainsKey(key)) && (lang == null || a.Get("Language") == lang))
				.OrderByDescending(a => Rating(a, key)).ThenBy(a => a.No).ToList();
		}

		/// <summary>1-based place in the world's ranking under key.</summary>
		int Rank(World w, string key, Account a)
		{
			return Ranked(w, key, null, true).IndexOf(a) + 1;
		}

		Reply FindOpponent(World w, Request q)
		{
			Account me = w.Find(q["UserID"]);
			string mode = q["PvPMode"];
			if (me == null || mode.Length == 0) return new Reply();
			if (mode == "EventSeasonLadder" && me.Get("CanJoinEventLadder") != "1") return new Reply();
			string key = RatingKey(w, mode);
			bool byPower = mode == "PVP3" || mode == "PVP5" || mode == "PVP8";
			string powerKey = mode.Replace("PVP", "PvP") + "Power";
			long mine;
			if (!byPower) mine = Rating(me, key);
			else if (!long.TryParse(q["BattlePower"], NumberStyles.Integer, CultureInfo.InvariantCulture, out mine)) mine = me.GetLong(powerKey);
			Account opp = w.Accounts.Values.Where(a => a != me && HasTeam(a))
				.OrderBy(a => Math.Abs((byPower ? a.GetLong(powerKey) : Rating(a, key)) - mine))
				.ThenBy(a => w.PvPHistories.Count(h => h.UserNo == me.No && h.OpponentNo == a.No))
				.ThenBy(a => a.No).FirstOrDefault();
			if (opp == null) return new Reply();
			// The match counts as a loss until PvPResultWin turns it into a win.
			int rating = Rating(me, key) - Config.LoseRating;
			me.Ratings[key] = rating;
			me.LoseCount++;
			Ladder l = w.GetLadder(mode);
			PvPHistory h = new PvPHistory { No = w.NewNo(), UserNo = me.No, OpponentNo = opp.No, PvPType = mode, RatingKey = key, Season = l == null ? 0 : l.Season,
				Date = State.NowText(), Result = 0, Rating = rating };
			w.PvPHistories.Add(h);
			return new Reply().Add("0", Record(w, opp, me)).Add("PvPHistoryNo", h.No).Add("Season", w.SeasonLadder.Season).Add("EndDate", w.SeasonLadder.EndDate)
				.Add("NewSeason", w.NewSeasonLadder.Season).Add("NewEndDate", w.NewSeasonLadder.EndDate);
		}

		/// <summary>A hero in one of the saved slots (SlotData pairs isOpen,unitID; 0 is no unit).</summary>
		static bool HasTeam(Account a)
		{
			string[] slots = a.Get("SlotData").Split(',');
			for (int i = 1; i < slots.Length; i += 2) {
				if (slots[i].Length > 0 && slots[i] != "0") return true;
			}
			return false;
		}

		Reply PvPResultWin(World w, Request q)
		{
			PvPHistory h = w.PvPHistories.FirstOrDefault(x => x.No == q.Int("PvPHistoryNo", -1));
			Account a = h == null ? null : w.ByNo(h.UserNo);
			if (a == null) return new Reply();
			if (h.Result == 0) {
				// The win is rated in the season the client names (a season ladder's current one without it).
				string key = RatingKey(w, h.PvPType, q.Int("Season"));
				h.Result = 1;
				h.Rating = Rating(a, key) + Config.LoseRating + Config.WinRating;
				a.Ratings[key] = h.Rating;
				a.WinCount++;
				a.LoseCount = Math.Max(0, a.LoseCount - 1);
			}
			return new Reply().Add("WinCount", a.WinCount).Add("LoseCount", a.LoseCount);
		}

		Reply RankingList(World w, Request q)
		{
			string lang = q["Lang"].Length == 0 || q["Lang"] == "All" ? null : q["Lang"];
			string key = RatingKey(w, q["PvPType"], q.Int("Season"));
			Reply r = new Reply();
			int n = 0;
			foreach (Account a in Ranked(w, key, lang, true).Take(Config.RankingListSize)) {
				n++;
				r.Add((n - 1).ToString(CultureInfo.InvariantCulture), new Reply().Add("UserID", a.UserID).Add("UserName", a.Get("UserName"))
					.Add("UserPortrait", a.Get("UserPortrait")).Add("Rating", Rating(a, key)).Add("Ranking", n));
			}
			return r.Add("Count", n);
		}

		Reply GetUserData(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			return a == null ? new Reply() : new Reply().Add("0", Record(w, a, a));
		}

		Reply GetPvPData(World w, Request q)
		{
			Account a = w.Find(q["UserID"]);
			Reply r = new Reply();
			int n = 0;
			if (a != null) {
				foreach (PvPHistory h in w.PvPHistories.Where(h => h.UserNo == a.No).OrderByDescending(h => h.No).Take(50)) {
					Account opp = w.ByNo(h.OpponentNo);
					r.Add((n++).ToString(CultureInfo.InvariantCulture), new Reply().Add("UserID", opp == null ? string.Empty : opp.UserID)
						.Add("UserName", opp == null ? string.Empty : opp.Get("UserName")).Add("UserPortrait", opp == null ? string.Empty : opp.Get("UserPortrait"))
						.Add("PvPType", h.PvPType).Add("Date", h.Date).Add("Result", h.Result).Add("Rating", h.Rating));
				}
			}
			return r.Add("Count", n);
		}

		/// <summary>Season ends: rewards into the gift boxes of ranks 1-100, then the next season.</summary>
		void UpdateLadders(World w)
		{
			DateTime now = State.Now();
			foreach (Ladder l in new[] { w.SeasonLadder, w.NewSeasonLadder, w.EventSeasonLadder }) {
				if (string.IsNullOrEmpty(l.EndDate)) l.EndDate = ServerState.Format(now.Date.AddDays(Math.Max(1, l.Days)));
				while (ServerState.Parse(l.EndDate) <= now) {
					List<Account> ranked = Ranked(w, SeasonKey(l));
					for (int i = 0; i < ranked.Count && i < 100; i++) {
						int tier = i < 5 ? 0 : i < 20 ? 1 : i < 50 ? 2 : 3;
						if (l == w.EventSeasonLadder) {
							State.AddGift(w, ranked[i], Config.AssetItem, l.EventRewardItems[tier], l.EventRewardAmounts[tier], string.Empty);
						} else if (tier == 0 || tier == 3) {
							State.AddGift(w, ranked[i], Config.AssetItem, tier == 0 ? l.RewardItem : l.RewardItem2, 1, string.Empty);
						} else {
							State.AddGift(w, ranked[i], tier == 1 ? Config.AssetJewel : Config.AssetGold, Config.NoneItemID, tier == 1 ? l.RewardJewel : l.RewardGold, string.Empty);
						}
					}
					l.Season++;
					l.EndDate = ServerState.Format(ServerState.Parse(l.EndDate).AddDays(Math.Max(1, l.Days)));
				}
			}
		}

		// ---------------- device change ----------------

		Reply MyAccountList(World w, Request q)
		{
			string gid = q["UserGID"];
			Reply r = new Reply();
			int n = 0;
			if (gid.Length > 0) {
				foreach (Account a in w.Accounts.Values.Where(a => a.Get("UserGID") == gid && a.UserID != q["UserID"]).OrderBy(a => a.No)) {
					r.Add((n++).ToString(CultureInfo.InvariantCulture), new Reply().Add("UserID", a.UserID).Add("UserName", a.Get("UserName"))
						.Add("UserPortrait", a.Get("UserPortrait")).Add("PvP3Power", a.Get("PvP3Power")).Add("PvP5Power", a.Get("PvP5Power")).Add("PvP8Power", a.Get("PvP8Power")));
				}
			}
			return r.Add("Count", n);
		}

		/// <summary>This device (UserID) takes the target account; the target's device gets this device's old account and must log in again.</summary>
		Reply ChangeDevice(World w, Request q)
		{
			string gid = q["UserGID"];
			Account mine = w.Find(q["UserID"]), target = w.Find(q["TargetUserID"]);
			if (mine == null || target == null || mine == target || gid.Length == 0 || target.Get("UserGID") != gid) return new Reply();
			string myID = mine.UserID, targetID = target.UserID;
			target.UserID = myID;
			mine.UserID = targetID;
			w.Accounts[myID] = target;
			w.Accounts[targetID] = mine;
			// Both devices hold the other account in memory now: their saves are refused until they load again.
			mine.NeedToReLogin = true;
			target.NeedToReLogin = true;
			return new Reply().Add("UserID", myID).Add("TargetUserID", targetID);
		}
	}
}
