// Stand-in for UnityEngine.SocialPlatforms (Unity engine is not here): the interfaces a social
// platform (Google Play Games here) implements behind UnityEngine.Social.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
		string userName { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
