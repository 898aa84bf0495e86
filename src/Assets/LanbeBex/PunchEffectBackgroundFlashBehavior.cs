/*
 * Runs a timed flash. On enable it starts rotation and shows the mesh. It then advances its own
 * clock on both the SoftUpdate and SoftPause channels, so it keeps running during a soft pause.
 * Fading and scaling are two independent tracks, each made of a delay, an "in" phase, a second
 * delay and an "out" phase. This behavior only reconfigures and re-enables the sibling fade and
 * scale components, which do the interpolation. It disables itself once the longer track's total
 * time has passed.
 */
using UnityEngine;

public class PunchEffectBackgroundFlashBehavior : MonoBehaviour {
	public float rotationPerSecond;
	public float timeToDelayFadeIn;
	public float timeToDelayScaleUp;
	public float fadeInStartAlpha;
	public float fadeInEndAlpha;
	public float fadeInTime;
	public float scaleUpStartScale;
	public float scaleUpEndScale;
	public float scaleUpTime;
	public float timeToDelayFadeOut;
	public float timeToDelayScaleDown;
	public float fadeOutStartAlpha;
	public float fadeOutEndAlpha;
	public float fadeOutTime;
	public float scaleDownStartScale;
	public float scaleDownEndScale;
	public float scaleDownTime;

	private MeshRenderer mesh;
	private RotateObjectBehavior rotation;
	private FadeInOrOutSpriteBehavior fading;
	private ScaleSpriteUpOrDownBehavior scaling;
	
	private float currentTime;
	private float totalTime;
	private bool hasStartedFadeIn;
	private bool hasStartedScaleUp;
	private bool hasStartedFadeOut;
	private bool hasStartedScaleDown;

	void Awake () {
		mesh = GetComponent<MeshRenderer>();
		rotation = GetComponent<RotateObjectBehavior>();
		fading = GetComponent<FadeInOrOutSpriteBehavior>();
		scaling = GetComponent<ScaleSpriteUpOrDownBehavior>();
	}

	void OnEnable () {
		rotation.zRotationPerSecond = rotationPerSecond;
		rotation.enabled = true;
		mesh.enabled = true;

		currentTime = 0;
		// Worked example: a fade track of 0.1 + 0.2 + 0.3 + 0.4 = 1.0 and a scale track of 0 + 0.5
		// + 0 + 0.2 = 0.7 give a totalTime of 1.0.
		totalTime = Mathf.Max (timeToDelayFadeIn + fadeInTime + timeToDelayFadeOut + fadeOutTime, timeToDelayScaleUp + scaleUpTime + timeToDelayScaleDown + scaleDownTime);
		// The flags are cleared so that every enable replays the whole sequence from the first
		// phase.
		hasStartedFadeIn = false;
		hasStartedScaleUp = false;
		hasStartedFadeOut = false;
		hasStartedScaleDown = false;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);
		
		if (mesh != null) {
			mesh.enabled = false;
		}
		if (rotation != null) {
			rotation.enabled = false;
		}
	}
	
	void SoftUpdate (GameObject dispatcher) {
		currentTime += Time.deltaTime;
		// Disabling here does not end this tick, so a phase that falls due on the final frame
		// still starts below.
		if (currentTime >= totalTime)
			enabled = false;

		if (!hasStartedFadeIn) {
			if (currentTime >= timeToDelayFadeIn) {
				fading.startAlpha = fadeInStartAlpha;
				fading.endAlpha = fadeInEndAlpha;
				fading.timeToReachEndAlpha = fadeInTime;
				fading.enabled = true;
				
				hasStartedFadeIn = true;
			}
		} else if (!hasStartedFadeOut && currentTime >= timeToDelayFadeIn + fadeInTime + timeToDelayFadeOut) {
			fading.startAlpha = fadeOutStartAlpha;
			fading.endAlpha = fadeOutEndAlpha;
			fading.timeToReachEndAlpha = fadeOutTime;
			fading.enabled = true;
			
			hasStartedFadeOut = true;
		}

		if (!hasStartedScaleUp) {
			if (currentTime >= timeToDelayScaleUp) {
				scaling.startScale = scaleUpStartScale;
				scaling.endScale = scaleUpEndScale;
				scaling.timeToReachEndScale = scaleUpTime;
				scaling.enabled = true;
				
				hasStartedScaleUp = true;
			}
		} else if (!hasStartedScaleDown && currentTime >= timeToDelayScaleUp + scaleUpTime + timeToDelayScaleDown) {
			// Setting enabled on a component that is still running does not re-run its OnEnable.
			// The scale-down values therefore start cleanly only if the scale-up has already
			// finished and disabled itself.
			scaling.startScale = scaleDownStartScale;
			scaling.endScale = scaleDownEndScale;
			scaling.timeToReachEndScale = scaleDownTime;
			scaling.enabled = true;
			
			hasStartedScaleDown = true;
		}
	}
}
