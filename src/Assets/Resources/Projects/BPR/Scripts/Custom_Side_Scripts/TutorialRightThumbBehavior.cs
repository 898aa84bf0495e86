using UnityEngine;

public class TutorialRightThumbBehavior : MonoBehaviour
{
	private Transform myTransform;
	private TweenScale scale;
	private UISpriteAnimation rippleAnimator;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		scale = GetComponent<TweenScale>();
		// The ripple is a sibling under the same parent, not a child.
		Transform rTransform = myTransform.parent.Find("ripple");
		rippleAnimator = rTransform.GetComponent<UISpriteAnimation>();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		ScaleThumbDown();
	}

	/// <summary>
	/// Scales the thumb down.
	/// </summary>
	public void ScaleThumbDown()
	{
		// Calls from outside are ignored once DisableSelf has switched the component off.
		if (enabled)
		{
			// Plays forward only from an x scale at or below -1, while ScaleThumbUp reverses only
			// above -1. A call made from the other end does nothing.
			if (myTransform.localScale.x <= -1)
			{
				scale.delay = 0.5f;
				scale.PlayForward();
			}
		}
	}

	/// <summary>
	/// Scales the thumb up.
	/// </summary>
	public void ScaleThumbUp()
	{
		if (enabled)
		{
			if (myTransform.localScale.x > -1)
			{
				scale.delay = 0.5f;
				scale.PlayReverse();
				MakeRipple();
			}
		}
	}

	public void MakeRipple()
	{
		rippleAnimator.enabled = true;
		rippleAnimator.ResetToBeginning();
	}

	public void DisableSelf()
	{
		// Also stops the ripple, so nothing keeps animating after the right-thumb step is done.
		if (TutorialSequenceBehavior.instance.hasShownRight)
		{
			rippleAnimator.enabled = false;
			enabled = false;
		}
	}
}
