/*
 * Plays the boss's defeat sequence. On enable it clears the boss's hit flag, marks the boss
 * defeated and starts a blink that lasts timeToBlinkFor seconds. It then counts soft-update time
 * until the blink ends, spawns coin plumes at its position and disables itself. Disabling returns
 * the object to its pool and clears the VelKoz bundle pools and the coin trail pool.
 */
using LegendaryTools;
using UnityEngine;
using System;
using System.Xml.Serialization;

public class VelKozBlinkAndDestroyBehavior : MonoBehaviour
{
	public float timeToBlinkFor;

	private float currentTotalTime;
	private GameObjectPool pool;

	private void Awake()
	{
		// Pooled instances carry a "(Clone)" suffix, so it is stripped to find the pool this
		// object was spawned from.
		pool = PrefabManager.instance.ObjectPool (gameObject.name.Replace ("(Clone)", string.Empty));
	}

	private void OnEnable()
	{
		VelKozBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss ();
		VelKozAnimationController.instance.SetBlinkEnabled (true, timeToBlinkFor);
		currentTotalTime = 0.0f;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (pool != null) {
			pool.Unspawn (gameObject);
		}
		PrefabManager.instance.ClearPoolsForBundle("VelKoz");
		PrefabManager.instance.ObjectPool ("coinTrail").DestroyPool ();
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTotalTime += Time.deltaTime;
		if (currentTotalTime >= timeToBlinkFor) {
			BossDefeatEffectManager.instance.MakeCoinPlumes (transform.position);
			// Disabling runs OnDisable, which unspawns this object and tears down the pools.
			enabled = false;
		}
	}
}
