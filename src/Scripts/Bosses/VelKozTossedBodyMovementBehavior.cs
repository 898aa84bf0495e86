/*
 * Moves a tossed boss body at a constant horizontal speed. Its height follows
 * verticalMovementCurve, sampled at elapsed time divided by verticalMovementDuration and added to
 * the y it had when enabled. It holds still while the animation controller is paused.
 */
using UnityEngine;
using System.Xml.Serialization;

public class VelKozTossedBodyMovementBehavior : MonoBehaviour
{
	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;

	private Transform myTransform;

	private float currentTime;
	private float originalYRelativeToCamera;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		currentTime = 0.0f;
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate (GameObject dispatcher)
	{
		if (!VelKozAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			float newX = myTransform.position.x + (speed * Time.deltaTime);

			// Progress is not clamped, so after the duration the curve is sampled past 1 and its
			// wrap settings decide the height.
			float verticalPercentage = currentTime / verticalMovementDuration;
			float originalY = originalYRelativeToCamera;
			float verticalMovement = verticalMovementCurve.Evaluate (verticalPercentage);
			float newY = originalY + verticalMovement;

			myTransform.position = new Vector3 (newX, newY, myTransform.position.z);
		}
	}
}
