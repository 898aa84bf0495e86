/*
 * Drives one ice claw through an eight-stage timeline on each soft update: wait, grow upward, tilt
 * to 90 degrees, extend, pause, pull back, tilt back to 0, shrink, and finally return the parent
 * object to the "iceClaw" pool. The stages form an else-if chain over flags, so one stage runs per
 * tick. currentTime is reset to zero whenever a stage ends, which makes every duration field
 * relative to its own stage. The sprite's y scale and the box collider's y center and size change
 * together, so the hit area follows the drawn claw. OnEnable clears every flag, so a pooled
 * instance replays from the start.
 */
using UnityEngine;

public class IceClawMovementBehavior : MonoBehaviour {

	public float timeToWaitBeforeRising;
	public float timeToRise;
	public float timeToWaitBeforeAdvancing;
	public float timeToAdvanceAcrossScreen;
	public float timeToWaitBeforeRetreating;
	public float timeToRetreat;
	public float timeToWaitBeforeSinking;
	public float timeToSink;
	public float modifier;
	public AnimationCurve advanceCurve;
	public AnimationCurve retreatCurve;

	Transform myTransform;
	/// <summary>
	/// Awake assumes a direct child named "sprite" carrying a tk2dSprite. Its y scale is the claw's
	/// visible length.
	/// </summary>
	Transform spriteTransform;
	tk2dSprite sprite;
	BoxCollider box;

	/// <summary>
	/// Seconds spent in the current stage only. It is zeroed at each stage boundary.
	/// </summary>
	float currentTime;

	/// <summary>
	/// The flags become true strictly in declaration order. A flag is only tested once every
	/// earlier flag is true.
	/// </summary>
	bool hasWaitedToRise;
	bool hasRisen;
	bool hasWaitedToAdvance;
	bool hasAdvancedAcrossScreen;
	bool hasWaitedToRetreat;
	bool hasRetreated;
	bool hasWaitedToSink;
	bool hasSunk;

	GameObjectPool pool;

	void Awake() {
		myTransform = transform;
		spriteTransform = myTransform.FindChild("sprite");
		sprite = spriteTransform.GetComponent<tk2dSprite>();
		box = GetComponent<BoxCollider>();
		
		pool = PrefabManager.instance.ObjectPool("iceClaw");
	}

