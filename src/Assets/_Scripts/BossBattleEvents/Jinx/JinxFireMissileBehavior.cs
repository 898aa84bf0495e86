/*
 * Fires one shot each time it is enabled. OnEnable spawns a pooled missile only when the charge
 * component is off, offsets it toward the player and points its speed at the player. It then plays
 * the shooting animation and sounds and disables itself straight away. That disable sets the
 * shooting component's ableToPerformShot flag, so the shooting loop resumes tracking.
 */
using UnityEngine;

public class JinxFireMissileBehavior : MonoBehaviour
{
    //Fires a missile from Jinx's gun towards the player
	private Transform myTransform;
	private Transform playerTransform;
	private GameObjectPool missilePool;
	private JinxChargeGunBehavior charge;
	
	private float currentTime;
	private JinxShootingBehavior shooting;
	#region initializations
	void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		missilePool = PrefabManager.instance.ObjectPool("missile");
		charge = GetComponent<JinxChargeGunBehavior>();
		shooting = GetComponent<JinxShootingBehavior>();
	}
	#endregion
	
	#region OnEnable / OnDisable
	void OnEnable()
	{
		//when Jinx fires, spawn a missile aimed at the player
		if(!charge.enabled)
		{
			GameObject newObject = missilePool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero);
			newObject.transform.eulerAngles = Vector3.zero;
            // The missile starts 0.24 up and 0.2 toward the player's side. For example, with Jinx
            // at x=3 and the player at x=1, the horizontal offset is -0.2.
            newObject.transform.Translate(0.2f * (myTransform.position.x >= playerTransform.position.x ? -1 : 1), 0.24f, 0);
			
			MissileMovementBehavior movement = newObject.GetComponent<MissileMovementBehavior>();
			// The movement component is switched off and on around the speed change, so it is
			// re-enabled already holding the new speed.
			movement.enabled = false;
			// Abs drops whatever sign a reused pooled missile last had. The result is negative
			// when Jinx is left of the player and positive otherwise.
			movement.speed = Mathf.Abs(newObject.GetComponent<MissileMovementBehavior>().speed)*(myTransform.position.x < playerTransform.position.x ? -1 : 1);
			movement.enabled = true;
		}
		JinxAnimationController.instance.PlayShootingAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_STUN_GUN_FIRE_SOUND);
		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_ZAP_SOUND);
		//reset shooting based on spawning a missile
		this.enabled = false;
	}

    void OnDisable()
    {
        // This also runs at the end of every OnEnable, because OnEnable disables the component
        // itself.
        shooting.ableToPerformShot = true;
    }
	#endregion
}
