/*
 * Plays a scripted victory run. x moves from the starting x to starting x plus
 * amountToMoveHorizontally along one AnimationCurve, and y is taken directly from a second curve,
 * both over movementTime. When the run ends, it shows the UI bar and the gold text. Chained Invoke
 * calls then tween the text out and either play a jump animation or, when the object's name
 * contains "thresh", start a victory sequence. That sequence waits one second of soft-updated time
 * before opening the victory popup. The component disables itself once timeToWaitBeforeVictoryCard
 * has passed since it was enabled.
 */
using UnityEngine;

public class PlayerVictoryMovementBehavior : MonoBehaviour
{
	public float amountToMoveHorizontally;

	public AnimationCurve horizontalMovementCurve;

	public AnimationCurve verticalMovementCurve;

	public float movementTime;

	public float timeToWaitBeforeVictoryCard;

	private Transform myTransform;

	private float currentTime;

	private float baseX;

	private float destinationX;

	private ShadowBehavior shadow;

	private bool hasEnded;

	private AdjustZPositionBasedOnYPosition adjustZ;

	private float victorySequenceStartTime;

	private void Awake()
	{
		myTransform = base.transform;
		shadow = GetComponent<ShadowBehavior>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	private void OnEnable()
	{
		PlayerAnimationController.instance.SetVisible(true, true, false);
		PlayerAnimationController.instance.PlayVictoryPunchAnimation();
		currentTime = 0f;
		baseX = myTransform.position.x;
		destinationX = baseX + amountToMoveHorizontally;
		shadow.followParent = false;
		// The shadow stops following the player and is pinned at a fixed height while y follows
		// the curve.
		shadow.baseY = -0.145f;
		hasEnded = false;
		adjustZ.enabled = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (!hasEnded)
		{
			// t is not clamped, so on the frame it passes 1 the curves are evaluated slightly
			// beyond their end. Between 0.5 and 1 the run animation is requested every frame.
			float t = currentTime / movementTime;
			float t2 = horizontalMovementCurve.Evaluate(t);
			float x = (destinationX - baseX) * t2 + baseX;
			float y = verticalMovementCurve.Evaluate(t);
			myTransform.position = new Vector3(x, y, myTransform.position.z);
			if (t >= 1f)
			{
				hasEnded = true;
				UIVisibilityManager.instance.TweenUIBar(true);
				PlayerAnimationController.instance.PlayVictoryStandingAnimation();
				BossDefeatEffectManager.instance.ShowGoldText();
				// This Invoke is scheduled once, because hasEnded prevents this branch from
				// running again.
				Invoke("TweenTextOut", 4f);
			}
			else if (t >= 0.5f)
			{
				PlayerAnimationController.instance.PlayVictoryRunAnimation();
			}
		}
		else if (currentTime >= timeToWaitBeforeVictoryCard)
		{
			base.enabled = false;
		}
	}

	private void TweenTextOut()
	{
		BossDefeatEffectManager.instance.TweenOutText(null);
		if (!myTransform.name.Contains("thresh"))
		{
			Invoke("PlayJumpAnimation", 1.7f);
		}
		else
		{
			Invoke("StartVictorySequence", 2.2f);
		}
	}

	private void PlayJumpAnimation()
	{
		// Shifts the object 0.1 units toward negative z before the jump animation plays.
		myTransform.Translate(0f, 0f, -0.1f);
		PlayerAnimationController.instance.PlayVictoryJumpAnimation();
	}

	public void StartVictorySequence()
	{
		CameraManager.instance.FlashScreen(0.2f);
		GameObject.Find("victory border").GetComponent<UISprite>().enabled = true;
		AnimationManager.pause();
		// This counter is separate from currentTime and restarts at zero, so the popup opens one
		// second of soft-updated time after this call.
		victorySequenceStartTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, CountdownToVictoryPopup);
	}

	private void CountdownToVictoryPopup(GameObject e)
	{
		victorySequenceStartTime += Time.deltaTime;
		if (victorySequenceStartTime >= 1f)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, CountdownToVictoryPopup);
			PopupManager.instance.currentPopup = Enums.PopupType.Victory;
		}
	}
}