	void OnEnable() {
		currentTime = 0;
		hasWaitedToRise = false;
		hasRisen = false;
		hasWaitedToAdvance = false;
		hasAdvancedAcrossScreen = false;
		hasWaitedToRetreat = false;
		hasRetreated = false;
		hasWaitedToSink = false;
		hasSunk = false;

		// The collider stays off while the claw rises and tilts. It is switched on only during the
		// advance stage.
		box.enabled = false;

		// Registering here and removing in OnDisable means a claw sitting disabled in the pool
		// receives no updates.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		if(!hasWaitedToRise) {
			// Wait to rise
			if(currentTime >= timeToWaitBeforeRising) {
				hasWaitedToRise = true;
				currentTime = 0;
			}
		} else if(!hasRisen) {
			// Rise
			float normalizedTime = currentTime / timeToRise;

			// Mathf.Lerp clamps its t, so the final tick lands exactly on the end values. Example:
			// timeToRise 0.5 and currentTime 0.25 give normalizedTime 0.5, which yields scale 0.3,
			// center 0.02 and size 0.225.
			sprite.scale = new Vector3(sprite.scale.x, Mathf.Lerp(0.1f, 0.5f, normalizedTime), sprite.scale.z);
			box.center = new Vector3(box.center.x, Mathf.Lerp(-0.035f, 0.075f, normalizedTime), box.center.z);
			box.size = new Vector3(box.size.x, Mathf.Lerp(0.075f, 0.375f, normalizedTime), box.size.z);

			if(currentTime >= timeToRise) {
				hasRisen = true;
				currentTime = 0;
			}
		} else if(!hasWaitedToAdvance) {
			// The lerp branch never reaches normalizedTime 1. The else branch therefore snaps the
			// rotation and sprite offset to their exact end values.
			if(currentTime < timeToWaitBeforeAdvancing) {
				float normalizedTime = currentTime / timeToWaitBeforeAdvancing;
				myTransform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(0, 90, normalizedTime));
				spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, Mathf.Lerp(-0.07f, -0.125f, normalizedTime), spriteTransform.localPosition.z);
			} else {
				myTransform.eulerAngles = new Vector3(0, 0, 90);
				spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, -0.125f, spriteTransform.localPosition.z);

				hasWaitedToAdvance = true;
				currentTime = 0;
			}
		} else if(!hasAdvancedAcrossScreen) {
			box.enabled = true;

			// advanceCurve's output is used without clamping. At t 0 the formulas give the risen
			// values (scale 0.5, center 0.075, size 0.375), and at t 1 they give scale 3.0, center
			// 1.05 and size 2.25.
			float normalizedTime = currentTime / timeToAdvanceAcrossScreen;
			float t = advanceCurve.Evaluate(normalizedTime);

			// Advance
			sprite.scale = new Vector3(sprite.scale.x, 2.5f * t + 0.5f, sprite.scale.z);
			box.center = new Vector3(box.center.x, 0.975f * t + 0.075f, box.center.z);
			box.size = new Vector3(box.size.x, 1.875f * t + 0.375f, box.size.z);

			if(currentTime >= timeToAdvanceAcrossScreen) {
				hasAdvancedAcrossScreen = true;
				currentTime = 0;
			}
		} else if(!hasWaitedToRetreat) {
			// The collider is switched off again as soon as the advance ends, so the extended claw
			// cannot hit during the pause.
			box.enabled = false;

			if(currentTime >= timeToWaitBeforeRetreating) {
				hasWaitedToRetreat = true;
				currentTime = 0;
			}
		} else if(!hasRetreated) {
			// These formulas mirror the advance. With a retreatCurve running from 0 to 1, they go
			// from scale 3.0, center 1.05 and size 2.25 back to the risen 0.5, 0.075 and 0.375.
			float normalizedTime = currentTime / timeToRetreat;
			float t = retreatCurve.Evaluate(normalizedTime);
			
			// Retreat
			sprite.scale = new Vector3(sprite.scale.x, -2.5f * t + 3.0f, sprite.scale.z);
			box.center = new Vector3(box.center.x, -0.975f * t + 1.05f, box.center.z);
			box.size = new Vector3(box.size.x, -1.875f * t + 2.25f, box.size.z);
			
			if(currentTime >= timeToRetreat) {
				hasRetreated = true;
				currentTime = 0;
			}
		} else if(!hasWaitedToSink) {
			// This is the reverse of the tilt stage, from 90 degrees back to 0. The else branch
			// again snaps the end values.
			if(currentTime < timeToWaitBeforeSinking) {
				float normalizedTime = currentTime / timeToWaitBeforeSinking;
				myTransform.eulerAngles = new Vector3(0, 0, Mathf.Lerp(90, 0, normalizedTime));
				spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, Mathf.Lerp(-0.125f, -0.07f, normalizedTime), spriteTransform.localPosition.z);
			} else {
				myTransform.eulerAngles = new Vector3(0, 0, 0);
				spriteTransform.localPosition = new Vector3(spriteTransform.localPosition.x, -0.07f, spriteTransform.localPosition.z);

				hasWaitedToSink = true;
				currentTime = 0;
			}
		} else if(!hasSunk) {
			// This is the reverse of the rise, shrinking the sprite and box back to their starting
			// sizes.
			float normalizedTime = currentTime / timeToSink;
			
			// Sink
			sprite.scale = new Vector3(sprite.scale.x, Mathf.Lerp(0.5f, 0.1f, normalizedTime), sprite.scale.z);
			box.center = new Vector3(box.center.x, Mathf.Lerp(0.075f, -0.035f, normalizedTime), box.center.z);
			box.size = new Vector3(box.size.x, Mathf.Lerp(0.375f, 0.075f, normalizedTime), box.size.z);
			
			if(currentTime >= timeToSink) {
				hasSunk = true;
				currentTime = 0;
			}
		} else {
			// This branch runs on any tick after all eight flags are set. It gives the parent
			// object, not this one, back to the pool.
			pool.Unspawn(myTransform.parent.gameObject);
		}
	}
}
