/*
 * Moves the object right on each soft update at the game's current speed times individualFactor.
 * Time is scaled by a LocalTimeScale taken from the object's uppermost parent, or from the camera
 * target when followCamera is set.
 */
using UnityEngine;

public class RunAlongTrackBehavior : MonoBehaviour
{
	public bool keepRunningOnGameOver;

	private Transform myTransform;

	private LocalTimeScale localTimeScale;

	public bool followCamera;

	public float individualFactor = 1f;

	private void Awake()
	{
		myTransform = base.transform;
		if (!followCamera)
		{
			// followCamera is read only in Awake, so changing it later does not change where the
			// time scale comes from.
			localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale>();
		}
		else
		{
			localTimeScale = CameraManager.instance.cameraTarget.GetComponent<LocalTimeScale>();
		}
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.InitialSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		float runSpeed = SpeedManager.instance.currentSpeed * individualFactor;
		// After game over, objects flagged keepRunningOnGameOver use the fixed GAME_OVER_SPEED,
		// without applying individualFactor.
		if (keepRunningOnGameOver && EndGameBehavior.instance.gameIsOver)
		{
			runSpeed = Constants.instance.GAME_OVER_SPEED;
		}
		Vector3 position = myTransform.position;
		position.x += runSpeed * TimeManager.DeltaTimeForObject(localTimeScale);
		myTransform.position = position;
	}
}
