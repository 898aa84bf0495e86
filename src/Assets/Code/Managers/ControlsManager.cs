/*
 * Holds the player's control state in static fields so any script can query or change it without a
 * reference. Awake caches the two hemisphere press scripts from this object's children. On the
 * game screen, OnLevelWasLoaded caches the player's movement, lane, grab and status components,
 * which the canControl and forcedLane setters and the Player* queries then use. Setting canControl
 * or forcedLane switches the player between free movement and a timed move into a lane, and fades
 * the control arrows in or out. StartInitialControlSequence also enables the press scripts and
 * TimeManager while firstNewControl is still set.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
	/// <summary>
	/// Extra gate read by PlayerCanGrab, set to true on each game-screen load.
	/// </summary>
	public static bool canGrab;

	private static bool _canControl;

	private static int _forcedLane;

	/// <summary>
	/// Set in Awake and on each game-screen load, and cleared by the first canControl = true;
	/// decides whether StartInitialControlSequence also enables the press scripts and TimeManager.
	/// </summary>
	private static bool firstNewControl;

	private static Transform pressHemispheresPanel;

	private static Transform webPanelsTransform;

	private static Transform mobilePanelsTransform;

	private static Transform pressUpperHemisphereTransform;

	private static Transform pressLowerHemisphereTransform;

	public static PressingHemisphereClickScript pressUpperHemisphereScript;

	public static PressingHemisphereClickScript pressLowerHemisphereScript;

	private static MoveOnPress mobilePress;

	private static Transform player;

	public static Vector3 originalGrabPosition;

	private static PlayerMovementBehavior playerMovement;

	public static MoveToLaneBehavior playerMoveToLane;

	private static GrabExpandBehavior shoot;

	private static GrabRetractBehavior retract;

	private static StunnedBehavior stunned;

	private static FrozenBehavior frozen;

	private static WhimsyTransformBehavior whimsy;

	/// <summary>
	/// Granting control enables free movement and sets forcedLane to 0, which also runs that
	/// setter's free-movement branch. Removing control sends the player to lanes[3] with a travel
	/// time of distance over movement speed: 2 units at speed 4 takes 0.5 seconds. Both branches
	/// need the player components cached by OnLevelWasLoaded.
	/// </summary>
	public static bool canControl
	{
		get
		{
			return _canControl;
		}
		set
		{
			_canControl = value;
			if (_canControl)
			{
				playerMovement.enabled = true;
				playerMoveToLane.enabled = false;
				forcedLane = 0;
				if (StatisticsManager.numSingedVictories <= 0 && ControlArrowManager.instance.enabled)
				{
					ControlArrowManager.instance.FadeArrowsIn(true);
				}
			}
			else
			{
				playerMovement.enabled = false;
				float distanceToCover = Mathf.Abs(player.position.y - LaneManager.instance.lanes[3].transform.position.y);
				float movementSpeed = UpgradeManager.instance.movementSpeed;
				playerMoveToLane.timeToArriveAtDestinationLane = distanceToCover / movementSpeed;
				playerMoveToLane.overrideInitialPlacement = true;
				// Turning enabled off and back on reruns the behavior's disable and enable
				// handlers, so it restarts with the new timing even if it was already enabled.
				playerMoveToLane.enabled = false;
				playerMoveToLane.enabled = true;
				ControlArrowManager.instance.FadeArrowsOut(true, true);
			}
			if (_canControl && firstNewControl)
			{
				firstNewControl = false;
			}
		}
	}

	/// <summary>
	/// Lanes 1 to 5 force a timed move into that lane, and any other value, such as 0, returns to
	/// free movement. PowerupManager is enabled only while a lane is forced.
	/// </summary>
	public static int forcedLane
	{
		get
		{
			return _forcedLane;
		}
		set
		{
			_forcedLane = value;
			if (_forcedLane <= 0 || _forcedLane > 5)
			{
				playerMovement.enabled = true;
				playerMoveToLane.enabled = false;
				PowerupManager.instance.enabled = false;
				if (StatisticsManager.numSingedVictories <= 0 && ControlArrowManager.instance.enabled)
				{
					ControlArrowManager.instance.FadeArrowsIn(true);
				}
			}
			else
			{
				playerMovement.enabled = false;
				float distanceToCover = Mathf.Abs(player.position.y - LaneManager.instance.lanes[_forcedLane].transform.position.y);
				float movementSpeed = UpgradeManager.instance.movementSpeed;
				playerMoveToLane.timeToArriveAtDestinationLane = distanceToCover / movementSpeed;
				playerMoveToLane.overrideInitialPlacement = true;
				playerMoveToLane.enabled = false;
				// The target lane is assigned between the disable and the re-enable, so it is
				// already in place when the behavior restarts.
				playerMoveToLane.currentLane = _forcedLane;
				playerMoveToLane.enabled = true;
				PowerupManager.instance.enabled = true;
				ControlArrowManager.instance.FadeArrowsOut(true, true);
			}
		}
	}

	private void Awake()
	{
		// The paths are exact child names; if one is not found, Find returns null and the
		// GetComponent calls that follow throw.
		pressHemispheresPanel = base.transform.Find("control scheme pressing hemispheres: left panel");
		webPanelsTransform = pressHemispheresPanel.Find("web panels");
		pressUpperHemisphereTransform = webPanelsTransform.Find("upper left panel/upper left hemisphere");
		pressUpperHemisphereScript = pressUpperHemisphereTransform.GetComponent<PressingHemisphereClickScript>();
		pressLowerHemisphereTransform = webPanelsTransform.Find("lower left panel/lower left hemisphere");
		pressLowerHemisphereScript = pressLowerHemisphereTransform.GetComponent<PressingHemisphereClickScript>();
		// When the game screen is current and previousLevelIndex is negative, runs the game-screen
		// setup directly from Awake.
		if (ScreenManager.instance.previousLevelIndex < 0 && ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX)
		{
			OnLevelWasLoaded(Constants.instance.GAME_SCREEN_INDEX);
		}
		firstNewControl = true;
	}

	private void OnLevelWasLoaded(int level)
	{
		if (level == Constants.instance.GAME_SCREEN_INDEX)
		{
			player = ChampionManager.instance.player.transform;
			playerMovement = player.GetComponent<PlayerMovementBehavior>();
			playerMoveToLane = player.GetComponent<MoveToLaneBehavior>();
			// The movement components are cached before this line because the canControl setter
			// uses them. Control starts on only when a boss summon is flagged; otherwise the false
			// branch moves the player toward lanes[3].
			canControl = StartingGameInfoManager.startingSummonBoss || LaneManager.instance.summonBoss;
			canGrab = true;
			// For players whose name contains urf, this load caches no grab, stun, freeze or
			// whimsy components.
			if (!player.name.Contains("urf"))
			{
				Transform transform = player.FindChild("grab");
				originalGrabPosition = transform.localPosition;
				shoot = transform.GetComponent<GrabExpandBehavior>();
				retract = transform.GetComponent<GrabRetractBehavior>();
				stunned = player.GetComponent<StunnedBehavior>();
				frozen = player.GetComponent<FrozenBehavior>();
				whimsy = player.GetComponent<WhimsyTransformBehavior>();
			}
			firstNewControl = true;
			SetBehaviorInfoForScheme();
		}
	}

	private static void SetBehaviorInfoForScheme()
	{
	}

	public static bool PlayerCanMove(bool countFire = true)
	{
		// Movement needs the game to be running, no punch or grab animation playing, and either
		// control or no forced lane from 1 to 5.
		bool condition = !EndGameBehavior.instance.gameIsOver && !PlayerAnimationController.instance.isPunching && !PlayerAnimationController.instance.isGrabbing && (canControl || !(_forcedLane > 0 && _forcedLane <= 5));
		// The grab and status checks run only when shoot has been cached.
		if (shoot != null)
		{
			condition = condition && !shoot.enabled && !retract.enabled && !stunned.enabled && !frozen.enabled;
		}
		return condition;
	}

	public static bool PlayerCanGrab()
	{
		// Unlike PlayerCanMove, grabbing needs control and no forced lane at the same time. It
		// also needs no victory clip, no fire, intro permission, no boss summon in progress and a
		// boss that is not being hit.
		bool grabAllowed = !EndGameBehavior.instance.gameIsOver && !PlayerAnimationController.instance.isPunching && !PlayerAnimationController.instance.isGrabbing && !PlayerAnimationController.instance.bodyAnimator.CurrentClip.name.Contains("victory") && !playerMovement.isOnFire && IntroSequenceBehavior.instance.canGrab && !GameManager.instance.isSummoningBoss && (BossManager.instance.currentManager == null || !BossManager.instance.currentManager.isBeingHit) && canGrab && canControl && (_forcedLane <= 0 || _forcedLane > 5);
		if (shoot != null)
		{
			// Whimsy blocks grabbing but not movement.
			grabAllowed = grabAllowed && !shoot.enabled && !retract.enabled && !stunned.enabled && !frozen.enabled && !whimsy.enabled;
		}
		return grabAllowed;
	}

	/// <summary>
	/// True while either the extend or the retract phase of the grab is enabled; needs shoot and
	/// retract to have been cached.
	/// </summary>
	public static bool PlayerIsGrabbing()
	{
		return shoot.enabled || retract.enabled;
	}

	public static void StartInitialControlSequence()
	{
		// With firstNewControl set, the press scripts and TimeManager are enabled before control
		// is granted.
		if (firstNewControl)
		{
			StartNewControl();
		}
		else
		{
			canControl = true;
		}
	}

	private static void StartNewControl()
	{
		pressUpperHemisphereScript.enabled = (pressLowerHemisphereScript.enabled = true);
		TimeManager.instance.enabled = true;
		canControl = true;
	}
}
