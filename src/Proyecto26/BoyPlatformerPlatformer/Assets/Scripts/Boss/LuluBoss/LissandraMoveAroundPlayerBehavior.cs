/*
 * Moves a boss body around a center transform on an ellipse, then hands control back to
 * LissandraBossManager. SoftUpdate first slides the body to the center's height and chooses a
 * turning direction from the side it started on. It then sets up the ellipse and starting angle
 * and moves the body along the ellipse each frame. After timesToCircleBeforeShooting laps it calls
 * SetNewAction and disables itself, so enabling it again starts over with the alignment.
 */
using UnityEngine;

public class LissandraMoveAroundPlayerBehavior : MonoBehaviour {

	public float speedToMatchPlayerY;
	public float timeToReachBlitz;
	public int timesToCircleBeforeShooting;
	public float timeToWaitAfterShooting;
	public bool rotateClockwise;
	public float timeToCircleAround;

	public Transform center;

	public bool hasHitBlitz;

	private Transform myTransform;

	private bool hasLinedUpWithPlayer;

	public float startMajorRadius;
	public float startMinorRadius;

	private float majorRadius;
	private float minorRadius;
	private float currentAngle;
	private float radiusSpeed;
	private float angleSpeed;
	private int numTimesAround;
	private float startAngle;
	private bool hasSetTimeAroundThisTime;

	void Awake() {
		myTransform = this.transform;
	}

	void OnEnable() {
		this.hasLinedUpWithPlayer = false;
		// This gives one full turn in timeToCircleAround seconds where the body is at the ends of
		// the major axis; with 4 seconds that is about 1.57 radians per second.
		this.angleSpeed = (2 * Mathf.PI) / timeToCircleAround;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher) {
		if (!this.hasLinedUpWithPlayer) {
			if (speedToMatchPlayerY != 0.0f) {
				myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, center.position.y, myTransform.position.z),
				                                           speedToMatchPlayerY * Time.deltaTime);
				if (!this.rotateClockwise) {
					if (myTransform.position.y < center.position.y) {
						this.rotateClockwise = true;
					}
				}

				if (this.rotateClockwise) {
					if (myTransform.position.y > center.position.y) {
						this.rotateClockwise = false;
					}
				}

				// MoveTowards lands exactly on its target, so this exact float comparison becomes
				// true on the frame the body arrives.
				this.hasLinedUpWithPlayer = (myTransform.position.y == center.position.y);
			}
			else {
				// With zero speed the body is not moved and circles from its current height; only
				// the direction is chosen.
				this.rotateClockwise = myTransform.position.y < center.position.y;
				this.hasLinedUpWithPlayer = true;
			}

			if (this.hasLinedUpWithPlayer) {
				this.majorRadius = this.startMajorRadius;
				this.radiusSpeed = (this.majorRadius - 0.29f) / timeToReachBlitz;
				this.hasHitBlitz = false;
				this.currentAngle = Mathf.Atan2(myTransform.position.y - center.position.y, myTransform.position.x - center.position.x);
				this.startAngle = this.currentAngle;
				this.numTimesAround = 0;
				// The pass is marked as counted when the start angle can only be reached again
				// after a wrap, which covers clockwise runs and counterclockwise runs starting at
				// or above zero. A counterclockwise run starting below zero reaches startAngle +
				// 2π before it wraps.
				this.hasSetTimeAroundThisTime = this.rotateClockwise || this.startAngle >= 0.0f;
			}
		}
		else if (this.numTimesAround < this.timesToCircleBeforeShooting) {
			if (this.hasHitBlitz) {
				this.majorRadius += 5.0f * this.radiusSpeed * Time.deltaTime;
				if (this.majorRadius > this.startMajorRadius) {
					this.majorRadius = this.startMajorRadius;
					this.hasHitBlitz = false;
				}
			}

			this.minorRadius = Mathf.Min(this.startMinorRadius, this.majorRadius);
			float angle = this.currentAngle;
			// This is the polar form of an ellipse with a = majorRadius on x and b = minorRadius
			// on y: x = ab / sqrt(b² + a²tan²θ) and y = x·tanθ. The square root only gives the
			// right half, so the sign is flipped below for angles that point left.
			float offsetX = (this.majorRadius * this.minorRadius) / Mathf.Sqrt(Mathf.Pow(this.minorRadius, 2) + Mathf.Pow(this.majorRadius, 2) * Mathf.Pow(Mathf.Tan(angle), 2));
			float offsetY = (this.majorRadius * this.minorRadius * Mathf.Tan(angle)) / Mathf.Sqrt(Mathf.Pow(this.minorRadius, 2) + Mathf.Pow(this.majorRadius, 2) * Mathf.Pow(Mathf.Tan(angle), 2));
			if (Mathf.Abs(angle) >= Mathf.PI / 2 && Mathf.Abs(angle) <= (3 * Mathf.PI) / 2) {
				offsetX *= -1.0f;
				offsetY *= -1.0f;
			}
			myTransform.position = center.position + new Vector3(offsetX, offsetY, 0.0f);

			float radius = Mathf.Sqrt(Mathf.Pow(offsetX, 2) + Mathf.Pow(offsetY, 2));
			if (!this.rotateClockwise) {
				// majorRadius / radius is at least 1, so the angle advances faster where the body
				// is nearer the center.
				this.currentAngle += this.angleSpeed * (this.majorRadius / radius) * Time.deltaTime;
				if (this.currentAngle > 2 * Mathf.PI) {
					this.currentAngle = 0.0f;
					this.hasSetTimeAroundThisTime = false;
				}
			}
			else {
				this.currentAngle -= this.angleSpeed * (this.majorRadius / radius) * Time.deltaTime;
				if (this.currentAngle < -Mathf.PI) {
					this.currentAngle = Mathf.PI;
					this.hasSetTimeAroundThisTime = false;
				}
			}
			float lapAngle = (!this.rotateClockwise && this.startAngle < 0.0f) ? this.startAngle + 2 * Mathf.PI : this.startAngle;
			// A lap counts once per wrap. For example, clockwise from 0.5 rad the angle falls to
			// -π, wraps to π, and the lap counts when it falls back to 0.5.
			if (!this.hasSetTimeAroundThisTime && (this.rotateClockwise ? this.currentAngle <= this.startAngle : this.currentAngle >= lapAngle)) {
				this.numTimesAround++;
				this.hasSetTimeAroundThisTime = true;
			}
		}
		else {
			LissandraBossManager.instance.SetNewAction();
			this.enabled = false;
		}
	}
}
