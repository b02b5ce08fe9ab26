using GameServerStandIn;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AccountTests
{
	// A new device, connected, with its nickname set.
	static Harness Named(string name, string url = null) { return new Harness(url).Named(name); }

	[Fact]
	public void KoreanFirstRunShowsTheTutorialStepsAroundTheNicknameWhichSurvivesARestart()
	{
		var h = new Harness();
		// Set before Start so that the very first run already uses Korean texts.
		h.Settings.Language = SystemLanguage.Korean;
		h.Start();
		h.Connect();
		Assert.True(Harness.Get<Tutorial>().step1.activeSelf);
		h.Do("tap Tutorial.OnClickStep1");
		Assert.Contains("shown /UI Root/Popup/PopupSetName", h.Do("tap Tutorial.OnClickStep2"));
		// A two-character name leaves the OK button disabled and a three-character one enables it.
		h.Do("set PopupSetName.userName 라라");
		Assert.Equal("disabled", h.Show("PopupSetName.button"));
		h.Do("set PopupSetName.userName 라라라");
		Assert.Equal("enabled", h.Show("PopupSetName.button"));
		Assert.Contains("textStep3: \"라라라 님이라", h.Do("tap PopupSetName.OnClick"));
		h.Do("tap Tutorial.OnClickStep3");
		h.Do("tap Tutorial.OnClickStep4");
		Assert.False(Harness.Get<Tutorial>().isShow);
		Assert.True(UIManager.isInited);
		// Read from the server account, so the nickname was stored there and not only shown.
		Assert.Equal("라라라", h.Account().Get("UserName"));
		// The second run on the same device skips the tutorial because it was finished.
		h.Start();
		h.Connect();
		Assert.False(Harness.Get<Tutorial>().step1.activeSelf);
		h.Do("tap UIManager.OnClickMyInfo");
		Assert.Equal("라라라", h.Show("PopupUserInfo.userName"));
	}

	[Fact]
	public void SettingsSwitchMusicSoundAndPerformanceAndAreKeptAcrossARestart()
	{
		var h = Named("Tester");
		Assert.Equal("True", h.Show("SoundManager.bgmSource.isPlaying"));
		string screen = h.Do("tap MenuPopup.ShowPopup");
		Assert.Contains("shown /UI Root/Popup/PopupMenu", screen);
		// The label names the state a tap switches to: music is playing while it reads "Off", and
		// after the tap it reads "On" with the music stopped.
		Assert.Contains("music: \"Off\"", screen);
		Assert.Contains("music: \"On\"", h.Do("tap MenuPopup.OnClickMusic"));
		Assert.Equal("False", h.Show("SoundManager.bgmSource.isPlaying"));
		Assert.Contains("sound: \"On\"", h.Do("tap MenuPopup.OnClickSound"));
		Assert.Equal("True", h.Show("SoundManager.soundSource.mute"));
		h.Do("set MenuPopup.performance Low");
		// Choosing "Low" gives performance level 1.
		Assert.Equal(1, DataManager.performanceLevel);
		Assert.Contains("hidden /UI Root/Popup/PopupMenu", h.Do("tap MenuPopup.OnClickClose"));
		// Closing the menu lets the battle run again.
		Assert.False(GameManager.Instance.IsPauseBattle());
		h.Start();
		h.Connect();
		// After the restart both switches come back off, so they were kept.
		Assert.False(DataManager.Instance.musicOn);
		Assert.False(DataManager.Instance.soundOn);
		Assert.Equal("False", h.Show("SoundManager.bgmSource.isPlaying"));
		screen = h.Do("tap MenuPopup.ShowPopup");
		Assert.Contains("music: \"On\"", screen);
		Assert.Contains("performanceLabel: \"Low\"", screen);
	}

	[Fact]
	public void PlayGamesSignsInAndOutOpensItsScreensAndGetsTheStageClears()
	{
		var h = new Harness();
		// Reported before the game signs in, so the second board already holds 40 for this player.
		Social.ReportScore(40, Global.leaderboard_stage_clear_ranking2, null);   // 40 clears counted before
		h.Named("Tester");
		// Thirty seconds of battle clear at least one stage, which the next assert needs.
		h.Do("wait 30");
		PlayGamesPlatform gp = PlayGamesPlatform.Instance;
		int max = DataManager.Instance.userData.maxClearStage;
		Assert.True(max > 0);
		Assert.Equal(max, gp.scores[Global.leaderboard_stage_clear_ranking1][h.Settings.PlayerId]);
		// The first board keeps the best stage; the second adds each clear to the 40 before, so at
		// stage 3 it holds 40 + 2 = 42.
		Assert.Equal(40 + GameManager.Instance.stage - 1, gp.scores[Global.leaderboard_stage_clear_ranking2][h.Settings.PlayerId]);
		Assert.Equal(100, gp.achievements[Global.achievement_first_stage_clear]);
		// The counts are taken here so only the taps below are measured.
		int boards = gp.leaderboardUIShown, achievements = gp.achievementsUIShown;
		Assert.Contains("login: \"Connected\"", h.Do("tap MenuPopup.ShowPopup"));
		h.Do("tap MenuPopup.OnClickRanking");
		h.Do("tap MenuPopup.OnClickArchive");
		Assert.Equal(boards + 1, gp.leaderboardUIShown);
		Assert.Equal(achievements + 1, gp.achievementsUIShown);
		// Tapped while connected, the login button signs out.
		Assert.Contains("login: \"Login\"", h.Do("tap MenuPopup.OnClickLogin"));
		string screen = h.Do("tap MenuPopup.OnClickArchive");
		Assert.Contains("content: \"The Google Play account login is required.\"", screen);
		// Signed out, the achievements tap only asks for a login and opens no screen.
		Assert.Equal(achievements + 1, gp.achievementsUIShown);
		Assert.Contains("hidden /UI Root/Popup/PopupConfirm", h.Do("tap ConfirmPopup.OnClickOK"));
		h.Do("tap MenuPopup.OnClickRanking");
		Assert.True(GPGSManager.Instance.IsLogon());
		// Signed out, the ranking tap signs in again but does not open the leaderboard.
		Assert.Equal(boards + 1, gp.leaderboardUIShown);
	}

	[Fact]
	public void ContactSendsTheMailAndTextAndKeepsTheMail()
	{
		var h = Named("Tester");
		// The older form sent with its e-mail prompt untouched: no e-mail is sent, saved or prefilled.
		h.Do("tap PopupContact.Show");
		h.Do("tap PopupContact.Send");
		h.Do("tap ConfirmPopup.OnClickOK");
		// The older contact form sent an empty e-mail field.
		Assert.Equal("", Harness.Server.State.GetWorld(1).Logs.FindLast(l => l.Mode == "SendContact").Fields["EMail"]);
		h.Do("tap MenuPopup.ShowPopup");
		Assert.Contains("shown /UI Root/Popup/PopupContact2", h.Do("tap MenuPopup.OnClickContact"));
		// The new form starts empty because the older form stored no e-mail.
		Assert.Equal("", h.Show("PopupContact2.inputEMail"));
		h.Do("set PopupContact2.inputEMail me@mail.test");
		Assert.Contains("\"Input the content please.\"", h.Do("tap PopupContact2.OnClickSend"));
		h.Do("set PopupContact2.inputContent Hello");
		string screen = h.Do("tap PopupContact2.OnClickSend");
		Assert.Contains("\"Message sent successfully.\"", screen);
		Assert.Contains("hidden /UI Root/Popup/PopupContact2", screen);
		LogEntry sent = Harness.Server.State.GetWorld(1).Logs.FindLast(l => l.Mode == "SendContact");
		// The server logs the device ID as the sender.
		Assert.Equal(h.Settings.DeviceId, sent.Fields["UserID"]);
		Assert.Equal("me@mail.test", sent.Fields["EMail"]);
		Assert.Equal("Hello", sent.Fields["Content"]);
		h.Start();
		h.Connect();
		h.Do("tap MenuPopup.OnClickContact");
		// After the restart the new form is prefilled with the e-mail sent before.
		Assert.Equal("me@mail.test", h.Show("PopupContact2.inputEMail"));
	}

	[Fact]
	public void DeviceChangeListsThePlayersOtherAccountAndTheNextStartLoadsIt()
	{
		var a = Named("Alpha");
		// With no other account for this player the list shows only a notice.
		Assert.Contains("info/infoLabel: \"You can't to change the device.\"", a.Do("tap MenuPopup.OnClickChange"));
		a.Do("tap PopupMyAccountList.Close");
		a.Do("tap MenuPopup.OnClickLogin");
		// Once signed out, a device change first asks for a Google sign-in.
		Assert.Contains("\"구글 계정으로 로그인을 먼저 해주세요\"", a.Do("tap MenuPopup.OnClickChange"));
		var b = new Harness();
		// A second device with the same Google player as the first one.
		b.Settings.PlayerId = a.Settings.PlayerId;
		b.Start();
		b.Named("Beta");
		string screen = b.Do("tap MenuPopup.OnClickChange");
		Assert.Contains("shown /UI Root/Popup/PopupMyAccountList", screen);
		Assert.Contains("grid/Item0/userName: \"Alpha\"", screen);
		// Only the first device's account is listed, as a single item.
		Assert.DoesNotContain("Item1", screen);
		screen = b.Do("tap MyAccountItem.OnClickChange");
		Assert.Contains("content: \"The device is changed.\\nYou have to restart.\"", screen);
		Assert.Contains("quit", b.Do("tap ConfirmPopup.OnClickOK"));
		b.Start();
		b.Connect();
		// The device change swaps the two accounts: the second device now loads Alpha, and the
		// first device's ID holds Beta.
		Assert.Equal("Alpha", DataManager.Instance.userData.userName);
		Assert.Equal("Beta", Harness.Server.State.GetAccount(1, a.Settings.DeviceId).Get("UserName"));
	}

	[Fact]
	public void CheckVersionShowsBothVersionsAndHowToUpdateAndASaveAsksToUpdate()
	{
		var server = new GameServer(0);
		// Newer than the client's 1.0.0, which the version popup below shows.
		server.State.Config.Version = "1.2.0";
		server.Start();
		try
		{
			var h = Named("Tester", server.Url);
			Assert.Contains("versionLabel: \"Need to update\"", h.Do("tap MenuPopup.ShowPopup"));
			string screen = h.Do("tap MenuPopup.OnClickCheckVersion");
			Assert.Contains("versionLabel: \"Current Version: 1.0.0\\n\\nLatest Version: 1.2.0\"", screen);
			Assert.Contains("shown /UI Root/Popup/PopupHowToUpdate", h.Do("tap PopupCheckVersion.OnClickHowToUpdate"));
			Assert.Contains("hidden /UI Root/Popup/PopupHowToUpdate", h.Do("tap PopupHowToUpdate.Close"));
			Assert.Contains("hidden /UI Root/Popup/PopupCheckVersion", h.Do("tap PopupCheckVersion.Close"));
			h.Do("tap MenuPopup.OnClickClose");
			DataManager.Instance.userData.ForceSaveToServer();
			// A save made by the outdated client brings the demand to update.
			Assert.Contains("content: \"You have to update the latest version.\"", h.Do("wait 1"));
			Assert.Contains("opened " + Global.DOWNLOAD_URL, h.Do("tap ConfirmPopup.OnClickOK"));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void TheSiteAndInstallLinksOpenTheirAddresses()
	{
		var h = Named("Tester");
		Assert.Contains("opened https://social.example/studio", h.Do("tap MenuPopup.OnClickSite"));
		Assert.Contains("opened https://play.google.com/store/apps/details?id=", h.Do("tap UIManager.OnClickInstall"));
	}

	[Fact]
	public void SavesAreThrottledTheFirstDroppedAndARestartLoadsEverythingSaved()
	{
		var h = new Harness();
		h.Connect();   // the nickname popup is up: the battle and the save clock wait
		Account a = h.Account();
		DataManager dm = DataManager.Instance;
		UserData u = dm.userData;
		dm.IncreaseAsset(AssetType.Jewel, 5000, AssetGainReason.Gift);
		h.Do("wait 1");
		// The first save is dropped, so no logon data such as OS reaches the server.
		Assert.False(a.Logon.ContainsKey("OS"));   // the first save is dropped
		h.Do("set PopupSetName.userName Saver");
		h.Do("tap PopupSetName.OnClick");
		dm.IncreaseAsset(AssetType.Jewel, 1000, AssetGainReason.Gift);
		h.Do("wait 3");   // 5 s of battle time between saves
		// Both gifts are on the server after the next save, so the dropped save lost nothing.
		Assert.True(a.GetLong("Jewel") >= 6100);
		CharacterData hero = u.characterDataList[1];
		// Everything changed from here on comes after the last save, so only the save on quit can
		// store it.
		hero.purchased = true;
		u.characterSlot[1].isOpen = true;
		u.characterSlot[1].allocatedUnitID = hero.unitID;
		hero.UpgradeLevel[2] = 7;
		hero.skillList[0].level = 3;
		ItemInfo essence = ItemData.Instance.GetItem(ItemID.Essence1);
		essence.SetCount(12);
		Inventory.Instance.AddItem(essence);
		hero.itemInfo[(int)EquipmentType.Weapon - 1] = ItemData.Instance.GetItem(ItemID.Sword1);
		hero.itemInfo[(int)EquipmentType.Weapon - 1].SetCount(4);
		RuneInventory.Instance.AddItem(ItemData.Instance.GetItem((ItemID)2050));
		u.AddSpeedItemBuff(2);
		// The quit may show only after the save finishes, so the wait's screen is searched as
		// well.
		Assert.Contains("quit", h.Do("tap GameManager.GameQuit") + h.Do("wait 2"));

		h.Start();
		u = DataManager.Instance.userData;
		long[] loaded = null;
		// Hooked before Connect to catch the values at the moment the load completes, before the
		// battle changes them.
		u.loadCompleteEvent += () => loaded = new long[] { u.currentStage, u.gold, u.jewel };
		h.Connect();
		Assert.Equal(new[] { a.GetLong("CurrentStage"), a.GetLong("Gold"), a.GetLong("Jewel") }, loaded);
		hero = u.characterDataList[1];
		Assert.True(hero.purchased);
		Assert.Equal(hero.unitID, u.characterSlot[1].allocatedUnitID);
		Assert.Equal(7, hero.UpgradeLevel[2]);
		Assert.Equal(3, hero.skillList[0].level);
		Assert.Contains(u.gameInventoryDataList, i => i.itemID == ItemID.Essence1 && i.GetCount() == 12);
		Assert.Equal(ItemID.Sword1, hero.itemInfo[(int)EquipmentType.Weapon - 1].itemID);
		// The count set on the weapon comes back as its level after the reload.
		Assert.Equal(4, hero.itemInfo[(int)EquipmentType.Weapon - 1].level);
		Assert.Contains(u.gameRuneInventoryDataList, i => i.itemID == (ItemID)2050);
		Assert.Contains(u.storeItemList, s => s.itemBuffType == StoreBuffType.GameSpeedUp);
	}

	[Fact]
	public void ASaveReplyBringsTheCountsAndAReLoginDemandQuitsWithoutStoring()
	{
		var h = Named("Tester");
		Account a = h.Account();
		Harness.Server.State.AddGift(1, h.Settings.DeviceId, 2, 0, 50);
		Harness.Server.State.AddMessage(1, null, h.Settings.DeviceId, "Hi");
		// The gift, message and re-login demand all wait on the server for the next save reply.
		a.NeedToReLogin = true;
		string gold = a.Get("Gold");
		DataManager.Instance.IncreaseAsset(AssetType.Gold, 777, AssetGainReason.Gift);
		DataManager.Instance.userData.ForceSaveToServer();
		string screen = h.Do("wait 1");
		// The save reply sets the gift count to the number of this account's gifts on the server.
		Assert.Equal(Harness.Server.State.GetWorld(1).Gifts.FindAll(g => g.OwnerNo == a.No).Count.ToString(), h.Show("Inventory.giftItemCount"));
		Assert.Contains("unreadMessageCount: \"1\"", screen);
		Assert.Contains("content: \"The device is changed.\\nYou have to restart.\"", screen);
		// Gold is unchanged on the server, so the save that met the re-login demand was not
		// stored.
		Assert.Equal(gold, a.Get("Gold"));
		Assert.Contains("quit", h.Do("tap ConfirmPopup.OnClickOK"));
	}
}
