/*
 * Freezes a projectile hit box's parent on contact, and makes a poro clone icy when it touches.
 */
using UnityEngine;

public class FlashFreezeCollisionBehavior : MonoBehaviour {

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("projectile hit box")) {
			trig.transform.parent.GetComponent<FrozenBehavior>().enabled = true;
		} else if(trig.name == "poro(Clone)") {
			trig.GetComponent<IcePoroBehavior>().enabled = true;
		}
	}
}
