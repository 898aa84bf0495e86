/*
 * Turns a fire poro's flame mesh on and off on a timer; the script sits on a child object and
 * reads components from its parent poro. Setting isOn shows or hides the flames and reloads the
 * countdown with the on or off duration. Turning it on also restarts the flame clip at the poro's
 * run frame and plays a sound for Fire poros. In local mode SoftUpdate counts down only while the
 * parent's run behavior is enabled and not matching the camera; with useGlobal it copies
 * GlobalFireOnOffBehavior's state instead.
 */
using UnityEngine;
using System;

public class FirePoroOnOffBehavior : MonoBehaviour {
	
	public float timeToStayOn;
	public float timeToStayOff;
	
	private bool _isOn;
	public bool startsOn;
	public bool useGlobal;
	
	// cache component references
	private Transform myTransform;
	private MeshRenderer flames;
	private tk2dSpriteAnimator flameAnimator;
	private RunAwayFromPlayerBehavior run;
	
	private float currentTime;
	private bool runWasEnabled;
	
	// inverse returns
	private tk2dSpriteAnimator poroSprite;
	private IAmPoroBehavior iAmPoro;
	
	public bool isOn {
		get { return _isOn; }
		set { 
			
			_isOn = value;
			
			if (value) {
				currentTime = timeToStayOn;
				flames.enabled = true;
				if (flameAnimator != null) {
					// Starting at the parent's run frame keeps the flames aligned with the poro's
					// running pose; any other clip starts them at frame 0.
					flameAnimator.PlayFromFrame ("fire_run_flames",
						poroSprite != null && poroSprite.CurrentClip != null && poroSprite.CurrentClip.name.Contains("run") ? poroSprite.CurrentFrame : 0);
				}
				// sound
				if (iAmPoro != null && iAmPoro.poroType == Enums.SpecialPoroType.Fire) {
					BPRSoundManager.instance.PlaySound(Constants.instance.PORO_FLAME_ON_SOUND, 1.0f, myTransform);
				}
			} else {
				currentTime = timeToStayOff;
				flames.enabled = false;
			}

		}
	}
	
	void Awake() {
		
		// cache component references
		myTransform = transform;
		flames = GetComponent<MeshRenderer>();
		flameAnimator = GetComponent<tk2dSpriteAnimator>();
		// The object must have a parent, because every parent lookup below goes through
		// myTransform.parent.
		run = myTransform.parent.GetComponent<RunAwayFromPlayerBehavior>();
		
		// cache in here to decrease Instantiation usage
		poroSprite = myTransform.parent.GetComponent<tk2dSpriteAnimator>();
		iAmPoro = myTransform.parent.GetComponent<IAmPoroBehavior>();
		
	}
	
	void OnEnable() {
		
		// init vars
		if (!useGlobal) {
			isOn = startsOn;
			// Setting runWasEnabled here stops the first SoftUpdate from resetting isOn a second
			// time.
			runWasEnabled = true;
		} else {
			isOn = false;
		}

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (!useGlobal) {
			isOn = false;
		}
    }

    private void SoftUpdate(GameObject dispatcher) {
		if (!useGlobal) {
			
			if (run.enabled && !run.matchCamera) {
				
				if (!runWasEnabled) { // if run wasn't enabled for the last frame, have this toggle turn on at the correct time then
					isOn = startsOn;
				}
				// cycle fire action
				currentTime -= Time.deltaTime;
				if (currentTime <= 0.0f) {
					// The toggle reloads currentTime through the setter, so timeToStayOn 2 and
					// timeToStayOff 1 give 2 s lit, then 1 s dark.
					isOn = !isOn;
				}
				
				runWasEnabled = true;
				
			} else {
				isOn = false;
				runWasEnabled = false;
			}
			
		} else {
			// The value is assigned only when it differs, so the clip restart and the sound happen
			// once per global change, not every update.
			if (isOn != GlobalFireOnOffBehavior.instance.isOn) isOn = GlobalFireOnOffBehavior.instance.isOn;
		}
		
	}
	
}
