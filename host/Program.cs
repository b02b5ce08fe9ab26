// The start: settings, the game server stand-in (in this process unless a server URL is given),
// scene 0, then the player's commands from standard input until it ends or the game quits.
using System;
using GameServerStandIn;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Settings settings = Settings.Read(args);
			GameServer server = null;
			string url = settings.ServerUrl;
			if (url == null)
			{
				if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_STATE_FILE")))
					Environment.SetEnvironmentVariable("GAME_SERVER_STATE_FILE", System.IO.Path.Combine(Settings.DataDir, "server-state.json"));
				server = GameServer.FromEnvironment("0");
				server.Start();
				url = server.Url;
			}
			Player.Quiet = true;
			settings.Apply(url);
			Console.WriteLine("game server " + url + (server != null ? " (stand-in in this process)" : ""));
			var commands = new Commands(Console.Out);
			Start();
			commands.PrintScreen();
			string line;
			while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
				if (!commands.Execute(line)) break;
			if (server != null) server.Stop();
			return 0;
		}

		// Builds scene 0 and runs the game until the server info has come (1 game second).
		public static void Start()
		{
			Player.LevelLoader = Scenes.Build;
			Scenes.Build(0);
			Player.Run(1f);
		}
	}
}
