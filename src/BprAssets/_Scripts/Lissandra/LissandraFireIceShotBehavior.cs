/*
 * Fires one ice shot per enable and disables itself straight away. If charging is not active, it
 * spawns a pooled ice shot beside the boss on the player's side and attaches a particle trail that
 * follows it. It plays the firing animation either way. Its OnDisable sets the shooting behavior's
 * ableToPerformShot, which lets the next tracking round begin.
 */
using UnityEngine;

public class LissandraFireIceShotBehavior : MonoBehaviour {
	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool iceShotPool;
	private GameObjectPool iceShotParticlesPool;
	private LissandraChargeIceShotBehavior charge;
	private LissandraShootingBehavior shooting;
	private float currentTime;

	void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		iceShotPool = PrefabManager.instance.ObjectPool("iceShot");
		iceShotParticlesPool = PrefabManager.instance.ObjectPool("iceShotParticles");
		charge = GetComponent<LissandraChargeIceShotBehavior>();
		shooting = GetComponent<LissandraShootingBehavior>();
	}

	void OnEnable() {
		if (!charge.enabled) {
			//FIRE ICE SHOT
			GameObject iceShot = iceShotPool.Spawn(myTransform.position);
			// The shot is offset 0.7 toward the player's side, 0.34 up and -1 in z.
			iceShot.transform.Translate(0.7f * (myTransform.position.x >= playerTransform.position.x ? -1 : 1), 0.34f, -1);
			MissileMovementBehavior movement = iceShot.GetComponent<MissileMovementBehavior>();
			// The movement component is switched off while its speed sign is set, made negative
			// when the boss is left of the player, and then switched back on.
			movement.enabled = false;
			if (myTransform.position.x < playerTransform.position.x) {
				movement.speed = -Mathf.Abs(movement.speed);
			}
			movement.enabled = true;

			//PARTICLES-------------------------
			GameObject particles = iceShotParticlesPool.Spawn(iceShot.transform.position);
			// The trail starts 0.25 behind the shot and follows its transform.
			particles.transform.Translate(-0.25f, 0, 0);
			FollowTargetScript follow = particles.GetComponent<FollowTargetScript>();
			follow.target = iceShot.transform;
			follow.enabled = true;
			particles.GetComponent<ParticleSystem>().enableEmission = true;
			// The delayed-destroy component is switched off on each reused trail.
			particles.GetComponent<DestroyAfterDelayBehavior>().enabled = false;
			//----------------------------------
		}
		LissandraAnimationController.instance.PlayFiringAnimation();
		enabled = false;
	}

	void OnDisable() {
		shooting.ableToPerformShot = true;
	}
}
