/*
 * Plays the boss's defeat sequence. Enabling it clears the hit flag, marks the boss defeated and
 * starts blinking. SoftUpdate waits timeToBlinkFor, spawns coin plumes and disables the behaviour.
 * OnDisable returns the object to its pool and clears the Twitch and coinTrail pools.
 */
using UnityEngine;

public class TwitchBlinkAndDestroyBehavior : MonoBehaviour {
	public float			timeToBlinkFor;

	private float			currentTotalTime;

	private GameObjectPool	pool;

	private void Awake() {
		// The pool is keyed by the prefab name, so the "(Clone)" suffix that Unity adds to
		// instances is stripped.
		pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
	}

	private void OnEnable() {
		TwitchBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();
		TwitchAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
		currentTotalTime = 0f;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if (pool != null) {
			pool.Unspawn(this.gameObject);
		}
		PrefabManager.instance.ClearPoolsForBundle("Twitch");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	private void SoftUpdate(GameObject dispatcher) {
		currentTotalTime += Time.deltaTime;

		if (currentTotalTime >= timeToBlinkFor) {
			BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
			this.enabled = false;
		}
	}
}
