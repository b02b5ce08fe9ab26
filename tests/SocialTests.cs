using System.Linq;
using GameServerStandIn;
using Xunit;

// Daily quest, daily spin, gift box, messages, ranking, profiles and the stage milestone reward.
public class SocialTests
{
	// A new account on world 1, named, in the battle.
	static Harness Player(string name, UnityEngine.SystemLanguage language = UnityEngine.SystemLanguage.English, string url = null)
	{
		// A null url leaves the harness on its default server, so each such player is a fresh
		// account there.
		var h = new Harness(url);
		// Only a language other than the current setting triggers a restart, so the new language
		// is in effect before the account is named.
		if (language != h.Settings.Language) { h.Settings.Language = language; h.Start(); }
		return h.Named(name);
	}

	static long Jewel() { return DataManager.Instance.GetAsset(AssetType.Jewel); }

	[Fact]
	public void TheDailyQuestShowsItsInfoUntilTheKillsAreDoneThenGrantsTheStepsJewelsAndANewDayStartsOver()
	{
		var h = Player("Quester");
		Assert.Contains("content: \"If you complete a quest, you can get the 2 jewels.\"", h.Do("tap DailyQuest.OnClickQuest"));
		h.Do("tap ConfirmPopup.OnClickOK");
		// Waits in 10 s steps, up to 400 s in all, until the ten kills are done; the loop ends
		// early once IsDone is true.
		for (int i = 0; i < 40 && !DailyQuest.Instance.IsDone(); i++) h.Do("wait 10");
		Assert.Equal("Kill(10/10)", h.Show("DailyQuest.content"));
		long before = Jewel();
		string screen = h.Do("tap DailyQuest.OnClickQuest");
		// Claiming step 0 pays 2 jewels and moves the quest on to 50 kills; the server saves the
		// step as 1.
		Assert.Contains("label /UI Root/DailyQuest/content: \"Kill(0/50)\"", screen);
		Assert.Contains("label /UI Root/jewelText: \"" + (before + 2) + "\"", screen);
		Assert.Equal("1", h.Account().Get("DailyQuestStep"));
		// Last logged in yesterday: the first start today begins today's quest.
		h.Account().Set("LastLoginDate", ServerState.Format(Harness.Server.State.Now().AddDays(-1)));
		h.Start();
		// After the restart, the reconnect resets the quest to its first 10-kill step.
		Assert.Contains("label /UI Root/DailyQuest/content: \"Kill(0/10)\"", h.Connect());
	}

