/*
 * Runs the player's frozen state. When enabled, unless the player is punching or on fire, it
 * cancels stun and whimsy transform, plays the freezing animation and queues a PlayerFrozenEvent.
 * Once isReadyForTaps is set, the shared "tap to escape" sprite and label are shown and each Space
 * press counts a tap. Reaching numTapsToFree taps hides them and plays the unfrozen animation, and
 * disabling the component hides them again.
 */
using UnityEngine;

public class FrozenBehavior : MonoBehaviour {

	[HideInInspector]
	public bool isReadyForTaps;
	[HideInInspector]
	public bool fromBehind;

	public int numTapsToFree;
	private int currentTaps;
	private bool canTap;

	private MeshRenderer spriteMesh;
	private tk2dSpriteAnimator spriteAnimator;

	private UILabel labelMesh;
	private FrozenSpaceBarLabelBehavior labelSpacing;

	void Awake() {
		// Awake fails if the object "tap to escape", its child "sprite" or the grandchild "label"
		// is missing.
		GameObject webSprite = GameObject.Find("tap to escape");

		Transform spriteTransform = webSprite.transform.FindChild("sprite");
		spriteMesh = spriteTransform.GetComponent<MeshRenderer>();
		spriteAnimator = spriteTransform.GetComponent<tk2dSpriteAnimator>();

		Transform labelTransform = spriteTransform.FindChild("label");
		labelMesh = labelTransform.GetComponent<UILabel>();
		labelSpacing = labelTransform.GetComponent<FrozenSpaceBarLabelBehavior>();

		spriteAnimator.Play("web_escape");
	}

	void OnEnable() {
		// Check if we're not doing anything crazy:
		if(!PlayerAnimationController.instance.isPunching && !GetComponent<FireBehavior>().enabled) {

			// Reached only when the player is neither punching nor on fire.
			if(GetComponent<StunnedBehavior>().enabled) {
				GetComponent<StunnedBehavior>().enabled = false;
			}
			
			if(GetComponent<WhimsyTransformBehavior>().enabled) {
				GetComponent<WhimsyTransformBehavior>().enabled = false;
			}
			
			// Start out by showing the player get webbed:
			isReadyForTaps = false;
			
			// Reset everything:
			currentTaps = 0;
			canTap = true;
			
			PlayerAnimationController.instance.PlayFreezingAnimation(fromBehind);

			EventManager.instance.QueueEvent(new PlayerFrozenEvent());
		} else {
			// Disabling here runs OnDisable, which hides the prompt, and the early return keeps
			// SoftUpdate unsubscribed.
			this.enabled = false;
			return;
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

		if(spriteMesh != null) {
			spriteMesh.enabled = false;
		}

		if(labelMesh != null) {
			labelMesh.enabled = false;
		}

		if(labelSpacing != null) {
			labelSpacing.enabled = false;
		}
	}

	void SoftUpdate(GameObject dispatcher) {		
		// This class only ever sets isReadyForTaps to false, so taps are counted only after other
		// code sets it to true.
		if(isReadyForTaps) {

			// Turn on our sprite mesh:
			if(currentTaps == 0) {
				// Until the first tap lands, the prompt sprite and label are re-enabled on every
				// tick.
				spriteMesh.enabled = true;

				labelMesh.enabled = true;
				labelSpacing.enabled = true;
			}

			// Check for a tap
			if(Input.GetKeyDown(KeyCode.Space)) {
				BaseLogic();
			} else {
				// Any tick without a fresh Space press re-arms canTap, so one press counts as one
				// tap.
				canTap = true;
			}
		}
	}

	void BaseLogic() {
		if(canTap) {
			// Example with numTapsToFree 3: taps 1 and 2 play the shake animation with the tap
			// count, and tap 3 hides the prompt and plays the unfrozen animation.
			currentTaps++;
			canTap = false;
			
			// Do a bunch of tapping animations
			if(currentTaps < numTapsToFree) {
				PlayerAnimationController.instance.PlayFrozenShakeAnimation(currentTaps);
			} 
			// We've tapped enough, let player go!
			else {
				// Every tap from numTapsToFree onward takes this branch.
				spriteMesh.enabled = false;

				labelMesh.enabled = false;
				labelSpacing.enabled = false;

				PlayerAnimationController.instance.PlayUnfrozenAnimation();
			}
		}
	}
}
