/*
 * Defines the in-app store catalog for the Soomla store: one credits currency, a lifetime good
 * that removes ads, and four credit packs bought through the platform market. The items are static
 * fields built once when the class loads, and the Get methods hand them to the store library as
 * arrays. Each pack is tied to the currency through the shared item ID constant.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

public class ShopAssets : IStoreAssets {

	/// <summary>
	/// The currency and all four packs use this ID, so buying a pack adds its amount to this
	/// currency.
	/// </summary>
	public const string CREDITS_CURRENCY_ITEM_ID = "Credits_id";

    /** Virtual Currencies **/
    public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
    	"Credits",
    	"",
    	CREDITS_CURRENCY_ITEM_ID
    );

	/** Virtual Goods **/

	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"No Ads",							// Name
		"No More Ads!",						// Description
		"no_ads_id",						// Item ID
		new PurchaseWithMarket (
			"com.dranotia.rogueracer.no_ads",
			1.99));


	/** Virtual Currency Packs **/

	public static VirtualCurrencyPack CREDITS1000 = new VirtualCurrencyPack(
		"1000 Credits",
		"1000 credits currency units",
		"credits1000",
		1000,
		CREDITS_CURRENCY_ITEM_ID,
		new PurchaseWithMarket (
			"com.dranotia.rogueracer.1000credits",
			0.99));

	/// <summary>
	/// Larger packs give more credits per unit of price: 1000 credits cost 0.99, while 10000 cost
	/// 7.99, about 1250 per unit.
	/// </summary>
	public static VirtualCurrencyPack CREDITS2500 = new VirtualCurrencyPack(
		"2500 Credits",
		"2500 credits currency units",
		"credits2500",
		2500,
		CREDITS_CURRENCY_ITEM_ID,
		new PurchaseWithMarket (
			"com.dranotia.rogueracer.2500credits",
			1.99));

	public static VirtualCurrencyPack CREDITS6000 = new VirtualCurrencyPack(
		"6000 Credits",
		"6000 credits currency units",
		"credits6000",
		6000,
		CREDITS_CURRENCY_ITEM_ID,
		new PurchaseWithMarket (
			"com.dranotia.rogueracer.6000credits",
			4.99));

	public static VirtualCurrencyPack CREDITS10000 = new VirtualCurrencyPack(
		"10000 Credits",
		"10000 credits currency units",
		"credits10000",
		10000,
		CREDITS_CURRENCY_ITEM_ID,
		new PurchaseWithMarket (
			"com.dranotia.rogueracer.10000credits",
			7.99));

	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int GetVersion() {
		return 0;
	}

	/** Virtual Currencies **/
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[] { COIN_CURRENCY };
	}

    /** Virtual Goods **/
	public VirtualGood[] GetGoods() {
		return new VirtualGood[] { NO_ADS_LTVG };
	}

    /** Virtual Currency Packs **/
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Only the packs listed here are part of the catalog, so a new pack field also needs
		// adding to this array.
		return new VirtualCurrencyPack[] { CREDITS1000, CREDITS2500, CREDITS6000, CREDITS10000 };
	}

	/** Virtual Categories **/
	public VirtualCategory[] GetCategories() {
		// Returns an empty array rather than null.
		return new VirtualCategory[]{};
	}
}
