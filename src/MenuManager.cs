/*
 * Runs the main menu scene: a car showcase where the player browses, buys and recolours cars, plus
 * settings toggles, in-app purchases, rewarded-video credits and leaderboards. Start builds the
 * car list from fixed entries, then restores each car's colours from CarsDatabase or seeds them on
 * first launch. Position in that list is the shared index into the price, speed, turn-rate and
 * collider tables, and into the "{index}_bought" PlayerPrefs keys. PlayerPrefs holds the money
 * balance and every toggle; each change is saved at once. startGame copies the chosen car's data
 * into GameModel and SharedObject before loading the "Game" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Soomla.Store;
using GooglePlayGames;
using UnityEngine.Advertisements;
using SimpleJSON;

/// <summary>
/// Scene component that wires the menu's UI buttons to purchases, settings, car selection and ad
/// rewards.
/// </summary>
public class MenuManager : MonoBehaviour
{		
	public GameObject background;
	public GameObject settings;
	public GameObject more;
	public GameObject leaders;
	public GameObject everyplay;
	public GameObject play;
	public GameObject logo;
	public GameObject coinsHolder;
	public GameObject carColor;
	public GameObject arrowLeft;
	public GameObject arrowRight;
	public GameObject colorPicker;
	public GameObject shop;
	public GameObject mainCanvas;
	public GameObject popupBg;
	public GameObject loadingBg;
	public GameObject myMoney;
	
	public GameObject settingsBg;
	
	public GameObject soundBtn;
	public GameObject musicBtn;
	public GameObject controlsBtn;
	public GameObject replayBtn;
	
	public GameObject logotype;
	public GameObject logotypeAnim;
	/// <summary>
	/// True while the settings panel is moved in; showSettings flips it on each accepted tap.
	/// </summary>
	private bool settingsVisible;
	private bool gamePadFound;
	
	/// <summary>
	/// Index of the car shown in the showcase, kept between 0 and cars.Count - 1 by nextCar and
	/// prevCar. It starts from GameModel.lastCar.
	/// </summary>
	private int currectPos;
	
	/// <summary>
	/// Filled once in Start in a fixed order; that order must match carPrices, carMaxSpeed,
	/// carMaxRotate and the collider branches in startGame.
	/// </summary>
	private List<ShowcaseCar>cars = new List<ShowcaseCar> ();
	public GameObject currentCar = null;
	
	public GameObject playCar;
	public GameObject unlockCar;
	public GameObject priceCar;
	
	/// <summary>
	/// Credit cost per car, indexed like cars; car 0 costs 0 and is marked bought on first launch.
	/// </summary>
	private int[] carPrices = new int[]{0, 500, 700, 1000, 1200, 1500, 2000};
	/// <summary>
	/// Top speed handed to GameModel.maxSpeed for the car at the same index.
	/// </summary>
	private float[] carMaxSpeed = new float[]{40F, 43.5F, 45F, 45F, 45F, 50F, 43.5F};
	/// <summary>
	/// Turn limit handed to GameModel.maxRotate for the car at the same index.
	/// </summary>
	private float[] carMaxRotate = new float[]{19.5F, 20F, 20F, 18F, 19F, 20.5F, 18F};
	
	public AudioSource mainAudio;
	
	/// <summary>
	/// Overwritten by ConfigureZoneString before AdColony is configured, so any value set in the
	/// inspector does not reach the SDK.
	/// </summary>
	public string appId = string.Empty;
	public string zoneId = string.Empty;
	
	/// <summary>
	/// One showcase entry. model is both the resource name under PlayerCars/Models and the
	/// CarsDatabase key. cColor is the colour the Colorify shader matches in the texture, and
	/// nColor is what it is replaced with.
	/// </summary>
	public class ShowcaseCar
	{
		public string texture;
		public string model;
		public string material;
		public Color cColor;
		public Color nColor;
	}
				
	/// <summary>
	/// Starts the ad SDKs once per process. Unity Ads initialises only when the platform supports
	/// it and it is not already initialised, so coming back to the menu does not initialise it
	/// twice.
	/// </summary>
	void Awake()
	{
		if(Advertisement.isSupported)
		{
			if(!Advertisement.isInitialized)
			{
				Advertisement.allowPrecache = true;
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
			}
		}
		else
		{
			Debug.Log("Platform not supported");
		}
		
		// Connect Tapjoy
		TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY");
		
		// Must run before playAdColony or UpdateCurrencyText can be used, because it sets the zone
		// and registers the reward callback.
		initAdColony();
	}
			
	// Use this for initialization
	void Start ()
	{			
		// Rescaling also hides the popup and loading backgrounds, so they begin closed.
		rescaleGUI ();
		
		// A missing "firstLaunch" key marks a fresh install. It seeds zero money, unlocks car 0,
		// and writes the default colours for all seven cars into CarsDatabase through
		// initDatabase.
		if(PlayerPrefs.GetInt("firstLaunch", 0) == 0)
		{
			PlayerPrefs.SetInt("money", 0);
			PlayerPrefs.SetInt("firstLaunch", 1);
			PlayerPrefs.SetInt("0_bought", 1);
			PlayerPrefs.Save();
			
			// Only the sedan is seeded with an nColor different from its cColor, so it is the only
			// car recoloured by default.
			cars.Add(addNewCar("Vehicle_Sedan_a", "sedan_mesh", "Vehicle_Sedan", new Color32(0X1a, 0X55, 0Xff, 1), new Color32(0Xff, 0X00, 0X00, 1)));
			cars.Add(addNewCar("Vehicle_Car01_a", "station_wagon_mesh", "Vehicle_Car01_a", new Color32(0X19, 0X5B, 0Xff, 1), new Color32(0X19, 0X5B, 0Xff, 1)));
			cars.Add(addNewCar("Vehicle_4x4_c", "small4x4_mesh", "Vehicle_4x4_c", new Color32(0X19, 0x5B, 0Xff, 1), new Color32(0X19, 0X5B, 0Xff, 1)));
			cars.Add(addNewCar("Vehicle_Icecream_Truck", "icecream_mesh", "Vehicle_Icecream_Truck", new Color32(0Xbb, 0Xbb, 0Xbb, 1), new Color32(0Xbb, 0Xbb, 0Xbb, 1)));
			cars.Add(addNewCar("Vehicle_Tow_Truck_b", "tow_mesh", "Vehicle_Tow_Truck_b", new Color32(0Xff, 0X38, 0X1a, 1), new Color32(0Xff, 0X38, 0X1a, 1)));
			cars.Add(addNewCar("Vehicle_Muscle_Blue", "muscle_car", "Vehicle_Muscle_Blue", new Color32(0X00, 0X58, 0Xd5, 1), new Color32(0X00, 0X58, 0Xd5, 1)));
			cars.Add(addNewCar("Vehicle_Swat_Truck", "swat_mesh", "Vehicle_Swat_Truck", new Color32(0X43, 0X43, 0X43, 1), new Color32(0X43, 0X43, 0X43, 1)));
					
			initDatabase();
		}
		else
		{
			// Later launches use the three-argument overload, which reads each car's saved colours
			// from CarsDatabase by model name.
			cars.Add(addNewCar("Vehicle_Sedan_a", "sedan_mesh", "Vehicle_Sedan"));
			cars.Add(addNewCar("Vehicle_Car01_a", "station_wagon_mesh", "Vehicle_Car01_a"));
			cars.Add(addNewCar("Vehicle_4x4_c", "small4x4_mesh", "Vehicle_4x4_c"));
			cars.Add(addNewCar("Vehicle_Icecream_Truck", "icecream_mesh", "Vehicle_Icecream_Truck"));
			cars.Add(addNewCar("Vehicle_Tow_Truck_b", "tow_mesh", "Vehicle_Tow_Truck_b"));
			cars.Add(addNewCar("Vehicle_Muscle_Blue", "muscle_car", "Vehicle_Muscle_Blue"));
			cars.Add(addNewCar("Vehicle_Swat_Truck", "swat_mesh", "Vehicle_Swat_Truck"));
		}
		
		// Reopens the menu on the car last taken into a race. updateCar indexes cars directly, so
		// lastCar must be within 0..6.
		currectPos = GameModel.lastCar;
		updateCar(currectPos);		
		
		checkArrows();
		
		myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
		
		if(PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			soundBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_on");
		}
		else
		{
			soundBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_off");
			
		}
		
		// GameModel.gameLoaded is false only on the first menu load of the process. The intro
		// coroutine then sets the music; on later visits the music is set here.
		if(!GameModel.gameLoaded)
		{
			StartCoroutine(playDorvonorAnimation());
		}
		else
		{
			if(PlayerPrefs.GetInt("musicEnabled", 1) == 1)
			{
				musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_on");
				mainAudio.volume = 1.0f;
				mainAudio.Play();
			}
			else
			{
				musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_off");
				mainAudio.volume = 0;
			}
		}
		
		if(PlayerPrefs.GetInt("controlsType", 0) == 0)
		{
			controlsBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_acclerometr_mode");
		}
		else
		{
			controlsBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sencor_mode");
		}
		
		if(PlayerPrefs.GetInt("replayEnabled", 0) == 0)
		{
			replayBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_replay_off");
		}	
		else
		{
			replayBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_replay_on");
			
		}
		
		// Soomla is initialised once per process, but the handlers below are added on every menu
		// load, which is why OnDestroy removes them.
		if(!SoomlaStore.Initialized)
		{
        	SoomlaStore.Initialize (new ShopAssets());	
		}
		
		StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
	}
	
	/// <summary>
	/// StoreEvents outlives this scene. Without removing the handlers, a later purchase would call
	/// into a destroyed menu and touch its destroyed UI objects.
	/// </summary>
	void OnDestroy()
	{
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
	}
	
	/// <summary>
	/// Makes Google Play Games the active Social platform, then signs in; the sign-in result is
	/// ignored. showLeaderboards later relies on this activation.
	/// </summary>
	public void socialAuth()
	{
		PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool authenticated) =>
		{
			
		});
	}
	
	/// <summary>
	/// Soomla purchase callback. Each pack adds its CurrencyAmount to the saved balance, refreshes
	/// the label, saves, closes the shop without a click sound and logs a fixed USD price. For
	/// example, a balance of 300 plus the 1000 pack becomes 1300. The checks are separate ifs, so
	/// any branch whose item id matches runs.
	/// </summary>
	public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        if (pvi.ItemId == ShopAssets.NO_ADS_LTVG.ItemId)
		{
			PlayerPrefs.SetInt("noAds", 1);
			PlayerPrefs.Save();
			
			UnityAnalytics.Transaction(ShopAssets.NO_ADS_LTVG.ItemId, 1.99M, "USD", null, null);
		}
		
		if(pvi.ItemId == ShopAssets.CREDITS1000.ItemId)
		{
			int money = PlayerPrefs.GetInt("money", 0);
			money += ShopAssets.CREDITS1000.CurrencyAmount;
			PlayerPrefs.SetInt("money", money);
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.Save();
			
			hideShopPopupQuick();
			UnityAnalytics.Transaction(ShopAssets.CREDITS1000.ItemId, 0.99M, "USD", null, null);
		}
		
		if(pvi.ItemId == ShopAssets.CREDITS2500.ItemId)
		{
			int money = PlayerPrefs.GetInt("money", 0);
			money += ShopAssets.CREDITS2500.CurrencyAmount;
			PlayerPrefs.SetInt("money", money);
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.Save();
			
			hideShopPopupQuick();
			UnityAnalytics.Transaction(ShopAssets.CREDITS2500.ItemId, 1.99M, "USD", null, null);
		}
		
		if(pvi.ItemId == ShopAssets.CREDITS6000.ItemId)
		{
			int money = PlayerPrefs.GetInt("money", 0);
			money += ShopAssets.CREDITS6000.CurrencyAmount;
			PlayerPrefs.SetInt("money", money);
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.Save();
			
			hideShopPopupQuick();
			UnityAnalytics.Transaction(ShopAssets.CREDITS6000.ItemId, 4.99M, "USD", null, null);
		}
		
		if(pvi.ItemId == ShopAssets.CREDITS10000.ItemId)
		{
			int money = PlayerPrefs.GetInt("money", 0);
			money += ShopAssets.CREDITS10000.CurrencyAmount;
			PlayerPrefs.SetInt("money", money);
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.Save();
			
			hideShopPopupQuick();
			UnityAnalytics.Transaction(ShopAssets.CREDITS10000.ItemId, 7.99M, "USD", null, null);
		}
	}
	
	public void showNoAds()
	{
		playClick();
		
		// The local "noAds" flag, not the store balance, decides whether a second purchase is
		// blocked.
		if(PlayerPrefs.GetInt("noAds", 0) == 1)
		{
            MobileNativeMessage msg = new MobileNativeMessage("No Ads", "Your already purchased this item.");
		}
		else
		{
		   	StoreInventory.BuyItem(ShopAssets.NO_ADS_LTVG.ItemId);	
		}		
	}
	
	public void showRestoreIAP()
	{
		playClick();
		
		
		// The outcome arrives in onRestoreTransactionsFinished, which was subscribed in Start.
		SoomlaStore.RestoreTransactions();
	}
	
	public void buy1000()
	{
		playClick();
		StoreInventory.BuyItem(ShopAssets.CREDITS1000.ItemId);
	}
	
	public void buy2500()
	{
		playClick();
		StoreInventory.BuyItem(ShopAssets.CREDITS2500.ItemId);
	}
	
	public void buy6000()
	{
		playClick();
		StoreInventory.BuyItem(ShopAssets.CREDITS6000.ItemId);
	}
	
	public void buy10000()
	{
		playClick();
		StoreInventory.BuyItem(ShopAssets.CREDITS10000.ItemId);
	}
	
	/// <summary>
	/// Copies a restored no-ads ownership into PlayerPrefs. Only a balance of exactly 1 sets the
	/// flag; any other balance leaves it unchanged.
	/// </summary>
	public void checkInApps()
	{
		int noAds = StoreInventory.GetItemBalance("no_ads_id");
				
		if(noAds == 1)
		{
			PlayerPrefs.SetInt("noAds", 1);
			PlayerPrefs.Save();
			
			MobileNativeMessage msg = new MobileNativeMessage("Restore Purchases", "Your purchases have been successfully restored.");	
		}
	}
	
	/// <summary>
	/// A failed restore is ignored silently.
	/// </summary>
	public void onRestoreTransactionsFinished(bool success)
	{
		if(success)
		{
			checkInApps();
		}
	}
	
	/// <summary>
	/// Only changes the music volume and the saved flag; it does not start or stop playback.
	/// </summary>
	public void changeMusicSettings()
	{
		playClick();
		
		if(PlayerPrefs.GetInt("musicEnabled", 1) == 1)
		{
			musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_off");
		
			PlayerPrefs.SetInt("musicEnabled", 0);
			PlayerPrefs.Save();
			
			mainAudio.volume = 0;
		}
		else
		{
			musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_on");
		
			PlayerPrefs.SetInt("musicEnabled", 1);
			PlayerPrefs.Save();
			
			mainAudio.volume = 1.0f;
		}
	}
	
	public void changeSoundSettings()
	{
		playClick();
		
		if(PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			soundBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_off");
		
			PlayerPrefs.SetInt("soundEnabled", 0);
			PlayerPrefs.Save();
		}
		else
		{
			soundBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sound_on");
		
			PlayerPrefs.SetInt("soundEnabled", 1);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Value 0 shows the accelerometer icon and 1 the sensor icon. startGame copies the stored
	/// value into GameModel.controlMode.
	/// </summary>
	public void changeControlsSettings()
	{
		playClick();
		
		if(PlayerPrefs.GetInt("controlsType", 0) == 0)
		{
			controlsBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_sencor_mode");
		
			PlayerPrefs.SetInt("controlsType", 1);
			PlayerPrefs.Save();
		}
		else
		{
			controlsBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_acclerometr_mode");
		
			PlayerPrefs.SetInt("controlsType", 0);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Only shows a notice; "replayEnabled" is never changed here, so startGame keeps reading its
	/// stored value.
	/// </summary>
	public void changeReplaysSettings()
	{
		playClick();
		
		MobileNativeMessage msg = new MobileNativeMessage("Everyplay", "We are sorry, but replays recording is temporarily unavailable.");
	}
	
	/// <summary>
	/// Highlights the control that UI navigation has selected by adding an outline;
	/// OnButtonDeselect removes one outline again.
	/// </summary>
	public void OnButtonSelect(UnityEngine.EventSystems.BaseEventData baseEvent)
    {
        addOutline(baseEvent.selectedObject);
    }
	
	public void OnButtonDeselect(UnityEngine.EventSystems.BaseEventData baseEvent)
    {
        if(baseEvent.selectedObject.GetComponent<Outline>() != null)
		{
			Destroy(baseEvent.selectedObject.GetComponent<Outline>());
		}
    }
	
	public void addOutline(GameObject obj)
	{
		Outline selectedOutline = obj.AddComponent<Outline>();
        selectedOutline.effectColor = new Color32(0, 0, 0, 128);
        selectedOutline.effectDistance = new Vector2(1, -1);
	}
	
	/// <summary>
	/// Writes every car's current colours to CarsDatabase keyed by model. Start calls it only on
	/// first launch, after the list is filled.
	/// </summary>
	public void initDatabase()
	{	
		for(int i = 0; i < cars.Count; i++)
		{
			ShowcaseCar car = cars[i];
        
       		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
        	cDB.writeToDB();
		}
	}
	
	/// <summary>
	/// The reset colour is the first-launch default: car 0 goes back to its seeded nColor, and any
	/// other car gets nColor equal to cColor, which means no recolouring. updateCar runs first to
	/// reload a fresh material before the shader parameters are set.
	/// </summary>
	public void resetColor()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		if(currectPos == 0)
		{
			car.nColor = new Color32(0Xff, 0X00, 0X00, 1);
		}
		else
		{
			car.nColor = car.cColor;
		}
		
		// _PatCol is the source colour to match, _NewColor its replacement, and _Range and
		// _HueRange the match tolerances. The same four values are set in updateCar and every
		// colour method.
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", car.nColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
        	cDB.writeToDB();
		
		hideColorPopup();
	}
	
	/// <summary>
	/// Each colorN method follows the same steps with a different target colour and analytics
	/// label. It reloads the car, applies the colour, stores it in nColor and CarsDatabase so
	/// updateCar and later launches reuse it, closes the picker, then logs the label.
	/// </summary>
	public void color1()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0Xff, 0X97, 0X00, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("orange");
	}
	
	public void color2()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0Xff, 0Xf2, 0X0d, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("yellow");
	}
	
	public void color3()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0X92, 0Xdd, 0X00, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("green");
	}
	
	public void color4()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0X04, 0Xc7, 0Xff, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("lightblue");
	}
	
	public void color5()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0X22, 0X40, 0X9a, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("darkblue");
	}
	
	public void color6()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0X53, 0X0b, 0X7b, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("darkpurple");
	}
	
	public void color7()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0Xa2, 0X22, 0X8f, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("purple");
	}
	
	public void color8()
	{
		updateCar(currectPos);
		ShowcaseCar car = cars[currectPos];
		
		Color32 selectedColor = new Color32(0Xff, 0X10, 0X5e, 1);
		
		currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
		currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", selectedColor);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
		currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		
		car.nColor = selectedColor;
		CarsDatabase cDB = new CarsDatabase(car.model, car.cColor, car.nColor);
       	cDB.writeToDB();
		
		hideColorPopup();
		
		repaintEvent("pink");
	}	
	
	/// <summary>
	/// The shared popupBg backdrop is turned on with the panel and off again by hideShopPopup or
	/// hideShopPopupQuick.
	/// </summary>
	public void showShopPopup()
	{
		playClick();
		popupBg.SetActive(true);
		shop.GetComponent<SFAnimator>().showAnimation();
	}
	
	public void hideShopPopup()
	{
		playClick();
		popupBg.SetActive(false);
		shop.GetComponent<SFAnimator>().hideAnimation();
	}
	
	/// <summary>
	/// Same as hideShopPopup without the click sound; purchase callbacks use it.
	/// </summary>
	public void hideShopPopupQuick()
	{		
		popupBg.SetActive(false);
		shop.GetComponent<SFAnimator>().hideAnimation();
	}
	
	public void showColorPopup()
	{	
		playClick();
		popupBg.SetActive(true);
		colorPicker.GetComponent<SFAnimator>().showAnimation();
	}
	
	/// <summary>
	/// The colour methods call this too, so choosing a colour also plays a click.
	/// </summary>
	public void hideColorPopup()
	{
		playClick();
		popupBg.SetActive(false);
		colorPicker.GetComponent<SFAnimator>().hideAnimation();
	}
	
	/// <summary>
	/// Recomputes both arrow tints from scratch: grey at either end of the list, white otherwise.
	/// With a single car both arrows would be grey.
	/// </summary>
	public void checkArrows ()
	{	
		arrowLeft.GetComponent<Image>().color = Color.white;
		arrowRight.GetComponent<Image>().color = Color.white;
			
		if(currectPos == 0)
		{
			arrowLeft.GetComponent<Image>().color = Color.gray;
		}
		
		if(currectPos == cars.Count - 1)
		{
			arrowRight.GetComponent<Image>().color = Color.gray;
		}
	}
	
	/// <summary>
	/// Does nothing at the last car. Otherwise only the arrows whose state can change on this step
	/// are recoloured, for example leaving index 0 whitens the left arrow. The click plays only
	/// when the car actually changes.
	/// </summary>
	public void nextCar()
	{
		if(currectPos != cars.Count - 1)
		{
			if(currectPos == 0)
			{
				arrowLeft.GetComponent<Image>().color = Color.white;
			}
		
			currectPos = currectPos + 1;
			updateCar(currectPos);
			
			if(currectPos == cars.Count - 1)
			{
				arrowRight.GetComponent<Image>().color = Color.gray;
			}
			
			playClick();
		}
	}

	/// <summary>
	/// Mirror of nextCar: does nothing at index 0, whitens the right arrow when leaving the last
	/// car and greys the left arrow on reaching 0.
	/// </summary>
	public void prevCar()
	{
		if(currectPos != 0)
		{
			if(currectPos == cars.Count - 1)
			{
				arrowRight.GetComponent<Image>().color = Color.white;
			}
			
			currectPos = currectPos - 1;
			updateCar(currectPos);
			
			if(currectPos == 0)
			{
				arrowLeft.GetComponent<Image>().color = Color.gray;
			}
			
			playClick();
		}
	}
	
	/// <summary>
	/// Uses this object's own AudioSource, which the intro logo sound shares, and reloads the click
	/// clip each time because the intro may have replaced it.
	/// </summary>
	public void playClick()
	{
		if(PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			GetComponent<AudioSource>().clip = Resources.Load("Sounds/click") as AudioClip;
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void showEveryplay()
	{
		playClick();
		
		UnityAnalytics.CustomEvent("showEveryplay", null);
		
		MobileNativeMessage msg = new MobileNativeMessage("Everyplay", "We are sorry, but replays recording is temporarily unavailable.");
	}
	
	public void showLeaderboards()
	{
		playClick();
		
		UnityAnalytics.CustomEvent("showLeaderboards", null);
		
		// The cast only holds after socialAuth has activated Play Games; the authenticated check
		// skips the UI when sign-in has not succeeded.
		if(Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(GameConstants.gPlayLeaderboard);
			Social.ShowLeaderboardUI();
		}
	}
	
	public void showSettings()
	{
		playClick();
		
		// settngsAnim is true for 0.3 s after each accepted tap, so taps during the slide are
		// dropped and settingsVisible stays in step with the panel.
		if(settngsAnim == false)
		{
			GEAnim anim = settingsBg.GetComponent<GEAnim>();
	
			if(settingsVisible == false)
			{
				anim.MoveIn(eGUIMove.SelfAndChildren);
				settingsVisible = true;
			}
			else
			{
				anim.MoveOut(eGUIMove.SelfAndChildren);
				settingsVisible = false;
			}
			StartCoroutine(settingsAnimation());
		}
	}
	
	private bool settngsAnim;
	
	private IEnumerator settingsAnimation()
	{
		settngsAnim = true;
		yield return new WaitForSeconds(0.3F);
		settngsAnim = false;
	}
	
	/// <summary>
	/// Sends everything the game scene needs through static GameModel fields and SharedObject, then
	/// loads the scene. For example, currectPos 5 gives collider (2.6, 2.03, 5.57), maxSpeed 50 and
	/// maxRotate 20.5.
	/// </summary>
	public void startGame()
	{	
		playClick();
		
		if(mainAudio.isPlaying)
		{
			mainAudio.Stop();
		}
		
		// Update Car Collider
		if(currectPos == 0)
		{
			GameModel.collider = new Vector3(2.5F, 2.38F, 5.74F);			
		}		
		else if(currectPos == 1)
		{
			GameModel.collider = new Vector3(2.6F, 2.79F, 6.51F);
		}
		else if(currectPos == 2)
		{
			GameModel.collider = new Vector3(2.6F, 2.85F, 4.65F);
		}		
		else if(currectPos == 3)
		{
			GameModel.collider = new Vector3(2.8F, 5.22F, 5.93F);
		}
		else if(currectPos == 4)
		{
			GameModel.collider = new Vector3(2.3F, 3.04F, 6.28F);
		}
		else if(currectPos == 5)
		{
			GameModel.collider = new Vector3(2.6F, 2.03F, 5.57F);
		}
		else if(currectPos == 6)
		{
			GameModel.collider = new Vector3(2.8F, 3.54F, 5.93F);
		}		
		
		GameModel.lastCar = currectPos;
		
		GameModel.controlMode = PlayerPrefs.GetInt("controlsType", 0);
		
		if(PlayerPrefs.GetInt ("replayEnabled", 0) == 0)
		{
			GameModel.canRecord = false;
		}
		else
		{
			GameModel.canRecord = true;
		}
		
		// Update Car Data
		ShowcaseCar car = cars[currectPos];
		
		SharedObject.SetString("material", car.material);
		SharedObject.SetString("model", car.model);
		SharedObject.SetColor("cColor", car.cColor);	
		SharedObject.SetColor("nColor", car.nColor);		
		
		GameModel.maxSpeed = carMaxSpeed[currectPos];
		GameModel.maxRotate = carMaxRotate[currectPos];
		
		// Stops the showcase car component while the next scene loads behind the loading screen.
		currentCar.GetComponent<CarShowcase>().gamePaused = true;	
		
		loadingBg.SetActive(true);
		StartCoroutine(loadingLevel());		
	}
	
	private IEnumerator loadingLevel()
	{  
        // Loads by scene name, so a scene called "Game" must be in the build settings.
        AsyncOperation asyncTask = Application.LoadLevelAsync("Game");

        yield return asyncTask;

        yield return new WaitForSeconds(0.2F);
    }
	
	/// <summary>
	/// Rebuilds the showcase car for an index. It loads the mesh and gives it to both the
	/// MeshFilter and MeshCollider, assigns a fresh material and then the Colorify shader. Shader
	/// colours are set only when nColor differs from cColor. Last, it shows either the play button
	/// or the unlock button with the price.
	/// </summary>
	public void updateCar(int index)
	{	
		ShowcaseCar car = cars[index];
		
		Mesh mesh = ((GameObject)Resources.Load("PlayerCars/Models/" + car.model)).GetComponent
			<MeshFilter>().sharedMesh;
		
		currentCar.GetComponent<MeshFilter>().sharedMesh = mesh;
		
		currentCar.GetComponent<MeshRenderer>().material = Resources.Load ("PlayerCars/Materials/" + car.material) as Material;
		currentCar.GetComponent<MeshCollider>().sharedMesh = mesh;
		
		currentCar.GetComponent<Renderer> ().material.shader = Resources.Load ("Shaders/Colorify-Diffuse") as Shader;
				
		if(car.cColor != car.nColor)
		{
			currentCar.GetComponent<Renderer> ().material.SetColor ("_PatCol", car.cColor);
			currentCar.GetComponent<Renderer> ().material.SetColor ("_NewColor", car.nColor);
			currentCar.GetComponent<Renderer> ().material.SetFloat ("_Range", 0.5F);
			currentCar.GetComponent<Renderer> ().material.SetFloat ("_HueRange", 0.1F);
		}
		
		// Ownership key is the index followed by "_bought", for example "3_bought" for the fourth
		// car; a missing key counts as not owned.
		if(PlayerPrefs.GetInt(index + "_bought", 0) == 1)
		{
			playCar.SetActive(true);
			unlockCar.SetActive(false);
			
			carColor.GetComponent<Button>().interactable = true;
		}
		else
		{
			playCar.SetActive(false);
			unlockCar.SetActive(true);
			
			carColor.GetComponent<Button>().interactable = false;
			
			priceCar.GetComponent<Text>().text = "" + carPrices[index];
		}
	}

	private ShowcaseCar addNewCar (string tex, string mod, string mat, Color c, Color n)
	{
		return new ShowcaseCar {texture = tex, model = mod, material = mat, cColor = c, nColor = n};
	}
	
	/// <summary>
	/// Builds an entry whose colours come from CarsDatabase. It is used only when the first-launch
	/// seeding has already written them.
	/// </summary>
	private ShowcaseCar addNewCar (string tex, string mod, string mat)
	{
		ShowcaseCar car = new ShowcaseCar();
		car.texture = tex;
		car.model = mod;
		car.material = mat;		
		
		CarsDatabase cDB = new CarsDatabase();
		cDB.readFromDB(car.model);
		
		car.cColor = cDB.getCColor();
		car.nColor = cDB.getNColor();
				
		return car;
	}
	
	/// <summary>
	/// Scales each listed UI element through ScaleManager, then hides the two full-screen
	/// backgrounds until they are needed.
	/// </summary>
	private void rescaleGUI()
	{
		ScaleManager.rescaleImage(background);		
		ScaleManager.rescaleImage(settings);
		ScaleManager.rescaleImage(more);
		ScaleManager.rescaleImage(leaders);
		ScaleManager.rescaleImage(everyplay);
		ScaleManager.rescaleImage(play);
		ScaleManager.rescaleImage(logo);
		ScaleManager.rescaleImage(coinsHolder);
		ScaleManager.rescaleImage(carColor);
		ScaleManager.rescaleImage(arrowLeft);
		ScaleManager.rescaleImage(arrowRight);
		ScaleManager.rescaleImage(colorPicker);
		ScaleManager.rescaleImage(popupBg);
		ScaleManager.rescaleImage(loadingBg);
		ScaleManager.rescaleImage(shop);
		
		ScaleManager.rescaleImage(settingsBg);
		
		ScaleManager.rescaleImage(logotype);
		
		ScaleManager.rescaleImage(unlockCar);
		
		popupBg.SetActive(false);
		loadingBg.SetActive(false);
	}
	
	void Update(){}
	
	public void shareDialog()
	{	
		playClick();
		
		UnityAnalytics.CustomEvent("shareDialog", null);
		
		SFShare.ShowNativeShare("Rogue Racer", "Checkout Rogue Racer in the Google Play!", GameConstants.gPlayLink);
	}
	
	/// <summary>
	/// Buys the shown car with saved credits when the balance covers the price; otherwise it opens
	/// the shop. For example, 600 credits against car 2's price of 700 gives -100, so the shop
	/// opens. On success the analytics event is sent before the balance changes.
	/// </summary>
	public void buyCar()
	{
		playClick();
		
		string action = "carBought";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("type", "car_" + currectPos);		
		
		int price = carPrices[currectPos];
		
		int money = PlayerPrefs.GetInt("money", 0);
		
		if(money - price >= 0)
		{
			UnityAnalytics.CustomEvent(action, dict);
			// Sets the same "{index}_bought" key that updateCar checks, so the car stays unlocked
			// on later launches.
			PlayerPrefs.SetInt(currectPos + "_bought", 1);
			money = money - price;
			PlayerPrefs.SetInt("money", money);
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
		
			PlayerPrefs.Save();
			
			playCar.SetActive(true);
			unlockCar.SetActive(false);
		
			carColor.GetComponent<Button>().interactable = true;
		}
		else
		{
			showShopPopup ();
		}
	}
	
	/// <summary>
	/// First-load intro. It marks the game loaded at once so later menu visits skip it, waits until
	/// the logo animation on layer 0 has finished and is not in a transition, waits 1.2 s more,
	/// signs in, starts music if enabled and hides the logo.
	/// </summary>
	private IEnumerator playDorvonorAnimation()
	{
		GameModel.gameLoaded = true;
		
		logotype.SetActive(true);
		
		if(PlayerPrefs.GetInt("soundEnabled", 1) == 1)
		{
			GetComponent<AudioSource>().clip = Resources.Load("Sounds/lucerologo") as AudioClip;
			GetComponent<AudioSource>().Play();
		}
		
		Animator anim = logotypeAnim.GetComponent<Animator>();
		AnimatorStateInfo stateInfo;
		
		do
		{
			yield return null;
			stateInfo = anim.GetCurrentAnimatorStateInfo(0);
		}
		while(!(stateInfo.normalizedTime > 1.0F) || anim.IsInTransition(0));
		
		yield return new WaitForSeconds(1.2F);
		
		socialAuth();
		
		if(PlayerPrefs.GetInt("musicEnabled", 1) == 1)
		{
			musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_on");
			mainAudio.volume = 1.0f;
			mainAudio.Play();
		}
		else
		{
			musicBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/b_music_off");
			mainAudio.volume = 0;
		}
		
		logotype.SetActive(false);
		
		// Until a review is rewarded, launchesLeft cycles 0 → 1 → 2. The launch that reads 2
		// resets it to 0 and asks the server, so the check runs on every third intro.
		if(PlayerPrefs.GetInt("reviewDone", 0) == 0)
		{
			int launchesLeft = PlayerPrefs.GetInt("launchesLeft", 0);
			
			if(launchesLeft == 2)
			{
				launchesLeft = 0;
				StartCoroutine(checkReview());
			}
			else
			{
				launchesLeft++;
			}
			
			PlayerPrefs.SetInt("launchesLeft", launchesLeft);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Asks a settings endpoint and shows the review dialog only when its JSON has askReview equal
	/// to 1. A request error ends the check silently.
	/// </summary>
	IEnumerator checkReview()
	{
		WWW request = new WWW("http://settings-api.example/api/rogueracer/getSettingsAndroid.php");
		yield return request;
		
		if(request.error == null)
		{
			var data = JSON.Parse(request.text);
					
			int reviewUs = data["askReview"].AsInt;
					
			if(reviewUs == 1)
			{
		        MobileNativeDialog msg = new MobileNativeDialog("Review Us", "Need more credits? Leave an honest review and get 500 free credits! We love 5-star reviews!", "Go", "No, thanks");
				
				msg.OnComplete += OnDialogClose; 
			}
		}
	}
	
	public void OnDialogClose(MNDialogResult result) 
	{
	    switch(result) 
	    {
	        // Choosing "Go" grants 500 credits at once and sets reviewDone, which stops future
	        // checks, then opens the store link.
	        case MNDialogResult.YES:
			UnityAnalytics.CustomEvent("reviewForCredits", null);
			int money = PlayerPrefs.GetInt("money", 0);
			money += 500;
			PlayerPrefs.SetInt("money", money);
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.SetInt("reviewDone", 1);
			PlayerPrefs.Save();
	            Application.OpenURL(GameConstants.gPlayLink);
	            break;
	        case MNDialogResult.NO:
	            break;
	    }
	}
	
	// UNITY ADS
	
	public void playUnityAds()
	{
		// Music is muted while the ad plays; the callback sets it to 0.3 whatever the result.
		playClick();
		
		mainAudio.volume = 0;
		
		Advertisement.Show ("rewardedVideoZone", new ShowOptions {
			pause = true,
				resultCallback = result => {
					
					mainAudio.volume = 0.3F;
					
					// Only a finished view pays the fixed 15 credits; skipped or failed views give
					// nothing.
					if (result.ToString () == "Finished") {
			
                        int currencyAwarded = 15;

						int money = PlayerPrefs.GetInt("money", 0);
						money = money + currencyAwarded;
						PlayerPrefs.SetInt("money", money);
						PlayerPrefs.Save();
			
						MobileNativeMessage msg = new MobileNativeMessage("Congratulations", "You've just got " + currencyAwarded + " Credits! Watch more videos to get more Credits!");
						
						myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);

						videoEvent("UnityAds", "GetCoins");
					}   
				}
			});
	}
	
	/// <summary>
	/// The reward is not handled here: AdColony reports it through UpdateCurrencyText, which
	/// initAdColony registered.
	/// </summary>
	public void playAdColony()
	{
		playClick();
		
		if(AdColony.IsVideoAvailable(zoneId))
		{
			mainAudio.volume = 0;
		
			AdColony.ShowV4VC(false, zoneId);
		}
		else
		{
			MobileNativeMessage msg = new MobileNativeMessage("No Offers", "Sorry, no more offers today. Come later for more.");
		
		}
	}
		
	// ADCOLONY
	
	public void initAdColony()
	{
		// Must come first, because Configure reads appId and zoneId. The Amazon flag chooses which
		// pair is used.
		ConfigureZoneString ();
		
		AdColony.Configure (GameSettings.appVersion, appId, new string[] { zoneId });
		
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		AdColony.OnV4VCResult = UpdateCurrencyText;
	}
	
	public void ConfigureZoneString()
	{
		if(!GameSettings.isAmazon)
		{
			appId  = "YOUR_ADCOLONY_APP_ID";
			zoneId = "YOUR_ADCOLONY_ZONE_ID";
		}
		else
		{
			appId  = "YOUR_ADCOLONY_AMAZON_APP_ID";
			zoneId = "YOUR_ADCOLONY_AMAZON_ZONE_ID";
		}
	}
	
	public void OnAdAvailabilityChange(bool available, string zoneIdChanged)
	{
        if( available && zoneId == zoneIdChanged )
        {
           
        }
	}
	
	/// <summary>
	/// AdColony reward callback. It restores music to 0.3 even when the view fails, and on success
	/// adds the amount the SDK reports to the saved balance.
	/// </summary>
	public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded)
	{
		mainAudio.volume = 0.3F;
		
        if( success )
        {
			int money = PlayerPrefs.GetInt("money", 0);
			money = money + currencyAwarded;
			PlayerPrefs.SetInt("money", money);
			PlayerPrefs.Save();
			
			MobileNativeMessage msg = new MobileNativeMessage("Congratulations", "You've just got " + currencyAwarded + " Credits! Watch more videos to get more Credits!");
			
			myMoney.GetComponent<Text>().text = "" + PlayerPrefs.GetInt ("money", 0);

			videoEvent("AdColony", "GetCoins");
        }
	}
	
	// callback
	public void getVideoCoins()
	{	
		// Prefers Unity Ads when its rewarded zone is ready and falls back to AdColony, which
		// shows a notice when it has no video either.
		if(Advertisement.isReady("rewardedVideoZone"))
		{
			playUnityAds();			
		}
		else
		{
			playAdColony();
		}
	}
	
	// Analytics Methods
	
	public void videoEvent(string type, string action)
	{
		string name = "watchVideo";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("type", type);
		dict.Add("action", action);	
		
		UnityAnalytics.CustomEvent(name, dict);
	}
	
	/// <summary>
	/// Logs a "carRepaint" event tagged with the colour label passed by each colorN method.
	/// </summary>
	public void repaintEvent(string type)
	{
		string name = "carRepaint";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("color", type);		
		UnityAnalytics.CustomEvent(name, dict);
	}
}
