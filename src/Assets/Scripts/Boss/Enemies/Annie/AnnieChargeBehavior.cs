using UnityEngine;
using System;

/// <summary>
/// Runs one left-then-right charge as a phase machine (phases listed on currentPhase). It hands
/// control back to AnnieChargingBehavior twice: in phase 2 and at the end of phase 5.
/// </summary>
public class AnnieChargeBehavior : MonoBehaviour {
	public float timeToWaitBeforeChargingLeft;	/// How long the warning appears on the right side of the screen before Annie charges across it.
	public float timeToCrossScreenLeft;	/// How long it will take to cross the screen (same left charging time).
	public float timeToWaitBeforeDisplayingWarning;	/// How long Annie waits on the left side of the screen before the right-side warning is displayed.
	public float timeToWaitBeforeChargingRight;	/// How long the warning appears on the left side of the screen before Annie charges across it.
	public float timeToCrossScreenRight;	/// How long it will take to cross the screen (same right charing time).
	public float timeToStayStunnedFor;		/// How long Annie will be disoriented after crashing into the wall.
	public bool canCharge;		/// For animation event.
	
	private Transform myTransform;			/// A reference to my Transform.
	private Transform playerTransform;		/// A reference to the Player's Transform.
	private Transform cameraTransform;		/// A reference to the camera's Transform.
	private AnnieChargingBehavior charge;		/// A reference to my charging behavior.
	private AnnieMoveTowardsPlayerBehavior movement;	/// A reference to Annie's movement behavior.
	private AnnieMoltenShieldBehavior shield;	/// A reference to Annie's shield.
	
	private GameObjectPool warningPool;		/// The warning pool.
	
	private int currentPhase;				/// 0 - left warning, 1 - left charge, 2 - right warning display, 3 - right warning, 4 - right charge, 5 - stun.
	private float currentTime;				/// How long it has been since we have started a phase.
	
	private float chargeLeftSpeed;			/// To be calculated to charge across the screen in the left direction during the timeToCrossScreenLeft timeframe.
	private float chargeRightSpeed;			/// To be calculated to charge across the screen in the right direction during the timeToCrossScreenRight timeframe.
	
	private GameObject warning;				// The warning object.
	private bool hasArrivedBackFromStun;
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;
		
		charge = GetComponent<AnnieChargingBehavior>();
		movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
		shield = GetComponent<AnnieMoltenShieldBehavior>();
		
