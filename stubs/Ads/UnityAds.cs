// Stand-in for Unity Ads: once initialised an ad is ready unless AdsStandIn says otherwise; showing
// one prints it and reports it watched to the end, or skipped.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool allowPrecache;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool isReady(string zoneId)
		{
			return isInitialized && AdsStandIn.unityAdsReady;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (!isReady(zoneId))
			{
				options.resultCallback(ShowResult.Failed);
				return;
			}
			Console.WriteLine("[ad] Unity Ads video in " + zoneId);
			options.resultCallback(AdsStandIn.skipped ? ShowResult.Skipped : ShowResult.Finished);
		}
	}
}
