/*
 * Applies a timed two-part slow. On enable it turns on the sibling SlowPlayerBehavior with the
 * vertical factor and no time limit. It also sets the LocalTimeScale factor of this object, the
 * camera target, the Nashor object and any object tagged standBehindBraum to horizontalSlowFactor.
 * If the current boss is VelKoz and the horizontal factor is nonzero, its movement is halted and
 * its prior shouldMove value saved. SoftUpdate counts elapsed time and, once the limit passes,
 * resets the player and disables this component, which lets OnDisable zero every factor and
 * restore VelKoz movement.
 */
using UnityEngine;

public class FullSlowPlayerBehavior : MonoBehaviour
{
	public float timeToSlowFor;

	public float verticalSlowFactor;

	public float horizontalSlowFactor;

	private LocalTimeScale localTimeScale;

	private SlowPlayerBehavior verticalSlow;

	private LocalTimeScale cameraTimeScale;

	private LocalTimeScale nashorTimeScale;

	private LocalTimeScale braumTimeScale;

	private float currentTime;

	private VelKozMoveTowardsPlayerBehavior velkozMovement;

	private bool velkozMovementPreviousShouldMoveValue;

	private void Awake()
	{
		localTimeScale = GetComponent<LocalTimeScale>();
		verticalSlow = GetComponent<SlowPlayerBehavior>();
	}

	private void OnEnable()
	{
		// Camera and Nashor scales are cached across enables, while the standBehindBraum object is
		// searched for again on every enable and may be absent.
		if (cameraTimeScale == null)
		{
			cameraTimeScale = CameraManager.instance.cameraTarget.GetComponent<LocalTimeScale>();
		}
		if (nashorTimeScale == null)
		{
			nashorTimeScale = GameManager.instance.baronNashor.GetComponent<LocalTimeScale>();
		}
		GameObject gameObject = GameObject.FindGameObjectWithTag("standBehindBraum");
		if (gameObject != null)
		{
			braumTimeScale = gameObject.GetComponent<LocalTimeScale>();
		}
		else
		{
			braumTimeScale = null;
		}
		// The vertical slow is given a duration of -1; the end of the whole effect is driven from
		// SoftUpdate below through ResetSpeed and disabling this component.
		verticalSlow.timeToSlowFor = -1f;
		verticalSlow.slowFactor = verticalSlowFactor;
		verticalSlow.enabled = true;
		localTimeScale.factor = (cameraTimeScale.factor = (nashorTimeScale.factor = horizontalSlowFactor));
		if (braumTimeScale != null)
		{
			braumTimeScale.factor = horizontalSlowFactor;
		}
		currentTime = 0f;
		if (velkozMovement == null && BossManager.instance.currentBoss == Enums.BossType.VelKoz)
		{
			velkozMovement = BossManager.instance.currentBossObject.GetComponent<VelKozMoveTowardsPlayerBehavior>();
		}
		if (velkozMovement != null && horizontalSlowFactor != 0f)
		{
			velkozMovementPreviousShouldMoveValue = velkozMovement.shouldMove;
			velkozMovement.shouldMove = false;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		if (verticalSlow != null)
		{
			verticalSlow.enabled = false;
		}
		if (localTimeScale != null && cameraTimeScale != null && nashorTimeScale != null)
		{
			localTimeScale.factor = (cameraTimeScale.factor = (nashorTimeScale.factor = 0f));
		}
		if (braumTimeScale != null)
		{
			braumTimeScale.factor = 0f;
		}
		// Uses the same test as OnEnable, so shouldMove is only restored when it was saved and
		// cleared there.
		if (velkozMovement != null && horizontalSlowFactor != 0f)
		{
			velkozMovement.shouldMove = velkozMovementPreviousShouldMoveValue;
		}
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		// With the RuneOfTenacity upgrade the limit is halved: a timeToSlowFor of 4 ends the slow
		// after 2 seconds instead of 4.
		if (currentTime >= timeToSlowFor * ((!UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.RuneOfTenacity)) ? 1f : 0.5f))
		{
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal);
			verticalSlow.ResetSpeed();
			DissipateEffect();
			base.enabled = false;
		}
	}

	public void DissipateEffect()
	{
		verticalSlow.DissipateEffect();
	}
}
