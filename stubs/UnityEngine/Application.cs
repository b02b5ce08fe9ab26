// Stand-in for UnityEngine's Application, SystemInfo, Screen, Handheld and SleepTimeout (Unity
// engine is not here). The device is a handheld Android device; levels are built by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }
	public enum SystemLanguage { Chinese, English, Japanese, Korean, Unknown }
	public enum DeviceType { Unknown, Handheld, Desktop }
	public enum AndroidActivityIndicatorStyle { DontShow, Small }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return Player.Language; } }

		// Destroys every root object not kept by DontDestroyOnLoad (sending OnDisable/OnDestroy),
		// then lets the host build the level.
		public static void LoadLevel(int index)
		{
			foreach (GameObject g in new List<GameObject>(Scene.roots))
				if (!g.dontDestroyOnLoad) Scene.DestroyNow(g, true);
			Time.levelLoadTime = Time.now;
			if (Player.LevelLoader != null) Player.LevelLoader(index);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation { level = index, startFrame = Time.frameCount };
			Coroutines.asyncOps.Add(op);
			return op;
		}

		public static void OpenURL(string url) { Player.OpenedUrls.Add(url); }
		public static void Quit() { Player.QuitRequested = true; }
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceUniqueIdentifier { get { return Player.DeviceId; } }
		public static string operatingSystem { get { return "Android OS 10 / API-29"; } }
		public static string deviceModel { get { return "Stand-in Android Device"; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// No spinner is drawn here; the state is kept.
	public static class Handheld
	{
		internal static AndroidActivityIndicatorStyle style = AndroidActivityIndicatorStyle.DontShow;
		internal static bool indicatorShown;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) { style = s; }
		public static void StartActivityIndicator() { indicatorShown = style != AndroidActivityIndicatorStyle.DontShow; }
		public static void StopActivityIndicator() { indicatorShown = false; }
	}
}
