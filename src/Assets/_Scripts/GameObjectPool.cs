/*
 * Reuses instances of a single prefab. Spawn takes the last instance in the available list, or
 * instantiates a new one, then places, activates and records it as spawned. Unspawn deactivates an
 * instance, reparents it under the holder and moves it back to available. DestroyPool destroys the
 * instances in both lists.
 */
using UnityEngine;
using System.Collections.Generic;

//	Instances of one prefab: Spawn takes an unspawned one (or makes a new one) and Unspawn puts it back, inactive, under the pool.
public class GameObjectPool
{
	private GameObject prefab;
	private Transform holder;
	private List<GameObject> available = new List<GameObject>();
	private List<GameObject> spawned = new List<GameObject>();

	public GameObjectPool(GameObject prefab, Transform holder)
	{
		this.prefab = prefab;
		this.holder = holder;
	}

	public GameObject GetPrefab()
	{
		return prefab;
	}

	public GameObject Spawn()
	{
		return Spawn(prefab.transform.position, prefab.transform.rotation, Vector3.zero, null);
	}

	public GameObject Spawn(Vector3 position)
	{
		return Spawn(position, prefab.transform.rotation, Vector3.zero, null);
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		return Spawn(position, rotation, Vector3.zero, null);
	}

	//	A scale of zero keeps the prefab's scale.
	public GameObject Spawn(Vector3 position, Quaternion rotation, Vector3 scale, Transform parent = null)
	{
		GameObject obj = null;
		// An entry destroyed elsewhere compares equal to null, so it is dropped and the next one
		// is tried; once the list is empty, the code falls through to Instantiate.
		while (obj == null && available.Count > 0)
		{
			obj = available[available.Count - 1];
			available.RemoveAt(available.Count - 1);
		}
		if (obj == null)
		{
			// Kept inactive until the SetActive(true) below, so that it is enabled only after it
			// has been placed, as a reused instance is.
			obj = Object.Instantiate(prefab) as GameObject;
			obj.SetActive(false);
		}
		obj.transform.parent = parent;
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.transform.localScale = scale == Vector3.zero ? prefab.transform.localScale : scale;
		spawned.Add(obj);
		obj.SetActive(true);
		return obj;
	}

	public void Unspawn(GameObject obj)
	{
		// Objects not in spawned are ignored, including ones already unspawned, so a second
		// Unspawn adds no duplicate to available.
		if (obj == null || !spawned.Remove(obj))
		{
			return;
		}
		obj.SetActive(false);
		obj.transform.parent = holder;
		available.Add(obj);
	}

	public void UnspawnAll()
	{
		foreach (GameObject obj in spawned.ToArray())
		{
			Unspawn(obj);
		}
		spawned.Clear();
	}

	//	Destroys every instance, spawned or not.
	public void DestroyPool()
	{
		foreach (GameObject obj in spawned)
		{
			if (obj != null)
			{
				Object.Destroy(obj);
			}
		}
		foreach (GameObject obj in available)
		{
			if (obj != null)
			{
				Object.Destroy(obj);
			}
		}
		spawned.Clear();
		available.Clear();
	}
}
