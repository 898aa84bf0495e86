/*
 * Stuns the owner of any ground obstacle hit box that enters.
 */
using UnityEngine;

public class BoulderCollisionBehavior : MonoBehaviour {
	void OnTriggerEnter (Collider trig) {
		if (trig.name.Contains("ground obstacle hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
		}
	}
}
