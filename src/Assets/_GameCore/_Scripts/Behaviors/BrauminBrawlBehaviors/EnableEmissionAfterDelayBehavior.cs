/*
 * After delay seconds of soft updates, clears the particle system and emits one burst of
 * particleCount particles. It then hands off to DisableEmissionAfterDelayBehavior on the same
 * object, which stops emission after disableDelay.
 */
using UnityEngine;

public class EnableEmissionAfterDelayBehavior : MonoBehaviour
{
	public float delay;
	public int particleCount;
	public float disableDelay;

	float timeToEnable;

	ParticleSystem particles;
	DisableEmissionAfterDelayBehavior emission;

	void Awake ()
	{
		particles = GetComponent<ParticleSystem> ();
		emission = GetComponent<DisableEmissionAfterDelayBehavior> ();
	}

	void OnEnable ()
	{
		timeToEnable = delay;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher)
	{
		timeToEnable -= Time.deltaTime;

		if (timeToEnable <= 0)
		{
			particles.enableEmission = true;

			particles.Clear ();
			particles.Emit (particleCount);

			// delay must be written before enabling, because the other component saves it in its
			// OnEnable.
			emission.delay = disableDelay;
			emission.enabled = true;

			enabled = false;
		}
	}
}
