/*
 * Fires one plasma fission volley. SpawnInitialProjectile launches a pooled shot toward the
 * player, and its passing-point event calls BreakApart. Once the hit clip finishes, two vertical
 * shots split off, one up and one down, and when either ends its movement both are released to
 * unspawn. The volley's shots are held in fields, so only one volley is tracked at a time, and
 * disabling re-arms ableToPerformShot on VelKozPlasmaFissionBehavior.
 */
using UnityEngine;

public class VelKozFirePlasmaFissionBehavior : MonoBehaviour {
	Transform myTransform;
	Transform playerTransform;

	GameObjectPool plasmaFissionPool;
	GameObjectPool plasmaFissionVerticalPool;

	VelKozPlasmaFissionBehavior shooting;
	VelKozChargePlasmaFissionBehavior charge;

	GameObject shot;
	Transform upperShot;
	Transform lowerShot;
	bool shouldBreakOtherShot;

	void Awake () {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;

		plasmaFissionPool = PrefabManager.instance.ObjectPool("plasmaFission");
		plasmaFissionVerticalPool = PrefabManager.instance.ObjectPool("plasmaFissionVertical");

		shooting = GetComponent<VelKozPlasmaFissionBehavior>();
		charge = GetComponent<VelKozChargePlasmaFissionBehavior>();
	}

	/// <summary>
	/// Enabling plays the cast animation, arms the sibling break, then disables the component at
	/// once, which runs OnDisable and re-arms shooting; the spawn and break methods work while it
	/// is disabled.
	/// </summary>
	void OnEnable () {
		VelKozAnimationController.instance.PlayPlasmaFissionAnimation();
		shouldBreakOtherShot = true;
		enabled = false;
	}

	public void SpawnInitialProjectile () {
		// Skipped while charging or while the boss is being hit. isRight is true when the boss is
		// left of the player, and the shot starts 0.5 toward the player's side.
		if (!charge.enabled && !VelKozBossManager.instance.isBeingHit) {
			bool isRight = myTransform.position.x < playerTransform.position.x;
			shot = plasmaFissionPool.Spawn(myTransform.position);
			shot.transform.Translate(0.5f * (isRight ? 1 : -1), 0.13f, 0);
			shot.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			shot.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_projectile", 0);

			MissileMovementBehavior mmb = shot.GetComponent<MissileMovementBehavior>();
			mmb.enabled = false;
			// Movement is off while the speed and event are set, then turned back on; speed is
			// negative when isRight and positive otherwise.
			mmb.speed = Mathf.Abs(mmb.speed) * (isRight ? -1 : 1);	
			mmb.HasPassedPoint += BreakApart;
			BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_PLASMA_FISSION_SOUND, 1);
			mmb.enabled = true;
		}
	}

	public void BreakApart (GameObject e) {
		// Each handler removes itself before acting, so a pooled object reused later does not call
		// it again.
		shot.GetComponent<MissileMovementBehavior>().HasPassedPoint -= BreakApart;
		shot.GetComponent<MissileMovementBehavior>().enabled = false;
		shot.GetComponent<PlasmaFissionCollisionBehavior>().hasCollided = true;
		tk2dSpriteAnimator sa = shot.GetComponent<tk2dSpriteAnimator>();
		sa.PlayFrom("plasma_fission_projectile_hit", 0);
		sa.AnimationCompleted += SpawnNewProjectiles;
	}

	void SpawnNewProjectiles (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribes on any completed clip, but spawns only after the hit clip.
		animator.AnimationCompleted -= SpawnNewProjectiles;
		if (clip.name == "plasma_fission_projectile_hit") {
			Transform shotTransform = shot.transform;
			upperShot = plasmaFissionVerticalPool.Spawn(shotTransform.position).transform;
			// The upper shot starts 0.15 left and 0.075 up and moves with positive speed; the
			// lower one mirrors it downward with negative speed.
			upperShot.Translate(-0.15f, 0.075f, 0);
			Transform upperSprite = upperShot.Find("sprite");
			// Sprite unspawn is held off until BreakSmallShot releases it.
			upperSprite.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			upperSprite.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_vertical_projectile", 0);
			VerticalMovementForDistanceBehavior vmfdb = upperShot.GetComponent<VerticalMovementForDistanceBehavior>();
			vmfdb.enabled = false;
			vmfdb.speed = Mathf.Abs(vmfdb.speed);
			vmfdb.OnEndMovement += BreakSmallShot;
			vmfdb.enabled = true;

			lowerShot = plasmaFissionVerticalPool.Spawn(shotTransform.position).transform;
			lowerShot.Translate(-0.15f, -0.075f, 0);
			Transform lowerSprite = lowerShot.transform.Find("sprite");
			lowerSprite.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			lowerSprite.GetComponent<tk2dSpriteAnimator>().PlayFrom("plasma_fission_vertical_projectile", 0);
			vmfdb = lowerShot.GetComponent<VerticalMovementForDistanceBehavior>();
			vmfdb.enabled = false;
			vmfdb.speed = -Mathf.Abs(vmfdb.speed);
			vmfdb.OnEndMovement += BreakSmallShot;
			vmfdb.enabled = true;

			// The main shot unspawns only now, after its hit clip has played.
			UnspawnAfterAnimationCompleteBehavior uaacb = shot.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			uaacb.enabled = true;
		}
	}

	/// <summary>
	/// Called by whichever vertical shot ends first. With shouldBreakOtherShot true, it clears the
	/// flag and recurses once on the sibling, so both shots break together; the recursive call sees
	/// false and stops. The flag is set again only in OnEnable.
	/// </summary>
	public void BreakSmallShot (Transform e) {
		e.GetComponent<VerticalMovementForDistanceBehavior>().OnEndMovement -= BreakSmallShot;
		e.Find("sprite").GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		if (shouldBreakOtherShot) {
			shouldBreakOtherShot = false;
			BreakSmallShot(e == upperShot ? lowerShot : upperShot);
		}
	}

	void OnDisable () {
		shooting.ableToPerformShot = true;
	}
}
