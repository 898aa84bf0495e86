/*
 * Once the intro ends, releases the poros in lanes 1 to 5 from following the camera, each lane
 * after its own delay. When all five lanes are released it turns SpeedManager updates back on and
 * disables itself.
 */
using UnityEngine;

public class IntroSequencePoroBehavior : MonoBehaviour {
	
	public static IntroSequencePoroBehavior instance { get { return mInstance; } }
	private static IntroSequencePoroBehavior mInstance;
	
	public float timeToMakePorosMove;
	private float currentTime;
	private bool[] hasMovedLanes;
	
	private void Awake() {
		
		mInstance = this;
		
	}
	
	private void OnEnable() {
		
		currentTime = 0.0f;
		// Index i tracks lane i + 1, so spawns[0] is never released here.
		hasMovedLanes = new bool[5];
		
		// the maingameui objects are disabled after the race ends; unintuitive fix
		if (GameManager.instance.isInfiniteMode) {
			InfiniteModeDistanceManager.instance.enabled = true;
		}
		ControlArrowManager.instance.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

	private void SoftUpdate(GameObject dispatcher) {
        
		currentTime += Time.deltaTime;
		for (int i = 0; i < 5; ++i) {
			// With timeToMakePorosMove 2 and an initialTimeToWait of 0.5, that lane is released at
			// 2.5 s.
			if (!hasMovedLanes[i] && currentTime >= timeToMakePorosMove + LaneManager.instance.spawns[i + 1].initialTimeToWait) {
				MakePorosMoveNormally(i + 1);
				hasMovedLanes[i] = true;
			}
		}
		
		bool finished = true;
		
		for (int i = 0; i < 5; ++i) {
			if (!hasMovedLanes[i]) {
				finished = false;
				break;
			}
		}
		
		// Finished only when all five flags are set.
		if (finished) {
			SpeedManager.instance.shouldUpdate = true;
			this.enabled = false;
		}
		
	}
	
	public void MakePorosMoveNormally(int lane) {
		
		for (int i = 0; i < LaneManager.instance.spawns[lane].laneContents.Count; ++i) {
		
			GameObject obj = LaneManager.instance.spawns[lane].laneContents[i];
			
			// Only objects named exactly "poro(Clone)" regain normal control.
			if (obj.name == "poro(Clone)") {
				// let the porus feel control again
				obj.GetComponent<RunAwayFromPlayerBehavior>().matchCamera = false;
			}
			
		}
		
	}
	
}
