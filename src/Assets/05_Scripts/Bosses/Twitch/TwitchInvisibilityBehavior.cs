/*
 * While enabled, loops invisibilityCurve over timeToLoopCycle seconds. It applies the curve's
 * value as the boss's ambush alpha and as the alpha of a ratTaTatTatEffect child sprite when one
 * is attached. Disabling the behaviour restores alpha 1.
 */
using UnityEngine;

public class TwitchInvisibilityBehavior : MonoBehaviour {
	public float					timeToLoopCycle;

	public AnimationCurve			invisibilityCurve;

	private float					currentTime;

	private tk2dSprite				ratTaTatTatStink;

	private void OnEnable() {
		// The effect is a spawned clone that may or may not be attached, so it is looked up again
		// on each enable.
		Transform ratTaT = transform.FindChildRecursive("ratTaTatTatEffect(Clone)");
		if (ratTaT != null) {
			ratTaTatTatStink = ratTaT.GetComponent<tk2dSprite>();
		}
		else {
			ratTaTatTatStink = null;
		}

		BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_AMBUSH_SOUND);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable() {
		TwitchAnimationController.instance.SetAmbushInvisibility(1);

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		if (currentTime > timeToLoopCycle) {
			// Subtracting instead of zeroing keeps the overshoot. Example with a cycle of 2: time
			// 2.1 becomes 0.1, giving a ratio of 0.05. currentTime is not reset on enable, so the
			// cycle resumes where it stopped.
			currentTime -= timeToLoopCycle;
		}
		
		float currentTimeRatio = currentTime / timeToLoopCycle;
		float alpha = invisibilityCurve.Evaluate(currentTimeRatio);
		TwitchAnimationController.instance.SetAmbushInvisibility(alpha);
		if (ratTaTatTatStink != null) {
			ratTaTatTatStink.color = new Color(ratTaTatTatStink.color.r, ratTaTatTatStink.color.g, ratTaTatTatStink.color.b, alpha);
		}
	}
}
