// Stands in for the PoolManager pooling plug-in: PoolManager.Pools[name], SpawnPool.Spawn(prefab)
// and SpawnPool.Despawn(instance, seconds). A pool is a component on an object named after it, made
// by the scene set-up with PoolManager.Pools.Create(name). Spawn reuses a despawned copy of the
// prefab or makes a new one; spawned and despawned copies get OnSpawned / OnDespawned.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	// An unknown name throws, as VoicesObject expects when its language has no pool.
	public SpawnPool this[string key]
	{
		get
		{
			SpawnPool pool;
			if (!pools.TryGetValue(key, out pool))
				throw new UnityException("No pool named " + key);
			return pool;
		}
	}

	// For the scene set-up (host): makes the pool of that name, replacing one of an earlier scene.
	public SpawnPool Create(string name)
	{
		SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
		pools[name] = pool;
		return pool;
	}

	// A pool goes with its scene.
	internal void Remove(SpawnPool pool)
	{
		foreach (KeyValuePair<string, SpawnPool> p in pools)
			if (p.Value == pool)
			{
				pools.Remove(p.Key);
				return;
			}
	}
}

public class SpawnPool : MonoBehaviour
{
	// The prefab of every copy this pool made, and the despawned copies waiting for reuse.
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly Dictionary<Transform, Stack<Transform>> despawned = new Dictionary<Transform, Stack<Transform>>();

	void OnDestroy()
	{
		PoolManager.Pools.Remove(this);
	}

	public Transform Spawn(Transform prefab)
	{
		Transform instance;
		Stack<Transform> free;
		if (despawned.TryGetValue(prefab, out free) && free.Count > 0)
		{
			instance = free.Pop();
			instance.position = prefab.position;
			instance.rotation = prefab.rotation;
		}
		else
		{
			instance = (Transform)Instantiate(prefab);
			instance.parent = transform;
			prefabOf[instance] = prefab;
		}
		instance.gameObject.SetActive(true);
		instance.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance;
	}

	public void Despawn(Transform instance, float seconds)
	{
		if (!prefabOf.ContainsKey(instance))
			throw new UnityException(instance.name + " was not spawned by pool " + name);
		StartCoroutine(DespawnAfter(instance, seconds));
	}

	IEnumerator DespawnAfter(Transform instance, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		instance.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		Stack<Transform> free;
		if (!despawned.TryGetValue(prefabOf[instance], out free))
			despawned[prefabOf[instance]] = free = new Stack<Transform>();
		free.Push(instance);
	}
}
