/*
 * On contact with a ground obstacle hit box, stuns that box's parent and queues a hit event for
 * the current boss.
 */
using UnityEngine;

public class EventHorizonCollisionBehavior : MonoBehaviour {

	void OnTriggerEnter(Collider trig) {
		if(trig.name.Contains("ground obstacle hit box")) {
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
