// Stand-in for the Unity engine: rendering, animation and sound components. Nothing is drawn; an
// AudioSource prints the clip that it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name gives a new Shader in this stub; Unity returns null when no shader has that
			// name.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		internal bool asset;
		internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;

		public void SetColor(string property, Color color)
		{
			properties[property] = color;
		}

		public Color GetColor(string property)
		{
			return properties.TryGetValue(property, out object c) ? (Color)c : Color.white;
		}

		public void SetFloat(string property, float value)
		{
			properties[property] = value;
		}
	}

	public class Renderer : Behaviour
	{
		Material current;

		public Material material
		{
			get
			{
				if (current != null && current.asset)
				{
					var copy = new Material { name = current.name, shader = current.shader };
					foreach (var p in current.properties)
					{
						copy.properties[p.Key] = p.Value;
					}
					current = copy;
				}
				return current;
			}
			set { current = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			if (volume > 0f)
			{
				Console.WriteLine("[sound] " + (clip == null ? "none" : clip.name));
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class Animator : Behaviour
	{
		internal float normalizedTime;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { normalizedTime = normalizedTime };
		}

		public bool IsInTransition(int layer)
		{
			// Always false here, unlike Unity, which reports whether a transition is under way.
			return false;
		}
	}
}
