/*
 * Abstract contract for grabbable objects: prepare a squeeze, perform it, and be pulled.
 */
using UnityEngine;

public abstract class GrabbableCollisionBehavior : MonoBehaviour
{
	public abstract void PrepSqueeze(Transform grab);

	public abstract void SqueezeSelf();

	public abstract void PullSelf(bool fromPowerup = false);
}
