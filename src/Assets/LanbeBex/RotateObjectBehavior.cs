/*
 * Rotates the object about each axis whose flag is set, at a fixed number of degrees per second.
 * It ticks on both the SoftUpdate and SoftPause channels. When ignoreTimeScale is set, it uses the
 * real time elapsed since the previous tick instead of Time.deltaTime.
 */
using UnityEngine;

public class RotateObjectBehavior : MonoBehaviour {
	public float xRotationPerSecond;
	public float yRotationPerSecond;
	public float zRotationPerSecond;

	public bool rotateX;
	public bool rotateY;
	public bool rotateZ;
	public bool ignoreTimeScale;

	private Transform myTransform;
	private float lastTime;

	void Awake () {
		myTransform = transform;
	}
	
	void OnEnable () {
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
		// Seeding lastTime at enable makes the first real-time step measure from the moment of
		// enabling, not from application start.
		lastTime = Time.realtimeSinceStartup;
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		float time = ignoreTimeScale ? Time.realtimeSinceStartup - lastTime : Time.deltaTime;

		// For example, a zRotationPerSecond of 90 with a step of 0.5 seconds rotates the object 45
		// degrees about z.
		myTransform.Rotate (rotateX ? xRotationPerSecond * time : 0, rotateY ? yRotationPerSecond * time : 0, rotateZ ? zRotationPerSecond * time : 0);

		lastTime = Time.realtimeSinceStartup;
	}
}
