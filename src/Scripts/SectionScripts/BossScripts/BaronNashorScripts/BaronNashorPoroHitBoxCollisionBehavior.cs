/*
 * While a poro clone stays in this box, hands it to the idle eating behavior, unless the small
 * head is destroyed, the other behavior is active, or the other behavior already targets that
 * poro.
 */
using UnityEngine;

public class BaronNashorPoroHitBoxCollisionBehavior : MonoBehaviour {
	public BaronNashorSmallHeadEatPoroBehavior behavior;
	public BaronNashorSmallHeadEatPoroBehavior otherBehavior;
	
	void OnTriggerStay (Collider trig) {
		if (trig.name == "poro(Clone)" && !BaronNasherAnimationController.instance.smallHeadDestroyed && !behavior.enabled &&
			!otherBehavior.enabled && otherBehavior.poroToEat != trig.transform) {
			behavior.poroToEat = trig.transform;
			behavior.enabled = true;
		}
	}
}
