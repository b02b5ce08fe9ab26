using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// A named player in the battle (against the shared server, or the one given).
	static Harness Battle(GameServer server = null)
	{
		return new Harness(server?.Url).Named("Tester");
	}

	static GameServer Server(int heroes) { return Harness.NewServer(heroes); }
	static UnitManager Units { get { return Harness.Get<UnitManager>(); } }
	static void Kill(Unit u) { Harness.Kill(u); }

	static string UntilShown(Harness h, string popup, int seconds = 120)
	{
		string screen = "";
		for (int i = 0; i < seconds && !screen.Contains("shown /UI Root/Popup/" + popup); i++) screen += h.Do("wait 1");
		return screen;
	}

	// Job 1: three heroes (melee, healer mage, archer) fight on their own; kills pay gold and count for
	// the daily quest, arrows and light balls fly, and each clear raises the stage and pays its bonus.
	[Fact]
	public void TheBattleRunsByItselfAndClearsStages()
	{
		GameServer s = Server(3);
		try
		{
			var h = Battle(s);
			SkillDataInfo skill = DataManager.Instance.GetCharacterData(UnitID.Whitemage).skillList[0];
			skill.level = 1;
			skill.UpdateSkillDetailInfo();
			long gold = DataManager.Instance.GetAsset(AssetType.Gold), jewel = DataManager.Instance.GetAsset(AssetType.Jewel);
			var bullets = new HashSet<string>();
			string screen = "";
			for (int i = 0; i < 150 && !screen.Contains("stageText: \"3\""); i++)
			{
				screen += h.Do("wait 0.2");
				foreach (Transform t in Harness.Get<BulletManager>().bulletContainer.transform) bullets.Add(t.name);
				// As if stage 2 had been cleared before (a restart goes back): its clear is a replay.
				if (screen.Contains("stageText: \"2\"")) DataManager.Instance.userData.maxClearStage = 2;
			}
			Assert.Contains("label /UI Root/stageText: \"2\"", screen);
			Assert.Contains("label /UI Root/stageText: \"3\"", screen);
			Assert.Contains("label /UI Root/bonusMount1: \"+" + DataManager.GetBonusJewel(1) + "\"", screen);
			Assert.Equal(jewel + DataManager.GetBonusJewel(2) + DataManager.GetBonusJewel(3), DataManager.Instance.GetAsset(AssetType.Jewel));
			Assert.Contains("label /UI Root/DailyQuest/content: \"Kill(1/10)\"", screen);
			Assert.True(DataManager.Instance.GetAsset(AssetType.Gold) > gold);
			Assert.Matches("unitContainer/13\\d+/Damage\\(Clone\\)/text: \"\\d+\"", screen);
			Assert.Contains("Trail1(Clone)", bullets);
			Assert.Contains("CFX3_LightBall_A(Clone)", bullets);
			Assert.Contains("HelixHealing(Clone)", bullets);
			Assert.Contains(skill.skillType + "(Clone)", bullets);
			Assert.Equal(2, DataManager.Instance.userData.maxClearStage);
			// A kill's coins land on the gold counter.
			Vector3 counter = GameObject.Find("/GameManager/Asset/Gold").transform.position;
			bool landed = false;
			for (int i = 0; i < 300 && !landed; i++)
			{
				screen += h.Do("wait 0.03");
				foreach (TweenPosition tw in Harness.Get<EffectManager>().effectContainer.GetComponentsInChildren<TweenPosition>(false))
					if (tw.duration == 0.7f && !tw.enabled)
					{
						Assert.True(Vector2.Distance(tw.transform.position, counter) < 0.01f);
						landed = true;
					}
			}
			Assert.True(landed);
			// The first clear of stage 1 paid battle power; the replay of the best stage paid none.
			Assert.Equal(1, DataManager.Instance.GetCharacterData(UnitID.Champion).bonusAttackPower);
			Assert.Contains("label /UI Root/bonusMount2: \"+" + DataManager.GetBonusJewel(2) + "\"", screen + h.Do("wait 1"));
			// Paused, the spawn explosions and coin bursts still play out and remove themselves.
			h.Do("tap UIManager.OnClickPause");
			h.Do("wait 5");
			Assert.Equal(0, Harness.Get<EffectManager>().effectContainer.transform.childCount);
		}
		finally { s.Stop(); }
	}

	// Job 2: every fifth clear below stage 10 brings an Ogre with three times the HP and bossAttackPower
	// times the attack of the stage's enemies; beating it advances the stage.
	[Fact]
	public void TheFifthWaveIsABossAndBeatingItAdvances()
	{
		GameServer s = Server(3);
		try
		{
			var h = Battle(s);
			foreach (Unit u in Units.allyUnits)
				foreach (StatType t in new[] { StatType.Attack, StatType.SpellPower, StatType.Vitility, StatType.Defence })
					DataManager.Instance.GetCharacterData(u.unitID).UpgradeLevel[(int)t] = 9;
			Units.UpdateUnitData();
			Harness.Get<GameManager>().clearedStageCount = 3;
			string screen = "";
			for (int i = 0; i < 20 && !Units.enemyUnits.Exists(u => u.unitID == UnitID.Ogre); i++) screen += h.Do("wait 1");
			Unit boss = Units.enemyUnits.Find(u => u.unitID == UnitID.Ogre);
			Assert.NotNull(boss);
			Assert.Single(Units.enemyUnits);
			int level = (Harness.Get<GameManager>().stage + 1) / 2;
			Assert.Equal(DataManager.GetLevelValue(StatType.Vitility, level) * 3, boss.maxHp);
			Assert.Equal(Util.ToLong(DataManager.GetLevelValue(StatType.Attack, level) * DataManager.bossAttackPower), boss.GetAttack(false));
			for (int i = 0; i < 60 && !boss.IsDie(); i++) screen += h.Do("wait 1");
			Assert.True(boss.IsDie());
			Assert.Contains("label /UI Root/stageText: \"3\"", screen + h.Do("wait 2"));
		}
		finally { s.Stop(); }
	}

	// A lone melee hero walks up to each enemy and strikes (walking into reach leaves it in reach), so
	// the battle keeps clearing stages; the review popup at stage 30 is closed as a player would.
	[Fact]
	public void ALoneMeleeHeroKeepsClearingPastStageForty()
	{
		GameServer s = Server(1);
		try
		{
			var h = Battle(s);
			foreach (StatType t in new[] { StatType.Attack, StatType.Vitility, StatType.Defence })
				DataManager.Instance.GetCharacterData(UnitID.Champion).UpgradeLevel[(int)t] = 80;
			Units.UpdateUnitData();
			GameManager gm = Harness.Get<GameManager>();
			gm.SetStage(18);
			for (int i = 0; i < 400 && gm.stage <= 40; i++)
				if (h.Do("wait 1").Contains("shown /UI Root/Popup/PopupEvent"))
					h.Do("tap UIManager.OnClickCloseEvent");
			Assert.True(gm.stage > 40);
		}
		finally { s.Stop(); }
	}

	// Job 3: when the party falls the game-over popup shows; Restart starts again at the restart stage.
	[Fact]
	public void APartyWipeShowsGameOverAndRestartStartsAgain()
	{
		var h = Battle();
		h.Do("wait 3");
		Kill(Units.allyUnits[0]);
		string screen = UntilShown(h, "PopupGameOver", 10);
		Assert.Contains("shown /UI Root/Popup/PopupGameOver", screen);
		Assert.Contains("label /UI Root/Popup/PopupGameOver/needJewel: \"" + DataManager.GetNeedToReviveJewel() + "\"", screen);
		screen = h.Do("tap GameOverPopup.OnClickRestart") + h.Do("wait 2");
		Assert.Contains("hidden /UI Root/Popup/PopupGameOver", screen);
		Assert.Equal(DataManager.Instance.userData.GetRestartStage().ToString(), ScreenText("/UI Root/stageText"));
		Assert.True(Units.allyUnits[0].IsAlive());
		Assert.False(Harness.Get<GameManager>().isGameOver);
	}

	// The other game-over choices: revive for jewels (or the not-enough-jewels popup), the countdown
	// that restarts by itself, and the two auto switches.
	[Fact]
	public void GameOverReviveCountdownAndAutoSwitches()
	{
		var h = Battle();
		h.Do("wait 3");
		Kill(Units.allyUnits[0]);
		UntilShown(h, "PopupGameOver", 10);
		long jewel = DataManager.Instance.GetAsset(AssetType.Jewel), need = DataManager.GetNeedToReviveJewel();
		Assert.Contains("hidden /UI Root/Popup/PopupGameOver", h.Do("tap GameOverPopup.OnClickRevive"));
		Assert.Equal(jewel - need, DataManager.Instance.GetAsset(AssetType.Jewel));
		Assert.Equal(1, DataManager.Instance.userData.maxClearStage);

		h.Do("wait 3");
		Kill(Units.allyUnits[0]);
		UntilShown(h, "PopupGameOver", 10);
		DataManager.Instance.ConsumeAsset(AssetType.Jewel, DataManager.Instance.GetAsset(AssetType.Jewel));
		string screen = h.Do("tap GameOverPopup.OnClickRevive");
		Assert.Contains("shown /UI Root/Popup/PopupConfirm", screen);
		Assert.DoesNotContain("hidden /UI Root/Popup/PopupGameOver", screen);
		Assert.DoesNotContain("hidden /UI Root/Popup/PopupGameOver", h.Do("wait 12"));	// no restart behind the confirm popup
		h.Do("tap ConfirmPopup.OnClickClose");
		screen = h.Do("wait 10");
		Assert.Contains("hidden /UI Root/Popup/PopupGameOver", screen);
		Assert.True(Units.allyUnits[0].IsAlive());

		// The auto switches on the open popup: one at a time, shown on their buttons; with both off
		// the count is hidden.
		h.Do("wait 3");
		Kill(Units.allyUnits[0]);
		UntilShown(h, "PopupGameOver", 10);
		GameOverPopup popup = Harness.Get<GameOverPopup>();
		h.Do("tap GameOverPopup.OnClickAutoRevive");
		Assert.Equal(1, PlayerPrefs.GetInt("AutoRevive"));
		Assert.Equal(("skillAdisabled", "skillA"), (popup.autoRestart.normalSprite, popup.autoRevive.normalSprite));
		h.Do("tap GameOverPopup.OnClickAutoRestart");
		Assert.Equal(0, PlayerPrefs.GetInt("AutoRevive"));
		Assert.Equal(1, PlayerPrefs.GetInt("AutoRestart"));
		Assert.Equal(("skillA", "skillAdisabled"), (popup.autoRestart.normalSprite, popup.autoRevive.normalSprite));
		Assert.True(popup.count.gameObject.activeSelf);
		h.Do("tap GameOverPopup.OnClickAutoRestart");
		Assert.Equal("skillAdisabled", popup.autoRestart.normalSprite);
		Assert.False(popup.count.gameObject.activeSelf);
	}

	// Job 4: a fallen hero's slot revives it for one heart; without hearts the tooltip says so.
	[Fact]
	public void AFallenHeroRevivesForAHeart()
	{
		GameServer s = Server(3);
		try
		{
			var h = Battle(s);
			Unit hero = Units.allyUnits[0];
			Kill(hero);
			h.Do("wait 1");
			string screen = h.Do("tap UIManager.OnClickCharacterSlotButton /UI Root/Characters/Slot0");
			Assert.True(hero.IsAlive());
			Assert.Equal(hero.maxHp, hero.GetCurHP());
			Assert.Contains("label /UI Root/heartText: \"4/5\"", screen);

			DataManager.Instance.ConsumeAsset(AssetType.Heart, 4);
			Kill(hero);
			h.Do("wait 1");
			screen = h.Do("tap UIManager.OnClickCharacterSlotButton /UI Root/Characters/Slot0");
			Assert.Contains("label /UI Root/GameTooltip/content: \"Not enough heart.\"", screen);
			Assert.True(hero.IsDie());
		}
		finally { s.Stop(); }
	}

	// Job 5: pause holds the battle still under the "Game Paused" tooltip; the next tap resumes it.
	[Fact]
	public void PauseHoldsTheBattleUntilTappedAgain()
	{
		var h = Battle();
		h.Do("wait 3");
		string screen = h.Do("tap UIManager.OnClickPause");
		Assert.Contains("label /UI Root/GameTooltip/content: \"Game Paused\"", screen);
		Assert.True(Harness.Get<GameManager>().isPauseBattle);
		var hp = Units.units.ConvertAll(u => u.GetCurHP());
		Assert.DoesNotContain("Damage", h.Do("wait 10"));
		Assert.Equal(hp, Units.units.ConvertAll(u => u.GetCurHP()));
		Assert.Contains("hidden /UI Root/GameTooltip/panel", h.Do("tap UIManager.OnClickPause"));
		Assert.False(Harness.Get<GameManager>().isPauseBattle);
		Assert.Contains("Damage", h.Do("wait 10"));
	}

	// Job 6: the one-time stage adjust checks the connection, restarts at 80% of the best stage and
	// saves that it was used.
	[Fact]
	public void StageAdjustRestartsOnceAtEightyPercent()
	{
		var h = Battle();
		Account a = h.Account();
		a.Set("RealMaxClearStage", 50);
		a.Set("CanRestart", 1);
		h.Start();
		Assert.Contains("label /UI Root/restartText: \"Restart - 40th\"", h.Connect());
		Assert.Equal("enabled", h.Show("UIManager.restartButton"));
		// Without a connection the check fails and the button is offered again.
		DataManager.URL = "http://127.0.0.1:9/";
		h.Do("tap UIManager.OnClickRestart");
		Assert.Equal("enabled", h.Show("UIManager.restartButton"));
		DataManager.URL = h.Url;
		string screen = h.Do("tap UIManager.OnClickRestart") + h.Do("wait 2");
		Assert.Contains("label /UI Root/stageText: \"40\"", screen);
		Assert.Equal("disabled", h.Show("UIManager.restartButton"));
		Assert.Equal("0", a.Get("CanRestart"));
		Assert.Equal("40", a.Get("MaxClearStage"));
	}

	// Job 7: quit (from the game-over popup or the back key) asks first; OK saves and quits.
	[Fact]
	public void QuitAsksThenSavesAndQuits()
	{
		var h = Battle();
		string screen = h.Do("key Escape");
		Assert.Contains("shown /UI Root/Popup/PopupConfirm", screen);
		Assert.Contains("label /UI Root/Popup/PopupConfirm/content: \"Do you want to quit?\"", screen);
		h.Do("wait 1");
		Assert.True(Harness.Get<GameManager>().isPauseBattle);
		h.Do("tap ConfirmPopup.OnClickClose");
		Assert.False(Harness.Get<GameManager>().isPauseBattle);
		h.Commands.SettleSeconds = 0.5f;	// closed within its first second, it leaves the battle running
		h.Do("key Escape");
		h.Do("tap ConfirmPopup.OnClickClose");
		h.Do("wait 2");
		Assert.False(Harness.Get<GameManager>().isPauseBattle);
		h.Commands.SettleSeconds = 1f;
		h.Do("wait 20");
		Assert.Contains("shown /UI Root/Popup/PopupConfirm", h.Do("tap GameOverPopup.OnClickGameQuit"));
		screen = h.Do("tap ConfirmPopup.OnClickOK") + h.Do("wait 2");
		Assert.Contains("quit", screen);
		Assert.Equal(DataManager.Instance.userData.currentStage.ToString(), h.Account().Get("CurrentStage"));
		Assert.Equal(DataManager.Instance.GetAsset(AssetType.Gold).ToString(), h.Account().Get("Gold"));
	}

	// Job 8: a spent heart comes back after 300 s of game time, up to the maximum.
	[Fact]
	public void HeartsRechargeOneEveryFiveMinutes()
	{
		var h = Battle();
		DataManager.Instance.ConsumeAsset(AssetType.Heart, 2);
		Harness.Get<UIManager>().UpdateHeartText();
		Assert.Contains("label /UI Root/heartText: \"3/5\"", h.Do("wait 1"));
		Assert.DoesNotContain("heartText", h.Do("wait 290"));
		Assert.Contains("label /UI Root/heartText: \"4/5\"", h.Do("wait 10"));
		h.Do("wait 600");
		Assert.Equal(Global.MAX_HEART, DataManager.Instance.GetAsset(AssetType.Heart));
		Assert.Equal("5/5", ScreenText("/UI Root/heartText"));
	}

	// At a low performance level the battle runs, and its game time, though it comes in steps, keeps up
	// with real time.
	[Fact]
	public void AtLowPerformanceTheBattleStillRuns()
	{
		var h = Battle();
		h.Do("set MenuPopup.performance Low");
		Assert.Contains("label /UI Root/stageText: \"2\"", h.Do("wait 45"));
		// 2 s at speed 1.5 give a skill 3 s of cooldown.
		SkillDataInfo skill = DataManager.Instance.GetCharacterData(UnitID.Champion).skillList[0];
		skill.level = 1;
		float cooled = skill.detailInfo.sumCoolTime;
		h.Do("wait 2");
		Assert.InRange(skill.detailInfo.sumCoolTime - cooled, 2.8f, 3.2f);
	}

	// The hit rules: defence cuts a hit to a*a/(a+d), a critical doubles it (critical rate minus tough),
	// evade (minus the attacker's hit) misses, a heal stops at max HP, and a buff lasts its time.
	[Fact]
	public void HitsFollowDefenceCriticalEvadeHealAndBuffTime()
	{
		var h = Battle();
		h.Do("wait 2");
		Harness.Get<GameManager>().isPauseBattle = true;
		Unit hero = Units.allyUnits[0], enemy = Units.enemyUnits[0];
		enemy.SetMaxHP(10000);
		enemy.SetDefence(100);
		enemy.evadeRate = 0f;
		enemy.toughRate = 0f;
		hero.SetCriticalRate(0f);
		enemy.OnBeHit(hero, 100, false);
		Assert.Equal(10000 - 50, enemy.GetCurHP());
		hero.SetCriticalRate(80f);
		enemy.toughRate = 80f;
		enemy.OnBeHit(hero, 100, false);
		Assert.Equal(10000 - 100, enemy.GetCurHP());
		enemy.toughRate = 0f;
		hero.SetCriticalRate(100f);
		enemy.OnBeHit(hero, 100, false);
		Assert.Equal(10000 - 200, enemy.GetCurHP());
		enemy.evadeRate = 100f;
		enemy.OnBeHit(hero, 100, false);
		Assert.Equal(10000 - 200, enemy.GetCurHP());
		Assert.Matches("Damage\\(Clone\\)/text(#\\d)?: \"miss\"", h.Do("wait 0.1"));
		enemy.OnBeHit(hero, 500, true);
		Assert.Equal(10000, enemy.GetCurHP());
		// A shot whose target fell turns to a living enemy close by, not to a fallen one nearer.
		Unit fallen = Units.enemyUnits[1];
		Bullet shot = new GameObject("Shot").AddComponent<Bullet>();
		shot.transform.position = fallen.GetCurPos();
		enemy.transform.position = fallen.GetCurPos() + new Vector3(1f, 0f, 0f);
		Kill(fallen);
		Assert.Same(enemy, Units.GetInDistanceEnemy(hero, shot, 1.5f));

		long attack = hero.GetAttack(false);
		hero.SetBuff(FactorValueType.Attack, 3f, 0.5f);
		Assert.Equal(Util.ToLong(attack * 1.5f), hero.GetAttack(true));
		Harness.Get<GameManager>().isPauseBattle = false;
		h.Do("wait 1");
		Assert.Equal(Util.ToLong(attack * 1.5f), hero.GetAttack(true));
		h.Do("wait 2");
		Assert.Equal(attack, hero.GetAttack(true));
	}

	// Boss waves by stage tier: every 5th clear below stage 10 (x3), 10th below 50 (x3), 20th below 100
	// (x4), 30th from 100 (x log1.3(stage) * 1.2).
	[Fact]
	public void BossWavesAndPowerFollowTheStageTier()
	{
		Battle();
		GameManager gm = Harness.Get<GameManager>();
		var cases = new (int stage, int cleared, float power)[] {
			(5, 3, 1f), (5, 4, 3f), (30, 4, 1f), (30, 9, 3f), (60, 9, 1f), (60, 19, 4f), (150, 19, 1f), (150, 29, Mathf.Log(150, 1.3f) * 1.2f) };
		foreach (var c in cases)
		{
			gm.stage = c.stage;
			gm.clearedStageCount = c.cleared;
			Assert.Equal(c.power != 1f, Units.IsBossStage());
			Assert.Equal(c.power, Units.GetBossPower(), 3);
		}
	}

	static string ScreenText(string path) { return Host.ScreenWatch.TextAt(path); }
}
