/*
 * Counts down a charge-up time while showing a warning sprite at the Baron's acid charge point.
 * When the time runs out, it switches itself off and enables BaronNasherFireAcidBehavior. The
 * warning is spawned on enable and returned to its pool on disable. The field is cleared so each
 * charge gets a fresh one.
 */
using UnityEngine;

public class BaronNasherPrepAcidBehavior : MonoBehaviour 
{
	public float timeToPrep;
	private BaronNasherFireAcidBehavior acid;
	private GameObject warning;
	private GameObjectPool warningPool;

	private float timeSpentPrepping;
	
	private void Awake()
	{
		acid = GetComponent<BaronNasherFireAcidBehavior>();
	}

	private void OnEnable()
	{
		if(warningPool == null)
		{
			warningPool = PrefabManager.instance.ObjectPool("acidWarning");
		}

		// Counts down from timeToPrep rather than up.
		timeSpentPrepping = timeToPrep;
		BaronNasherAnimationController.instance.PlayChargingAcidAnimation();

		if(warning == null)
		{
			// Places the warning slightly below the charge point and at a larger z value.
			MakeWarning(new Vector3(BaronNasherAnimationController.instance.acidCharge.position.x, BaronNasherAnimationController.instance.acidCharge.position.y - 0.01f, BaronNasherAnimationController.instance.acidCharge.position.z + 0.01f));
		}


		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		if(warning != null && warningPool != null)
		{
			warningPool.Unspawn(warning);
		}

		warning = null;

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeSpentPrepping -= Time.deltaTime;
		if(timeSpentPrepping <= 0)
		{
			// Disabling this before enabling fire matters, because fire only spawns a projectile
			// when prep is disabled.
			this.enabled = false;
			acid.enabled = true;
		}
	}

	private void MakeWarning(Vector3 position)
	{
		warning = warningPool.Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
		FollowTargetScript follow = warning.GetComponent<FollowTargetScript>();
		// The follow script is switched off while the position and target are set, then switched
		// back on once both are in place.
		follow.enabled = false;
		warning.transform.position = position;
		follow.target = BaronNasherAnimationController.instance.acidCharge;
		follow.enabled = true;
		tk2dSpriteAnimator sprite = warning.GetComponent<tk2dSpriteAnimator>();
		sprite.PlayFrom("acid_warning", 0);
	}
}
