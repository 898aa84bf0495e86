/*
 * Fires one primordial-burst missile when enabled, then disables itself at once. No missile spawns
 * while the charge component is still on or while the boss is being hit. OnDisable sets the burst
 * controller's ableToPerformShot flag, which lets that controller start its next track-charge-fire
 * cycle.
 */
using UnityEngine;

public class VeigarFirePrimordialBurstBehavior : MonoBehaviour {
	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool primordialBurstPool;
	private VeigarPrimordialBurstBehavior shooting;
	private VeigarChargePrimordialBurstBehavior charge;

	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		primordialBurstPool = PrefabManager.instance.ObjectPool("primordialBurst");
		shooting = GetComponent<VeigarPrimordialBurstBehavior>();
		charge = GetComponent<VeigarChargePrimordialBurstBehavior>();
	}

	private void OnEnable() {
		if (!charge.enabled && !VeigarBossManager.instance.isBeingHit) {
			bool isShootingRight = myTransform.position.x < playerTransform.position.x;
			GameObject spawnedMissile = primordialBurstPool.Spawn(myTransform.position, Quaternion.identity);
			// The missile starts 0.5 units to the player's side of Veigar.
			spawnedMissile.transform.Translate(0.5f * (isShootingRight ? 1 : -1), 0, 0);
			MissileMovementBehavior missile = spawnedMissile.GetComponent<MissileMovementBehavior>();
			// The missile component is disabled and then re-enabled around the speed change, so
			// any enable handling it has sees the new value. Its speed is made negative when the
			// player is to the right and positive otherwise.
			missile.enabled = false;
			missile.speed = Mathf.Abs(missile.speed) * (isShootingRight ? -1 : 1);
			missile.enabled = true;
		}
		VeigarAnimationController.instance.PlayFirePrimordialBurstAnimation();
		enabled = false;
	}

	private void OnDisable() {
		shooting.ableToPerformShot = true;
	}
}
