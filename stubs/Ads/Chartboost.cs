// Stand-in for Chartboost: showing an interstitial prints it.
using System;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location) { }

		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("[ad] Chartboost interstitial at " + location);
		}
	}
}
