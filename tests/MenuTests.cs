/*
 * Drives the main menu through Play's helpers and checks its widgets, PlayerPrefs keys, paint
 * colours and printed output. Each test opens with Launch(), which starts a new prefs file, then
 * sends typed commands through Do. Launch(false) relaunches on the same file, so credits, bought
 * flags or a chosen colour written earlier must come back. Said returns and empties the captured
 * console text, so a bare Said() call drops older output before the step under check.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
	/// <summary>
	/// The "_NewColor" material property is the value these tests treat as a car's paint.
	/// </summary>
	static Color Paint(GameObject car)
	{
		return car.GetComponent<Renderer>().material.GetColor("_NewColor");
	}

	[Fact]
	public void FirstLaunchWritesTheColoursAndALaterLaunchReadsThemBack()
	{
		Launch();
		Assert.Equal("0", Text(Menu.myMoney));
		// A first launch marks car 0 as bought and seeds the colour keys, so sedan_mesh_nR holds
		// 0xff.
		Assert.Equal(1, PlayerPrefs.GetInt("0_bought", 0));
		Assert.Equal(0xff, PlayerPrefs.GetInt("sedan_mesh_nR", 0));
		Assert.Equal(Color.gray, Menu.arrowLeft.GetComponent<Image>().color);
		Assert.Equal("b_sound_on", Menu.soundBtn.GetComponent<Image>().sprite.name);
		AudioSource logo = Menu.GetComponent<AudioSource>();
		Assert.NotNull(logo.clip);
		Assert.True(logo.isPlaying);
		// Just after launch the logo clip plays with the music at volume 0; three simulated
		// seconds later sign-in is done and the music plays at full volume.
		Assert.Equal(0f, Menu.mainAudio.volume);
		Do("wait 3");
		Assert.True(Social.localUser.authenticated);
		Assert.True(Menu.mainAudio.isPlaying);
		Assert.Equal(1f, Menu.mainAudio.volume);
		// The relaunch keeps the prefs file, so this paint must come from the keys the first
		// launch wrote.
		Launch(false);
		Assert.Equal((Color)new Color32(0xff, 0, 0, 1), Paint(Menu.currentCar));
	}

	[Fact]
	public void BrowsingShowsALockedCarsPriceAndGreysTheArrowsAtTheEnds()
	{
		Launch();
		Do("nextCar");
		Assert.Equal("500", Text(Menu.priceCar));
		Assert.False(Menu.playCar.activeSelf);
		Assert.False(Menu.carColor.GetComponent<Button>().interactable);
		Assert.Equal(Color.white, Menu.arrowLeft.GetComponent<Image>().color);
		// Six more steps from car 1 reach car 7, where the right arrow greys and the price reads
		// 2000.
		Do("nextCar", "nextCar", "nextCar", "nextCar", "nextCar", "nextCar");
		Assert.Equal(Color.gray, Menu.arrowRight.GetComponent<Image>().color);
		Assert.Equal("2000", Text(Menu.priceCar));
		Do("prevCar");
		Assert.Equal(Color.white, Menu.arrowRight.GetComponent<Image>().color);
	}

	[Fact]
	public void BuyingACarTakesItsPriceOrOpensTheShop()
	{
		Launch();
		Do("nextCar", "buyCar");
		Assert.True(Menu.shop.activeSelf);
		Assert.False(Menu.playCar.activeSelf);
		// Credits are the money key, so 600 minus the 500 price of car 1 leaves 100 after the
		// second buyCar.
		PlayerPrefs.SetInt("money", 600);
		Do("hideShopPopup", "buyCar");
		Assert.Equal(100, Credits);
		Assert.True(Menu.playCar.activeSelf);
		Assert.True(Menu.carColor.GetComponent<Button>().interactable);
		Launch(false);
		Assert.Equal("100", Text(Menu.myMoney));
		Assert.Equal(1, PlayerPrefs.GetInt("1_bought", 0));
	}

	[Fact]
	public void ARepaintIsShownKeptAcrossLaunchesAndReported()
	{
		Launch();
		Do("showColorPopup");
		Assert.True(Menu.colorPicker.activeSelf);
		Do("color3", "wait 0.5");
		Color green = new Color32(0x92, 0xdd, 0x00, 1);
		Assert.Equal(green, Paint(Menu.currentCar));
		Assert.False(Menu.colorPicker.activeSelf);
		Assert.Contains("carRepaint color=green", UnityAnalytics.events);
		// The repaint survives a relaunch, while resetColor followed by a relaunch brings back the
		// default colour the first test reads.
		Launch(false);
		Assert.Equal(green, Paint(Menu.currentCar));
		Do("resetColor");
		Launch(false);
		Assert.Equal((Color)new Color32(0xff, 0, 0, 1), Paint(Menu.currentCar));
	}

	[Fact]
	public void SettingsSwitchMusicSoundControlsAndReplays()
	{
		Launch();
		Do("showSettings");
		Assert.True(Menu.settingsBg.activeSelf);
		Do("changeMusicSettings", "changeSoundSettings");
		Assert.Equal(0f, Menu.mainAudio.volume);
		Assert.Equal("b_music_off", Menu.musicBtn.GetComponent<Image>().sprite.name);
		// Emptying the output here means the next check sees only what changeControlsSettings
		// printed; with sound off, no click is among it.
		Said();
		Do("changeControlsSettings");
		Assert.DoesNotContain("[sound] click", Said());
		Assert.Equal("b_sencor_mode", Menu.controlsBtn.GetComponent<Image>().sprite.name);
		Do("changeReplaysSettings", "showEveryplay");
		Assert.Contains("[message] Everyplay", Said());
		Do("wait 0.5", "showSettings");
		Assert.False(Menu.settingsBg.activeSelf);
		// controlMode reads 1 in the game because sensor mode was chosen, since Launch sets it to
		// 0 before each launch.
		Do("startGame", "wait 0.1");
		Assert.Equal(1, GameModel.controlMode);
		Launch(false);
		Do("wait 3", "changeMusicSettings");
		Assert.True(Menu.mainAudio.isPlaying);
		Assert.Equal(1f, Menu.mainAudio.volume);
	}

	[Fact]
	public void OnlyPaidPacksCreditAndNoAdsIsKeptAndRestored()
	{
		Launch();
		Do("showShopPopup", "buy1000", "buy10000", "showNoAds");
		Assert.Equal(0, Credits);
		Assert.True(Menu.shop.activeSelf);
		SoomlaStore.marketPays = true;
		Do("buy2500", "wait 0.5");
		Assert.Equal(2500, Credits);
		Assert.False(Menu.shop.activeSelf);
		Do("showNoAds");
		Assert.Equal(1, PlayerPrefs.GetInt("noAds", 0));
		Said();
		Do("showNoAds");
		Assert.Contains("already purchased", Said());
		// A fresh launch starts an empty prefs file, so the noAds flag read afterwards was written
		// by showRestoreIAP.
		Launch();
		Do("showRestoreIAP");
		Assert.Equal(1, PlayerPrefs.GetInt("noAds", 0));
		Assert.Contains("[message] Restore Purchases", Said());
	}

	[Fact]
	public void AVideoGivesCreditsFromUnityAdsThenAdColonyOrSaysNoOffers()
	{
		Launch();
		Do("getVideoCoins");
		// Unity Ads is tried first and pays 15. With it off, AdColony pays AdColony.reward, and
		// with both off a no-offers message prints and credits stay unchanged.
		Assert.Equal(15, Credits);
		Assert.Equal("15", Text(Menu.myMoney));
		AdsStandIn.unityAdsReady = false;
		Do("getVideoCoins");
		Assert.Equal(15 + AdColony.reward, Credits);
		AdsStandIn.adColonyReady = false;
		Said();
		Do("getVideoCoins");
		Assert.Contains("[message] No Offers", Said());
		Assert.Equal(15 + AdColony.reward, Credits);
	}

	[Fact]
	public void LeaderboardShareAndButtonHighlight()
	{
		Launch();
		Do("wait 3", "showLeaderboards", "shareDialog", "select carColor");
		string said = Said();
		Assert.Contains("[leaderboard] " + GameConstants.gPlayLeaderboard, said);
		Assert.Contains(GameConstants.gPlayLink, said);
		Assert.NotNull(Menu.carColor.GetComponent<Outline>());
		Do("deselect carColor", "wait 0.1");
		Assert.Null(Menu.carColor.GetComponent<Outline>());
	}

	[Fact]
	public void TheTurntableTurnsByItselfFollowsADragAndStopsForTheRace()
	{
		Launch();
		Transform car = Menu.currentCar.transform;
		float before = Yaw(car);
		Do("wait 1");
		Assert.InRange(Yaw(car) - before, 8.5f, 9.5f);
		Do("touch 640 360");
		before = Yaw(car);
		// A 40-pixel drag turns the car about -20 degrees, which is half a degree per pixel with
		// the opposite sign.
		Do("drag 40");
		Assert.InRange(Yaw(car) - before, -20.5f, -19.5f);
		Do("untouch", "startGame");
		before = Yaw(car);
		Host.Frame(1f / 30f);
		Assert.Equal(before, Yaw(car));
	}

	[Fact]
	public void StartingARaceCarriesTheChosenCarIntoTheGameScene()
	{
		Launch();
		PlayerPrefs.SetInt("money", 500);
		Do("nextCar", "buyCar", "color8", "startGame", "wait 0.1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(43.5f, Hero.maxSpeed);
		Assert.Equal(20f, Hero.maxRotate);
		Assert.Equal(6.51f, Hero.GetComponent<Collider>().bounds.size.z, 2);
		Assert.Equal((Color)new Color32(0xff, 0x10, 0x5e, 1), Hero.GetComponent<Renderer>().material.GetColor("_NewColor"));
		Assert.Equal("Vehicle_Car01_a", Hero.GetComponent<Renderer>().material.name);
	}

	[Fact]
	public void TheReviewOfferComesEveryThirdLaunchAndPaysOnce()
	{
		// The local server answers with the setting that switches the dialog on, and the default
		// proxy routes the game's HTTP requests to it.
		var server = SettingsServer.Start(0, "{\"askReview\":1}");
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://" + server.LocalEndpoint);
		var offers = new System.Collections.Generic.List<bool>();
		string opened = "";
		for (int launch = 1; launch <= 9; launch++)
		{
			Launch(launch == 1);
			Do("wait 3");
			offers.Add(Said().Contains("[dialog] Review Us"));
			// The dialog appears on launches 3 and 6. Declining at 3 pays nothing, accepting at 6
			// pays 500 and opens the store link, and the dialog does not return on launch 9.
			Do(launch == 3 ? "answer no" : "answer yes");
			opened += Said();
		}
		Assert.Equal(new[] { false, false, true, false, false, true, false, false, false }, offers);
		Assert.Equal(500, Credits);
		Assert.Contains("[open] " + GameConstants.gPlayLink, opened);
	}
}
