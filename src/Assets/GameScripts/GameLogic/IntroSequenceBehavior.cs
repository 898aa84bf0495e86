/*
 * Stages the opening of a level. Baron Nashor is placed just behind the player, the camera just
 * ahead, and the player runs fast while the lanes play their intro. SoftUpdate starts the control
 * sequence once and waits timeToStayInPlace. In a single update it then roars, sends Nashor and
 * the camera toward offsets from the player, makes lane poros follow the camera, and disables
 * itself. The camera's arrival callback restores normal speed, re-enables grabbing, and hands over
 * to the tutorial or to IntroSequencePoroBehavior.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntroSequenceBehavior : MonoBehaviour {
	
	public static IntroSequenceBehavior instance { get { return mInstance; } }
	private static IntroSequenceBehavior mInstance;
	
	public float timeToStayInPlace;
	public float timeToRoarFor;
	public float timeToMoveCameraBack;
	
	/// <summary>
	/// This flag is false from OnEnable until the camera arrives at its destination.
	/// </summary>
	public bool canGrab;
	
	private Transform player;
	private Transform baronNashor;
	private Transform cameraTransform;
	
	private MoveToPositionRelativeToTargetBehavior nashorMovement;
	private MoveToPositionRelativeToTargetBehavior cameraMovement;
	
	private float currentTime;
	private bool hasWaited;
	private bool hasRoared;
	
	private bool hasStartedControlSequence;
	
	private LevelTitleCardBehavior levelTitleCard;

	void Awake() {
		
		mInstance = this;
		
		// cache component references
		cameraTransform = Camera.main.transform;
		cameraMovement = cameraTransform.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		
		// enable Grabbing
		canGrab = true;
		
	}
	
	void OnEnable() {
		
		// init vars
		currentTime = 0.0f;
		hasWaited = false;
		hasRoared = false;
		
		// get references
		player = ChampionManager.instance.playerTransform;
		baronNashor = GameManager.instance.baronNashor.transform;
		nashorMovement = baronNashor.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		
		// prepare nashor
		baronNashor.position = new Vector3(player.position.x - 1.1f, baronNashor.position.y, baronNashor.position.z);
		
		// prepare camera
		cameraTransform.position = new Vector3(player.position.x + 0.15f, cameraTransform.position.y, cameraTransform.position.z);
		
		// disable speed manager, and make player run faster
		SpeedManager.instance.shouldUpdate = false;
		SpeedManager.instance.currentSpeed = SpeedManager.instance.baseSpeed * 1.25f;
		PlayerAnimationController.instance.PlayRunningAnimation(false, 0, true, 1.5f);
		
		// make the lanes run the special intro sequence
		LaneManager.instance.isIntro = true;
		LaneManager.instance.enabled = true;
		
		// prepare Control Manager
		hasStartedControlSequence = false;
		
		// disable grabbing
		canGrab = false;
		
		// get references to level title card, but don't enable it yet
		levelTitleCard = GameObject.Find("levelTitleCard").GetComponent<LevelTitleCardBehavior>();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

    }
	
	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

	private void SoftUpdate(GameObject dispatcher) {
		
		currentTime += Time.deltaTime;
		
		if (!hasStartedControlSequence) {
			hasStartedControlSequence = true;
			// The control sequence starts on the first update after each enable.
			ControlsManager.StartInitialControlSequence();
		}
		
		// first, idle
		if (!hasWaited) {
			// currentTime counts from zero, as reset in OnEnable.
			if (currentTime >= timeToStayInPlace) {
				hasWaited = true;
			}
		}
		
		// then roar
		else if (!hasRoared) {
			
			// This branch runs only once, because the component disables itself at its end.
			CameraManager.instance.ShakeCameras(0.0f, false, true, false, 0.0f, 0.01f, 0.0f, timeToRoarFor, 0.01f, false, false, false);
			BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ROAR_SOUND, 1f);
			hasRoared = true;
			currentTime = 0.0f;
			
			// move nashor behind poro
			nashorMovement.timeToArriveAtDestination = 10.0f;
			nashorMovement.relativeDestination = new Vector3(-4.0f, 0.0f, 0.0f);
			nashorMovement.target = player;
			nashorMovement.enabled = true;
			
			// move camera to where it belongs
			cameraMovement.timeToArriveAtDestination = timeToMoveCameraBack;
			cameraMovement.relativeDestination = new Vector3(0.9f, 0.0f, 0.0f);
			cameraMovement.target = player;
			// One subscription is added per roar, and OnCameraMovementFinished removes it.
			cameraMovement.OnArrival += OnCameraMovementFinished;
			cameraMovement.enabled = true;
			
			// make porus run away from the camera forever
			for (int i = 0; i < LaneManager.instance.spawns.Length; ++i) {
				List<GameObject> laneContents = LaneManager.instance.spawns[i].laneContents;
				for (int j = 0; j < laneContents.Count; ++j) {
					GameObject obj = laneContents[j];
					// Only objects named exactly "poro(Clone)" are switched to follow the camera.
					if (obj.name == "poro(Clone)") {
						RunAwayFromPlayerBehavior rafpb = obj.GetComponent<RunAwayFromPlayerBehavior>();
						rafpb.matchPlayer = false;
						rafpb.matchCamera = true;
					}
				}
			}
			PlayerAnimationController.instance.PlayRunningAnimation(false, 0, true, 2f);
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Panic, Enums.ExpressionPriority.NashorChasing, 0.0f);
			SpeedManager.instance.currentSpeed = SpeedManager.instance.baseSpeed * 1.5f;
			
			// enable levelTitleCard, which will start the timer at the start of the line, and provide flair
			if (!GameManager.instance.isInfiniteMode) {
				// In infinite mode the title card is not enabled.
				levelTitleCard.startDelay = 0.25f;
				levelTitleCard.enabled = true;
			}
			
			// disable self
			this.enabled = false;
			
		}
		
	}

	/// <summary>
	/// Runs as a callback from the camera mover, after this component has already disabled itself.
	/// </summary>
	private void OnCameraMovementFinished(GameObject e) {
		
		// disable camera movement
		cameraMovement.OnArrival -= OnCameraMovementFinished;
		
		// make porus move normally
		
		PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0.0f);
		PlayerAnimationController.instance.PlayRunningAnimation(false, 0, true, 1f);
		SpeedManager.instance.currentSpeed = SpeedManager.instance.baseSpeed;
		
		// move nashor in front; he'll get it in a second
		nashorMovement.enabled = false;
		// With the player at x 20, Nashor is moved to x 16, 4 units behind the player.
		baronNashor.position = new Vector3(player.position.x - 4.0f, baronNashor.position.y, baronNashor.position.z);
		
		// enable grabbing
		canGrab = true;
		
		// activate tutorialsequence only if necessary
		if (!TutorialSequenceBehavior.instance.hasSeenTutorial || StartingGameInfoManager.forceTutorialAgain || (StartingGameInfoManager.shouldDisplayTutorialAgain && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.SummonersRift && ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz && !GameManager.instance.isInfiniteMode && StatisticsManager.numSingedVictories < 1)) {
			TutorialSequenceBehavior.instance.enabled = true;
			IntroSequencePoroBehavior.instance.timeToMakePorosMove = 0.5f;
			StartingGameInfoManager.shouldDisplayTutorialAgain = false;
			// Both flags are cleared, so a requested repeat happens only once.
			StartingGameInfoManager.forceTutorialAgain = false;
		} else {
			IntroSequencePoroBehavior.instance.enabled = true;
			IntroSequencePoroBehavior.instance.timeToMakePorosMove = 2.0f;
		}
		
	}
	
}
