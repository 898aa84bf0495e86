/*
 * Stretches a tiled beam sprite between position1 and position2 on every late soft-update tick.
 * The beam is placed radius1 out from position1, rotated toward position2 and sized to stop a gap
 * short of position2. That gap starts at five times radius2 and shrinks to radius2 over
 * timeToReachPoro, and the mage's canActivateBarriers stays false until the shrinking is done.
 */
using UnityEngine;

public class MagePoroBeamBehavior : MonoBehaviour {

	public MagePoroBehavior mage;

	private Transform myTransform;
	private Transform sputter2Transform;
	private tk2dTiledSprite beam;

	private Camera mainCamera;

	/// <summary>
	/// Both radii are given in pixels and converted to world units once in Awake using the main
	/// camera.
	/// </summary>
	private float radius1 = 36; // This value is in pixels
	private float radius2 = 44; // This value is in pixels

	public Vector3 position1;
	public Vector3 position2;

	public int targetID;

	private float currentTime;
	public float timeToReachPoro;

	void Awake () {
		myTransform = transform;
		sputter2Transform = myTransform.FindChild("sputter 2");
		beam = GetComponent<tk2dTiledSprite>();

		mainCamera = CameraManager.instance.main;

		radius1 = PixelPerfect.ToUnityUnits(radius1, mainCamera);
		radius2 = PixelPerfect.ToUnityUnits(radius2, mainCamera);
	}

	void OnEnable() {
		currentTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		// The angle of the line from position1 to position2 serves both to offset the endpoints
		// along the beam and to rotate it.
		float radians = Mathf.Atan2(position2.y - position1.y, position2.x - position1.x);

		float xChange1 = radius1 * Mathf.Cos(radians);
		float yChange1 = radius1 * Mathf.Sin(radians);
		Vector3 entryPoint = new Vector3(position1.x + xChange1, position1.y + yChange1, position1.z);

		float radiusToUse = radius2;

		currentTime += Time.deltaTime;

		if(currentTime < timeToReachPoro) {
			// Halfway through, for example, Lerp(5r, r, 0.5) leaves a gap of 3 times radius2.
			radiusToUse = Mathf.Lerp(radius2 * 5, radius2, currentTime / timeToReachPoro);
			mage.canActivateBarriers = false;
		} else {
			mage.canActivateBarriers = true;
		}

		float xChange2 = radiusToUse * Mathf.Cos(radians);
		float yChange2 = radiusToUse * Mathf.Sin(radians);
		Vector3 exitPoint = new Vector3(position2.x - xChange2, position2.y - yChange2, position2.z);


		myTransform.position = entryPoint;

		float nWidth = Vector3.Distance(entryPoint, exitPoint);
		// The tiled sprite's dimensions are in pixels, so the world width is converted back; the
		// "sputter 2" child is placed at the far end using the unconverted width.
		beam.dimensions = new Vector2(PixelPerfect.ToPixels(nWidth, mainCamera), beam.dimensions.y);
		sputter2Transform.localPosition = new Vector3(nWidth, sputter2Transform.localPosition.y, sputter2Transform.localPosition.z);

		// Rotates about z so the sprite's local x axis points along the beam.
		myTransform.eulerAngles = new Vector3(0, 0, radians * Mathf.Rad2Deg);
	}
}
