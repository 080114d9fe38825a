// Switches shared by the ad service stand-ins (Unity Ads, AdColony): which networks have an ad
// ready, and whether the player skips it. Set by a test or by the example's --ads option.
public static class AdsStandIn
{
	public static bool unityAdsReady = true;
	public static bool adColonyReady = true;
	public static bool skipped;
}
