/*
 * Moves a sprite streak down across the camera view in a loop, subscribed to the SoftPause channel
 * only. OnEnable tints, scales and places the streak just above the view, which the code treats as
 * camera y ± 1. Each tick first waits timeToDelayStart, then moves the streak down at a speed that
 * covers the full distance in timeToCrossScreen. Once the streak is fully below the view, it waits
 * timeToDelayLoop and jumps back to the top.
 */
using UnityEngine;

public class PunchEffectBackgroundStreakBehavior : MonoBehaviour {
	public float timeToCrossScreen;
	public int color;
	public float relativeSize;
	public float timeToDelayStart;
	public float timeToDelayLoop;
	
	/// <summary>
	/// Used as the sprite's height at relativeSize 1 in all the position and speed math.
	/// </summary>
	private float spriteHeight = 0.92f;
	private Transform myTransform;
	private Transform cameraTransform;
	private tk2dSprite sprite;
	private float speed;
	private bool hasStarted;
	private float currentTime;
	private MeshRenderer mesh;
	private Vector3 originalScale;

	void Awake () {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		sprite = GetComponent<tk2dSprite>();
		mesh = GetComponent<MeshRenderer>();
		originalScale = sprite.scale;
	}
	
	void OnEnable () {
		//color
		float colorValue = 1;
		// A color of 1 sets blue to 0.75 and a color of 2 sets it to 0.5; any other value keeps
		// white. Red and green stay at 1.
		switch (color){
			case 1:
				colorValue = 0.75f;
				break;
			case 2:
				colorValue = 0.5f;
				break;
		}
		sprite.color = new Color (1, 1, colorValue, 1);
		//scale
		sprite.scale = new Vector3 (originalScale.x * relativeSize, originalScale.y * relativeSize, 1);
		//speed
		speed = (2 + (spriteHeight * relativeSize)) / timeToCrossScreen;
		//top position
		myTransform.position = new Vector3 (myTransform.position.x, cameraTransform.position.y + 1 + ((spriteHeight * relativeSize)/2), myTransform.position.z);
		//has been offscreen
		hasStarted = false;
		//current time
		currentTime = 0;

		mesh.enabled = true;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);
		
		if (mesh != null) {
			mesh.enabled = false;
		}
	}

	void SoftUpdate (GameObject dispatcher) {
		//wait before starting
		if (!hasStarted) {
			currentTime += Time.deltaTime;
			if (currentTime >= timeToDelayStart) {
				// The clock is reset here so the same field can be reused to time the loop delay.
				currentTime = 0;
				hasStarted = true;
			}
		} else {
			//move down
			myTransform.Translate (0, -speed * Time.deltaTime, 0);
			
			//check if position is past bottom
			if (myTransform.position.y <= cameraTransform.position.y - 1 - ((spriteHeight * relativeSize)/2)) {
				// The loop delay only counts while the streak is below the view, and the streak
				// keeps moving down during the wait.
				currentTime += Time.deltaTime;
				
				//if has waited long enough, move to top position
				if (currentTime >= timeToDelayLoop) {
					currentTime = 0;
					myTransform.position = new Vector3 (myTransform.position.x, cameraTransform.position.y + 1 + ((spriteHeight * relativeSize)/2), myTransform.position.z);
				}
			}
		}
	}
}
