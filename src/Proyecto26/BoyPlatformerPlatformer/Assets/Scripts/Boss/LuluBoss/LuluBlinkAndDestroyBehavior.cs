/*
 * Ends Lulu's defeat sequence. On enable it starts the blink and stops the petals. When
 * timeToBlinkFor has passed, it removes pix, hides Lulu, stops the punched movement and calls
 * DefeatBoss. It then waits one petal lifetime before it disables itself, and disabling returns
 * the object to its pool and clears Lulu's pools.
 */
using UnityEngine;

public class LuluBlinkAndDestroyBehavior : MonoBehaviour {

	public float timeToBlinkFor;

	private float currentTime;
	private GameObject pix;
	private GameObjectPool pool;
	private GameObjectPool pixPool;

	private bool hasDisappeared;
	private ParticleSystem petals;
	private LuluPunchedBodyMovementBehavior punchedMovement;
	
	void Awake() {
		// The pool is looked up by this object's name with "(Clone)" removed, so the name has to
		// match a pool registered with PrefabManager.
		this.pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
		this.pixPool = PrefabManager.instance.ObjectPool("pix");
		this.petals = this.transform.FindChildRecursive("petals").GetComponent<ParticleSystem>();
		this.punchedMovement = this.GetComponent<LuluPunchedBodyMovementBehavior>();
	}

	void OnEnable() {
		this.pix = GameObject.Find("pix(Clone)");
		LuluAnimationController.instance.SetBlinkEnabled(true, this.timeToBlinkFor);
		this.petals.enableEmission = false;

		this.currentTime = 0.0f;
		this.hasDisappeared = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
		
		if (LuluBossManager.instance != null) {
			LuluBossManager.instance.isBeingHit = false;
		}
		
		if (LuluAnimationController.instance != null) {
			LuluAnimationController.instance.enabled = false;
		}

		if (this.pool != null) {
			this.pool.Unspawn(this.gameObject);
		}
		
		PrefabManager.instance.ClearPoolsForBundle("Lulu");
		PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
	}

	private void SoftUpdate(GameObject dispatcher) {
		this.currentTime += Time.deltaTime;

		if (!this.hasDisappeared) {
			// This branch runs once, because hasDisappeared blocks it on later frames.
			if (this.currentTime >= this.timeToBlinkFor) {
				this.pixPool.Unspawn(this.pix);
				LuluAnimationController.instance.SetVisible(false);
				this.punchedMovement.enabled = false;
				this.petals.enableEmission = false;

				BossManager.instance.DefeatBoss();
				this.hasDisappeared = true;

				BossDefeatEffectManager.instance.MakeCoinPlumes(this.transform.position);
			}
		}
		else {
			// The extra startLifetime lets petals that were already emitted finish before the
			// object goes back to its pool.
			if (this.currentTime >= this.timeToBlinkFor + this.petals.startLifetime) {
				this.enabled = false;
			}
		}
	}
	
}
