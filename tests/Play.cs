/*
 * Lets tests drive Program with typed commands. Launch resets the game model, input and captured
 * console output, then starts Program on a prefs file. Do sends commands in order, and Said hands
 * back what was printed. The prefs path, the output writer and the ad and store flags are static
 * and shared, so the assembly attribute turns off parallel test runs. Most other members look up
 * scene objects or place a race, walkers and traffic around the hero.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the example does: a launch, then typed commands.
static class Play
{
	/// <summary>
	/// This path is kept between launches, so Launch(false) reopens the same PlayerPrefs file.
	/// </summary>
	static string prefs;
	public static StringWriter output;

	public static void Launch(bool fresh = true, params string[] pads)
	{
		if (fresh)
		{
			prefs = Path.GetTempFileName();
			AdsStandIn.unityAdsReady = AdsStandIn.adColonyReady = true;
			AdsStandIn.skipped = SoomlaStore.marketPays = false;
			PlayGamesPlatform.Instance.achievements.Clear();
		}
		GameModel.gameLoaded = false;
		GameModel.lastCar = GameModel.controlMode = 0;
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Input.axes.Clear();
		output = new StringWriter();
		Console.SetOut(output);
		Program.Launch(prefs, pads);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}

	public static string Said()
	{
		string said = output.ToString();
		// Clearing after the read makes each Said return only what was printed since the last
		// call.
		output.GetStringBuilder().Clear();
		return said;
	}

	public static MenuManager Menu { get { return Host.Find<MenuManager>(); } }
	public static RoadManager Road { get { return Host.Find<RoadManager>(); } }
	public static Car Hero { get { return Host.Find<Car>(); } }
	public static int Credits { get { return PlayerPrefs.GetInt("money", 0); } }

	public static string Text(GameObject g)
	{
		return g.GetComponent<Text>().text;
	}

	// A race past its countdown, signed in, driving at the start speed in the lane between the traffic's.
	public static void Race(params string[] pads)
	{
		// The hero is moved to x 3.5 with its height and distance kept.
		Launch(true, pads);
		Do("wait 2.5", "startGame", "wait 4.2");
		Vector3 p = Hero.transform.position;
		Hero.transform.position = new Vector3(3.5f, p.y, p.z);
	}

	public static GameObject Walker(float dz)
	{
		Vector3 p = Hero.transform.position;
		GameObject walker = EZ_Pooling.EZ_PoolManager.Spawn(Road.peoples[0], new Vector3(p.x, -17.37f, p.z + dz), Quaternion.identity).gameObject;
		walker.AddComponent<People>();
		return walker;
	}

	public static GameObject Traffic(float dx, float dz)
	{
		Vector3 p = Hero.transform.position;
		Road.generateCar(new Vector3(p.x + dx, -17.57f, p.z + dz));
		// The spawned car is picked as the npc car whose z lies closest to the requested one.
		return GameObject.FindGameObjectsWithTag("npc_car").OrderBy(g => Math.Abs(g.transform.position.z - p.z - dz)).First();
	}

	public static float Yaw(Transform t)
	{
		// For a turn about y alone, y = sin(θ/2) and w = cos(θ/2), so twice atan2(y, w) is θ in
		// degrees. For example, a 90° turn gives y = w ≈ 0.707 and atan2 45°.
		return (float)(2.0 * Math.Atan2(t.rotation.y, t.rotation.w) * 180.0 / Math.PI);
	}
}
