/*
 * Shows the mesh on enable and counts timeToDelay down on SoftUpdate ticks. When the count reaches
 * zero the behavior disables itself, and OnDisable hides the mesh again.
 */
using UnityEngine;

public class SetInvisibleAfterDelayBehavior : MonoBehaviour {
	public float timeToDelay;
	
	private MeshRenderer mesh;
	private float timeToEnd;
	
	void Awake () {
		mesh = GetComponent<MeshRenderer>();
	}
	
	void OnEnable () {
		mesh.enabled = true;
		timeToEnd = timeToDelay;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (mesh != null) {
			mesh.enabled = false;
		}
	}
	
	void SoftUpdate (GameObject dispatcher) {
		timeToEnd -= Time.deltaTime;
		// A timeToDelay of 0 or less hides the mesh on the first tick.
		if (timeToEnd <= 0) {
			enabled = false;
		}
	}
}
