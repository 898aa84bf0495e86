using UnityEngine;

/// <summary>
/// Alternates running and stopped phases of timeToRun and timeToStop seconds while the poro moves
/// on its own.
/// </summary>
public class FatPoroSpeedBehavior : MonoBehaviour {
	
	public float timeToRun;
	public float timeToStop;
	
	private bool _isRunning;
	public bool startsRunning;
	
	// cache component references
	private Transform myTransform;
	private RunAwayFromPlayerBehavior run;
	private PoroRunFramerateBehavior poroAnimation;
	private PoroSnaxBehavior snax;
	
	private float currentTime;
	private bool runWasEnabled;
	
	public bool isRunning {
		get { return _isRunning; }
		set { 
			
			// Every assignment restarts the phase timer and the on-screen time, even if the value
			// is unchanged.
			_isRunning = value;
			
			if (value) {
				currentTime = timeToRun;
				if (run != null) { // viewable onscreen for less time
					run.time = Constants.instance.FAT_TIME_ON_SCREEN;
				}
			} else {
				currentTime = timeToStop;
				if (run != null) { // viewable onscreen for more time
					run.time = Constants.instance.STATIC_TIME_ON_SCREEN;
				}
			}
			if (poroAnimation != null) {
				poroAnimation.runWasEnabled = false;
			}
			
		}
	}
	
	void Awake() {
		
		// cache component references
		run = GetComponent<RunAwayFromPlayerBehavior>();
		poroAnimation = GetComponent<PoroRunFramerateBehavior>();
		snax = GetComponent<PoroSnaxBehavior>();
		
	}
	
	void OnEnable() {
		
		// init vars
		isRunning = true;
		
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

    }
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
		
		// The timer only advances while run is enabled, matches neither camera nor player, and
		// snax is disabled.
		if (run.enabled && !run.matchCamera && !run.matchPlayer && !snax.enabled) {
			
			if (!runWasEnabled) { // if run wasn't enabled for the last frame, have this toggle turn on at the correct time then
				isRunning = startsRunning;
			}
			
			// cycle fire action
			currentTime -= Time.deltaTime;
			if (currentTime <= 0.0f) {
				// The setter reloads currentTime with the next phase's length, so any overshoot
				// below zero is dropped.
				isRunning = !isRunning;
			}
			runWasEnabled = true;
			
		} else {
			
			runWasEnabled = false;
			
		}
		
	}
	
}
