/*
 * Runs a vanish-and-strike attack as phases on soft updates. After a delay, moveTo carries the
 * boss to a point at relativeDissapearX from the camera and the player's height. On arrival the
 * boss hides, loses its collision box and the camera pans. After timeToReappear, the boss is
 * placed 0.35 left of the player and KatarinaShunpoMovementBehavior takes over. The public
 * FinishAttack pans back and sends the boss to 0.9 right of the camera. Arrival there sets
 * hasAttacked, and after timeToWaitAfterAttack the behavior disables itself and requests a new
 * action. Each phase subscribes its own OnArrival handler, which removes itself.
 */
using UnityEngine;

public class KatarinaShunpoBehavior : MonoBehaviour {
	public float timeToWaitBeforeMoving;
	public float moveToDisappearPointSpeed;
	public float timeToReappear;
	public float timeToWaitAfterAttack;
	public float relativeDissapearX;

	Transform myTransform;
	Transform playerTransform;
	Transform cameraTransform;

	KatarinaMoveTowardsPlayerBehavior poroMovement;
	MoveToPositionRelativeToTargetBehavior moveTo;
	MoveToPositionRelativeToTargetBehavior cameraMovement;
	KatarinaCollisionBehavior collision;
	KatarinaShunpoMovementBehavior shunpoMovement;

	/// <summary>
	/// This timer is zeroed at disappearance and again on arrival back at the edge. Each wait is
	/// therefore measured from those events.
	/// </summary>
	float currentTime;

	bool hasDisappeared;
	bool hasReappeared;
	bool hasAttacked;

	void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;

		poroMovement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();

		moveTo = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		cameraMovement = cameraTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		collision = GetComponent<KatarinaCollisionBehavior>();
		shunpoMovement = GetComponent<KatarinaShunpoMovementBehavior>();
	}

	void OnEnable() {
		currentTime = 0;
		hasDisappeared = false;
		hasReappeared = false;
		hasAttacked = false;

		// The chase movement is turned off so it does not compete with moveTo for the boss's
		// position.
		poroMovement.enabled = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		// The null checks matter because OnDisable can run while components are being destroyed.
		// ClearEvents drops any arrival handler still subscribed when the attack is cut short.
		if(moveTo != null) {
			moveTo.enabled = false;
			moveTo.ClearEvents();
		}

		if(shunpoMovement != null) {
			shunpoMovement.enabled = false;
		}

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime += Time.deltaTime;

		if(!hasDisappeared) {
			// The !moveTo.enabled test keeps this setup from running again while moveTo is active.
			// It still waits for the arrival callback before advancing.
			if(!moveTo.enabled && currentTime >= timeToWaitBeforeMoving) {
				// Disappear
				float distanceToDisappearPoint = Vector3.Distance(new Vector3(myTransform.position.x - cameraTransform.position.x, myTransform.position.y, 0), new Vector3(relativeDissapearX, playerTransform.position.y, 0));
				float timeToArriveAtPoint = distanceToDisappearPoint / moveToDisappearPointSpeed;
				
				moveTo.timeToArriveAtDestination = timeToArriveAtPoint;
				moveTo.target = cameraTransform;
				moveTo.relativeDestination = new Vector3(relativeDissapearX, playerTransform.position.y, 0);
				
				moveTo.moveX = moveTo.moveY = true;
				moveTo.moveZ = false;

				moveTo.OnArrival += OnArrivalAtDisappearPoint;
				
				moveTo.enabled = true;

				KatarinaAnimationController.instance.PlayShunpoRunAnimation();
			}
		} else if(!hasReappeared) {
			if(currentTime >= timeToReappear) {
				// Reappear
				myTransform.position = new Vector3(playerTransform.position.x - 0.35f, myTransform.position.y, myTransform.position.z);
				shunpoMovement.enabled = true;
				hasReappeared = true;
			}
		} else if(hasAttacked) {
			if(currentTime >= timeToWaitAfterAttack) {
				this.enabled = false;

				KatarinaBossManager.instance.SetNewAction();
			}
		}
	}

	void OnArrivalAtDisappearPoint(GameObject e) {
		moveTo.OnArrival -= OnArrivalAtDisappearPoint;
		
		collision.SetBoxEnabled(false);
		hasDisappeared = true;

		currentTime = 0;

		KatarinaAnimationController.instance.SetVisible(false);
		PanCamera(true);

		KatarinaAnimationController.instance.CreateShunpoSmoke();

		// Sound
		BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_SHUNPO_SOUND);
	}

	public void FinishAttack() {
		PanCamera(false);
		collision.SetBoxEnabled(true);
		
		moveTo.timeToArriveAtDestination = 0.5f;
		moveTo.target = cameraTransform;
		moveTo.relativeDestination = new Vector3(0.9f, 0, 0);
		
		moveTo.moveX = true;
		moveTo.moveY = moveTo.moveZ = false;

		moveTo.OnArrival += OnArrivalBackAtEdge;

		moveTo.enabled = true;
	}

	void OnArrivalBackAtEdge(GameObject e) {
		moveTo.OnArrival -= OnArrivalBackAtEdge;

		currentTime = 0;
		hasAttacked = true;
	}

	/// <summary>
	/// The camera targets the player: true puts its destination 0.6 to the player's right, false
	/// puts it 0.9.
	/// </summary>
	void PanCamera(bool right) {
		cameraMovement.target = playerTransform;
		cameraMovement.timeToArriveAtDestination = 0.5f;
		cameraMovement.relativeDestination = new Vector3(right ? 0.6f : 0.9f, 0, 0);
		
		cameraMovement.enabled = true;
	}
}
