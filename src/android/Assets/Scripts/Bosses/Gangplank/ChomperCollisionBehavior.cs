/*
 * Explodes a chomper once when it touches a ground obstacle hit box while the player is not
 * blinking. It starts the unspawn animation, follows the camera target, stuns the hit box's parent
 * and queues a boss-hit event.
 */
using UnityEngine;

public class ChomperCollisionBehavior : MonoBehaviour {
	UnspawnAfterAnimationCompleteBehavior unspawn;
	FollowTargetScript follow;
	Transform targetTransform;

	void Awake() {
		unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
		follow = GetComponent<FollowTargetScript>();
		targetTransform = CameraManager.instance.cameraTarget;
	}

	void OnTriggerEnter(Collider trig) {
		// unspawn.enabled acts as the exploded flag, so later contacts are ignored.
		if(trig.name.Contains("ground obstacle hit box") && !PlayerAnimationController.instance.isBlinking && !unspawn.enabled) {
			unspawn.enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.CHOMPER_EXPLOSION_SOUND);
			follow.target = targetTransform;
			follow.enabled = true;
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
