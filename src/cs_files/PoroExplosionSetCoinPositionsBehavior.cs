/*
 * Places up to the first four coin particles of an explosion at fixed positions with randomized
 * velocities, then turns itself off so this happens once per enable. It checks on each soft-update
 * tick until the particle system has live particles. With debugPrintValues set, it logs every
 * coin's position and velocity instead of changing them.
 */
using UnityEngine;

public class PoroExplosionSetCoinPositionsBehavior : MonoBehaviour {

	private ParticleSystem coins;

	public bool debugPrintValues;

	/// <summary>
	/// Each numbered group sets up one coin: its fixed position, its base velocity and the range
	/// added to or taken from each axis.
	/// </summary>
	public Vector3 position1;
	public Vector3 baseVelocity1;
	public float velocity1Modifier;
	
	public Vector3 position2;
	public Vector3 baseVelocity2;
	public float velocity2Modifier;
	
	public Vector3 position3;
	public Vector3 baseVelocity3;
	public float velocity3Modifier;

	public Vector3 position4;
	public Vector3 baseVelocity4;
	public float velocity4Modifier;

	void Awake () {
		coins = GetComponent<ParticleSystem>();
	}
	
	void OnEnable () {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		// A snapshot of the live particles, sized to the current count, so it is empty before the
		// first emission.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
		coins.GetParticles(particles);

		// Ticks with no particles do nothing and leave the component enabled, so it waits for
		// emission.
		if(particles.Length > 0) {
			if(!debugPrintValues) {
				// Position and velocity for the first particle
				particles[0].position = position1;
				// Each axis is drawn on its own; for example, base (2, 5, 0) with modifier 1 gives
				// x between 1 and 3, y between 4 and 6 and z between -1 and 1, while a modifier of
				// 0 gives exactly the base.
				particles[0].velocity = new Vector3(UnityEngine.Random.Range(baseVelocity1.x - velocity1Modifier, baseVelocity1.x + velocity1Modifier),
				                                    UnityEngine.Random.Range(baseVelocity1.y - velocity1Modifier, baseVelocity1.y + velocity1Modifier),
				                                    UnityEngine.Random.Range(baseVelocity1.z - velocity1Modifier, baseVelocity1.z + velocity1Modifier));
				
				// The second with failsafes
				if(particles.Length > 1) {
					// Each further coin is set only if that many particles exist, and coins beyond
					// the fourth keep the system's own values.
					particles[1].position = position2;
					particles[1].velocity = new Vector3(UnityEngine.Random.Range(baseVelocity2.x - velocity2Modifier, baseVelocity2.x + velocity2Modifier),
					                                    UnityEngine.Random.Range(baseVelocity2.y - velocity2Modifier, baseVelocity2.y + velocity2Modifier),
					                                    UnityEngine.Random.Range(baseVelocity2.z - velocity2Modifier, baseVelocity2.z + velocity2Modifier));
				}
				
				if(particles.Length > 2) {
					particles[2].position = position3;
					particles[2].velocity = new Vector3(UnityEngine.Random.Range(baseVelocity3.x - velocity3Modifier, baseVelocity3.x + velocity3Modifier),
					                                    UnityEngine.Random.Range(baseVelocity3.y - velocity3Modifier, baseVelocity3.y + velocity3Modifier),
					                                    UnityEngine.Random.Range(baseVelocity3.z - velocity3Modifier, baseVelocity3.z + velocity3Modifier));
				}
				
				if(particles.Length > 3) {
					particles[3].position = position4;
					particles[3].velocity = new Vector3(UnityEngine.Random.Range(baseVelocity4.x - velocity4Modifier, baseVelocity4.x + velocity4Modifier),
					                                    UnityEngine.Random.Range(baseVelocity4.y - velocity4Modifier, baseVelocity4.y + velocity4Modifier),
					                                    UnityEngine.Random.Range(baseVelocity4.z - velocity4Modifier, baseVelocity4.z + velocity4Modifier));
				}
				
				// Set all ze particles:
				coins.SetParticles(particles, particles.Length);
			} else {
				// Print all of ze coins
				Debug.Log("PRINTING VALUES FOR COINS \"" + this.gameObject.name.ToUpper() + "\"!!");
				
				// Logs every particle, not just the first four.
				for(int i = 0; i < particles.Length; i++) {
					Debug.Log("COIN #" + i + ": POSITION = " + particles[i].position + ", VELOCITY = " + particles[i].velocity);
				}
				
				Debug.Log("ALL DONE!!");
			}
			
			// Reached in both modes once any coin exists, so the overrides are applied a single
			// time per enable.
			this.enabled = false;
		}
	}
}
