/*
 * Sizes an aiming line from its origin toward the nearest grabbable object ahead of it, capped at
 * a default pixel length. The trigger callbacks choose the current target, and the late soft
 * update measures the distance to it. SetLineLength then stretches the sprite, moves the end
 * marker and reshapes the box to match.
 */
using UnityEngine;

public class AimingReticleCollisionBehavior : MonoBehaviour {
	public float defaultLength;

	Transform myTransform;
	BoxCollider box;
    tk2dTiledSprite line;
    Transform end;

	Transform currentObject;

	Camera mainCamera;

	void Awake () {
		myTransform = transform;
		box = GetComponent<BoxCollider>();
		line = GetComponent<tk2dTiledSprite>();
		end = myTransform.FindChild("end");

		mainCamera = Camera.main;
	}

	void OnEnable () {
		SetLineLength(defaultLength);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		float maxLength = PixelPerfect.ToUnityUnits(defaultLength, mainCamera);
		float length = maxLength;

		// A target that was deactivated without an exit event is dropped here.
		if (currentObject != null && !currentObject.gameObject.activeSelf) {
			currentObject = null;
		}

		if (currentObject != null) {
			length = currentObject.position.x - myTransform.position.x;
		}

		// Length is clamped between 0.00001 and the max; e.g. a max of 3 with a target 1.2 ahead
		// gives 1.2, and a target behind gives 0.00001. While the held target has a parent, the
		// hit box keeps its full default length.
		SetLineLength(Mathf.Max(Mathf.Min(length, maxLength), 0.00001f), currentObject == null || currentObject.parent == null);
	}

	void OnTriggerStay (Collider trig) {
		if (((1 << trig.gameObject.layer) & Constants.instance.GRABBABLE_LAYER) != 0) {
			// Replaces the target when the current one sits behind the origin or the new object is
			// nearer on x.
			if (currentObject == null || (currentObject.position.x < myTransform.position.x || trig.transform.position.x < currentObject.position.x)) {
				currentObject = trig.transform;
			}
		}
	}

	void OnTriggerExit (Collider trig) {
		if (((1 << trig.gameObject.layer) & Constants.instance.GRABBABLE_LAYER) != 0 && currentObject == trig.transform) {
			currentObject = null;
		}
	}

	void SetLineLength (float length, bool setHitBox = true) {
        line.dimensions = new Vector2(PixelPerfect.ToPixels(length, mainCamera), line.dimensions.y);
        end.position = new Vector3(myTransform.position.x + length, end.position.y, end.position.z);

        float boxLength = setHitBox ? length : PixelPerfect.ToUnityUnits(defaultLength, mainCamera);

        // Centering the box at half its length makes it span from the origin to origin plus
        // length.
        box.center = new Vector3(boxLength / 2, box.center.y, box.center.z);
        box.size = new Vector3(boxLength, box.size.y, box.size.z);
	}
}
