/// <summary>
/// Build settings: the version reported to the ad network and the store the build is for.
/// </summary>
public class GameSettings
{
	public static string appVersion = "1.0";
	public static bool isAmazon = false;
}
