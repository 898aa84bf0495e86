using UnityEngine;

/// <summary>
/// Moves at a constant horizontal speed while adding the curve's value to the y captured at enable.
/// </summary>
public class AnnieTossedBodyMovementBehavior : MonoBehaviour {
	public float speed;					/// The speed at which Annie will move horizontally.
	public AnimationCurve verticalMovementCurve;	/// The locations of AnnieBody as it arcs away from Annie horizontally.
	public float verticalMovementDuration;	/// How long Annie's body will arc away horizontally for.
	
	private Transform myTransform;			/// A reference to my transform.
	private float currentTime;				/// The current time that has passed for the arcing away.
	private float originalYRelativeToCamera;
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		myTransform = transform;
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		currentTime = 0.0f;
		// This is the absolute world y at enable time.
		originalYRelativeToCamera = myTransform.position.y;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Handles resetting the object after it is moved away from the active list.
	/// </summary>
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Called every soft update.
	/// </summary>
	/// <param name="dispatcher">A reference to the object that initiated this update, if any.</param>
	private void SoftUpdate(GameObject dispatcher) {
		// While the animation is paused, both the arc timer and the horizontal motion freeze.
		if (!AnnieAnimationController.instance.isPaused) {
			currentTime += Time.deltaTime;
			
			float newX = myTransform.position.x + speed * Time.deltaTime;
			
			// E.g. duration 2 after 1s gives 0.5. After the duration, progress exceeds 1 and the
			// curve's wrap mode decides y, while x keeps moving.
			float progress = currentTime / verticalMovementDuration;	// I am currently progress% done
			float newY = originalYRelativeToCamera + verticalMovementCurve.Evaluate(progress);
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
		}
	}
}
