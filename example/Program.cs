// The host's part, which Unity plays in the game: it builds the scene being loaded, runs frames of
// 1/30 s and passes the player's typed commands on (see the README).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		int pad = Array.IndexOf(args, "--pad");
		int ads = Array.IndexOf(args, "--ads");
		AdsStandIn.skipped = ads >= 0 && args[ads + 1] == "skip";
		AdsStandIn.unityAdsReady = ads < 0 || AdsStandIn.skipped || args[ads + 1] == "unity";
		AdsStandIn.adColonyReady = ads < 0 || AdsStandIn.skipped || args[ads + 1] == "adcolony";
		Launch(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt", pad < 0 ? new string[0] : new[] { args[pad + 1] });
		Console.WriteLine("MainMenu loaded. Type a command (see the README), e.g. show, nextCar, wait 2.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	public static void Launch(string prefsFile, params string[] pads)
	{
		PlayerPrefs.Load(prefsFile);
		Input.joysticks.Clear();
		Input.joysticks.AddRange(pads);
		Host.scenes["MainMenu"] = Scenes.MainMenu;
		Host.scenes["Game"] = Scenes.Game;
		Host.LoadScene("MainMenu");
		Host.Frame(1f / 30f);
	}

	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : null;
		MonoBehaviour manager = (MonoBehaviour)Host.Find<MenuManager>() ?? Host.Find<RoadManager>();
		switch (words.FirstOrDefault())
		{
			case null:
				return;
			case "wait":
				Host.Run(float.Parse(arg));
				return;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(arg), 0f, 0f);
				return;
			case "axis":
				Input.axes[arg] = float.Parse(words[2]);
				return;
			case "touch":
				Input.touches = new[] { new Touch { position = new Vector2(float.Parse(arg), float.Parse(words[2])), phase = TouchPhase.Began } };
				Host.Frame(1f / 30f);
				Input.touches[0].phase = TouchPhase.Stationary;
				return;
			case "drag":
				Input.touches[0].phase = TouchPhase.Moved;
				Input.touches[0].deltaPosition = new Vector2(float.Parse(arg), 0f);
				Input.touches[0].position.x += float.Parse(arg);
				Host.Frame(1f / 30f);
				Input.touches[0].phase = TouchPhase.Stationary;
				return;
			case "untouch":
				Input.touches = new Touch[0];
				return;
			case "answer":
				MobileNativeDialog.Answer(arg == "yes" ? MNDialogResult.YES : MNDialogResult.NO);
				return;
			case "select":
			case "deselect":
				var data = new BaseEventData(EventSystem.current) { selectedObject = GameObject.Find(arg) };
				manager.GetType().GetMethod(words[0] == "select" ? "OnButtonSelect" : "OnButtonDeselect").Invoke(manager, new object[] { data });
				return;
			case "show":
				foreach (GameObject g in Host.sceneObjects.Where(g => g.GetComponent<Text>() != null && g.GetComponent<Text>().enabled))
				{
					Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text);
				}
				Console.WriteLine("credits: " + PlayerPrefs.GetInt("money", 0));
				Car car = Host.Find<Car>();
				if (car != null)
				{
					Console.WriteLine("car speed " + car.carSpeed.ToString("0.0") + " at " + car.transform.position);
				}
				return;
		}
		MethodInfo method = manager.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
		if (method == null)
		{
			Console.WriteLine("unknown command: " + words[0]);
			return;
		}
		method.Invoke(manager, null);
	}
}
