using UnityEngine;
using System.Collections.Generic;

//	Holds a pool for each prefab, by the prefab's name; the prefabs themselves are built by PrefabLibrary.
public class PrefabManager : MonoBehaviour
{
	private static PrefabManager mInstance;
	public static PrefabManager instance { get { return mInstance; } }

	private Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();
	private bool initialized = false;

	void Awake()
	{
		mInstance = this;
	}

	//	Builds the pools of the prefabs every screen uses.
	public void Initialize()
	{
		foreach (string name in PrefabLibrary.PreloadedNames)
		{
			ObjectPool(name);
		}
		initialized = true;
	}

	public float PercentageLoaded()
	{
		return initialized ? 1f : 0f;
	}

	public GameObjectPool ObjectPool(string name)
	{
		GameObjectPool pool;
		if (!pools.TryGetValue(name, out pool))
		{
			GameObject prefab = PrefabLibrary.Build(name);
			if (prefab == null)
			{
				Debug.LogError("PrefabManager: no prefab named " + name);
				return null;
			}
			pool = new GameObjectPool(prefab, transform);
			pools[name] = pool;
		}
		return pool;
	}

	//	The instances the pools keep woke in the level they were spawned in (they hold on to its camera and managers):
	//	a new level spawns them anew from the prefabs.
	void OnLevelWasLoaded(int level)
	{
		foreach (GameObjectPool pool in pools.Values)
		{
			pool.DestroyPool();
		}
	}

	//	A boss's prefabs come in its own bundle: when the boss is gone, its pools go with it.
	public void ClearPoolsForBundle(string bundle)
	{
		foreach (string name in PrefabLibrary.NamesInBundle(bundle))
		{
			GameObjectPool pool;
			if (pools.TryGetValue(name, out pool))
			{
				pool.DestroyPool();
				pools.Remove(name);
			}
		}
	}
}
