/*
 * Fires one acid projectile from the Baron's acid charge point each time it is enabled, then
 * disables itself at once. Its OnDisable re-arms BaronNasherAcidBehavior for the next cycle.
 */
using UnityEngine;

public class BaronNasherFireAcidBehavior : MonoBehaviour 
{
	private GameObjectPool acidPool;
	private BaronNasherPrepAcidBehavior prep;
	private float currentTime;
	private BaronNasherAcidBehavior acid;
	
	private void Awake()
	{
		prep = GetComponent<BaronNasherPrepAcidBehavior>();
		acid = GetComponent<BaronNasherAcidBehavior>();
	}

	private void OnEnable()
	{
		if(acidPool == null)
		{
			acidPool = PrefabManager.instance.ObjectPool("acid");
		}

		// Prep disables itself before enabling this component, so the projectile spawns in that
		// order; if prep were still on, only the animation and sound would play.
		if(!prep.enabled)
		{
			GameObject acidProjectile = acidPool.Spawn(BaronNasherAnimationController.instance.acidCharge.position, Quaternion.identity, Vector3.zero);
			// Moves the projectile 0.2 units along x from the charge point.
			acidProjectile.transform.Translate(0.2f, 0, 0);
			acidProjectile.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			acidProjectile.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("acid_projectile", 0);
			acidProjectile.GetComponent<MissileMovementBehavior>().enabled = true;
		}

		BaronNasherAnimationController.instance.PlayAcidFiringAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.BARON_SPIT_ACID_SOUND, 1f);
		this.enabled = false;
	}

	private void OnDisable()
	{
		// Returns control to the tracking loop in BaronNasherAcidBehavior.
		acid.ableToPerformShot = true;
	}
}
