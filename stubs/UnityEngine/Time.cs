// Stand-in for UnityEngine.Time (Unity engine is not here): game time, advanced by Player.Frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, levelLoadTime;
		public static float deltaTime { get { return Player.FrameStep; } }
		public static float time { get { return (float)now; } }
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
	}
}
