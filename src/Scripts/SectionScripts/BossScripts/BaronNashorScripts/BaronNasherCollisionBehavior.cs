/*
 * Starts a bounce on an entering minion hit box's movement, if that movement is enabled and not
 * yet bouncing, and deals the boss a small hit.
 */
using UnityEngine;

public class BaronNasherCollisionBehavior : MonoBehaviour {
	void OnTriggerEnter (Collider trig) {
		if (trig.name.Contains("minion hit box")) {
			PunchedMinionMovementBehavior mb = trig.transform.parent.GetComponent<PunchedMinionMovementBehavior>();

			if (mb.enabled && !mb.hasStartedBounce) {
				mb.StartBounce();
				BaronNasherBossManager.instance.TakeSmallHit();
			}
		}
	}
}
