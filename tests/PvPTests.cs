using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class PvPTests
{
	const string PvP = "/UI Root/MainMenu/PvP/";

	// Alice is saved first (the opponent), then Bob plays on the PvP tab; own server, heroes per account.
	static Harness Players(GameServer s, out Account alice, out Account bob)
	{
		var a = new Harness(s.Url).Named("Alice");
		alice = s.State.GetAccount(1, a.Settings.DeviceId);
		var h = new Harness(s.Url).Named("Bob");
		bob = s.State.GetAccount(1, h.Settings.DeviceId);
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/PvP");
		return h;
	}

	static GameServer Server(int heroes = 1) { return Harness.NewServer(heroes); }
	static UnitManager Units { get { return Harness.Get<UnitManager>(); } }
	static void Kill(Unit u) { Harness.Kill(u); }

	// From stage 2 or later (a match from stage 1 returns to stage 0), taps a mode's Search and runs
	// until the match has begun (the intro takes about 11 s).
	static string Match(Harness h, string mode)
	{
		for (int i = 0; i < 30 && Harness.Get<GameManager>().stage < 2; i++) h.Do("wait 1");
		h.Do("tap UIManager.OnClickMenuButton /UI Root/MainMenu/Buttons/PvP");
		string screen = h.Do("tap UIManager.OnClickPvPMatching " + PvP + mode);
		for (int i = 0; i < 40 && !(Harness.Get<GameManager>().isPvPMode && Units.enemyUnits.Count > 0); i++) screen += h.Do("wait 1");
		return screen + h.Do("wait 2");
	}

	static string Until(Harness h, string text, int seconds = 60)
	{
		string screen = "";
		for (int i = 0; i < seconds && !screen.Contains(text); i++) screen += h.Do("wait 1");
		return screen;
	}

	static void Upgrade(int level)
	{
		DataManager.Instance.GetCharacterData(UnitID.Champion).UpgradeLevel[(int)StatType.Attack] = level;
	}

	// The saved Attack level of the account's first hero.
	static void Upgrade(Account a, int level)
	{
		string stats = a.Get("StatLevelData");
		a.Set("StatLevelData", level + stats.Substring(stats.IndexOf(',')));
	}

	// Job 1: the checks refuse with their messages; a match spends the heart, builds Alice's saved
	// team and stats, shows both names and the fight runs. The server counts the loss at once.
	[Fact]
	public void MatchRefusesOrFindsTheSavedOpponentAndFights()
	{
		GameServer s = Server(3);
		try
		{
			var h = Players(s, out Account alice, out Account bob);
			string screen = h.Do("tap UIManager.OnClickPvPMatching " + PvP + "PVP5");
			Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"The fewer units placed in the unit slot.\\n* Require 4 or more units.\"", screen);
			h.Do("tap ConfirmPopup.OnClickClose");
			screen = h.Do("tap UIManager.OnClickPvPMatching " + PvP + "PVP8");
			Assert.Contains("* Require 6 or more units.\"", screen);
			h.Do("tap ConfirmPopup.OnClickClose");
			DataManager.Instance.userData.joinDate = DateTime.Now.AddDays(-15).ToString("yyyy-MM-dd HH:mm:ss");
			Assert.Contains("label /UI Root/GameTooltip/content: \"You can not participation.\"", h.Do("tap UIManager.OnClickPvPMatching " + PvP + "NewSeasonLadder"));
			DataManager.Instance.canJoinEventLadder = false;
			Assert.Contains("You can participation next season.", h.Do("tap UIManager.OnClickPvPMatching " + PvP + "EventSeasonLadder"));
			long power = DataManager.Instance.userData.PvP8Power;
			DataManager.Instance.userData.PvP8Power = 19;
			Assert.Contains("content: \"Not enough battle power.\"", h.Do("tap UIManager.OnClickPvPMatching " + PvP + "PVP3"));
			h.Do("tap ConfirmPopup.OnClickClose");
			DataManager.Instance.userData.PvP8Power = power;
			DataManager.Instance.ConsumeAsset(AssetType.Heart, 5);
			Assert.Contains("content: \"Not enough heart for PvP.\"", h.Do("tap UIManager.OnClickPvPMatching " + PvP + "PVP3"));
			h.Do("tap ConfirmPopup.OnClickClose");
			Assert.Equal(0, bob.LoseCount);
			Assert.Empty(s.State.GetWorld(1).PvPHistories);

			DataManager.Instance.IncreaseAsset(AssetType.Heart, 5, AssetGainReason.Gift);
			Upgrade(alice, 4);
			RuneInventory.Instance.AddItem(ItemData.Instance.GetItem((ItemID)2000));   // Bob's attack rune lifts his heroes only
			screen = Match(h, "PVP3");
			Assert.Contains("label /UI Root/heartText: \"4/5\"", screen);
			Assert.Contains("label /UI Root/opponentName: \"Alice\"", screen);
			Assert.Equal("Bob", Host.ScreenWatch.TextAt("/UI Root/allyName"));
			Assert.Contains("label /UI Root/pvpContainer/Popup2/Count: \"1\"", screen);
			Assert.Equal(new[] { UnitID.Champion, UnitID.Whitemage, UnitID.Marksman }, Units.enemyUnits.ConvertAll(u => u.unitID).ToArray());
			Assert.Equal(DataManager.GetLevelValue(StatType.Attack, 5), Units.enemyUnits[0].GetAttack(false));
			Assert.Equal(DataManager.GetLevelValue(StatType.Attack, 1), Units.allyUnits[0].GetAttack(false));
			screen = h.Do("wait 1") + h.Do("wait 1") + h.Do("wait 1");
			Assert.Matches("unitContainer/\\w+/Damage\\(Clone\\)/text: \"\\d+\"", screen);
			Assert.Equal(1, bob.LoseCount);
			Assert.Equal("Alice", s.State.GetWorld(1).ByNo(s.State.GetWorld(1).PvPHistories[0].OpponentNo).Get("UserName"));
		}
		finally { s.Stop(); }
	}

	// Job 2: a win reports PvPResultWin, pays 200 jewels and counts the win; a loss counts a loss;
	// either way the game goes back to the stage before the one it left. An even duel ends too.
	[Fact]
	public void AWinPaysAndReportsALossCountsAndTheStageReturns()
	{
		GameServer s = Server();
		try
		{
			var h = Players(s, out Account alice, out Account bob);
			Upgrade(9);
			Match(h, "PVP3");
			long jewel = DataManager.Instance.GetAsset(AssetType.Jewel);
			string screen = Until(h, "Popup3/Title");
			Assert.Contains("label /UI Root/pvpContainer/Popup3/Title: \"PvP Win!\"", screen);
			Assert.Equal(jewel + 200, DataManager.Instance.GetAsset(AssetType.Jewel));
			screen += Until(h, "stageTitleText: \"stage\"");
			Assert.Contains("label /UI Root/pvpLabel: \"Total Record: 1/0  Win Rate: 100%\"", screen);
			Assert.Contains("label /UI Root/stageText: \"" + (Harness.Get<GameManager>().lastStage - 1) + "\"", screen);
			Assert.Equal(1, DataManager.Instance.userData.PvP3Win);
			Assert.Equal((1, 0), (bob.WinCount, bob.LoseCount));
			Assert.Equal(1, s.State.GetWorld(1).PvPHistories[0].Result);

			Upgrade(0);
			Upgrade(alice, 9);
			Match(h, "PVP3");
			jewel = DataManager.Instance.GetAsset(AssetType.Jewel);
			screen = Until(h, "Popup3/Title");
			Assert.Contains("label /UI Root/pvpContainer/Popup3/Title: \"PvP Lose!\"", screen);
			Assert.Equal(jewel, DataManager.Instance.GetAsset(AssetType.Jewel));
			screen += Until(h, "stageTitleText: \"stage\"");
			Assert.Contains("label /UI Root/pvpLabel: \"Total Record: 1/1  Win Rate: 50%\"", screen);
			Assert.Equal(1, DataManager.Instance.userData.PvP3Loose);
			Assert.Equal((1, 1), (bob.WinCount, bob.LoseCount));

			// An even duel (each side out-regenerates the other's hits at first) still ends, as the hits grow with the duel's time.
			Upgrade(alice, 0);
			Match(h, "PVP3");
			Assert.Matches("Title: \"PvP (Win|Lose)!\"", Until(h, "Popup3/Title", 120));
			Assert.Contains("label /UI Root/stageText: ", Until(h, "stageTitleText: \"stage\""));
		}
		finally { s.Stop(); }
	}

	// Job 3: the log lists the server's matches (a win over Alice, opened and won on the server);
	// a row opens Alice's profile.
	[Fact]
	public void TheLogListsTheMatchesAndARowOpensTheOpponent()
	{
		GameServer s = Server();
		try
		{
			var h = Players(s, out Account alice, out Account bob);
			s.Call("Mode", "FindOpponent", "Server", "1", "UserID", bob.UserID, "PvPMode", "PVP5", "BattlePower", "36");
			s.Call("Mode", "PvPResultWin", "Server", "1", "PvPHistoryNo", s.State.GetWorld(1).PvPHistories[0].No.ToString());
			string screen = h.Do("tap UIManager.OnClickPvPLog");
			Assert.Contains("shown /UI Root/Popup/PopupPvPLog", screen);
			string row = "/UI Root/Popup/PopupPvPLog/grid/Item0/";
			Assert.Contains("label " + row + "userName: \"Alice\"", screen);
			Assert.Contains("label " + row + "winLose: \"W\"", screen);
			Assert.Contains("label " + row + "score: \"+5\"", screen);
			Assert.Contains("label " + row + "date: \"PvP 5vs5(" + s.State.GetWorld(1).PvPHistories[0].Date + ")\"", screen);
			alice.Set("CanJoinEventLadder", 0);
			Upgrade(alice, 9);
			s.Call("Mode", "SendMessage", "Server", "1", "SenderUserID", bob.UserID, "UserID", alice.UserID, "Content", "Hi");
			Assert.Contains("label /UI Root/Popup/PopupUserInfo/userName: \"Alice\"", h.Do("tap PvPLogItem.OnClick"));
			// Alice's profile leaves Bob's own unread count and event ladder entry as they were.
			Assert.Equal((0, true), (DataManager.unreadMessageCount, DataManager.Instance.canJoinEventLadder));
			// Nor does it put Alice's stronger team on Bob's battle power board.
			long board = 0;
			Social.LoadScores(Global.leaderboard_team_battle_power_ranking, scores => board = scores.Single(x => x.userID == Social.localUser.id).value);
			Assert.True(PopupUserInfo.Instance.userData.PvP8Power > board);
			Assert.Equal(DataManager.Instance.userData.PvP8Power, board);
		}
		finally { s.Stop(); }
	}

	// Job 4: each ladder's Reward opens its table with the world's season rewards, and the item icons
	// show their tooltips; an ended season is fetched again.
	[Fact]
	public void RewardOpensEachLaddersTableWithItsTooltips()
	{
		GameServer s = Server();
		try
		{
			Ladder season = s.State.GetWorld(1).SeasonLadder, newbie = s.State.GetWorld(1).NewSeasonLadder;
			season.RewardJewel = 1200;
			newbie.RewardGold = 25000;
			s.State.GetWorld(1).EventSeasonLadder.EventRewardAmounts = new[] { 5, 3, 2, 1 };
			var h = Players(s, out Account alice, out Account bob);
			Func<int, string> name = id => ItemData.Instance.GetItem((ItemID)id).GetItemName();
			string p = "label /UI Root/Popup/PopupSeasonLadderReward/";
			string screen = h.Do("tap PvPItemButton#3.OnClickReward");
			Assert.Contains("shown /UI Root/Popup/PopupSeasonLadderReward", screen);
			Assert.Contains(p + "rewardItemLabel1: \"" + name(season.RewardItem) + "\"", screen);
			Assert.Contains(p + "rewardItemLabel2: \"Jewel 1,200ea\"", screen);
			Assert.Contains("label /UI Root/ItemTooltip/title: \"" + name(season.RewardItem2), h.Do("tap PopupSeasonLadderReward.OnClickItem2"));
			h.Do("tap PopupSeasonLadderReward.Close");

			screen = h.Do("tap PvPItemButton#5.OnClickReward");
			Assert.Contains("shown /UI Root/Popup/PopupNewSeasonLadderReward", screen);
			Assert.Contains("rewardItemLabel3: \"25,000 Gold\"", screen);
			Assert.Contains("shown /UI Root/ItemTooltip/tooltip", h.Do("tap PopupNewSeasonLadderReward.OnClickItem"));
			Assert.StartsWith(name(newbie.RewardItem) + "(", Host.ScreenWatch.TextAt("/UI Root/ItemTooltip/title"));
			h.Do("tap PopupNewSeasonLadderReward.Close");

			screen = h.Do("tap PvPItemButton#6.OnClickReward");
			Assert.Contains("shown /UI Root/Popup/PopupEventSeasonLadderReward", screen);
			Assert.Contains("rewardItemLabel1: \"" + ItemData.Instance.GetItem((ItemID)1).GetItemNameBBCode() + " x5\"", screen);

			// A season that has ended shows End until UpdateLadderInfo brings the server's season back.
			DataManager.Instance.ladderSeasonEndDate = "2000-01-01 00:00:00";
			Assert.Contains("label " + PvP + "Ladder/rewardLabel: \"End\"", h.Do("wait 3"));
			Assert.Contains("label " + PvP + "Ladder/rewardLabel: \"Remain: ", h.Do("wait 310"));
			Assert.Equal(season.EndDate, DataManager.Instance.ladderSeasonEndDate);
		}
		finally { s.Stop(); }
	}

	// Rules: both sides down on one frame is a loss (allies are checked first) and sends no win; a
	// mode caps each side (3v3 takes 3 of 4 heroes, the ladder all of them); a ladder win pays no
	// jewels, moves the season rating by +5 net and the match reply sets the season fields.
	[Fact]
	public void BothDownIsALossModesCapTheTeamsAndLaddersRate()
	{
		GameServer s = Server(4);
		try
		{
			var h = Players(s, out Account alice, out Account bob);
			Ladder season = s.State.GetWorld(1).SeasonLadder;
			Match(h, "PVP3");
			Assert.Equal((3, 3), (Units.allyUnits.Count, Units.enemyUnits.Count));
			Units.units.ForEach(Kill);
			Assert.Contains("Title: \"PvP Lose!\"", Until(h, "Popup3/Title"));
			Until(h, "stageTitleText: \"stage\"");
			Assert.Equal((0, 1), (bob.WinCount, bob.LoseCount));

			season.Season = 3;
			Match(h, "Ladder");
			Assert.Equal((4, 4), (Units.allyUnits.Count, Units.enemyUnits.Count));
			Assert.Equal(3, DataManager.Instance.ladderSeason);
			Assert.Equal(season.EndDate, DataManager.Instance.ladderSeasonEndDate);
			Assert.Equal(997, bob.Ratings["SeasonLadder#3"]);
			long jewel = DataManager.Instance.GetAsset(AssetType.Jewel);
			Units.enemyUnits.ForEach(Kill);
			Assert.Contains("Title: \"PvP Win!\"", Until(h, "Popup3/Title"));
			Assert.Equal(jewel, DataManager.Instance.GetAsset(AssetType.Jewel));
			Until(h, "stageTitleText: \"stage\"");
			Assert.Equal(1005, bob.Ratings["SeasonLadder#3"]);
			Assert.Equal((1, 1), (DataManager.Instance.userData.winCount, DataManager.Instance.userData.loseCount));

			// An event ladder win is rated in the event season.
			s.State.GetWorld(1).EventSeasonLadder.Season = 5;
			Match(h, "EventSeasonLadder");
			Units.enemyUnits.ForEach(Kill);
			Until(h, "stageTitleText: \"stage\"");
			Assert.Equal(1005, bob.Ratings["EventSeasonLadder#5"]);
		}
		finally { s.Stop(); }
	}
}
