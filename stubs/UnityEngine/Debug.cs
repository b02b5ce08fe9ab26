// Stand-in for UnityEngine.Debug (Unity engine is not here): writes to standard error unless
// Player.Quiet is set; LogError messages are also kept in Player.Errors.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message)
		{
			Player.Errors.Add(message == null ? "Null" : message.ToString());
			Write("Error: ", message);
		}
		static void Write(string prefix, object message)
		{
			if (!Player.Quiet) System.Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}
}
