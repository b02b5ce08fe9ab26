// Stand-in for UnityEngine.Social (Unity engine is not here): forwards to the active social
// platform. Until a platform is activated there is no one to sign in as, and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		class NoUser : ILocalUser
		{
			public string id { get { return string.Empty; } }
			public string userName { get { return string.Empty; } }
			public Texture2D image { get { return null; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser noUser = new NoUser();

		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active != null ? Active.localUser : noUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active != null) Active.ReportScore(score, board, callback);
			else if (callback != null) callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Active != null) Active.ReportProgress(achievementID, progress, callback);
			else if (callback != null) callback(false);
		}

		public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			if (Active != null) Active.LoadScores(leaderboardID, callback);
			else if (callback != null) callback(new IScore[0]);
		}

		public static void ShowAchievementsUI()
		{
			if (Active != null) Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			if (Active != null) Active.ShowLeaderboardUI();
		}
	}
}
