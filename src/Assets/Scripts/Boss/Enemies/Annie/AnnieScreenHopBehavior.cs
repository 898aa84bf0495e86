using UnityEngine;

/// <summary>
/// A one-shot setup. Everything is configured in OnEnable and then the component disables itself.
/// The hop ends through the camera's OnArrival event.
/// </summary>
public class AnnieScreenHopBehavior : MonoBehaviour {
	public float timeToGetBehindPlayer;	// How long it will take for Annie to hop behind the Player.
	public float cameraXOffset;
	
	private MoveToPositionRelativeToTargetBehavior movement;	// A reference to my MoveToPositionRelativeToTargetBehavior.
	private Transform myTransform;		// A reference to my Transform.
	private Transform playerTransform;		// A reference to the player's Transform.
	
	private MoveToPositionRelativeToTargetBehavior cameraMovement;	// A reference to the camera's MoveToPositionRelativeToTargetBehavior.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		movement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		
		cameraMovement = CameraManager.instance.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		// The collider stays off during the hop. OnAnnieArrival turns it back on through
		// ReenableBox.
		GetComponent<BoxCollider>().enabled = false;
		
		movement.target = playerTransform;
		movement.timeToArriveAtDestination = timeToGetBehindPlayer;
		movement.moveX = true;
		movement.moveY = false;
		// Lands 1 unit on the far side of the player. Annie right of the player goes to player x -
		// 1, otherwise to player x + 1.
		movement.relativeDestination = new Vector3(myTransform.position.x > playerTransform.position.x ? -1.0f : 1.0f, 0, 0);
		movement.enabled = true;
		
		cameraMovement.target = playerTransform;
		cameraMovement.timeToArriveAtDestination = timeToGetBehindPlayer;
		cameraMovement.relativeDestination = new Vector3(cameraXOffset, 0, 0);
		
		// Completion follows the camera's arrival, not Annie's. The handler unsubscribes itself,
		// so repeated hops do not stack handlers.
		cameraMovement.OnArrival += OnAnnieArrival;
		
		cameraMovement.enabled = true;
		
		// Disabling this does not stop either movement, since they run on their own components.
		enabled = false;
	}
	
	/// <summary>
	/// Called when Annie has arrived at her destination behind the Player.
	/// </summary>
	private void OnAnnieArrival(GameObject e) {
		cameraMovement.OnArrival -= OnAnnieArrival;
		
		GetComponent<AnnieCollisionBehavior>().ReenableBox();
		AnnieAnimationController.instance.PlayRunningAnimation(true, false);
		AnnieBossManager.instance.SetNewAction();
	}
}
