/*
 * When the shot touches a projectile hit box, it stuns that box's parent and spawns a hit effect
 * that follows the camera target. It also stops one voice line and plays another, returns itself
 * to its pool and queues a boss-hit event.
 */
using UnityEngine;

public class DisintegrateCollisionBehavior : MonoBehaviour {
	GameObjectPool myPool;
	GameObjectPool hitPool;
	Transform myTransform;
	Transform playerTransform;
	Transform targetTransform;

	void Awake() {
		PrefabManager manager = PrefabManager.instance;
		// The pool key is the object name without the "(Clone)" suffix, so every clone returns to
		// the same pool.
		myPool = manager.ObjectPool(base.name.Replace("(Clone)", string.Empty));
		hitPool = manager.ObjectPool("disintegrateShotHit");
		myTransform = base.transform;
		playerTransform = ChampionManager.instance.playerTransform;
		targetTransform = CameraManager.instance.cameraTarget;
	}
	
	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			
			GameObject hit = hitPool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero);
			hit.transform.Translate(-0.3f, 0f, -3f);
			// Example: a shot left of the player gets x scale -1, mirroring the hit effect;
			// otherwise the scale is 1.
			hit.transform.localScale = new Vector3(myTransform.position.x < playerTransform.position.x ? -1 : 1, 1f, 1f);
			FollowTargetScript follow = hit.GetComponent<FollowTargetScript>();
			follow.target = targetTransform;
			follow.enabled = true;
			hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

			BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_TAKE_THAT_SOUND, 0f);
			BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_YOU_SMELL_LIKE_BURNING_SOUND);

			// The shot is returned to its pool before the event is queued, so it cannot trigger a
			// second hit.
			myPool.Unspawn(base.gameObject);
			
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
