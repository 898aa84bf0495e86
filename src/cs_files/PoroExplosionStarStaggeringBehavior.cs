/*
 * Staggers star particles: on each soft-update tick it rewrites every particle's alpha from a
 * schedule based on its index, fading them in one after another and then out over their lifetime.
 */
using UnityEngine;

public class PoroExplosionStarStaggeringBehavior : MonoBehaviour {

	private ParticleSystem stars;

	public float timeInterval;
	public float timeToBecomeVisible;
	private float currentTime;

	void Awake () {
		stars = GetComponent<ParticleSystem>();
	}
	
	void OnEnable () {
		currentTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[stars.particleCount];
		stars.GetParticles(particles);

		if(particles.Length > 0) {
			for(int i = 0; i < particles.Length; i++) {
				// Example: timeInterval 0.2 and timeToBecomeVisible 0.1 fade particle 0 in from
				// 0.2 to 0.3 seconds and particle 2 from 0.6 to 0.7.
				float appearTime = (i + 1) * timeInterval;
				float visibleTime = appearTime + timeToBecomeVisible;
				float evaporateTime = visibleTime + particles[i].startLifetime;

				float alpha = 0;

				// Mathf.Lerp clamps its fraction, so alpha stays 0 after evaporateTime.
				if(currentTime > appearTime) {
					if(currentTime < visibleTime) {
						alpha = Mathf.Lerp(0, 255, (currentTime - appearTime) / (visibleTime - appearTime));
					} else {
						alpha = Mathf.Lerp(255, 0, (currentTime - visibleTime) / (evaporateTime - visibleTime));
					}
				} else {
					// Before its turn, a particle's remaining lifetime is refilled to the system's
					// start lifetime on every tick, so it does not expire while hidden.
					particles[i].lifetime = stars.startLifetime;
				}

				// Only alpha is replaced; the 0 to 255 value is rounded into the byte channel of
				// Color32.
				particles[i].color = new Color32(particles[i].color.r, particles[i].color.g, particles[i].color.b, (byte)Mathf.RoundToInt(alpha));
			}

			// Writes all particles back on every tick, and the component never disables itself.
			stars.SetParticles(particles, particles.Length);
		}
	}
}
