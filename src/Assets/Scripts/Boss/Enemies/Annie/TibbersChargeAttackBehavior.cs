using UnityEngine;
using System;

/// <summary>
/// Shows a warning for timeToWaitBeforeCharging, then waits for isReadyToCharge to be set
/// elsewhere. It then arcs to the player, swipes until hasAttacked is set elsewhere, returns, and
/// hands control back to TibbersBehavior.
/// </summary>
public class TibbersChargeAttackBehavior : MonoBehaviour {
	public float timeToWaitBeforeCharging;	/// How long to wait before charging after telegraphing the attack.
	public float chargeSpeed;			/// How fast Tibbers should move when performing a charge attack.
	public float returnSpeed;			/// How fast Tibbers should move when returning from a charge attack.
	public AnimationCurve verticalMovementCurve;	/// Where Tibbers y-position should be relative to where he started.
	[HideInInspector] public bool isReadyToCharge;		/// Whether or not it is time to start the charge phase.
	[HideInInspector] public bool hasAttacked;		/// Whether or not Tibbers has attacked yet (for the return phase).
	
	private float attackX;		/// Where Tibbers should stop relative to the Player during the attack.
	private float attackZ;		/// The zPosition for the attack.
	private float returnX;		/// Where Tibbers should start monitoring if he is returning away from the camera.
	private float returnZ;		/// The zPosition for returning from the attack.
	
	private Transform myTransform;			/// A reference to my Transform.
	private Transform annieTransform;		/// A reference to Annie's transform (used to help me calculate returnX).
	private Transform playerTransform;		/// A reference to the player's transform.
	private Transform cameraTransform;		/// A reference to the camera's transform.
	private TibbersBehavior tibbersBehavior;	/// A reference to my TibbersBehavior.
	private ShadowBehavior shadow;			/// A reference to my ShadowBehavior.
	private float originalY;				/// Tibbers' y position before starting.
	private float currentTime;				/// How long Tibbers has waited before charging.
	private bool canStart;					/// Whether or not the warning phase is finished.
	
	private GameObject warning;				/// A reference to the warning in front of Tibbers.
	private GameObjectPool warningPool;		/// The warning pool.
	
	/// <summary>
	/// Initializes references.
	/// </summary>
	private void Awake() {
		myTransform = transform;
		annieTransform = BossManager.instance.currentBossObject.transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;
		
		tibbersBehavior = GetComponent<TibbersBehavior>();
		shadow = GetComponent<ShadowBehavior>();
		
		warningPool = PrefabManager.instance.ObjectPool("warning");
	}
	
	/// <summary>
	/// Initializes and prepares default values.
	/// </summary>
	private void OnEnable() {
		isReadyToCharge = false;
		hasAttacked = false;
		
		// The charge stops 0.5 short of the player on the approach side. From the left the goal is
		// player x - 0.5.
		attackX = myTransform.position.x < playerTransform.position.x ? -0.5f : 0.5f;
		// Slightly closer in z while attacking. The return restores the starting z.
		attackZ = myTransform.position.z - 0.1f;
		
		if (myTransform.position.x < playerTransform.position.x) {
			// Stored as an offset and reapplied every frame, so the return point follows the
			// camera or Annie. E.g. Tibbers at 2 and camera at 0 gives 2. If the camera later sits
			// at 5, he returns to 7.
			returnX = myTransform.position.x - cameraTransform.position.x;
		}
		else {
			returnX = annieTransform.position.x - myTransform.position.x;
		}
		returnZ = myTransform.position.z;
		
		originalY = myTransform.position.y;
		currentTime = 0;
		canStart = false;
		
		// MakeWarning overwrites the field, so any leftover warning is returned to the pool first.
		if (warning != null) {
			warningPool.Unspawn(warning);
			warning = null;
		}
		
		MakeWarning(new Vector3(myTransform.position.x, myTransform.position.y + 0.61f, -5.0f));
		
		BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND, 0.25f);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Handles resetting the object after it is moved away from the active list.
	/// </summary>
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		
		if (myTransform != null) {
			// Guarded because OnDisable can run during teardown.
			myTransform.position = new Vector3(myTransform.position.x, originalY, myTransform.position.z);
		}
		
