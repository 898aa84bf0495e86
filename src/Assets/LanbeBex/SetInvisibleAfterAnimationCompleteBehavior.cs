/*
 * Makes the sprite fully opaque and plays the clip from frame 0 each time the behavior is enabled.
 * When the animator reports that the animation is complete, the behavior disables itself, and
 * OnDisable sets the sprite's alpha to 0.
 */
using UnityEngine;

public class SetInvisibleAfterAnimationCompleteBehavior : MonoBehaviour {
	public string clip;

	private tk2dSprite sprite;
	private tk2dSpriteAnimator animator;

	void Awake () {
		sprite = GetComponent<tk2dSprite>();
		animator = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable () {
		animator.AnimationCompleted += OnAnimationComplete;

		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1);
		animator.PlayFromFrame (clip, 0);
	}

	void OnDisable () {
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
	}
	
	private void OnAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Disabling the behavior triggers OnDisable, which is the step that actually hides the
		// sprite.
		enabled = false;
	}
}
