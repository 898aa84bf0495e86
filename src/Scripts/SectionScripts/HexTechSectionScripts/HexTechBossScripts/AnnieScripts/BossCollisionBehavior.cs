/*
 * Grabbable base that adds a self-toss step and a box re-enable hook.
 */
using UnityEngine;

public abstract class BossCollisionBehavior : GrabbableCollisionBehavior {
	protected abstract void TossSelf ();
	public abstract void ReenableBox ();
}
