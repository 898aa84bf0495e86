/*
 * Fades the alpha of a tk2dTextMesh, or of a UILabel when isUI is set, along alphaCurve on every
 * soft-update tick, including ticks while soft-paused. Enabling restarts the timer and applies the
 * starting alpha. Reaching the target alpha disables the component, which unsubscribes from
 * SoftPauseScript and fixes the final alpha, and then OnFinished receives this GameObject.
 */
using UnityEngine;

public class FadeInOrOutTextBehavior : MonoBehaviour {

	public delegate void EventHandler(GameObject e);
	public event EventHandler OnFinished;

	public bool playInReverse;
	public float startAlpha;
	public float endAlpha;
	public float timeToReachEndAlpha;
	public AnimationCurve alphaCurve;
	public bool isUI;
	public float delay;

	private float currentTime;

	/// <summary>
	/// Only the one matching isUI is used, so the other may be absent.
	/// </summary>
	private tk2dTextMesh text;
	private UILabel uiText;
	
	void Awake() {
		text = GetComponent<tk2dTextMesh>();
		uiText = GetComponent<UILabel>();
	}
	
	void OnEnable() {
		currentTime = 0;
		
		if(!isUI) {
			// Reverse play swaps the roles, starting from endAlpha and heading to startAlpha.
			text.color = new Color(text.color.r, text.color.g, text.color.b, playInReverse ? endAlpha : startAlpha);
		} else {
			uiText.color = new Color(uiText.color.r, uiText.color.g, uiText.color.b, playInReverse ? endAlpha : startAlpha);
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);

		if (!isUI) {
			if(text != null) {
				// The final alpha of the current direction, applied even when the fade is stopped
				// early; the null checks cover destroyed components.
				text.color = new Color (text.color.r, text.color.g, text.color.b, playInReverse ? startAlpha : endAlpha);
			}
		} else {
			if(uiText != null) {
				uiText.color = new Color (uiText.color.r, uiText.color.g, uiText.color.b, playInReverse ? startAlpha : endAlpha);
			}
		}
	}
	
	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		// beginningAlpha is the target and endingAlpha the origin: the curve maps 0 to the origin
		// and 1 to the target.
		float beginningAlpha = playInReverse ? startAlpha : endAlpha;
		float endingAlpha = playInReverse ? endAlpha : startAlpha;
		
		float alphaToUse = endingAlpha;

		if(currentTime >= delay) {
			// With delay 1 and timeToReachEndAlpha 4, a currentTime of 3 evaluates the curve at
			// 0.5; before 1 second the origin alpha is held.
			float timePercentage = (currentTime - delay) / timeToReachEndAlpha;
			float alphaPercentage = alphaCurve.Evaluate(timePercentage);
			
			alphaToUse = (beginningAlpha - endingAlpha) * alphaPercentage + endingAlpha;
		}

		if (!isUI) {
			text.color = new Color (text.color.r, text.color.g, text.color.b, alphaToUse);
		} else {
			uiText.color = new Color (uiText.color.r, uiText.color.g, uiText.color.b, alphaToUse);
		}

		// A curve that stops short of 1 keeps the fade running, and equal start and end alphas
		// never finish.
		if (beginningAlpha > endingAlpha && alphaToUse >= beginningAlpha || beginningAlpha < endingAlpha && alphaToUse <= beginningAlpha) {
			this.enabled = false;
			
			if (OnFinished != null) {
				// Raised after disabling, so a listener that re-enables the component starts a
				// fresh fade.
				OnFinished(this.gameObject);
			}
		}
	}

	public void ClearListener() {
		OnFinished = null;
	}
}
