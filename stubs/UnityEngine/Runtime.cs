// Stand-in for the Unity engine: time, input, screen, player prefs, resources, level loading,
// coroutine yields, WWW, logging and the social API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly List<string> joysticks = new List<string>();

		public static int touchCount { get { return touches.Length; } }

		public static float GetAxis(string axisName)
		{
			// An axis with no entry gives 0 in this stub, while Unity throws an ArgumentException
			// for an axis that is not set up.
			return axes.TryGetValue(axisName, out float value) ? value : 0f;
		}

		public static string[] GetJoystickNames()
		{
			return joysticks.ToArray();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 screen unless code assigns these; Unity reports the real display.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static string file;

		public static void Load(string path)
		{
			file = path;
			ints.Clear();
			if (File.Exists(path))
			{
				foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
				{
					ints[pair[0]] = int.Parse(pair[1]);
				}
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void Save()
		{
			if (file != null)
			{
				// Nothing is written until Load has named a file, while Unity's Save always stores
				// the prefs.
				File.WriteAllLines(file, ints.Select(p => p.Key + "=" + p.Value));
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out Object asset))
			{
				string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				asset = file == null ? null : Read(file);
				if (asset != null)
				{
					asset.name = Path.GetFileName(path);
				}
				loaded[path] = asset;
			}
			return asset;
		}

		static Object Read(string file)
		{
			switch (Path.GetExtension(file))
			{
				case ".wav": return new AudioClip();
				case ".png": return new Sprite();
				case ".mat": return new Material { asset = true };
				case ".shader": return new Shader();
			}
			GameObject g = Host.Prefab(new GameObject());
			string[] lines = File.ReadAllLines(file);
			if (Path.GetExtension(file) == ".obj")
			{
				Vector3[] v = lines.Where(l => l.StartsWith("v ")).Select(l => l.Split(' ').Skip(1).Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray()).Select(a => new Vector3(a[0], a[1], a[2])).ToArray();
				var min = new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z));
				var max = new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
				g.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds((min + max) * 0.5f, max - min) };
				g.AddComponent<MeshRenderer>();
				return g;
			}
			foreach (string line in lines.Where(l => l.Trim().Length > 0))
			{
				g.AddComponent(typeof(Object).Assembly.GetTypes().First(t => t.Name == line.Trim()));
			}
			return g;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool Done()
		{
			return true;
		}
	}

	public class WaitForSeconds : YieldInstruction
	{
		readonly float until;

		public WaitForSeconds(float seconds)
		{
			until = Time.time + seconds;
		}

		internal override bool Done()
		{
			return Time.time >= until - 1E-04f;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal override bool Done()
		{
			return !Application.isLoadingLevel;
		}
	}

	public static class Application
	{
		public static bool isLoadingLevel;
		public static string loadedLevelName;

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			isLoadingLevel = true;
			Host.pendingLevel = levelName;
			return new AsyncOperation();
		}

		public static void OpenURL(string url)
		{
			// Only prints the address; Unity opens it in the system browser.
			Console.WriteLine("[open] " + url);
		}
	}

	public class WWW : YieldInstruction
	{
		public string text;
		public string error;

		public WWW(string url)
		{
			try
			{
				using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				{
					// The download finishes inside the constructor, so the game waits here and the
					// yield is done at once; Unity's WWW downloads in the background and a
					// coroutine waits on it.
					HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					error = response.IsSuccessStatusCode ? null : response.StatusCode.ToString();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}

	public static class Handheld
	{
		public static void ClearShaderCache() { }
	}

	public static class Social
	{
		public static ISocialPlatform Active = new Offline();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}

		class Offline : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
			public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
			public void ShowLeaderboardUI() { }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}
}
