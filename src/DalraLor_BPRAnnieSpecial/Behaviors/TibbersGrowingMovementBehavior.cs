/*
 * Moves a detached Tibbers from its start point to a spot offset from the player over a fixed
 * time, with a curve-driven vertical arc. On landing, it shakes the camera, snaps to ground level
 * and turns on the behaviours for the grown form. Ground level is y 0. Whether it then follows the
 * boss or runs along the track depends on the sign of destinationXRelativeToPlayer.
 */
using UnityEngine;

public class TibbersGrowingMovementBehavior : MonoBehaviour
{
	public float destinationXRelativeToPlayer;
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;
	private Transform playerTransform;
	private float currentTime;
	private float originalXRelativeToPlayer;
	private float originalYRelativeToCamera;
	
	private void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		// Detached so its world position is no longer moved by its parent.
		myTransform.parent = null;
		originalXRelativeToPlayer = myTransform.position.x - playerTransform.position.x;
		// This is the world y at start, used as the base of the vertical arc.
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// While Annie's animation is paused, the timer and position freeze.
		if(!AnnieAnimationController.instance.isPaused)
		{
			currentTime += Time.deltaTime;
			// The player's current x is added each frame, so the landing spot moves with the
			// player. Lerp clamps the fraction at 1.
			float moveToX = Mathf.Lerp(originalXRelativeToPlayer, destinationXRelativeToPlayer, currentTime / verticalMovementDuration) + playerTransform.position.x;

			float lerper = currentTime / verticalMovementDuration;
			float beginValue = originalYRelativeToCamera;
			float delta = verticalMovementCurve.Evaluate(lerper);
			// Forward throws damp the arc. For example, a curve value of 0.3 gives 0.3 when the
			// destination is negative and 0.2 when it is zero or positive.
			float finalValue = beginValue + delta / (destinationXRelativeToPlayer < 0 ? 1 : 1.5f);
			
			myTransform.position = new Vector3(moveToX, finalValue, myTransform.position.z);

			if(currentTime >= verticalMovementDuration)
			{
				float shakeMagnitude = 0.01f;
				CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, shakeMagnitude, 0f, 0.2f, shakeMagnitude / 10, false, false, false);
				myTransform.position = new Vector3(myTransform.position.x, 0f, myTransform.position.z);
				// Tibbers is detached again after landing.
				myTransform.parent = null;
				TibbersAnimationController.instance.ResetShadow();
				TibbersAnimationController.instance.PlayRunningBigAnimation();
				GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
				GetComponent<TibbersBehavior>().enabled = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CRASHES_INTO_WALL_SOUND, 0.5f);

				// A destination of exactly 0 falls into the run-along-track branch, even though
				// its arc used the 1.5 divisor.
				if(destinationXRelativeToPlayer > 0)
				{
					FollowTargetScript follow = GetComponent<FollowTargetScript>();
					follow.target = BossManager.instance.currentBossObject.transform;
					follow.enabled = true;
				} else {
					GetComponent<RunAlongTrackBehavior>().enabled = true;
				}
				
				AnnieBossManager.instance.SetNewAction();
				this.enabled = false;
			}
		}
	}
}
