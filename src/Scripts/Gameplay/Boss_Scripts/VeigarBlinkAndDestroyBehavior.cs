/*
 * Runs the blink-out once the Veigar boss is beaten. Enabling it clears the hit flag, reports the
 * defeat, starts the blink animation and resets a timer that SoftUpdate advances. When the timer
 * reaches timeToBlinkFor, coin plumes spawn and the component disables itself. OnDisable then
 * returns the object to its pool and tears down the Veigar bundle pools and the coinTrail pool.
 */
using System;
using UnityEngine;

public class VeigarBlinkAndDestroyBehavior : MonoBehaviour {
	public float timeToBlinkFor;
	private float currentTotalTime;
	private GameObjectPool pool;
	
	private void Awake() {
		// Pool names match the prefab name, so the "(Clone)" suffix Unity adds to instantiated
		// copies is removed before the lookup.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
	}
	
	private void OnEnable() {
		VeigarBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		VeigarAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		currentTotalTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (pool != null) {
			pool.Unspawn(gameObject);
		}
		PrefabManager.instance.ClearPoolsForBundle("Veigar");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		currentTotalTime += Time.deltaTime;
		if (currentTotalTime >= timeToBlinkFor) {
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			enabled = false;
		}
	}
}
