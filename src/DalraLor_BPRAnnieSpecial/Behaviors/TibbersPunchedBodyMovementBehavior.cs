/*
 * Carries Tibbers in a punched arc, first up toward y 1 and then down, while drifting x at a
 * constant speed. The shadow's base y slides from the player's shadow height to Annie's shadow
 * over the whole flight. When the combined up and down time has passed, it disables itself.
 * OnDisable returns Tibbers to its small running form and moves the Annie fight on to its next
 * phase and action.
 */
using UnityEngine;

public class TibbersPunchedBodyMovementBehavior : MonoBehaviour
{
	public AnimationCurve arcUpCurve;
	public AnimationCurve arcDownCurve;
	public float upMovementDuration;
	public float downMovementDuration;

	/// <summary>
	/// Public so other code can read or set the flight progress.
	/// </summary>
	[HideInInspector] public float currentTime;
	private float speed;
	private Transform myTransform;
	private float originalYRelativeToCamera;
	private float arcUpDestinationY;

	private ShadowBehavior shadow;
	private float shadowBaseYPlayer;
	private Transform annieShadow;
	
	private void Awake()
	{
		myTransform = transform;
		shadow = GetComponent<ShadowBehavior>();
	}

	private void OnEnable()
	{
		currentTime = 0;
		arcUpDestinationY = 1f;
		// Horizontal speed spreads the gap between local x and 0.11 over the whole flight. For
		// example, local x -0.39 with durations 0.3 and 0.2 gives 0.5 / 0.5 = 1 unit per second,
		// applied to world x.
		speed = (0.11f - myTransform.localPosition.x) / (upMovementDuration + downMovementDuration);
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, 0.03f);
		originalYRelativeToCamera = myTransform.position.y;

		AnnieAnimationController.instance.PlayCatchingTibbersAnimation();
		AnnieBossManager.instance.StopAttacks();

		shadowBaseYPlayer = PlayerAnimationController.instance.ShadowY(false);
		// Annie's shadow is found by name anywhere under the current boss object.
		annieShadow = BossManager.instance.currentBossObject.transform.FindChildRecursive("shadow");

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if(TibbersAnimationController.instance != null)
		{
			TibbersAnimationController.instance.isGrown = false;
			TibbersAnimationController.instance.PlayRunningSmallAnimation(true);
			TibbersAnimationController.instance.ResetShadow();
		}

		if(AnnieBossManager.instance != null)
		{
			AnnieBossManager.instance.isBeingHit = false;
			AnnieBossManager.instance.IncrementPhase();
			AnnieBossManager.instance.SetNewAction();
		}

		if(AnnieAnimationController.instance != null)
		{
			AnnieAnimationController.instance.PlayRunningAnimation(true, true);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

		float moveToX = myTransform.position.x + speed * Time.deltaTime;
		float moveToY = 0;

		if(currentTime <= upMovementDuration)
		{
			float lerper = currentTime / (upMovementDuration);
			float beginValue = originalYRelativeToCamera;
			float delta = arcUpCurve.Evaluate(lerper);
			// The up arc blends from the start y to 1 by the curve value.
			moveToY = (arcUpDestinationY - beginValue) * delta + beginValue;
		}
		else if(currentTime <= upMovementDuration + downMovementDuration)
		{
			float lerper = (currentTime - upMovementDuration) / (downMovementDuration);
			// The down arc blends between 0.15 (curve value 0) and 1 (curve value 1).
			float beginValue = 0.15f;
			float delta = arcDownCurve.Evaluate(lerper);
			moveToY = (arcUpDestinationY - beginValue) * delta + beginValue;
		}
		else
		{
			// On this last frame moveToY stays 0, so the final position written below has y 0.
			this.enabled = false;
		}

		// The blend fraction passes 1 on the last frame, and Lerp clamps it there.
		shadow.baseY = Mathf.Lerp(shadowBaseYPlayer, annieShadow.position.y, currentTime / (upMovementDuration + downMovementDuration));

		myTransform.position = new Vector3(moveToX, moveToY, myTransform.position.z);
	}
}
