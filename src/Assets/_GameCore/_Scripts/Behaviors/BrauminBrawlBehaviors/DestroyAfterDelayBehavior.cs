/*
 * Counts delay down in soft updates. It then returns the object to the pool named after the object
 * without "(Clone)", or destroys the object if there is no such pool.
 */
using UnityEngine;

public class DestroyAfterDelayBehavior : MonoBehaviour
{
	public float delay;

	// Any modifications to delay (Ability Upgrades?)
	float oldDelay;
	bool canUpdate;

	void OnEnable ()
	{
		oldDelay = delay;
		canUpdate = true;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

		// The countdown uses up delay, so restoring the value saved in OnEnable lets a pooled
		// object wait the full time again.
		delay = oldDelay;
	}

	void SoftUpdate (GameObject dispatcher)
	{
		if (canUpdate)
		{
			if (delay > 0.0f)
			{
				delay -= Time.deltaTime;
			}
			else
			{
				canUpdate = false;
				enabled = false;

				GameObjectPool pool = PrefabManager.instance.ObjectPool (name.Replace ("(Clone)", string.Empty));
				if (pool != null)
				{
					pool.Unspawn (gameObject);
				}
				else
				{
					Destroy (gameObject);
				}
			}
		}
	}
}
