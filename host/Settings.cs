// The start's settings, from the environment or the command line ("--name value" wins).
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using UnityEngine;

namespace Host
{
	public class Settings
	{
		public string ServerUrl;        // GAME_SERVER_URL / --server; none: the server stand-in runs in this process
		public string PrefsFile;        // GAME_PREFS_FILE / --prefs
		public string DeviceId;         // GAME_DEVICE_ID / --device
		public SystemLanguage Language; // GAME_LANGUAGE / --language
		public int Seed;                // GAME_SEED / --seed
		public string PlayerId = "local-player";  // GAME_PLAYER_ID / --player: the Google Play Games player signed in
		public string PlayerName = "Player";      // GAME_PLAYER_NAME / --player-name

		public static string DataDir
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameHost"); }
		}

		public static Settings Read(string[] args)
		{
			var opts = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (!args[i].StartsWith("--")) throw new ArgumentException("expected --name value, got " + args[i]);
				opts[args[i].Substring(2)] = args[i + 1];
			}
			string Get(string name, string env, string def)
			{
				if (opts.TryGetValue(name, out string v)) return v;
				v = Environment.GetEnvironmentVariable(env);
				return string.IsNullOrEmpty(v) ? def : v;
			}
			return new Settings
			{
				ServerUrl = Get("server", "GAME_SERVER_URL", null),
				PrefsFile = Get("prefs", "GAME_PREFS_FILE", Path.Combine(DataDir, "playerprefs.txt")),
				DeviceId = Get("device", "GAME_DEVICE_ID", "device-1"),
				Language = Enum.Parse<SystemLanguage>(Get("language", "GAME_LANGUAGE", "English"), true),
				Seed = int.Parse(Get("seed", "GAME_SEED", "1")),
				PlayerId = Get("player", "GAME_PLAYER_ID", "local-player"),
				PlayerName = Get("player-name", "GAME_PLAYER_NAME", "Player"),
			};
		}

		// Hands the settings to the engine stand-in and the game; call before building scene 0.
		public void Apply(string serverUrl)
		{
			Player.PrefsFile = PrefsFile;
			Player.DeviceId = DeviceId;
			Player.Language = Language;
			Player.Seed = Seed;
			Player.Reset();
			// A start signs in afresh, as this player.
			if (PlayGamesPlatform.Instance != null) PlayGamesPlatform.Instance.SignOut();
			Social.Active = null;
			PlayGamesPlatform.PlayerId = PlayerId;
			PlayGamesPlatform.PlayerName = PlayerName;
			// The player's picture comes from the game server, as the stand-in serves one for any name.
			PlayGamesPlatform.PlayerImageUrl = new Uri(new Uri(serverUrl), "portrait/" + Uri.EscapeDataString(PlayerId) + ".png").ToString();
			DataManager.URL = serverUrl;
		}
	}
}
