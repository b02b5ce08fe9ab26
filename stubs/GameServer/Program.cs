// Stand-in for the game server (not here): runs it on its own until stopped.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		/// <summary>Usage: GameServer [port]. Settings: GAME_SERVER_PORT (0 = a free port), GAME_SERVER_STATE_FILE, GAME_SERVER_OFF, GAME_SERVER_EVENT, GAME_SERVER_DOWN, GAME_SERVER_HERO_IDS.</summary>
		public static int Main(string[] args)
		{
			GameServer server = GameServer.FromEnvironment(args.Length > 0 ? args[0] : null);
			server.Start();
			Console.WriteLine(server.Url);
			Console.Out.Flush();
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => quit.Set();
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
