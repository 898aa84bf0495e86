/*
 * Resets a group of balloon child objects to their starting layout and hands each one fresh
 * random-velocity ranges for its physics. Awake caches the transform and runs Init, which on that
 * first pass only records every child and its local position. Because OnEnable runs after Awake,
 * every enable, including the first, takes the reset branch: it moves each balloon back to its
 * recorded position and configures its Simple2DPhysicsScript. The component then switches itself
 * off, so it does its work once per activation and nothing per frame.
 */
using System;
using UnityEngine;

public class VeigarBalloonsInitializationBehavior : MonoBehaviour {
	public float[] minXValues;
	public float[] maxXValues;
	public float topLevelMinY, topLevelMaxY;
	public float midLevelMinY, midLevelMaxY;
	public float bottomLevelMinY, bottomLevelMaxY;
	public float acceleration;

	private Transform myTransform;
	private Transform[] balloons;
	private Vector3[] originalBalloonPositions;
	private bool hasBeenInitialized = false;

	private void Awake() {
		myTransform = transform;
		Init();
	}		
	
	private void OnEnable() {
		Init();
		// Disabling right away makes this a one-shot reset; re-activating the object runs OnEnable
		// and the reset again.
		enabled = false;
	}

	private void Init() {
		if (!hasBeenInitialized) {
			balloons = new Transform[myTransform.childCount];
			for (int i = 0; i < myTransform.childCount; i++) {
				balloons[i] = myTransform.GetChild(i);
			}

			originalBalloonPositions = new Vector3[balloons.Length];
			for (int i = 0; i < balloons.Length; i++) {
				originalBalloonPositions[i] = balloons[i].localPosition;
			}

			hasBeenInitialized = true;
		}
		else {
			for (int i = 0; i < balloons.Length; i++) {
				balloons[i].localPosition = originalBalloonPositions[i];
				string name = balloons[i].name;
				Simple2DPhysicsScript script = balloons[i].GetComponent<Simple2DPhysicsScript>();
				// The last character of the child's name is read as a 1-based digit into
				// minXValues and maxXValues, e.g. a name ending in "2" uses index 1; only that
				// single character is parsed.
				int index = int.Parse(name.Substring(name.Length - 1)) - 1;
				script.xVelocityMin = minXValues[index];
				script.xVelocityMax = maxXValues[index];
				if (name.Contains("top")) {
					script.yVelocityMin = topLevelMinY;
					script.yVelocityMax = topLevelMaxY;
				}
				else if (name.Contains("mid")) {
					script.yVelocityMin = midLevelMinY;
					script.yVelocityMax = midLevelMaxY;
				}
				else {
					script.yVelocityMin = bottomLevelMinY;
					script.yVelocityMax = bottomLevelMaxY;
				}
				// acceleration is set as a positive magnitude and negated here for the gravity
				// value.
				script.gravity = -acceleration;
			}
		}
	}
}
