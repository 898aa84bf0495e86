/*
 * When enabled, this puts a flashing warning on the lane nearest the player, mirrored by which
 * side of the player this object is on, and hooks into the soft-pause update loop. Each soft
 * update adds frame time, and once timeToFireAfterWarning is reached it spawns a claw from its
 * pool on that lane and removes the warning. It then disables itself, so it fires once per enable.
 * Awake caches the pools and the player before OnEnable uses them.
 */
using UnityEngine;

public class LissandraFireClawBehavior : MonoBehaviour {
	public float timeToFireAfterWarning;

	private Transform myTransform;
	private GameObjectPool warningPool;
	private GameObjectPool clawPool;
	private Transform player;
	private float currentTime;
	private int lane;
	private GameObject warning;
	private bool lissandraOnLeft;

	void Awake() {
		myTransform = transform;
		warningPool = PrefabManager.instance.ObjectPool("iceClawWarning");
		clawPool = PrefabManager.instance.ObjectPool("iceClawNew");
		player = ChampionManager.instance.playerTransform;
	}

	void OnEnable() {
		// This side flag sets the warning's offset and flip, the claw's offset and the sign of the
		// claw's speed.
		lissandraOnLeft = myTransform.position.x < ChampionManager.instance.playerTransform.position.x;
		lane = LaneManager.instance.ClosestLaneIndexToObject(player);

		// A negative lane index falls back to this object's own height.
		Vector3 warningPosition = new Vector3(player.position.x + (lissandraOnLeft ? -0.5f : 0.3f), (lane >= 0) ? LaneManager.instance.lanes[lane].transform.position.y : myTransform.position.y, 0.0001f);
		warning = warningPool.Spawn(warningPosition, Quaternion.identity);
		warning.GetComponent<tk2dSprite>().scale = new Vector3(lissandraOnLeft ? -1 : 1, 1, 1);
		FollowTargetScript follow = warning.GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		follow.enabled = true;
		warning.GetComponent<tk2dSpriteAnimator>().Play("claw_warning_flash");

		currentTime = 0;
		LissandraAnimationController.instance.PlayChargingAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject e) {
		currentTime += Time.deltaTime;
		// For example, at 60 frames per second a 1.5-second delay fires after about 90 soft
		// updates.
		if (currentTime >= timeToFireAfterWarning) {
			Vector3 clawPosition = new Vector3(myTransform.position.x + 0.25f * (lissandraOnLeft ? 1 : -1), (lane >= 0) ? LaneManager.instance.lanes[lane].transform.position.y : myTransform.position.y, myTransform.position.z);
			GameObject claw = clawPool.Spawn(clawPosition, Quaternion.identity);
			if (claw.name.Contains("New")) {
				claw.transform.FindChild("claw").GetComponent<tk2dSpriteAnimator>().Play("claw_idle");
				claw.transform.FindChild("playerHitBox").GetComponent<IceClawCollisionBehavior>().enabled = false;

				MissileMovementBehavior movement = claw.GetComponent<MissileMovementBehavior>();
				movement.enabled = false;
				// Taking the absolute value first means a speed of -4 left by an earlier spawn
				// still becomes 4 when this object is on the right.
				movement.speed = Mathf.Abs(movement.speed) * (lissandraOnLeft ? -1 : 1);
				movement.enabled = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND, 1f);
			}
			warningPool.Unspawn(warning);
			LissandraAnimationController.instance.PlaySummoningAnimation();
			// Disabling runs OnDisable, which unhooks SoftUpdate so it stops being called.
			enabled = false;
		}
	}
}
