// Stand-in for Google Play Games' PlayGamesPlatform (the Google Play Games plug-in is not here):
// sign-in succeeds as the local player named by PlayerId/PlayerName/PlayerImageUrl (the host sets
// them from its settings); scores and achievements are kept in memory; the leaderboard and
// achievement screens show nothing and are only counted.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static string PlayerId = "local-player";
		public static string PlayerName = "Player";
		public static string PlayerImageUrl = string.Empty;

		public static PlayGamesPlatform Instance { get; private set; }

		// Leaderboard id -> player id -> best score reported.
		public readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
		// Achievement id -> progress reported (percent).
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public int achievementsUIShown;
		public int leaderboardUIShown;

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			user.SignOut();
		}

		public string GetUserImageUrl()
		{
			return user.authenticated ? user.imageUrl : null;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated && !string.IsNullOrEmpty(board);
			if (ok)
			{
				Dictionary<string, long> entries;
				if (!scores.TryGetValue(board, out entries)) scores[board] = entries = new Dictionary<string, long>();
				long best;
				if (!entries.TryGetValue(user.id, out best) || score > best) entries[user.id] = score;
			}
			if (callback != null) callback(ok);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				double prev;
				if (!achievements.TryGetValue(achievementID, out prev) || progress > prev) achievements[achievementID] = progress;
			}
			if (callback != null) callback(ok);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			List<IScore> list = new List<IScore>();
			Dictionary<string, long> entries;
			if (user.authenticated && leaderboardID != null && scores.TryGetValue(leaderboardID, out entries))
			{
				foreach (KeyValuePair<string, long> e in entries) list.Add(new PlayGamesScore(e.Key, e.Value));
				list.Sort((a, b) => ((PlayGamesScore)b).value.CompareTo(((PlayGamesScore)a).value));
			}
			if (callback != null) callback(list.ToArray());
		}

		public void ShowAchievementsUI()
		{
			achievementsUIShown++;
		}

		public void ShowLeaderboardUI()
		{
			leaderboardUIShown++;
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		bool mAuthenticated;
		string mId = string.Empty;
		string mName = string.Empty;
		internal string imageUrl = string.Empty;

		public bool authenticated { get { return mAuthenticated; } }
		public string id { get { return mId; } }
		public string userName { get { return mName; } }
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			mId = PlayGamesPlatform.PlayerId;
			mName = PlayGamesPlatform.PlayerName;
			imageUrl = PlayGamesPlatform.PlayerImageUrl;
			mAuthenticated = true;
			if (callback != null) callback(true);
		}

		internal void SignOut()
		{
			mAuthenticated = false;
			mId = string.Empty;
			mName = string.Empty;
			imageUrl = string.Empty;
		}
	}

	public class PlayGamesScore : IScore
	{
		public long value { get; }
		readonly string mUserID;

		public PlayGamesScore(string userID, long value)
		{
			mUserID = userID;
			this.value = value;
		}

		public string userID { get { return mUserID; } }
	}
}
