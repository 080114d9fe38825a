// Stand-in for the Unity engine: plain physics with axis-aligned collider bounds, collision enter
// messages, rigidbody velocity, raycasts and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Behaviour
	{
		internal abstract Bounds? local { get; }

		public Bounds bounds
		{
			get
			{
				Bounds b = local ?? new Bounds();
				Vector3 e = Vector3.Scale(b.size, transform.lossyScale);
				Quaternion r = transform.rotation;
				Vector3 size = (r * new Vector3(e.x, 0f, 0f)).Abs() + (r * new Vector3(0f, e.y, 0f)).Abs() + (r * new Vector3(0f, 0f, e.z)).Abs();
				return new Bounds(transform.TransformPoint(b.center), size);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override Bounds? local { get { return new Bounds(center, size); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		internal override Bounds? local { get { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override Bounds? local { get { return sharedMesh?.bounds; } }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// Mode and mass are ignored: each call adds force times deltaTime to velocity, whereas
			// Unity divides Force by mass and skips deltaTime for Impulse and VelocityChange.
			velocity = velocity + force * Time.deltaTime;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> colliders { get { return Host.sceneObjects.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && c.local != null).ToList(); } }

		internal static void Step()
		{
			List<Collider> all = colliders;
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Bounds ba = a.bounds, bb = b.bounds;
					// Overlapping colliders on different objects get OnCollisionEnter with no
					// Rigidbody needed and never a stay or exit message; Unity needs a
					// non-kinematic Rigidbody in the pair.
					if (a.gameObject == b.gameObject || !Enumerable.Range(0, 3).All(k => ba.min[k] < bb.max[k] && bb.min[k] < ba.max[k]))
					{
						continue;
					}
					now.Add((a, b));
					if (!touching.Contains((a, b)))
					{
						Vector3 lo = new Vector3(Math.Max(ba.min.x, bb.min.x), Math.Max(ba.min.y, bb.min.y), Math.Max(ba.min.z, bb.min.z));
						Vector3 hi = new Vector3(Math.Min(ba.max.x, bb.max.x), Math.Min(ba.max.y, bb.max.y), Math.Min(ba.max.z, bb.max.z));
						var contact = new ContactPoint[] { new ContactPoint { point = (lo + hi) * 0.5f } };
						Enter(a.gameObject, new Collision { gameObject = b.gameObject, contacts = contact });
						Enter(b.gameObject, new Collision { gameObject = a.gameObject, contacts = contact });
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Enter(GameObject g, Collision collision)
		{
			foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
			{
				Host.Send(m, "OnCollisionEnter", collision);
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in colliders)
			{
				Bounds b = c.bounds;
				// Starting near at zero lets a ray that begins inside a collider hit it at
				// distance 0, while Unity's raycast misses colliders it starts inside.
				float near = 0f, far = float.MaxValue;
				for (int k = 0; k < 3 && near <= far; k++)
				{
					if (ray.direction[k] == 0f)
					{
						far = ray.origin[k] >= b.min[k] && ray.origin[k] <= b.max[k] ? far : -1f;
						continue;
					}
					float t1 = (b.min[k] - ray.origin[k]) / ray.direction[k], t2 = (b.max[k] - ray.origin[k]) / ray.direction[k];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
				{
					hit = new RaycastHit { collider = c, distance = near };
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main { get { return Host.sceneObjects.Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 offset = new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit, 0f);
			return new Ray { origin = transform.TransformPoint(offset), direction = transform.rotation * new Vector3(0f, 0f, 1f) };
		}
	}
}
