using System.Globalization;
using GameServerStandIn;
using Xunit;

public class StartFlowTests
{
	[Fact]
	public void ConnectLoadsTheAccountAndStartsTheBattle()
	{
		var h = new Harness();
		Assert.Equal("True", h.Show("StartManager.server1.enabled"));
		// World 1 is chosen when none is saved, so Connect is ready at once.
		Assert.Equal("True", h.Show("StartManager.server1.value"));
		Assert.Equal("enabled", h.Show("StartManager.connect"));
		// On a device whose numbers write a decimal comma, the server's decimal points still read right.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		string screen;
		try { screen = h.Do("tap StartManager.OnClickConnect") + h.Do("wait 10"); } finally { CultureInfo.CurrentCulture = culture; }
		Account a = h.Account();
		Assert.Contains("label /UI Root/stageText: \"1\"", screen);
		Assert.Contains("label /UI Root/goldText: \"" + a.Get("Gold") + "\"", screen);
		Assert.Contains("label /UI Root/jewelText: \"" + a.Get("Jewel") + "\"", screen);
		Assert.True(GameManager.isInited);
		Assert.NotEqual("null", h.Show("UIAPManager.controller"));
		Assert.NotEmpty(Harness.Get<UnitManager>().allyUnits);
		Assert.NotEmpty(Harness.Get<UnitManager>().enemyUnits);
		Assert.Equal(Harness.Server.State.Config.ItemDropChance, DataManager.itemDropChance);
	}

	[Fact]
	public void FirstRunAsksForANameAndTheSecondStartDoesNot()
	{
		var h = new Harness();
		Assert.Contains("shown /UI Root/Popup/PopupSetName", h.Connect());
		h.Do("set PopupSetName.userName Tester");
		Assert.Equal("enabled", h.Show("PopupSetName.button"));
		Assert.Contains("hidden /UI Root/Popup/PopupSetName", h.Do("tap PopupSetName.OnClick"));
		Assert.Equal("Tester", h.Account().Get("UserName"));
		// The saved world is chosen again, so Connect is ready at once.
		h.Start();
		Assert.Equal("enabled", h.Show("StartManager.connect"));
		Assert.DoesNotContain("PopupSetName", h.Connect());
		Assert.Equal("Tester", DataManager.Instance.userData.userName);
	}

	[Fact]
	public void TheBattleIsSavedAndARestartLoadsTheSameStageAndGold()
	{
		var h = new Harness().Named("Tester");
		h.Do("wait 30");
		UserData u = DataManager.Instance.userData;
		Assert.True(u.currentStage > 1);
		Account a = h.Account();
		Assert.Equal(u.currentStage.ToString(), a.Get("CurrentStage"));
		Assert.Equal(DataManager.Instance.GetAsset(AssetType.Gold).ToString(), a.Get("Gold"));
		h.Start();
		string screen = h.Connect();
		Assert.Equal(a.Get("CurrentStage"), DataManager.Instance.userData.currentStage.ToString());
		Assert.Contains("label /UI Root/goldText: \"" + a.Get("Gold") + "\"", screen);
		Assert.Contains("label /UI Root/stageText: \"" + DataManager.Instance.userData.GetRestartStage() + "\"", screen);
	}

	// In Japanese, labels in Japanese get the Japanese font and labels in Latin letters keep the Latin one.
	[Fact]
	public void InJapaneseALatinLabelKeepsTheLatinFont()
	{
		var h = new Harness();
		h.Settings.Language = UnityEngine.SystemLanguage.Japanese;
		h.Start();
		h.Named("Hero");
		UIManager ui = Harness.Get<UIManager>();
		Assert.Same(ui.korFont, ui.allyName.bitmapFont);
		Assert.Same(ui.jpnFont, ui.menuName[0].bitmapFont);
	}
}

public class StartFailureTests
{
	[Fact]
	public void AnUnreachableServerShowsTheConnectErrorWhoseButtonReloadsTheStart()
	{
		var h = new Harness("http://127.0.0.1:9/");
		Assert.Contains("shown /UI Root/PopupSystem(Clone)", h.Screen);
		Assert.Contains("label /UI Root/PopupSystem(Clone)/title: \"Connect Error\"", h.Screen);
		StartManager before = Harness.Get<StartManager>();
		h.Do("tap PopupSystem.OnClickButton");
		Assert.NotSame(before, Harness.Get<StartManager>());
		Assert.Equal("Connect Error", h.Show("PopupSystem.title"));
		// The server is lost after the version check: the account load fails with the same error.
		h = new Harness();
		h.Do("tap StartManager.OnClickConnect");
		DataManager.URL = "http://127.0.0.1:9/";
		Assert.Contains("label /UI Root/PopupSystem(Clone)/title: \"Connect Error\"", h.Do("wait 5"));
	}

	[Fact]
	public void ADownServerShowsItsNoticeAndTheButtonQuits()
	{
		var server = new GameServer(0);
		server.State.Config.ServerInfo = "SERVERDOWN";
		server.State.Config.Description = "Maintenance";
		server.Start();
		try
		{
			var h = new Harness(server.Url);
			Assert.Contains("label /UI Root/PopupSystem(Clone)/content: \"Maintenance\"", h.Screen);
			Assert.Contains("quit", h.Do("tap PopupSystem.OnClickButton"));
		}
		finally { server.Stop(); }
	}

	[Fact]
	public void ASavedWorldMarkedOffIsNotChosenAndASavedWorldFiveIs()
	{
		var server = new GameServer(0);
		server.State.Config.ServerOn[2] = false;
		server.State.Config.ServerOn[3] = false;
		server.Start();
		try
		{
			var h = new Harness(server.Url);
			Assert.Equal("False", h.Show("StartManager.server3.enabled"));
			// A saved world that is off is not chosen again: Connect waits for a pick.
			UnityEngine.PlayerPrefs.SetInt("Server", 3);
			h.Start();
			Assert.Equal("False", h.Show("StartManager.server3.value"));
			Assert.Equal("disabled", h.Show("StartManager.connect"));
			// A saved world 5 is preselected while world 5 is on (world 4 is off here).
			UnityEngine.PlayerPrefs.SetInt("Server", 5);
			h.Start();
			Assert.Equal(5, DataManager.server);
		}
		finally { server.Stop(); }
	}
}
