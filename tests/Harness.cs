// Shared by the tests: the game server stand-in in this process (one, on a free loopback port), a
// fresh engine and game state for each start, scene 0 built by the host's own code, and the host's
// commands (Do("tap ...") returns what changed on screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameServerStandIn;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Harness
{
	static GameServer shared;
	static Dictionary<FieldInfo, object> statics;

	public static GameServer Server
	{
		get
		{
			if (shared == null) { shared = new GameServer(0); shared.Start(); }
			return shared;
		}
	}

	public readonly Settings Settings;
	public readonly string Url;
	public Commands Commands;
	public string Screen;   // the first screen of the last start
	readonly StringWriter output = new StringWriter();

	// A new device (own id, empty PlayerPrefs file) started against the shared server or the URL.
	public Harness(string url = null)
	{
		string id = Guid.NewGuid().ToString("N").Substring(0, 12);
		Settings = new Settings { PrefsFile = Path.Combine(Path.GetTempPath(), "gametest-" + id + ".prefs"), DeviceId = "test-" + id, PlayerId = "player-" + id, Language = SystemLanguage.English, Seed = 1 };
		Url = url ?? Server.Url;
		Screen = Start();
	}

	// (Re)starts the program on this device; returns the first screen.
	public string Start()
	{
		ResetGame();
		Player.Quiet = true;
		Settings.Apply(Url);
		Commands = new Commands(output);
		Host.Program.Start();
		Commands.PrintScreen();
		return Screen = Take();
	}

	public string Do(string line) { Commands.Execute(line); return Take(); }
	public string Show(string target) { return Commands.Show(target); }
	public static T Get<T>(int n = 0) where T : Component { return (T)Commands.Instance(typeof(T).Name + "#" + n); }

	// Picks the world, connects and runs until the game scene has settled.
	public string Connect(int world = 1)
	{
		return Do("set StartManager.server" + world + ".value true") + Do("tap StartManager.OnClickConnect") + Do("wait 10");
	}

	// Connects to world 1 and gives the nickname a first run asks for.
	public Harness Named(string name)
	{
		Connect();
		Do("set PopupSetName.userName " + name);
		Do("tap PopupSetName.OnClick");
		return this;
	}

	// A server of its own whose new accounts start with that many heroes (Champion, Whitemage, Marksman, ...).
	public static GameServer NewServer(int heroes)
	{
		var s = new GameServer(0);
		s.State.Config.StartHeroCount = heroes;
		s.Start();
		return s;
	}

	public static void Kill(Unit u)
	{
		while (!u.IsDie()) u.OnBeHit(null, u.maxHp * 10, false);
	}

	public Account Account(int world = 1) { return Server.State.GetAccount(world, Settings.DeviceId); }

	string Take()
	{
		string s = output.ToString();
		output.GetStringBuilder().Clear();
		return s;
	}

	// Puts the game's static state back as it was before the first start (singletons made again).
	public static void ResetGame()
	{
		if (statics == null)
		{
			statics = new Dictionary<FieldInfo, object>();
			foreach (FieldInfo f in StaticFields()) statics[f] = f.GetValue(null);
		}
		foreach (var p in statics)
		{
			object v = p.Value;
			if (v is IList || v is IDictionary) v = Activator.CreateInstance(v.GetType(), v);
			if (p.Key.Name == "instance") v = null;
			p.Key.SetValue(null, v);
		}
	}

	static IEnumerable<FieldInfo> StaticFields()
	{
		var types = new HashSet<Type>();
		foreach (Type t in typeof(DataManager).Assembly.GetTypes())
			for (Type b = t; b != null && b.Assembly == t.Assembly; b = b.BaseType)
				if (!b.ContainsGenericParameters) types.Add(b);
		foreach (Type t in types)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) yield return f;
	}
}
