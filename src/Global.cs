using System;

/// <summary>
/// Game-wide settings: sizes of the saved data, store product ids, Play Games ids and links.
/// CHANGE_URL, NEW_PACKAGE_NAME and SERVER_VERSION are set from the server's replies.
/// </summary>
public static class Global
{
	public const string CLIENT_VERSION = "1.0.0";
	public static string SERVER_VERSION = string.Empty;
	public static string CHANGE_URL = string.Empty;
	public static string NEW_PACKAGE_NAME = string.Empty;

	public const bool FREE_VERSION = true;
	public const string PACKAGE = "com.example.game";
	public const string DOWNLOAD_URL = "https://www.example.com/game/download";
	public const string REVIEW_URL = "https://www.example.com/game/review";
	public const string UNITYADS_ID = "1000001";

	// Eight formation positions; the 3, 5 and 8 unit PvP teams use the first of them.
	public const int MAX_CHARACTER_SLOT = 8;
	public const int MAX_CHARACTER_DATA = 20;
	// CharacterData.UpgradeLevel length.
	public const int MAX_STAT_DATA = 10;
	// The longest skill list a hero gets (SkillManager.GetSkillList).
	public const int MAX_SKILL_DATA = 5;

	public const int MAX_HEART = 5;
	public const int CAN_PVP_DELAY_MIN = 10;
	public const long INIT_GOLD = 1000;
	public const long INIT_JEWEL = 100;
	// "Daily: Game Speed 2X(6 Hour), Jewel 5,000ea"
	public const long DAY_REWARD_JEWEL = 5000;

	// Store product ids
	public const string JEWEL100 = "jewel100";
	public const string JEWEL1000 = "jewel1000";
	public const string JEWEL3000 = "jewel3000";
	public const string JEWEL5000 = "jewel5000";
	public const string JEWEL10000 = "jewel10000";
	public const string JEWEL15000 = "jewel15000";
	public const string JEWEL20000 = "jewel20000";
	public const string SPEED1 = "speed1";
	public const string SPEED2 = "speed2";
	public const string SPEED3 = "speed3";
	public const string VIP1 = "vip1";
	public const string VIP2 = "vip2";
	public const string ITEMBOX1 = "itembox1";
	public const string ITEMBOX2 = "itembox2";
	public const string SAPPHIRE1 = "sapphire1";
	public const string SAPPHIRE2 = "sapphire2";
	public const string DAILY1 = "daily1";
	public const string RESET = "reset";

	// Play Games achievements
	public const string achievement_first_stage_clear = "achievement_first_stage_clear";
	public const string achievement_10th_stage_clear = "achievement_10th_stage_clear";
	public const string achievement_50th_stage_clear = "achievement_50th_stage_clear";
	public const string achievement_100th_stage_clear = "achievement_100th_stage_clear";
	public const string achievement_500th_stage_clear = "achievement_500th_stage_clear";
	public const string achievement_1000th_stage_clear = "achievement_1000th_stage_clear";
	public const string achievement_2000th_stage_clear = "achievement_2000th_stage_clear";
	public const string achievement_3000th_stage_clear = "achievement_3000th_stage_clear";
	public const string achievement_4000th_stage_clear = "achievement_4000th_stage_clear";
	public const string achievement_5000th_stage_clear = "achievement_5000th_stage_clear";
	public const string achievement_6000th_stage_clear = "achievement_6000th_stage_clear";
	public const string achievement_7000th_stage_clear = "achievement_7000th_stage_clear";

	// Play Games leaderboards
	public const string leaderboard_stage_clear_ranking1 = "leaderboard_stage_clear_ranking1";
	public const string leaderboard_stage_clear_ranking2 = "leaderboard_stage_clear_ranking2";
	public const string leaderboard_pvp3_ranking = "leaderboard_pvp3_ranking";
	public const string leaderboard_pvp5_ranking = "leaderboard_pvp5_ranking";
	public const string leaderboard_pvp8_ranking = "leaderboard_pvp8_ranking";
	public const string leaderboard_team_battle_power_ranking = "leaderboard_team_battle_power_ranking";

	/// <summary>
	/// True when the server reports a newer version than this client. An empty or unreadable
	/// server version (no reply) counts as up to date.
	/// </summary>
	public static bool NeedToUpdate()
	{
		Version client;
		Version server;
		if (!Version.TryParse(CLIENT_VERSION.GetVersion(), out client))
			return false;
		if (string.IsNullOrEmpty(SERVER_VERSION) || !Version.TryParse(SERVER_VERSION.GetVersion(), out server))
			return false;
		return server > client;
	}

	/// <summary>
	/// The version as sent to the server: major.minor.build numbers ("1.2" becomes "1.2.0"). Text
	/// that is not a version is returned trimmed.
	/// </summary>
	public static string GetVersion(this string version)
	{
		Version v;
		if (version == null)
			return string.Empty;
		version = version.Trim();
		if (!Version.TryParse(version, out v))
			return version;
		return new Version(v.Major, v.Minor, Math.Max(v.Build, 0)).ToString();
	}
}
