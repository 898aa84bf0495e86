using UnityEngine;

//	Throws its object along an arc (initial velocity, then gravity) until it has fallen below the screen, then stops.
public class ArcMovementOffScreenBehavior : MonoBehaviour
{
	public Vector2 initialVelocity;

	public float gravity;

	private Transform myTransform;

	private Camera mainCamera;

	private Vector2 velocity;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		mainCamera = Camera.main;
		velocity = initialVelocity;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		velocity.y -= gravity * Time.deltaTime;
		myTransform.Translate(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime, 0f, Space.World);
		if (velocity.y < 0f && myTransform.position.y < mainCamera.transform.position.y - mainCamera.orthographicSize - 0.5f)
		{
			base.enabled = false;
		}
	}
}
