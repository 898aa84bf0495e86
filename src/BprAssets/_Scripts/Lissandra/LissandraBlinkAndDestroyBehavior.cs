/*
 * Runs once when the defeated boss object is enabled. It marks the boss defeated, turns powerups
 * back on, restores the game time scale, starts a camera move to an offset from the player and
 * spawns coin plumes, then disables itself straight away. Disabling sends the object back to its
 * pool and clears the Lissandra and coinTrail pools. The ground stays frozen until the camera move
 * reports arrival.
 */
using UnityEngine;

public class LissandraBlinkAndDestroyBehavior : MonoBehaviour {
	public float timeToBlinkFor;
	public float timeBetweenStates;
	public float timeToShiftPerspectiveBack;

	GameObjectPool pool;
	MoveToPositionRelativeToTargetBehavior relativeMovement;
	PlayerMovementBehavior playerMovement;

	void Awake() {
		// The pool is looked up by the object's name with "(Clone)" removed, so an instantiated
		// copy finds the pool named after its prefab.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
		GameObject player = ChampionManager.instance.player;
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = player.transform;
		playerMovement = player.GetComponent<PlayerMovementBehavior>();
	}

	void OnEnable() {
		LissandraBossManager.instance.isBeingHit = false;
		BossManager.instance.DefeatBoss();

		PowerupManager.instance.enabled = true;
		Time.timeScale = GameManager.instance.gameTimeScale;

		relativeMovement.relativeDestination = new Vector3(0.9f, 0, 0);
		relativeMovement.timeToArriveAtDestination = 1.5f;
		relativeMovement.OnArrival += UnfreezeGround;
		relativeMovement.enabled = true;
		BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
		// Disabling inside OnEnable makes Unity call OnDisable right away, so the unspawn and pool
		// clearing happen in the same frame.
		enabled = false;
	}

	void OnDisable() {
		if (pool != null) {
			pool.Unspawn(gameObject);
		}
		PrefabManager.instance.ClearPoolsForBundle("Lissandra");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	void UnfreezeGround(GameObject e) {
		// Unsubscribing first means each enable's subscription fires at most once and handlers
		// don't pile up across enables.
		relativeMovement.OnArrival -= UnfreezeGround;
		playerMovement.groundIsFrozen = false;
	}
}
