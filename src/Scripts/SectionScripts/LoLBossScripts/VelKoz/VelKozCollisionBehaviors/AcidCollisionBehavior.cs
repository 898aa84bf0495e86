/*
 * An acid shot that, on touching a projectile hit box, stuns that box's owner and shows a pooled
 * hit effect that follows the camera target. It then stops and unspawns itself and queues a
 * boss-attack hit event.
 */
using UnityEngine;

public class AcidCollisionBehavior : MonoBehaviour {
	GameObjectPool hitPool;

	Transform myTransform;
	Transform playerTransform;
	Transform targetTransform;

	MissileMovementBehavior movement;
	UnspawnAfterAnimationCompleteBehavior unspawn;

	void Awake () {
		PrefabManager pm = PrefabManager.instance;
		hitPool = pm.ObjectPool("acidHit");

		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;

		movement = GetComponent<MissileMovementBehavior>();
		unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
	}

	void OnTriggerEnter (Collider trig) {
		if (trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			GameObject spawned = hitPool.Spawn(myTransform.position);
			spawned.transform.Translate(0.12f, -0.07f, -3);
			// The effect is mirrored on x (scale -1) when the acid is right of the player; e.g.
			// acid at x 5 and player at x 2 flips it, otherwise the scale stays 1.
			spawned.transform.localScale = new Vector3(myTransform.position.x > playerTransform.position.x ? -1 : 1, 1, 1);
			FollowTargetScript fts = spawned.GetComponent<FollowTargetScript>();
			fts.target = targetTransform;
			fts.enabled = true;
			spawned.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			movement.enabled = false;
			unspawn.enabled = true;

			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
