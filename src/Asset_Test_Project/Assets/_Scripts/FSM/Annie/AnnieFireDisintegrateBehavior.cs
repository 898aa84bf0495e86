/*
 * Fires one disintegrate shot when enabled and disables itself in the same call. Its OnDisable
 * restores the running animation and sets ableToPerformShot, so the disintegrate loop can track
 * again.
 */
using UnityEngine;

public class AnnieFireDisintegrateBehavior : MonoBehaviour {
	
	private Transform myTransform;
	private Transform playerTransform;
	
	private GameObjectPool disintegratePool;
	
	private AnnieChargeDisintegrateBehavior charge;
	
	private float currentTime;
	
	private AnnieDisintegrateBehavior shooting;
	
	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		disintegratePool = PrefabManager.instance.ObjectPool("disintegrateShot");
		
		charge = GetComponent<AnnieChargeDisintegrateBehavior>();
		shooting = GetComponent<AnnieDisintegrateBehavior>();
	}
	
	private void OnEnable() {
		// No shot is spawned while the charge is still enabled, but the flag reset in OnDisable
		// still happens.
		if(!charge.enabled) {
			GameObject disintegrate = disintegratePool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero, null);
			
			disintegrate.transform.eulerAngles = Vector3.zero;
			
			// The spawn point moves 0.2 toward the player's side and 0.12 up.
			disintegrate.transform.Translate(0.2f * (myTransform.position.x >= playerTransform.position.x ? -1 : 1), 0.12f, 0f);
			
			//Must use this, because otherwise, when setting the velocity, the missile will keep the current velocity for the 1 frame
			MissileMovementBehavior missile = disintegrate.GetComponent<MissileMovementBehavior>();
			missile.enabled = false;
			// The speed is negative when Annie is left of the player and positive otherwise,
			// whatever sign the prefab's speed had.
			missile.speed = Mathf.Abs(disintegrate.GetComponent<MissileMovementBehavior>().speed) * (myTransform.position.x < playerTransform.position.x ? -1 : 1);
			missile.enabled = true;
			
			//Shoot
			BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_TAKE_THAT_SOUND, 0.5f);
		}
		
		this.enabled = false;
	}
	
	private void OnDisable() {
		AnnieAnimationController.instance.PlayRunningAnimation(false, false);
		
		shooting.ableToPerformShot = true;
	}
}
