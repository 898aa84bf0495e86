/*
 * Keeps a rider sprite's frame in step with the poro it rides, found as this object's grandparent,
 * once per final soft-update tick. The poro's current clip name picks the sprite family (bump
 * jump, bump run or run). The frame number comes from the poro's sprite name or from its animator
 * frame and is zero-padded to two digits. Any other clip leaves the sprite unchanged.
 */
using UnityEngine;

public class MinionSpriteAnimationBehavior : MonoBehaviour {

	private tk2dSprite mySprite;

	private tk2dSprite poroSprite;
	private tk2dSpriteAnimator poroAnimator;

	void Awake () {
		mySprite = GetComponent<tk2dSprite>();
	}
	
	void OnEnable() {
		Transform poro = transform.parent.parent;
		if(poro != null) {
			poroSprite = poro.GetComponent<tk2dSprite>();
			poroAnimator = poro.GetComponent<tk2dSpriteAnimator>();
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		if(poroAnimator != null) {
			string currentAnimationClip = poroAnimator.CurrentClip.name;

			// "bump_run" also contains "run", so the bump clips must be tested before plain run.
			if(currentAnimationClip.Contains("bump_jump")) {
				string currentSprite = poroSprite.CurrentSprite.name;
				
				// Reads the frame number from the last two characters of the poro's sprite name,
				// so that name must end in two digits.
				int currentFrame = int.Parse(currentSprite.Substring(currentSprite.Length - 2));
				
				mySprite.SetSprite(string.Format("minion-riding-bump-jump-{0}", currentFrame.ToString("00")));
			} else if(currentAnimationClip.Contains("bump_run")) {
				string currentSprite = poroSprite.CurrentSprite.name;
				
				// Only the last character is parsed here, so this branch handles frames up to 9.
				int currentFrame = int.Parse(currentSprite.Substring(currentSprite.Length - 1));
				
				mySprite.SetSprite(string.Format("minion-riding-bump-run-{0}", currentFrame.ToString("00")));
			} else if(currentAnimationClip.Contains("run")) {
				// CurrentFrame is zero-based, hence the +1: frame 6 selects minion-riding-07.
				int currentFrame = poroAnimator.CurrentFrame + 1;
				
				mySprite.SetSprite(string.Format("minion-riding-{0}", currentFrame.ToString("00")));
			}
		}
	}
}
