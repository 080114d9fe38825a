/*
 * Checks the race rules by stepping simulated frames and reading the hero, the road and printed
 * output. Most tests start with Race, and several turn off the hero's collider so traffic cannot
 * end the run while speed or position is measured. The last test works the store inventory and the
 * car colour records directly.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static Play;

public class RulesTests
{
	[Fact]
	public void ZonesComeInTurnAndTrafficDoublesAfterTenChunks()
	{
		Race();
		Hero.GetComponent<Collider>().enabled = false;
		Hero.carSpeed = 300f;
		var zones = new List<string>();
		var traffic = new List<int>();
		Transform last = Road.roads.Last.Value;
		while (zones.Count < 50)
		{
			Host.Frame(1f / 30f);
			// A new last element of Road.roads is a new chunk. Its name without "(Clone)" is the
			// zone, and the traffic count covers npc cars from its z up to one chunkSize beyond.
			if (Road.roads.Last.Value != last)
			{
				last = Road.roads.Last.Value;
				zones.Add(last.name.Replace("(Clone)", ""));
				traffic.Add(GameObject.FindGameObjectsWithTag("npc_car").Count(g => g.transform.position.z >= last.position.z && g.transform.position.z < last.position.z + RoadManager.chunkSize));
			}
		}
		// Runs of one zone collapse to one entry, so five Park chunks followed by Countryside
		// chunks give "Park", "Countryside".
		var turns = zones.Where((zone, i) => i == 0 || zones[i - 1] != zone).ToList();
		Assert.Equal(new[] { "Park", "Countryside", "Precity", "City", "Park" }, turns);
		Assert.Equal(new[] { 5, 21, 1, 21 }, turns.Take(4).Select((zone, i) => zones.Skip(zones.IndexOf(zone)).TakeWhile(z => z == zone).Count()));
		// The first ten chunks hold one car each; later ones hold one or two, with at least one
		// holding two.
		Assert.All(traffic.Take(10), n => Assert.Equal(1, n));
		Assert.All(traffic.Skip(10), n => Assert.InRange(n, 1, 2));
		Assert.Contains(2, traffic.Skip(10));
	}

	[Fact]
	public void SteeringStepsWithSpeedAndCoastingStopsAtFifteen()
	{
		Race();
		Hero.GetComponent<Collider>().enabled = false;
		Do("tilt 1");
		// Each tuple is a start speed, the x gained in a second at full tilt, and the speed a
		// second later. At 2 there is no steering, and 25 steers 19.5 and coasts to 24.
		foreach (var (speed, rate, coasted) in new[] { (2f, 0f, 2f), (5f, 5f, 5f), (15f, 10f, 15f), (25f, 19.5f, 24f) })
		{
			Hero.carSpeed = speed;
			float x = Hero.transform.position.x;
			Do("wait 1");
			Assert.Equal(x + rate, Hero.transform.position.x, 1);
			Assert.Equal(coasted, Hero.carSpeed, 1);
		}
	}

	[Fact]
	public void TouchSteersByScreenHalvesAndAGamepadByItsAxis()
	{
		Launch();
		Do("changeControlsSettings", "startGame", "wait 4.2", "touch 100 360");
		Hero.GetComponent<Collider>().enabled = false;
		float x = Hero.transform.position.x;
		Do("wait 1");
		// In touch mode a touch at x 100 steers left 0.9 in a second, and a touch at x 1200 steers
		// back by as much.
		Assert.Equal(x - 0.9f, Hero.transform.position.x, 1);
		Do("touch 1200 360", "wait 1");
		Assert.Equal(x, Hero.transform.position.x, 1);
		Race("Amazon Fire TV Remote");
		Hero.GetComponent<Collider>().enabled = false;
		x = Hero.transform.position.x;
		// The pad axis at -1 outweighs the full tilt, moving the hero 10 left in a second.
		Do("tilt 1", "axis X-Pad -1", "wait 1");
		Assert.Equal(x - 10f, Hero.transform.position.x, 1);
	}

	[Fact]
	public void TheEngineSoundFollowsTheSpeedBands()
	{
		Race();
		Do("accellDown", "wait 0.1");
		Said();
		Hero.carSpeed = 22f;
		Do("wait 0.1");
		Assert.DoesNotContain("[sound] engine", Said());
		// At 22 no engine clip starts; each new speed then selects its own clip.
		foreach (var (speed, clip) in new[] { (26f, "engine4"), (31f, "engine5"), (36f, "engine6"), (18f, "engine3") })
		{
			Hero.carSpeed = speed;
			Do("wait 0.1");
			Assert.Contains("[sound] " + clip, Said());
		}
	}

	[Fact]
	public void PauseIsRefusedAfterACrash()
	{
		Race();
		Traffic(0f, 8f);
		Do("wait 0.5", "gamePause");
		Assert.True(Hero.carBroken);
		Assert.False(RoadManager.gameIsPaused);
		Assert.False(Road.pauseBg.activeSelf);
	}

	[Fact]
	public void TheInterstitialComesEveryThirdGameOverAndNeverWithNoAds()
	{
		Race();
		AdsStandIn.unityAdsReady = AdsStandIn.adColonyReady = false;
		var shown = new List<bool>();
		for (int i = 0; i < 6; i++)
		{
			// The interstitial prints at the third game over while noAds is 0, and not at the
			// sixth with noAds at 1.
			PlayerPrefs.SetInt("noAds", i < 3 ? 0 : 1);
			Traffic(0f, 8f);
			Do("wait 3.5");
			shown.Add(Said().Contains("[ad] Chartboost interstitial"));
			Do("gameOverReplay", "wait 4.2");
		}
		Assert.Equal(new[] { false, false, true, false, false, false }, shown);
	}

	[Fact]
	public void MobileShadersGoToEveryPieceWithARenderer()
	{
		Race();
		var piece = new GameObject("piece");
		var lamp = new GameObject("lamp");
		lamp.AddComponent<MeshRenderer>().material = new Material();
		lamp.transform.parent = piece.transform;
		var bulb = new GameObject("bulb");
		bulb.AddComponent<MeshRenderer>().material = new Material();
		bulb.transform.parent = lamp.transform;
		// The bulb sits two levels below piece, so the shader change reaches nested children.
		Road.updateShaders(piece.transform);
		Assert.Equal("Mobile/VertexLit (Only Directional Lights)", bulb.GetComponent<Renderer>().material.shader.name);
	}

	[Fact]
	public void TheStoreReadsTheCatalogueAndCarColoursGoThroughTheDatabase()
	{
		Launch();
		SoomlaStore.marketPays = true;
		var shop = new ShopAssets();
		int before = StoreInventory.GetItemBalance(ShopAssets.CREDITS_CURRENCY_ITEM_ID);
		foreach (VirtualCurrencyPack pack in shop.GetCurrencyPacks())
		{
			StoreInventory.BuyItem(pack.ItemId);
		}
		Assert.Equal(before + 19500, StoreInventory.GetItemBalance(ShopAssets.CREDITS_CURRENCY_ITEM_ID));
		new CarsDatabase("van", new Color32(1, 2, 3, 255), new Color32(4, 5, 6, 255)).writeToDB();
		Launch(false);
		var read = new CarsDatabase();
		read.readFromDB("van");
		// Colours read back with alpha 1 whatever alpha was written, and an unsaved name reads as
		// black.
		Assert.Equal(new Color32(1, 2, 3, 1), read.getCColor());
		Assert.Equal(new Color32(4, 5, 6, 1), read.getNColor());
		read.readFromDB("unsaved");
		Assert.Equal(new Color32(0, 0, 0, 1), read.getCColor());
	}
}
