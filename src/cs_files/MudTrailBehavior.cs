/*
 * Stretches a three-piece mud trail: on each final soft-update tick the tiled middle piece is
 * resized to span between the front and back pieces. OnEnable resets the front to its starting x
 * and the middle to width 1.
 */
using UnityEngine;

public class MudTrailBehavior : MonoBehaviour {

	private Transform leftTransform;
	private tk2dTiledSprite middleSprite;
	private Transform rightTransform;

	private float originalLeft;

	private Camera mainCamera;

	void Awake() {
		Transform root = transform;

		leftTransform = root.Find("front");
		middleSprite = root.Find("middle").GetComponent<tk2dTiledSprite>();
		rightTransform = root.Find("back");

		// Remembered so the front piece can be reset to it and clamped by it.
		originalLeft = leftTransform.localPosition.x;

		mainCamera = Camera.main;
	}

	void OnEnable() {
		leftTransform.localPosition = new Vector3(originalLeft, leftTransform.localPosition.y, leftTransform.localPosition.z);
		middleSprite.dimensions = new Vector2(1, middleSprite.dimensions.y);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		// The front may move left of its original position but never right of it.
		if(leftTransform.localPosition.x > originalLeft) {
			leftTransform.localPosition = new Vector3(originalLeft, leftTransform.localPosition.y, leftTransform.localPosition.z);
		}

		// Example: back at local x 2 and front at -1 give a width of 3 units, which is converted
		// to pixels and halved for the tiled sprite.
		float nWidth = rightTransform.localPosition.x - leftTransform.localPosition.x;
		float nPxWidth = PixelPerfect.ToPixels(nWidth, mainCamera);

		middleSprite.dimensions = new Vector2(nPxWidth / 2f, middleSprite.dimensions.y);
	}
}
