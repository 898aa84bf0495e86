/*
 * After a delay, grows a capsule collider's radius along sizeCurve from its starting size toward
 * 3. Time is measured unscaled by Time.timeScale, so the slowdown started here by
 * ActivatePowerupBehavior does not slow the growth. It is registered for both FinalSoftUpdate and
 * FinalSoftPause so it keeps ticking during a soft pause. Each tick it counts poros in the lanes.
 * When the count is zero or the radius reaches 3, it enables the rainbow explosions on the first
 * such tick and turns the light column off on later ones, disabling the collider in both cases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoveWaveAlongScreenBehavior : MonoBehaviour {

	public float timeToWaitBeforeActivating;
	public bool hasStartedWave;
	public float timeToReachMaxSize;
	public AnimationCurve sizeCurve;
	bool _shouldPauseThisFrame;
	public bool shouldPauseThisFrame {
		get {
			return this._shouldPauseThisFrame;
		}
		// Setting true records the start of a real-time hold and soft-pauses the game. Setting
		// false does not unpause, so SoftUpdate clears softPaused itself.
		set {
			this._shouldPauseThisFrame = value;
			if (value) {
				this.slowDownStartTime = this.realTime;
				SoftPauseScript.softPaused = true;
			}
		}
	}
	public float endAlphaSpeed;
	public float timeToStaySlowFor;

	Transform myTransform;
	Vector3 originalPosition;
	CapsuleCollider box;
	float originalBoxSize;
	float currentTime;
	float realTime;
	float defaultTimeToWaitBeforeActivating;
	bool hasActivatedExplosions;
	RainbowExplosionManager explosions;
	float slowDownStartTime;
	float formerTimeScale;
	ActivatePowerupBehavior slowdown;
	SpawnManager[] spawns;

	void Awake() {
		this.myTransform = transform;
		this.originalPosition = this.myTransform.localPosition;
		this.box = GetComponent<CapsuleCollider>();
		this.originalBoxSize = this.box.radius;
		this.defaultTimeToWaitBeforeActivating = this.timeToWaitBeforeActivating;
		this.explosions = GameObject.Find("rainbow explosion container").GetComponent<RainbowExplosionManager>();
		this.slowdown = this.myTransform.GetComponent<ActivatePowerupBehavior>();
	}

	void OnEnable() {
		this.currentTime = 0;
		this.realTime = 0;
		this.hasStartedWave = false;
		this.hasActivatedExplosions = false;
		this.box.enabled = true;
		this.box.radius = this.originalBoxSize;
		this.shouldPauseThisFrame = false;
		this.slowdown.enabled = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftPause, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftPause, SoftUpdate);
		if (this.myTransform != null) {
			this.myTransform.localPosition = this.originalPosition;
		}
		this.hasStartedWave = false;
		this.timeToWaitBeforeActivating = this.defaultTimeToWaitBeforeActivating;
		if (this.box != null) {
			this.box.enabled = false;
			this.box.radius = this.originalBoxSize;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		// Spawns are fetched on the first tick rather than in Awake.
		if (this.spawns == null) {
			this.spawns = LaneManager.instance.spawns;
		}
		if (!this.hasStartedWave) {
			this.currentTime += Time.deltaTime;
			if (this.currentTime >= this.timeToWaitBeforeActivating) {
				this.currentTime = 0;
				this.realTime = 0;
				this.hasStartedWave = true;
			}
			// The light column is re-enabled on every tick of the delay phase.
			PowerupLightColumnAnimationBehavior.instance.enabled = true;
		}
		else {
			if (Time.timeScale != 0) {
				// Dividing by the time scale gives unscaled time: 0.01 s of scaled time at a scale
				// of 0.2 counts as 0.05 s.
				this.realTime += (Time.deltaTime / Time.timeScale);
			}
			if (this.shouldPauseThisFrame) {
				if (this.realTime >= this.slowDownStartTime + this.timeToStaySlowFor) {
					this.shouldPauseThisFrame = false;
					SoftPauseScript.softPaused = false;
				}
			}
			// While the hold is active, currentTime stops, so the radius holds its size until
			// timeToStaySlowFor seconds of realTime pass.
			if (!this.shouldPauseThisFrame) {
				if (Time.timeScale != 0) {
					this.currentTime += (Time.deltaTime / Time.timeScale);
				}
			}
			float percentage = this.currentTime / this.timeToReachMaxSize;
			float curveValue = this.sizeCurve.Evaluate(percentage);
			float MAX_BOX_SIZE = 3;
			// With a starting radius of 0.5 and a curve value of 0.5, the radius becomes 1.75.
			float newBoxSize = (MAX_BOX_SIZE - this.originalBoxSize) * curveValue + this.originalBoxSize;
			newBoxSize = Mathf.Max(newBoxSize, 0.0001f);
			this.box.radius = newBoxSize;
			int numberOfBeatenPoros = 0;
			for (int j = 0; j < this.spawns.Length; j++) {
				List<GameObject> lane = this.spawns[j].laneContents;
				for (int i = 0; i < lane.Count; i++) {
					Transform current = lane[i].transform;
					// The break means only the first poro found in each lane is checked.
					if (current.name.Contains("poro")) {
						Transform teleportBeam = current.FindChild("teleport beam");
						if (teleportBeam != null) {
							string name = teleportBeam.GetComponent<tk2dSprite>().CurrentSprite.name;
							int teleportFrame = -1;
							if (name.Contains("teleport")) {
								// The frame number is read from the sprite name after its first 13
								// characters.
								teleportFrame = int.Parse(name.Substring(13));
							}
							// A poro counts when its teleport beam is hidden or at frame 7 or
							// later.
							if (!teleportBeam.GetComponent<MeshRenderer>().enabled || teleportFrame >= 7) {
								numberOfBeatenPoros++;
							}
						}
						break;
					}
				}
			}
			if (numberOfBeatenPoros == 0 || newBoxSize >= MAX_BOX_SIZE) {
				if (!this.hasActivatedExplosions) {
					this.hasActivatedExplosions = true;
					this.explosions.enabled = true;
					BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_POWERUP_CHEST_SOUND);
				}
				else {
					PowerupLightColumnAnimationBehavior.instance.enabled = false;
				}
				this.box.enabled = false;
			}
		}
	}
}
