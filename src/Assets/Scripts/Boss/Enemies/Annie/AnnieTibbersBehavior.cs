using UnityEngine;

public class AnnieTibbersBehavior : MonoBehaviour {
	public float tibbersRelativeX;		/// Where Tibbers will be relative to Annie when he is summoned.
	public bool readyToMoveCamera;	/// Used for the MakeTibbers animation evens.
	
	private MoveToPositionRelativeToTargetBehavior annieMovement;	/// A reference to our MoveToPositionRelativeToPlayer behavior for Annie.
	private MoveToPositionRelativeToTargetBehavior cameraMovement;	/// A reference to our MoveToPositionRelativeToPlayer behavior for the camera.
	private AnnieMoveTowardsPlayerBehavior poroMovement;
	
	private bool tibbersWasGrown;		/// Whether or not Tibbers was already grown when we start.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		annieMovement = GetComponent<MoveToPositionRelativeToTargetBehavior>();
		cameraMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		poroMovement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
	}
	
	/// <summary>
	/// Initializes and sets default values.
	/// </summary>
	private void OnEnable() {
		poroMovement.enabled = false;
		poroMovement.ResetPosition();
		// Assumed grown until any update finds Tibbers not grown. Only when it stays true does
		// OnArrival request the next action.
		tibbersWasGrown = true;
		readyToMoveCamera = false;
		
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
		if (!TibbersAnimationController.instance.isGrown) {
			// Summons only when numCyclesInPhase is zero or less. Otherwise it skips straight to
			// the next action.
			if (AnnieBossManager.instance.numCyclesInPhase <= 0) {
				// Called on every soft update until Tibbers reports grown.
				AnnieAnimationController.instance.PlaySummoningTibbersAnimation(tibbersRelativeX);
			}
			else {
				AnnieBossManager.instance.SetNewAction();
				enabled = false;
			}
			tibbersWasGrown = false;
		}
		else {
			// Depends on the spawned object keeping exactly this name.
			GameObject tibbers = GameObject.Find("tibbers(Clone)");
			
			if (tibbers != null) {
				tibbers.GetComponent<TibbersBehavior>().enabled = true;
			}
		}
		
		// Set by the summoning animation's event.
		if (readyToMoveCamera) {
			if (tibbersRelativeX < 0) {
				// Tibbers on the left: Annie moves to 1.35 right of the player while the camera
				// centres on the player, both in 0.5s. Annie's movement passes its GameObject to
				// OnArrival, which is used to unsubscribe.
				annieMovement.relativeDestination = new Vector3(1.35f, 0, 0);
				annieMovement.OnArrival += OnArrival;
				
				float cameraTime;
				annieMovement.timeToArriveAtDestination = cameraMovement.timeToArriveAtDestination = cameraTime = 0.5f;
				
				cameraMovement.relativeDestination = Vector3.zero;
				
				Transform target;
				annieMovement.target = cameraMovement.target = target = ChampionManager.instance.playerTransform;
				
				annieMovement.enabled = cameraMovement.enabled = true;
				
				enabled = false;
			}
			else {
				// Tibbers on the right: nothing moves. The null argument means there is no handler
				// to remove.
				OnArrival(null);
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Called when Annie's movement has let off.
	/// </summary>
	private void OnArrival(GameObject e) {
		if (e != null) {
			e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnArrival;
		}
		if (tibbersWasGrown) {
			AnnieBossManager.instance.SetNewAction();
		}
		// Annie's movement resumes only after the summon or camera move has finished.
		poroMovement.enabled = true;
	}
}
