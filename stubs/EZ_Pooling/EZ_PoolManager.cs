// Stand-in for the EZ_Pooling library: Spawn reuses an inactive copy of the same prefab or
// instantiates one; Despawn deactivates it for reuse.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EZ_Pooling
{
	public static class EZ_PoolManager
	{
		static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();

		public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			if (!pools.TryGetValue(prefab, out List<Transform> pool))
			{
				pools[prefab] = pool = new List<Transform>();
			}
			pool.RemoveAll(t => t == null);
			Transform item = pool.FirstOrDefault(t => !t.gameObject.activeSelf);
			if (item == null)
			{
				item = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				pool.Add(item);
			}
			item.position = position;
			item.rotation = rotation;
			item.gameObject.SetActive(true);
			return item;
		}

		public static void Despawn(Transform item)
		{
			item.gameObject.SetActive(false);
		}
	}
}
