/*
 * Runs the end-of-fight sequence in one step. Enabling it hides Annie, re-enables powerups,
 * restores the game time scale, pans the camera and spawns coin plumes. It then disables itself at
 * once, so OnDisable finishes the teardown: it defeats the boss, returns Annie and Tibbers to
 * their pools and clears Annie's pools.
 */
using UnityEngine;

public class AnnieBlinkAndDestroyBehavior : MonoBehaviour {

	public float timeToBlinkFor;

	private GameObject tibbers;
	
	private GameObjectPool pool;
	private GameObjectPool tibbersPool;
	
	private MoveToPositionRelativeToTargetBehavior relativeMovement;
	
	private void Awake() {
		// The pool key is the object's name without Unity's "(Clone)" suffix, so the instance goes
		// back to the pool it was spawned from.
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
		tibbersPool = PrefabManager.instance.ObjectPool("tibbers");
		
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
	}

	private void OnEnable() {
		// Looked up here so the OnDisable that follows can return Tibbers to its pool; stays null
		// if no Tibbers clone exists.
		tibbers = GameObject.Find("tibbers(Clone)");
		
		AnnieAnimationController.instance.SetVisible(false);
		
		PowerupManager.instance.enabled = true;
		
		Time.timeScale = GameManager.instance.gameTimeScale;
		
		relativeMovement.relativeDestination = new Vector3(0.90f, 0f, 0f);
		relativeMovement.timeToArriveAtDestination = 1.5f;
		
		relativeMovement.enabled = true;
		
		BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
		
		// Disabling here makes OnDisable run in the same frame as OnEnable.
		this.enabled = false;
	}
	
	private void OnDisable() {
		if(AnnieBossManager.instance != null) {
			AnnieBossManager.instance.isBeingHit = false;
		}
		
		if(BossManager.instance != null) {
			BossManager.instance.DefeatBoss();
		}
		
		if(AnnieAnimationController.instance != null) {
			AnnieAnimationController.instance.enabled = false;
		}
		
		if(pool != null) {
			pool.Unspawn(gameObject);
		}
		
		if(tibbers != null && tibbersPool != null) {
			tibbersPool.Unspawn(tibbers);
		}
		
		PrefabManager.instance.ClearPoolsForBundle("Annie");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}
	
}
