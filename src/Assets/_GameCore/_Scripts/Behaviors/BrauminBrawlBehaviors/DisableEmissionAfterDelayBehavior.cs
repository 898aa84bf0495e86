/*
 * Turns particle emission on when enabled, and off again once delay has counted down in soft
 * updates, then disables itself. EnableEmissionAfterDelayBehavior sets delay just before enabling
 * this component, so that value is the one OnEnable saves and OnDisable restores.
 */
using UnityEngine;

public class DisableEmissionAfterDelayBehavior : MonoBehaviour
{
	public float delay;

	// Any modifications to delay (Ability Upgrades?)
	float oldDelay;
	bool canUpdate;

	ParticleSystem particles;

	void Awake ()
	{
		particles = GetComponent<ParticleSystem> ();
	}

	void OnEnable ()
	{
		oldDelay = delay;
		canUpdate = true;

		particles.enableEmission = true;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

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

				particles.enableEmission = false;
			}
		}
	}
}
