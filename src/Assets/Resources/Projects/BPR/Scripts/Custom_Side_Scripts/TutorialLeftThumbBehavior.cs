/*
 * Loops a tutorial thumb press on a rotation tween with a ripple effect. ScaleThumbDown plays the
 * tween forward, and each call to OnFinished schedules the opposite move: after a press it shows
 * the ripple and lifts two seconds later; after a lift it presses again one second later.
 * DisableSelf stops the component once the sequence reports hasShownLeft2.
 */
using UnityEngine;

public class TutorialLeftThumbBehavior : MonoBehaviour
{
	private Transform myTransform;
	private TweenRotation rotation;
	private UISprite rippleSprite;
	private UISpriteAnimation rippleAnimator;
	private bool isDown;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		rotation = GetComponent<TweenRotation>();
		Transform rTransform = myTransform.Find("ripple");
		rippleSprite = rTransform.GetComponent<UISprite>();
		rippleAnimator = rTransform.GetComponent<UISpriteAnimation>();
	}

	/// <summary>
	/// Scales the thumb down.
	/// </summary>
	public void ScaleThumbDown()
	{
		isDown = true;
		rotation.PlayForward();
	}

	/// <summary>
	/// Scales the thumb up.
	/// </summary>
	private void ScaleThumbUp()
	{
		isDown = false;
		rotation.PlayReverse();
		rippleSprite.enabled = false;
		rippleAnimator.enabled = false;
	}

	/// <summary>
	/// Raises the finished event.
	/// </summary>
	public void OnFinished()
	{
		if (isDown)
		{
			rippleSprite.enabled = true;
			rippleAnimator.enabled = true;
			rippleAnimator.ResetToBeginning();
			// Invoke finds the method by its string name, so renaming ScaleThumbUp or
			// ScaleThumbDown breaks the loop.
			Invoke("ScaleThumbUp", 2);
		}
		else
		{
			Invoke("ScaleThumbDown", 1);
		}
	}

	public void DisableSelf()
	{
		if (TutorialSequenceBehavior.instance.hasShownLeft2)
		{
			enabled = false;
		}
	}
}
