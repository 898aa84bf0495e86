/*
 * Runs a single scene-wide on/off timer that useGlobal fire poros copy. Awake publishes the
 * instance, and each soft update counts down and flips isOn at zero, with the setter loading the
 * duration for the new state.
 */
using UnityEngine;

public class GlobalFireOnOffBehavior : MonoBehaviour {
	
	public static GlobalFireOnOffBehavior instance { get { return mInstance; } }
	private static GlobalFireOnOffBehavior mInstance;
	
	public float timeToStayOn;
	public float timeToStayOff;
	
	private bool _isOn;
	public bool startsOn;
	
	private float currentTime;
	
	void Awake() {
		
		mInstance = this;
		
	}
	
	public bool isOn {
		get { return _isOn; }
		set { 
			
			_isOn = value;
			
			if (value) {
				currentTime = timeToStayOn;
			} else {
				currentTime = timeToStayOff;
			}

		}
	}
	
	void OnEnable() {
		
		// init vars
		isOn = startsOn;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {

        // cycle fire action
        currentTime -= Time.deltaTime;
        if (currentTime <= 0.0f) {
            // Any overshoot past zero is discarded, because the setter reloads the full duration
            // for the new state.
            isOn = !isOn;
        }

    }
	
}
