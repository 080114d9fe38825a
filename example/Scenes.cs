// The host's part: the two scenes, with only the objects and components that the scripts look up or
// are wired with. Prefabs are blank boxes with colliders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	public static void MainMenu()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 1f, -10f);
		new GameObject("EventSystem").AddComponent<EventSystem>();
		var draggable = new GameObject("Draggable");
		draggable.tag = "Draggable";
		draggable.AddComponent<BoxCollider>().size = new Vector3(40f, 20f, 0.1f);
		draggable.transform.position = new Vector3(0f, 1f, -5f);
		var menu = Wire<MenuManager>(new Dictionary<string, Type[]> {
			{ "myMoney", new[] { typeof(Text) } },
			{ "priceCar", new[] { typeof(Text) } },
			{ "carColor", new[] { typeof(Button), typeof(Image) } },
			{ "arrowLeft", new[] { typeof(Image) } },
			{ "arrowRight", new[] { typeof(Image) } },
			{ "soundBtn", new[] { typeof(Image) } },
			{ "musicBtn", new[] { typeof(Image) } },
			{ "controlsBtn", new[] { typeof(Image) } },
			{ "replayBtn", new[] { typeof(Image) } },
			{ "shop", new[] { typeof(Text), typeof(SFAnimator) } },
			{ "colorPicker", new[] { typeof(Text), typeof(SFAnimator) } },
			{ "settingsBg", new[] { typeof(Text), typeof(GEAnim) } },
			{ "logotypeAnim", new[] { typeof(Animator) } },
		}, "shop colorPicker settingsBg logotype", "priceCar:unlockCar logotypeAnim:logotype");
		menu.shop.GetComponent<Text>().text = "buy1000 buy2500 buy6000 buy10000 showNoAds showRestoreIAP hideShopPopup";
		menu.colorPicker.GetComponent<Text>().text = "color1 ... color8 resetColor hideColorPopup";
		menu.settingsBg.GetComponent<Text>().text = "changeMusicSettings changeSoundSettings changeControlsSettings changeReplaysSettings";
		menu.currentCar = new GameObject("Showroom car");
		menu.currentCar.AddComponent<MeshFilter>();
		menu.currentCar.AddComponent<MeshRenderer>();
		menu.currentCar.AddComponent<MeshCollider>();
		menu.currentCar.AddComponent<CarShowcase>();
		menu.mainAudio = new GameObject("Menu music").AddComponent<AudioSource>();
		menu.mainAudio.clip = new AudioClip { name = "menu music" };
		menu.mainAudio.loop = true;
		menu.mainAudio.volume = 0f;
		menu.mainAudio.Play();
	}

	public static void Game()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		var hero = new GameObject("Player car");
		hero.tag = "hero";
		hero.AddComponent<MeshFilter>();
		hero.AddComponent<MeshRenderer>();
		hero.AddComponent<AudioSource>();
		hero.AddComponent<AudioSource>();
		hero.AddComponent<BoxCollider>().size = GameModel.collider;
		hero.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		hero.transform.position = new Vector3(0.31f, -17.38198f, 3f);
		Car car = hero.AddComponent<Car>();
		car.carSpeed = 15f;
		car.bloodTexture = Host.Prefab(new GameObject("Blood")).transform;
		var road = Wire<RoadManager>(new Dictionary<string, Type[]> {
			{ "score", new[] { typeof(Text) } },
			{ "speed", new[] { typeof(Text) } },
			{ "countdown", new[] { typeof(Text) } },
			{ "scoreEarned", new[] { typeof(Text) } },
			{ "moneyEarned", new[] { typeof(Text) } },
			{ "pauseBg", new[] { typeof(Text), typeof(SFAnimator) } },
			{ "gameoverBg", new[] { typeof(Text), typeof(SFAnimator) } },
			{ "extraLife", new[] { typeof(Text) } },
			{ "highSpeed", new[] { typeof(Text), typeof(SFAnimatorLeft) } },
			{ "extraLifeProgress", new[] { typeof(UIProgressBar) } },
			{ "trailLeft", new[] { typeof(TrailRenderer) } },
			{ "trailRight", new[] { typeof(TrailRenderer) } },
		}, "highSpeed", "scoreEarned:gameoverBg moneyEarned:gameoverBg extraLifeProgress:extraLife");
		road.pauseBg.GetComponent<Text>().text = "PAUSED";
		road.gameoverBg.GetComponent<Text>().text = "GAME OVER";
		road.extraLife.GetComponent<Text>().text = "Extra life? Watch a video";
		road.highSpeed.GetComponent<Text>().text = "HIGH SPEED!";
		road.extraLifeProgress.GetComponent<UIProgressBar>().filler = new GameObject("filler").transform;
		road.hero = hero;
		road.audioSystem = new GameObject("Game music").AddComponent<AudioSource>();
		road.parkChunk = new[] { Chunk("Park") };
		road.countrysideChunk = new[] { Chunk("Countryside") };
		road.precityChunk = new[] { Chunk("Precity") };
		road.cityChunk = new[] { Chunk("City") };
		road.cars = new[] { Traffic("Sedan", new Vector3(2.5f, 2.4f, 5.7f)), Traffic("Van", new Vector3(2.8f, 3.5f, 6.3f)) };
		road.peoples = new[] { Walker("Walker"), Walker("Jogger") };
	}

	static T Wire<T>(Dictionary<string, Type[]> components, string hidden, string parents) where T : MonoBehaviour
	{
		var manager = new GameObject(typeof(T).Name);
		manager.AddComponent<AudioSource>();
		T script = manager.AddComponent<T>();
		var objects = new Dictionary<string, GameObject>();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				var g = new GameObject(field.Name);
				foreach (Type type in components.GetValueOrDefault(field.Name, Type.EmptyTypes))
				{
					g.AddComponent(type);
				}
				g.SetActive(!hidden.Split(' ').Contains(field.Name));
				field.SetValue(script, objects[field.Name] = g);
			}
		}
		foreach (string[] pair in Array.ConvertAll(parents.Split(' '), p => p.Split(':')))
		{
			objects[pair[0]].transform.parent = objects[pair[1]].transform;
		}
		return script;
	}

	static Transform Chunk(string name)
	{
		var chunk = new GameObject(name);
		Obstacle(chunk, "staticHeavy", new Vector3(8.7f, -18f, 13.48f));
		Obstacle(chunk, "staticLight", new Vector3(-8.43f, -18f, 13.48f));
		return Host.Prefab(chunk).transform;
	}

	static void Obstacle(GameObject chunk, string tag, Vector3 position)
	{
		var obstacle = new GameObject(tag);
		obstacle.tag = tag;
		obstacle.AddComponent<BoxCollider>().size = new Vector3(1.5f, 2f, 1.5f);
		obstacle.AddComponent<Rigidbody>();
		obstacle.transform.parent = chunk.transform;
		obstacle.transform.localPosition = position;
	}

	static Transform Traffic(string name, Vector3 size)
	{
		var car = new GameObject(name);
		BoxCollider box = car.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0f, size.y / 2f, 0f);
		return Host.Prefab(car).transform;
	}

	static Transform Walker(string name)
	{
		var walker = new GameObject(name);
		walker.AddComponent<Animator>();
		return Host.Prefab(walker).transform;
	}
}
