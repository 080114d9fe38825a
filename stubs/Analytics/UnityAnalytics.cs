// Stand-in for Unity Analytics: custom events and transactions are kept and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static readonly List<string> events = new List<string>();

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Keep(customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
		}

		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			Keep("transaction " + productId + " " + amount + " " + currency);
		}

		static void Keep(string entry)
		{
			events.Add(entry);
			Console.WriteLine("[analytics] " + entry);
		}
	}
}
