// Stand-in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		public static Object Instantiate(Object original)
		{
			// The cast throws for anything but a GameObject in this stub, while Unity also clones
			// components and assets.
			GameObject source = (GameObject)original;
			var map = new Dictionary<object, object>();
			Host.deferAwake++;
			GameObject copy = source.Copy(map, null);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, pair.Value, map);
				}
			}
			Host.deferAwake--;
			Host.AwakePending();
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every instance field is copied except [NonSerialized] ones, private fields
					// included; Unity copies only fields it serializes, so private fields without
					// SerializeField keep their defaults there.
					if (f.IsDefined(typeof(NonSerializedAttribute)))
					{
						continue;
					}
					object value = f.GetValue(from);
					f.SetValue(to, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
				}
			}
		}

		public static void Destroy(Object obj)
		{
			Host.Destroy(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;
		bool active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				Host.AwakeAll(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m)
			{
				Host.Added(m);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public static GameObject[] FindGameObjectsWithTag(string value)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return Host.sceneObjects.Where(g => g.tag == value).ToArray();
		}

		public static GameObject Find(string value)
		{
			return Host.sceneObjects.FirstOrDefault(g => g.name == value);
		}

		internal GameObject Copy(Dictionary<object, object> map, Transform parent)
		{
			var copy = new GameObject(name);
			copy.tag = tag;
			copy.active = active;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)).ToList())
			{
				map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.Copy(map, copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public bool CompareTag(string value)
		{
			return owner.tag == value;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it runs no OnEnable or OnDisable, unlike Unity's enabled
		/// property.
		/// </summary>
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}
}
