// Stand-in for the pooling plug-in: named spawn pools that reuse despawned copies of prefabs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools are made on first lookup by name. Each pool keeps despawned copies per prefab,
/// deactivated, and Spawn reuses the last one freed before making a new copy.
/// </summary>
public static class PoolManager
{
	public static readonly SpawnPoolTable Pools = new SpawnPoolTable();
}

public class SpawnPoolTable
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	public SpawnPool this[string name]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(name, out pool))
				pools[name] = pool = new SpawnPool(name);
			return pool;
		}
	}
}

public class SpawnPool
{
	public readonly string poolName;

	readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	readonly Dictionary<GameObject, List<GameObject>> idle = new Dictionary<GameObject, List<GameObject>>();

	public SpawnPool(string name)
	{
		poolName = name;
	}

	public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> free;
		if (idle.TryGetValue(prefab, out free))
		{
			while (free.Count > 0)
			{
				GameObject go = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
				if (go == null)
				{
					prefabOf.Remove(go);
					continue;
				}
				go.transform.position = position;
				go.transform.rotation = rotation;
				go.SetActive(true);
				return go;
			}
		}
		GameObject copy = (GameObject)Object.Instantiate(prefab, position, rotation);
		prefabOf[copy] = prefab;
		return copy;
	}

	public void Despawn(GameObject instance)
	{
		GameObject prefab;
		if (instance == null || !prefabOf.TryGetValue(instance, out prefab))
		{
			Debug.LogWarning("Pool " + poolName + " did not spawn " + (instance == null ? "null" : instance.name));
			return;
		}
		List<GameObject> free;
		if (!idle.TryGetValue(prefab, out free))
			idle[prefab] = free = new List<GameObject>();
		if (free.Contains(instance))
			return;
		instance.SetActive(false);
		free.Add(instance);
	}
}
