/*
 * Moves Tibbers at a constant horizontal speed while its height follows a curve from its starting
 * y. It never stops itself and runs until something else disables it.
 */
using UnityEngine;

public class TibbersTossedBodyMovementBehavior : MonoBehaviour 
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
		currentTime = 0;
		originalYRelativeToCamera = myTransform.position.y;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// While Tibbers' animation is paused, time and position freeze.
		if(!TibbersAnimationController.instance.isPaused)
		{
			currentTime += Time.deltaTime;

			float moveToX = myTransform.position.x + speed * Time.deltaTime;
			
			// Past verticalMovementDuration the fraction exceeds 1, and the curve's wrap mode
			// decides the height.
			float lerper = currentTime / verticalMovementDuration;
			float beginValue = originalYRelativeToCamera;
			float delta = verticalMovementCurve.Evaluate(lerper);
			// The curve value is added directly to the starting height as an offset.
			float finalValue = beginValue + delta;
			
			myTransform.position = new Vector3(moveToX, finalValue, myTransform.position.z);
		}
	}
}
