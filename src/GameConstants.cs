/// <summary>
/// Ids of the game's Google Play leaderboard and achievements (scores 2500, 5000, 10000, 25000 and
/// 50000), and its store page.
/// </summary>
public class GameConstants
{
	public static string gPlayLeaderboard = "YOUR_LEADERBOARD_ID";
	public static string[] gPlayAchievments = new string[] {
		"YOUR_ACHIEVEMENT_2500_ID",
		"YOUR_ACHIEVEMENT_5000_ID",
		"YOUR_ACHIEVEMENT_10000_ID",
		"YOUR_ACHIEVEMENT_25000_ID",
		"YOUR_ACHIEVEMENT_50000_ID"
	};
	public static string gPlayLink = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
}
