/*
 * Plays a blood splat when enabled, then its end clip, and on disable stops the parent poro's arc
 * and follow movement.
 */
using UnityEngine;

public class PoroBloodAnimationBehavior : MonoBehaviour {

	private tk2dSpriteAnimator animator;

	private ArcMovementOffScreenBehavior arc;
	private FollowTargetScript follow;

	void Awake () {
		animator = GetComponent<tk2dSpriteAnimator>();

		Transform poro = transform.parent;
		arc = poro.GetComponent<ArcMovementOffScreenBehavior>();
		follow = poro.GetComponent<FollowTargetScript>();
	}
	
	void OnEnable () {
		animator.Play("blood_splat");
		animator.AnimationCompleted += OnAnimationComplete;
	}

	void OnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribing first keeps the completion of blood_splat_end from entering this handler
		// again.
		animator.AnimationCompleted -= OnAnimationComplete;
		animator.Play("blood_splat_end");
		this.enabled = false;
	}

	void OnDisable() {
		// In case of any future animations in this stage
		arc.enabled = false;
		follow.enabled = false;
	}
}
