// Stand-in for Tapjoy: connecting does nothing here.
public static class TapjoyPlugin
{
	public static void RequestTapjoyConnect(string appId, string secretKey) { }
}
