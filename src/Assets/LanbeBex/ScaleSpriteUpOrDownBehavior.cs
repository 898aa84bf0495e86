/*
 * Animates the sprite's uniform scale from startScale to endScale along scaleCurve over
 * timeToReachEndScale seconds. OnEnable snaps the sprite to startScale, and OnDisable snaps it to
 * endScale. The behavior always listens on the SoftUpdate channel, and also on SoftPause unless
 * ignoreSoftPause is set.
 */
using UnityEngine;

public class ScaleSpriteUpOrDownBehavior : MonoBehaviour {
	public bool ignoreSoftPause;
	public float startScale;
	public float endScale;
	public AnimationCurve scaleCurve;
	public float timeToReachEndScale;
	
	private float currentTime;
	private tk2dSprite sprite;

	void Awake () {
		sprite = GetComponent<tk2dSprite>();
	}
	
	void OnEnable () {
		currentTime = 0;
		sprite.scale = new Vector3 (startScale, startScale, 1);
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (!ignoreSoftPause)
			SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (!ignoreSoftPause)
			SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);

		if (sprite != null) {
			sprite.scale = new Vector3 (endScale, endScale, 1);
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		
		// Worked example: at 0.25 seconds out of 1, the curve is sampled at 0.25. If the curve
		// returns 0.5 and the scale runs from 1 to 3, the new scale is 2.
		float currentPercentage = currentTime / timeToReachEndScale;
		float scalePercentage = scaleCurve.Evaluate (currentPercentage);
		float newScaleValue = (endScale - startScale) * scalePercentage + startScale;
		
		sprite.scale = new Vector3 (newScaleValue, newScaleValue, 1);
		
		// The behavior stops only when the value reaches endScale in the direction of travel. It
		// therefore needs a curve that reaches 1, and with startScale equal to endScale it never
		// stops on its own.
		if ((endScale > startScale && newScaleValue >= endScale) ||
		    (endScale < startScale && newScaleValue <= endScale)) {
			enabled = false;
		}
	}
}
