/*
 * Moves a tweened results-screen object down 75 units on its first touch of the score unit and
 * again on its first touch of the gold unit. The score touch starts the gold unit's position and
 * rotation tweens. The gold touch retargets its own tween.
 */
using System;
using UnityEngine;

public class ResultsScreenPoroCollisionBehavior : MonoBehaviour
{
	public bool hasHitScore;

	public bool hasHitGold;

	private TweenPosition poroTween;

	private void Awake()
	{
		// The flags reset only in Awake, so each unit is handled once per object lifetime.
		this.hasHitScore = false;
		this.hasHitGold = false;
		this.poroTween = base.GetComponent<TweenPosition>();
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("score unit") && !this.hasHitScore)
		{
			this.hasHitScore = true;
			Vector3 localPosition = base.transform.localPosition;
			localPosition.y -= 75f;
			base.transform.localPosition = localPosition;
			GameObject gameObject = base.transform.parent.FindChild("gold unit").gameObject;
			gameObject.GetComponent<TweenPosition>().PlayForward();
			gameObject.GetComponent<TweenRotation>().PlayForward();
		}
		else if (trig.name.Contains("gold unit") && !this.hasHitGold)
		{
			this.hasHitGold = true;
			Vector3 localPosition2 = base.transform.localPosition;
			localPosition2.y -= 75f;
			base.transform.localPosition = localPosition2;
			// Setting to the lowered position and playing in reverse sends the object back toward
			// its from point at half speed after a 0.35 second delay.
			this.poroTween.to = localPosition2;
			this.poroTween.duration *= 2f;
			this.poroTween.delay = 0.35f;
			this.poroTween.PlayReverse();
		}
	}
}
