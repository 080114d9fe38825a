// Stand-in for AdColony: once configured a zone has a video ready unless AdsStandIn says otherwise;
// showing one prints it and reports the zone's reward, or no reward when skipped.
using System;
using System.Collections.Generic;

public enum ADCVideoZoneType { None, Interstitial, V4VC }

public static class AdColony
{
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);
	public delegate void V4VCResultDelegate(bool success, string currencyName, int currencyAmount);

	public const int reward = 25;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	public static V4VCResultDelegate OnV4VCResult;
	static readonly HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		zones.UnionWith(zoneIds);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return zones.Contains(zoneId) && AdsStandIn.adColonyReady;
	}

	public static void ShowV4VC(bool popup, string zoneId)
	{
		Console.WriteLine("[ad] AdColony video in " + zoneId);
		OnV4VCResult(!AdsStandIn.skipped, "Credits", AdsStandIn.skipped ? 0 : reward);
	}
}
