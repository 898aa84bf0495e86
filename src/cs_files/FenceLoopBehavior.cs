/*
 * Recycles a fence segment: on each soft-update tick, once the segment has fallen more than 6
 * units left of the main camera, it jumps to 3 units right of fenceToLink and keeps its y and z.
 */
using UnityEngine;

public class FenceLoopBehavior : MonoBehaviour {

	private Transform myTransform;
	private Transform cameraTransform;

	public Transform fenceToLink;

	void Awake () {
		myTransform = transform;
		// The camera is read once here, so CameraManager must already hold it when this object
		// wakes.
		cameraTransform = CameraManager.instance.main.transform;
	}
	
	void OnEnable() {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject e) {
		Debug.Log("WHY AM I UPDATING?!", this.gameObject);

		if(myTransform.position.x < cameraTransform.position.x - 6) {
			myTransform.position = new Vector3(fenceToLink.position.x + 3f, myTransform.position.y, myTransform.position.z);
		}
	}
}
