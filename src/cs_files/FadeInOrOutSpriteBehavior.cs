/*
 * Fades the alpha of a tk2dSprite, or of a UISprite when isUI is set, by sampling alphaCurve on
 * each soft-update tick. OnEnable snaps the color to the starting alpha and subscribes SoftUpdate
 * to both the SoftUpdate and SoftPause channels of SoftPauseScript, so the fade keeps running
 * while soft-paused. On reaching the target alpha the component disables itself, which
 * unsubscribes it and fixes the final alpha, and then raises OnFinished with its GameObject.
 */
using UnityEngine;

public class FadeInOrOutSpriteBehavior : MonoBehaviour {

	public delegate void EventHandler(GameObject e);
	public event EventHandler OnFinished;

	public bool playInReverse;
	public float startAlpha;
	public float endAlpha;
	public float timeToReachEndAlpha;
	public AnimationCurve alphaCurve;
	public bool isUI;
	public float delay;

	/// <summary>
	/// Seconds since the last enable; the delay is counted inside this same timer.
	/// </summary>
	private float currentTime;
	
	private tk2dSprite sprite;
	private UISprite uiSprite;

	void Awake() {
		sprite = GetComponent<tk2dSprite>();
		uiSprite = GetComponent<UISprite>();
	}

	void OnEnable() {
		currentTime = 0;

		if(!isUI) {
			// Reverse play starts from endAlpha instead of startAlpha; only alpha changes and the
			// RGB of the color is kept.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, playInReverse ? endAlpha : startAlpha);
		} else {
			uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, playInReverse ? endAlpha : startAlpha);
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);

		if (!isUI) {
			if(sprite != null) {
				// Snaps to the destination alpha, the mirror of what OnEnable set, so a fade cut
				// short still ends on its final value; the null checks cover teardown when the
				// sprite is already gone.
				sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, playInReverse ? startAlpha : endAlpha);
			}
		} else {
			if(uiSprite != null) {
				uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, playInReverse ? startAlpha : endAlpha);
			}
		}
	}
	
	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		// Despite the names, beginningAlpha is where the fade heads and endingAlpha where it
		// starts: a curve value of 0 gives endingAlpha and 1 gives beginningAlpha.
		float beginningAlpha = playInReverse ? startAlpha : endAlpha;
		float endingAlpha = playInReverse ? endAlpha : startAlpha;
		
		float alphaToUse = endingAlpha;

		if(currentTime >= delay) {
			// Example: delay 0.5, timeToReachEndAlpha 2, startAlpha 0, endAlpha 1 and a linear
			// 0-to-1 curve give alpha 0.5 at currentTime 1.5 and alpha 1 at 2.5, which finishes
			// the fade.
			float timePercentage = (currentTime - delay) / timeToReachEndAlpha;
			float alphaPercentage = alphaCurve.Evaluate(timePercentage);
			
			alphaToUse = (beginningAlpha - endingAlpha) * alphaPercentage + endingAlpha;
		}

		if (!isUI) {
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alphaToUse);
		} else {
			uiSprite.color = new Color(uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, alphaToUse);
		}

		// Ends only once alpha reaches or passes the target in the direction of travel, so the
		// curve must reach 1; if startAlpha equals endAlpha neither branch holds and the component
		// stays enabled.
		if (beginningAlpha > endingAlpha && alphaToUse >= beginningAlpha || beginningAlpha < endingAlpha && alphaToUse <= beginningAlpha) {
			// Disabling first runs OnDisable, so listeners see the final alpha and may re-enable
			// the component for another run.
			this.enabled = false;

			if (OnFinished != null) {
				OnFinished(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Drops every OnFinished subscriber at once.
	/// </summary>
	public void ClearListener() {
		OnFinished = null;
	}
}