	// A start on a later day than the last login offers the spin; a second start that day does not.
	[Fact]
	public void TheDailySpinOpensOnANewDayAndGrantsTheJewelsTheWheelLandsOn()
	{
		var h = Player("Spinner");
		// Backdating the local last-login value by a day makes the next start count as a new day.
		UnityEngine.PlayerPrefs.SetString("LastLoginDate1", System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		h.Start();
		Assert.Contains("shown /UI Root/Popup/PopupReward", h.Connect());
		Assert.Contains("shown /UI Root/Popup/PopupSpin", h.Do("tap UIManager.OnClickReward"));
		// The reward button stays inactive until the wheel has been spun.
		Assert.Equal("/UI Root/Popup/PopupSpin/btnReward (inactive)", h.Show("SpinGame.btnReward"));
		h.Do("tap SpinGame.DoSpin");
		// Eight seconds is enough for the wheel to stop and show its amount.
		h.Do("wait 8");
		int won = int.Parse(h.Show("SpinGame.amount"));
		Assert.InRange(won, 25, 200);
		long before = Jewel();
		string screen = h.Do("tap SpinGame.GetReward");
		Assert.Contains("hidden /UI Root/Popup/PopupSpin", screen);
		Assert.Contains("label /UI Root/jewelText: \"" + (before + won) + "\"", screen);
		// Collecting the spin leaves the battle running, not paused.
		Assert.False(Harness.Get<GameManager>().isPauseBattle);
		h.Start();
		// The second start falls on the same day, so no reward popup opens.
		Assert.DoesNotContain("PopupReward", h.Connect());
	}

	[Fact]
	public void EachKindOfGiftIsAppliedAndTakenFromTheServer()
	{
		var h = Player("Gifted");
		ServerState s = Harness.Server.State;
		string id = h.Settings.DeviceId;
		// Each triple is kind, item id and amount. Going by the assertions below: kind 0 pays 500
		// gold, 2 pays 30 jewels, 3 pays 7 honor, 6 gives two hours of speed-up, 4 gives three
		// Wood and 5 resets stats.
		foreach (int[] g in new[] { new[] { 0, 0, 500 }, new[] { 2, 0, 30 }, new[] { 3, 0, 7 }, new[] { 6, 0, 2 }, new[] { 4, (int)ItemID.Wood1, 3 }, new[] { 5, 0, 1 } })
			s.AddGift(1, id, g[0], g[1], g[2]);
		string screen = h.Do("tap UIManager.OnClickMyGiftBox");
		// Rows appear in the order the gifts were added, so the fifth row, Item4, is the wood.
		Assert.Contains("label /UI Root/Popup/PopupGiftBox/grid/Item4/label: \"Wood x3\"", screen);
		long gold = DataManager.Instance.GetAsset(AssetType.Gold), jewel = Jewel();
		// Five taps claim the first five gifts; the claims are applied by the 2 s wait that
		// follows.
		for (int i = 0; i < 5; i++) screen += h.Do("tap GiftBoxItem.OnClickGet");
		screen += h.Do("wait 2");
		Assert.Contains("label /UI Root/goldText: \"" + (gold + 500) + "\"", screen);
		Assert.Contains("label /UI Root/jewelText: \"" + (jewel + 30) + "\"", screen);
		Assert.Contains("label /UI Root/honorStoreContent: \"My Honor Point: 7\"", screen);
		// Two hours is 120 minutes, and a minute has begun to run down by the time the label is
		// read.
		Assert.Contains("label /UI Root/gameSpeedRemain: \"119m\"", screen);
		Assert.Contains("You got the item.", screen);
		// The sixth gift, the reset, asks for confirmation before it is applied.
		Assert.Contains("content: \"All stats and skills are reset.", h.Do("tap GiftBoxItem.OnClickGet"));
		h.Do("tap ConfirmPopup.OnClickOK");
		h.Do("tap PopupGiftBox.Close");
		// Every claimed gift, the reset included, is removed from the server.
		Assert.DoesNotContain(s.GetWorld(1).Gifts, g => g.OwnerNo == h.Account().No);
		// The saved inventory now starts with a three-count entry from the wood gift.
		Assert.StartsWith("1000,3,", h.Account().Get("GameInventoryData"));
	}

	[Fact]
	public void AnItemGiftWaitsWhileTheBagIsFullAndAnExpiredSpeedGiftIsDroppedUnused()
	{
		var h = Player("Hoarder");
		ServerState s = Harness.Server.State;
		// Two hundred saved entries fill the bag, which is why the item gift below is refused.
		h.Account().Set("GameInventoryData", string.Concat(Enumerable.Repeat((int)ItemID.LightShoes1 + ",1,", 200)));
		int item = s.AddGift(1, h.Settings.DeviceId, 4, (int)ItemID.LightShoes2, 1);
		// This speed gift expired an hour ago, so it never reaches the list and its buff is never
		// applied.
		s.AddGift(1, h.Settings.DeviceId, 6, 0, 2, ServerState.Format(s.Now().AddHours(-1)));
		h.Start();
		h.Connect();
		h.Do("tap UIManager.OnClickMyGiftBox");
		h.Do("wait 2");
		// Only the item gift is listed.
		Assert.Equal(1, Harness.Get<PopupGiftBox>().grid.transform.childCount);
		Assert.Contains("Inventory is full.", h.Do("tap GiftBoxItem.OnClickGet"));
		// The refused gift keeps its button enabled so it can be claimed later, and it stays on
		// the server.
		Assert.Equal("enabled", h.Show("GiftBoxItem.button"));
		Assert.Equal(new[] { item }, s.GetWorld(1).Gifts.Where(g => g.OwnerNo == h.Account().No).Select(g => g.No));
		Assert.Equal(0, DataManager.Instance.userData.GetRemainBuffTime(StoreBuffType.GameSpeedUp));
	}

	[Fact]
	public void AMessageSentFromAProfileReachesTheOtherPlayerWhoReadsRepliesAndDeletesIt()
	{
		// Both players join this server, so the ranking, profile and message lookups see each
		// other.
		var server = new GameServer(0);
		server.Start();
		try
		{
			var alice = Player("Alice", UnityEngine.SystemLanguage.English, server.Url);
			var bob = Player("Bob", UnityEngine.SystemLanguage.English, server.Url);
			bob.Do("tap UIManager.OnClickRanking");
			Assert.Contains("label /UI Root/Popup/PopupUserInfo/userName: \"Alice\"", bob.Do("tap RankingItem#0.OnClick"));
			Assert.Contains("shown /UI Root/Popup/PopupMessageSend", bob.Do("tap PopupUserInfo.OnClickMessage"));
			bob.Do("set PopupMessageSend.inputContent Hello Alice, how are you?");
			Assert.Contains("content: \"Message sent successfully.\"", bob.Do("tap PopupMessageSend.OnClickSend"));

			Assert.Contains("label /UI Root/unreadMessageCount: \"1\"", alice.Start() + alice.Connect());
			alice.Do("tap UIManager.OnClickMyInfo");
			string screen = alice.Do("tap PopupUserInfo.OnClickMessage");
			Assert.Contains("label /UI Root/Popup/PopupMessageBox/grid/Item0/userName: \"Bob\"", screen);
			// Titles are cut to their first 10 characters plus "..", so "Hello Alice, how are
			// you?" becomes "Hello Alic..".
			Assert.Contains("label /UI Root/Popup/PopupMessageBox/grid/Item0/title: \"Hello Alic..\"", screen);
			Assert.Contains("content: \"Hello Alice, how are you?\"", alice.Do("tap MessageBoxItem.OnClickRead"));
			// The sender's profile over her own replaces its hero rows.
			Assert.Contains("PopupUserInfo/userName: \"Bob\"", alice.Do("tap PopupMessageRead.OnClickUserInfo"));
			// The row count equals her own hero count, so the sender's rows took the place of hers
			// rather than being added to them.
			Assert.Equal(DataManager.Instance.userData.characterDataList.Count, Harness.Get<PopupUserInfo>().grid.transform.childCount);
			alice.Do("tap PopupMessageRead.OnClickReply");
			alice.Do("set PopupMessageSend.inputContent Fine, thanks");
			alice.Do("tap PopupMessageSend.OnClickSend");
			alice.Do("tap PopupMessageRead.OnClickDelete");
			// Deleting the only message, which was read, leaves the count at 0 and the box empty.
			Assert.Contains("label /UI Root/unreadMessageCount: \"0\"", alice.Do("tap PopupMessageBox.Close"));
			Assert.Equal(0, Harness.Get<PopupMessageBox>().grid.transform.childCount);

			// Bob's unread count of 1 is Alice's reply.
			Assert.Contains("label /UI Root/unreadMessageCount: \"1\"", bob.Start() + bob.Connect());
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void TheRankingListsTheWorldsPlayersByTheChosenLadderAndScopeAndOpensTheirProfiles()
	{
		var server = new GameServer(0);
		server.Start();
		try
		{
			// Alice plays in Korean and Bob in English, so Bob's Local scope leaves her out while
			// Global lists her.
			var alice = Player("Alice", UnityEngine.SystemLanguage.Korean, server.Url);
			Account a = server.State.GetAccount(1, alice.Settings.DeviceId);
			a.Set("MaxClearStage", 120);
			a.Set("GameRuneInventoryData", "2000,1,");
			var bob = Player("Bob", UnityEngine.SystemLanguage.English, server.Url);
			// With this rating Bob heads the 3:3 list, so Alice moves to row 1 and her profile
			// shows rank 2 there.
			server.State.GetAccount(1, bob.Settings.DeviceId).Ratings["PVP3"] = 1010;
			string screen = bob.Do("tap UIManager.OnClickRanking");
			Assert.Contains("label /UI Root/Popup/PopupRanking/selectRankingValue: \"Current Season Ladder Ranking\"", screen);
			Assert.Contains("grid/Item0/userName: \"Alice\"", screen);
			Assert.Contains("grid/Item1/userName: \"Bob\"", screen);
			Assert.DoesNotContain("Alice", bob.Do("tap PopupRanking.OnClickLocal"));
			Assert.Contains("grid/Item0/userName: \"Alice\"", bob.Do("tap PopupRanking.OnClickGlogal"));
			screen = bob.Do("set PopupRanking.popupRanking PvP 3:3 Ranking");
			Assert.Contains("grid/Item0/userName: \"Bob\"\nlabel /UI Root/Popup/PopupRanking/grid/Item0/rating: \"1010\"", screen);
			screen = bob.Do("tap RankingItem#1.OnClick") + bob.Do("wait 1");
			Assert.Contains("label /UI Root/Popup/PopupUserInfo/userName: \"Alice\"", screen);
			Assert.Contains("label /UI Root/Popup/PopupUserInfo/maxClear: \"Max Clear Stage: 120\"", screen);
			PopupUserInfo info = Harness.Get<PopupUserInfo>();
			// The profile builds its rune slots from Alice's saved rune data.
			Assert.Equal(2000, (int)info.runeGrid.GetComponentsInChildren<RuneItemSlot>(true)[0].GetItem().itemID);
			Assert.Contains("label /UI Root/Popup/PopupUserInfo/Popup/Rank3/ranking: \"2\"", screen);
			// A change made while a list is loading is loaded once that reply is in.
			bob.Commands.Set("PopupRanking.popupRanking", "Current Season Ladder Ranking");
			bob.Do("tap PopupRanking.OnClickLocal");
			// The Local list holds only Bob, so it was loaded for the ladder set while the earlier
			// list was still loading.
			Assert.Equal(new[] { "Bob" }, Harness.Get<PopupRanking>().grid.GetComponentsInChildren<RankingItem>(true).Select(r => r.userData.userName));
			// A list that fails to load leaves the next one free to load.
			DataManager.URL = "http://127.0.0.1:9/";
			bob.Do("tap PopupRanking.OnClickGlogal");
			// The real URL is restored only after the failed load has been started.
			DataManager.URL = server.Url;
			Assert.Contains("grid/Item0/userName: \"Alice\"", bob.Do("tap PopupRanking.OnClickLocal") + bob.Do("tap PopupRanking.OnClickGlogal"));
			// Closed within half a second, the ranking leaves the profile under it in focus.
			bob.Do("tap PopupRanking.Close");
			bob.Commands.Tap("PopupRanking.Show", null);
			bob.Commands.Tap("PopupRanking.Close", null);
			// The checks start at 0.4 s and run 30 times 0.03 s apart, about 0.9 s more, past the
			// half second after the close.
			bob.Do("wait 0.4");
			for (int i = 0; i < 30; i++, bob.Do("wait 0.03"))
				Assert.Equal((int)LayerType.Popup, UnityEngine.GameObject.Find("/UI Root/Popup/PopupUserInfo/Popup").layer);
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void MyProfileShowsMyStageBattlePowerRanksAndHeroesAndARowOpensTheHero()
	{
		var h = Player("Me");
		// The wait lets the ranks and hero rows finish loading.
		string screen = h.Do("tap UIManager.OnClickMyInfo") + h.Do("wait 1");
		Assert.Contains("label /UI Root/Popup/PopupUserInfo/userName: \"Me\"", screen);
		Assert.Contains("label /UI Root/Popup/PopupUserInfo/battlePower: \"Team Battle Power: " + DataManager.Instance.userData.GetTotalBattlePower() + "\"", screen);
		Assert.Contains("label /UI Root/Popup/PopupUserInfo/maxClear: \"Max Clear Stage: " + DataManager.Instance.userData.GetRealMaxClearStage() + "\"", screen);
		Assert.Matches("PopupUserInfo/dropRate: \".*Rare\\([\\d.]+%\\).*Epic\\([\\d.]+%\\).*Legend\\([\\d.]+%\\)", screen);
		Assert.Contains("label /UI Root/Popup/PopupUserInfo/Popup/Rank0/title: \"Season\"", screen);
		Assert.Contains("shown /UI Root/Popup/PopupUserInfo/Popup/Rank0", screen);
		Assert.Contains("label /UI Root/Popup/PopupUserInfo/grid/Item0/unitName: \"Duran\"", screen);
		Assert.Contains("shown /UI Root/Popup/PopupUserCharacter", h.Do("tap UserCharacterItem.OnClick"));
		// The hero popup holds the same character object as the user data, not a copy.
		Assert.Same(DataManager.Instance.userData.characterDataList[0], Harness.Get<PopupUserCharacter>().inventoryCharacter.GetCharacterData());
		// A player using Japanese sees the Epic drop rate with a Japanese label.
		Assert.Contains("[FF00FF]エピック(", Player("Jp", UnityEngine.SystemLanguage.Japanese).Do("tap UIManager.OnClickMyInfo"));
	}

	[Fact]
	public void ASaveThatReachesAMilestoneShowsTheRewardThatWentToTheGiftBox()
	{
		var h = Player("Climber");
		// Saving this stage as the best cleared one makes the next connect grant the milestone
		// reward.
		h.Account().Set("MaxClearStage", 50);
		h.Start();
		h.Connect();
		h.Do("tap UIManager.OnClickMyGiftBox");
		// The reward popup opens when the gift box is closed, not when it is opened.
		string screen = h.Do("tap PopupGiftBox.Close");
		Assert.Contains("shown /UI Root/Popup/PopupRewardItem", screen);
		Assert.Contains("label /UI Root/Popup/PopupRewardItem/content: \"1,000 Stage Clear Reward\"", screen);
		Assert.Contains("label /UI Root/Popup/PopupRewardItem/jewelCount: \"10ea\"", screen);
		Assert.Contains("hidden /UI Root/Popup/PopupRewardItem", h.Do("tap PopupRewardForStageClear.Close"));
		// The reward itself waits in the gift box as a 1,000 Gold gift.
		Assert.Contains("label /UI Root/Popup/PopupGiftBox/grid/Item0/label: \"Gold 1,000ea\"", h.Do("tap UIManager.OnClickMyGiftBox"));
	}
}