		warningPool = PrefabManager.instance.ObjectPool("warning");
	}
	
	/// <summary>
	/// Initializes and sets default values.
	/// </summary>
	private void OnEnable() {
		// Annie right of the player starts at the left warning. Otherwise she resumes at the right
		// warning, which is where phase 2 leaves her when it disables this behaviour past the
		// camera's left edge.
		currentPhase = myTransform.position.x > playerTransform.position.x ? 0 : 3;
		currentTime = 0.0f;
		
		// Phase 2 disables this behaviour without unspawning its warning, so a surviving warning
		// is restyled here and the siren switches from start to end.
		if (currentPhase == 3 && warning != null) {
			warning.GetComponent<tk2dSpriteAnimator>().Play("warning_alt_flash");
			
			BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_WARNING_SIREN_START_SOUND);
			BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_WARNING_SIREN_END_SOUND, 0.5f);
		}
		// Zero means "not yet computed". Each charge phase works out its speed on its first moving
		// frame.
		chargeLeftSpeed = 0.0f;
		chargeRightSpeed = 0.0f;
		
		// Annie's own movement stays off for the whole charge. It is switched back on only at the
		// crash in phase 4.
		movement.enabled = false;
		hasArrivedBackFromStun = false;
		
		// OnDisable removes this handler, so every enable is balanced by one removal.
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
		currentTime += Time.deltaTime;
		
		switch (currentPhase) {
			case 0:					// Left, Warning
				if (warning == null) {
					MakeWarning(new Vector3(myTransform.position.x, myTransform.position.y + 0.35f, -5.0f));
					
					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND, 0.25f);
				}
				
				if (currentTime >= timeToWaitBeforeChargingLeft) {
					currentPhase++;
					currentTime = 0;
					
					warningPool.Unspawn(warning);
					warning = null;
					
					AnnieAnimationController.instance.PlayChargeAnimation();
					// canCharge is set by the charge animation's event. Phase 1 does not move
					// until then.
					canCharge = false;
					
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND);
					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CHARGES_ACROSS_SCREEN_SOUND, 0.5f);
				}
				break;
			case 1:					// Left, Charge
				if (canCharge) {
					// Constant speed that reaches 2 units left of the camera in
					// timeToCrossScreenLeft. E.g. Annie at x=3, camera at 0, time 0.5:
					// -(3-(-2))/0.5 = -10 units/s. The time must be above zero.
					if (chargeLeftSpeed == 0.0f) {
						chargeLeftSpeed = -(myTransform.position.x - (cameraTransform.position.x - 2.0f)) / timeToCrossScreenLeft;
					}
					
					myTransform.Translate(chargeLeftSpeed * Time.deltaTime, 0, 0);
					
					// Resetting the speed to zero lets the next left charge compute it afresh.
					if (myTransform.position.x <= cameraTransform.position.x - 2.0f) {
						currentPhase++;
						currentTime = 0;
						chargeLeftSpeed = 0.0f;
					}
				}
				break;
			case 2:					// Right, Warning
				if (warning == null) {
					// The alt warning sits 0.5 left of the camera centre. The same update then
					// hands control back and disables, leaving the warning spawned for phase 3.
					MakeWarning(new Vector3(cameraTransform.position.x - 0.5f, myTransform.position.y + 0.175f, -5.0f), true);
					
					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_WARNING_SIREN_START_SOUND, 0.5f);
				}
				charge.ableToPerformCharge = true;
				enabled = false;
				break;
			case 3:					// Right, Warning
				if (warning == null) {
					MakeWarning(new Vector3(cameraTransform.position.x - 0.5f, myTransform.position.y + 0.175f, -5.0f));
				}
				
				if (currentTime >= timeToWaitBeforeChargingRight) {
					currentPhase++;
					currentTime = 0;
					
					warningPool.Unspawn(warning);
					warning = null;
					
					AnnieAnimationController.instance.PlayChargeAnimation();
					canCharge = false;
					
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_WARNING_SIREN_END_SOUND);
					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CHARGES_ACROSS_SCREEN_SOUND, 0.5f);
				}
				break;
			case 4:					// Right, Charge
				if (canCharge) {
					if (chargeRightSpeed == 0.0f) {
						// E.g. camera at 0, Annie at -2, time 0.5: (0+2-(-2))/0.5 = 8 units/s. The
						// x scale is flipped so the sprite faces right.
						chargeRightSpeed = (cameraTransform.position.x + 2.0f - myTransform.position.x) / timeToCrossScreenRight;
						myTransform.localScale = new Vector3(-1, 1, 1);
					}
					
					myTransform.Translate(chargeRightSpeed * Time.deltaTime, 0, 0);
					
					// The crash test uses camera x + 1.5 + distanceToAdd, not the +2 used for the
					// speed, so the actual crossing time depends on the aspect offset.
					if (myTransform.position.x >= cameraTransform.position.x + 1.5f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd) {
						currentPhase++;
						currentTime = 0;
						chargeLeftSpeed = 0.0f;
						
						myTransform.localScale = Vector3.one;
						
						// Screen shake for hitting the wall
						float intensity = 0.010f;
						CameraManager.instance.ShakeCameras(0, false, true, false, 0f, intensity, 0.0f, 0.2f, intensity, false, false, false);
						
						AnnieAnimationController.instance.PlayCrashAnimation();
						
						// The movement behaviour walks Annie back while stunned. Phase 5 waits for
						// it to stop.
						movement.isMovingFromMoltenShield = true;
						movement.enabled = true;
						
						shield.isOn = false;
						
						BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_CRASHES_INTO_WALL_SOUND, 0.5f);
						BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_DISORIENTED, 0.25f);
					}
				}
				break;
			case 5:					// Left/Right, Stun
				// The stun timer starts only once the walk back has stopped, which is why
				// currentTime is zeroed here.
				if (!hasArrivedBackFromStun) {
					if (!movement.isMoving) {
						hasArrivedBackFromStun = true;
						currentTime = 0;
					}
				}
				else if (currentTime >= timeToStayStunnedFor) {
					shield.isOn = true;
					AnnieAnimationController.instance.PlayRunningAnimation(true, true);
					
					charge.ableToPerformCharge = true;
					enabled = false;
				}
				break;
		}
	}
	
	/// <summary>
	/// Makes a warning behind Annie.
	/// </summary>
	private void MakeWarning(Vector3 position, bool alt=false) {
		warning = warningPool.Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
		
		FollowTargetScript followTargetScript = warning.GetComponent<FollowTargetScript>();
		followTargetScript.enabled = false;
		warning.transform.position = position;
		followTargetScript.target = myTransform;
		followTargetScript.enabled = true;
		
		tk2dSpriteAnimator animator = warning.GetComponent<tk2dSpriteAnimator>();
		animator.PlayFrom("warning" + (alt ? "_alt" : String.Empty));
	}
}