		if (TibbersAnimationController.instance != null) {
			TibbersAnimationController.instance.ResetShadow();
		}
		
		if (warning != null && warningPool != null) {
			warningPool.Unspawn(warning);
			warning = null;
		}
	}
	
	/// <summary>
	/// Called every soft update.
	/// </summary>
	/// <param name="dispatcher">A reference to the object that initiated this update, if any.</param>
	private void SoftUpdate(GameObject dispatcher) {
		if (!canStart) {
			currentTime += Time.deltaTime;
			
			if (currentTime >= timeToWaitBeforeCharging) {
				canStart = true;
				// After the warning, only the prep animation plays. Movement waits for
				// isReadyToCharge.
				TibbersAnimationController.instance.PlayChargingPrepBigAnimation();
				
				if (warning != null) {
					warningPool.Unspawn(warning);
					warning = null;
					
					BPRSoundManager.instance.StopSound(Constants.instance.ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND);
				}
			}
		}
		else if (isReadyToCharge) {
			float xGoal = playerTransform.position.x + attackX;
			
			float xReturnGoal = 0;
			
			// The side is re-read from the current positions every frame. If the player crosses
			// Tibbers, the branch flips.
			if (myTransform.position.x < playerTransform.position.x) {
				xReturnGoal = cameraTransform.position.x + returnX;
			}
			else {
				xReturnGoal = annieTransform.position.x - returnX;
			}
			
			if (!hasAttacked) {
				if ((myTransform.position.x < playerTransform.position.x && myTransform.position.x < xGoal) || (myTransform.position.x > playerTransform.position.x && myTransform.position.x > xGoal)) {
					// On the first moving frame the shadow is detached and pinned at its current
					// y, so the arc lifts the body but not the shadow. ResetShadow reattaches it.
					if (shadow.followParent) {
						shadow.followParent = false;
						shadow.baseY = myTransform.FindChildRecursive("shadow").position.y;
					}
					
					// The arc position is 0 at the return point and 1 at the attack goal. E.g.
					// return at 0, goal at 4, Tibbers at 1 gives 0.25.
					float fullXDistance = Mathf.Abs(xGoal - xReturnGoal);
					
					float curvePosition = Mathf.Abs(myTransform.position.x - xReturnGoal) / fullXDistance;
					float newY = originalY + verticalMovementCurve.Evaluate(curvePosition);
					
					// Min/Max clamp each step so a large frame time never carries him past xGoal.
					myTransform.position = new Vector3(myTransform.position.x < playerTransform.position.x ? Mathf.Min(xGoal, myTransform.position.x + chargeSpeed * Time.deltaTime) : Mathf.Max(xGoal, myTransform.position.x - chargeSpeed * Time.deltaTime), newY, attackZ);
				}
				else {
					// This branch runs on every soft update until hasAttacked is set elsewhere.
					myTransform.position = new Vector3(myTransform.position.x, originalY, myTransform.position.z);
					TibbersAnimationController.instance.ResetShadow();
					TibbersAnimationController.instance.PlayChargingSwipeBigAnimation();
				}
			}
			else if ((myTransform.position.x < playerTransform.position.x && myTransform.position.x > xReturnGoal) || (myTransform.position.x > playerTransform.position.x && myTransform.position.x < xReturnGoal)) {
				// The same clamp on the way back. y is left unchanged and z returns to the start
				// value.
				myTransform.position = new Vector3(myTransform.position.x < playerTransform.position.x ? Mathf.Max(xReturnGoal, myTransform.position.x - returnSpeed * Time.deltaTime) : Mathf.Min(xReturnGoal, myTransform.position.x + returnSpeed * Time.deltaTime), myTransform.position.y, returnZ);
			}
			else {
				// Disabling restores y and the shadow and unspawns any remaining warning.
				tibbersBehavior.ableToPerformCharge = true;
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Makes a warning behind Tibbers.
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
