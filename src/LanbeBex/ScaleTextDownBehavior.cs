/*
 * Shrinks the child "text" mesh's scale by speed per second until it reaches destinationScale,
 * then disables itself. OnEnable sets the scale to initialScale, and OnDisable snaps it to
 * destinationScale.
 */
using UnityEngine;

public class ScaleTextDownBehavior : MonoBehaviour {
	public float initialScale;
	public float destinationScale;
	public float speed;
	
	private tk2dTextMesh text;

	void Awake () {
		text = transform.FindChild ("text").GetComponent<tk2dTextMesh>();
	}
	
	void OnEnable () {
		text.scale = new Vector3 (initialScale, initialScale, 1);
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (text != null) {
			text.scale = new Vector3 (destinationScale, destinationScale, 1);
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		// The Max clamps the final step. For example, with a scale of 1, a speed of 2, a step of
		// 0.3 seconds and a destination of 0.5, the result is max(0.5, 0.4) = 0.5, which disables
		// the behavior.
		float newScale = Mathf.Max (destinationScale, text.scale.x - speed * Time.deltaTime);
		
		text.scale = new Vector3 (newScale, newScale, 1);
		
		if (newScale <= destinationScale) {
			enabled = false;
		}
	}
}
