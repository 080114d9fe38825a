// Stand-in for the Soomla store, a billing service. The market answers unpaid: nothing is bought and
// no purchase event fires, unless a test's own call sets marketPays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}

	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public class VirtualCategory { }

	public static class SoomlaStore
	{
		public static bool marketPays;
		internal static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static readonly Dictionary<string, int> balances = new Dictionary<string, int>();
		internal static readonly HashSet<string> paid = new HashSet<string>();

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets assets)
		{
			foreach (VirtualItem item in assets.GetCurrencies().Concat<VirtualItem>(assets.GetGoods()).Concat(assets.GetCurrencyPacks()))
			{
				items[item.ItemId] = item;
			}
			Initialized = true;
		}

		public static void RestoreTransactions()
		{
			foreach (string itemId in paid)
			{
				balances[itemId] = 1;
			}
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			if (!SoomlaStore.items.TryGetValue(itemId, out VirtualItem item) || !(item is PurchasableVirtualItem purchasable))
			{
				throw new InvalidOperationException("No purchasable item with id " + itemId);
			}
			Console.WriteLine("[store] " + item.Name + ": " + (SoomlaStore.marketPays ? "paid" : "not paid"));
			if (!SoomlaStore.marketPays)
			{
				return;
			}
			if (item is VirtualCurrencyPack pack)
			{
				SoomlaStore.balances[pack.CurrencyItemId] = GetItemBalance(pack.CurrencyItemId) + pack.CurrencyAmount;
			}
			else
			{
				SoomlaStore.balances[itemId] = 1;
				SoomlaStore.paid.Add(itemId);
			}
			StoreEvents.OnMarketPurchase(purchasable, "", new Dictionary<string, string>());
		}

		public static int GetItemBalance(string itemId)
		{
			return SoomlaStore.balances.TryGetValue(itemId, out int balance) ? balance : 0;
		}
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}
}
