/*
 * Drives a boss built from separate sprite parts (head, body, right arm, legs, hair, whistle
 * bubble, charge beam and burst), choosing which parts are visible and which tk2d clips they play
 * for the entrance, running, shooting, charging, jumping, throwing, whistling, grabbed, tossed and
 * punched states. Each Play method switches meshes and starts clips, then chains follow-up clips
 * through AnimationCompleted handlers that unsubscribe themselves before subscribing the next
 * step. A late soft update, registered in OnEnable, repositions parts frame by frame to match the
 * current body clip and moves the object during the entrance. The flags isJumping, isDying,
 * hasThrown and hasDisplayedWhistle, plus JinxBossManager health, decide which Play calls take
 * effect. Awake caches every reference that OnEnable and the rest rely on.
 */
using UnityEngine;
using System;

public class JinxAnimationController : BossAnimationController
{
	/// <summary>
	/// Static handle reassigned on every Awake, so it points at the most recently awakened instance
	/// and stays null until one has woken.
	/// </summary>
	private static JinxAnimationController mInstance;
	/// <summary>
	/// Set true only when throw_prep finishes; most Play methods clear it when they start a new
	/// state.
	/// </summary>
	public bool hasThrown;
	/// <summary>
	/// Set by PlayGrabbedAnimation and cleared by OnEnable and PlayJumpingAnimation; while true it
	/// blocks running, charging, shooting and throwing.
	/// </summary>
	public bool isDying;
	public bool isPaused;
	
	private Transform myTransform;
	private Transform playerTransform;
	/// <summary>
	/// Keeps the whistle bubble to one showing per whistle, since SoftUpdate asks for it on every
	/// frame from body frame 6 onward.
	/// </summary>
	private bool hasDisplayedWhistle;
	
	private Transform head;
	private Transform body;
	private Transform rightArm;
	private Transform hair;
	private MeshRenderer headMesh;
	private MeshRenderer rightArmMesh;
	private MeshRenderer legsMesh;
	private MeshRenderer hairMesh;
	private MeshRenderer whistleMesh;
	private tk2dSprite headSprite;
	private tk2dSprite bodySprite;
	private tk2dSprite rightArmSprite;
	private tk2dSprite legsSprite;
	private tk2dSprite hairSprite;
	private tk2dSprite whistleSprite;
	private tk2dSpriteAnimator headAnimator;
	private tk2dSpriteAnimator bodyAnimator;
	private tk2dSpriteAnimator rightArmAnimator;
	private tk2dSpriteAnimator legsAnimator;
	private tk2dSpriteAnimator hairAnimator;
	private tk2dSpriteAnimator whistleAnimator;
	/// <summary>
	/// The body's authored local Y from Awake; the run branch restores it and the whistle branch
	/// measures the hair offset against it.
	/// </summary>
	private float defaultBodyY;
	private Transform chargeBeam;
	private MeshRenderer chargeBeamMesh;
	private MeshRenderer chargeBurstMesh;
	private tk2dSpriteAnimator chargeBeamAnimator;
	private tk2dSpriteAnimator chargeBurstAnimator;
	/// <summary>
	/// Starts at 0, so the first soft update with a nonzero speed counts as a change and calls
	/// UpdateFPS.
	/// </summary>
	private float lastGameSpeed;
	private JinxSummonPorosBehavior poros;
	private ShadowBehavior shadow;
	/// <summary>
	/// Read from the pooled prefab rather than this instance, so it stays the authored value even
	/// after the entrance has moved this shadow; restored after the entrance and after a non-fatal
	/// punch.
	/// </summary>
	private float originalShadowY;
	private MeshRenderer shadowMesh;
	private JinxTossedBodyMovementBehavior tossedMovement;
	private JinxPunchedBodyMovementBehavior punchedMovement;
	private JinxMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	
	/// <summary>
	/// Leg frame seen by the last soft update while the legs play a run clip.
	/// </summary>
	private int lastLegFrame;
	/// <summary>
	/// Z of the lane at index 3, captured in OnEnable; the entrance interpolates the object's z
	/// from -1 toward it.
	/// </summary>
	private float middleZ;

	public JinxAnimationController ()
	{
	}
	
	public static JinxAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}
	
	/// <summary>
	/// Looks up every part by child name under "sprites"; FindChild returns null for a missing
	/// name, so a renamed child makes the following GetComponent call throw.
	/// </summary>
	void Awake ()
	{
		mInstance = this;
		myTransform = transform;
		// Only its x is used, to decide whether the arm is flipped toward the player.
		playerTransform = ChampionManager.instance.playerTransform;
		
		Transform sprites = myTransform.FindChild("sprites");
		head = sprites.FindChild("head");
		headSprite = head.GetComponent<tk2dSprite>();
		headMesh = head.GetComponent<MeshRenderer>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		body = sprites.FindChild("body");
		bodySprite = body.GetComponent<tk2dSprite>();
		bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();
		defaultBodyY = body.localPosition.y;
		rightArm = sprites.FindChild("right arm");
		rightArmSprite = rightArm.GetComponent<tk2dSprite>();
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		Transform legs = sprites.FindChild("legs");
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsMesh = legs.GetComponent<MeshRenderer>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		hair = sprites.FindChild("hair");
		hairSprite = hair.GetComponent<tk2dSprite>();
		hairMesh = hair.GetComponent<MeshRenderer>();
		hairAnimator = hair.GetComponent<tk2dSpriteAnimator>();
		Transform whistle = sprites.FindChild("whistle");
		whistleSprite = whistle.GetComponent<tk2dSprite>();
		whistleMesh = whistle.GetComponent<MeshRenderer>();
		whistleAnimator = whistle.GetComponent<tk2dSpriteAnimator>();
		
		// Beam and burst are children of the right arm, so they follow its position and its X
		// flip.
		chargeBeam = rightArm.FindChild("charge beam");
		chargeBeamMesh = chargeBeam.GetComponent<MeshRenderer>();
		chargeBeamAnimator = chargeBeam.GetComponent<tk2dSpriteAnimator>();
		Transform chargeBurst = rightArm.FindChild("charge burst");
		chargeBurstMesh = chargeBurst.GetComponent<MeshRenderer>();
		chargeBurstAnimator = chargeBurst.GetComponent<tk2dSpriteAnimator>();
		
		lastGameSpeed = 0;
		
		poros = GetComponent<JinxSummonPorosBehavior>();
		
		// Taking the shadow height from the pool prefab means a reused instance whose shadow was
		// shifted still gets the original value.
		Transform objectPoolShadow = PrefabManager.instance.ObjectPool("jinx").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = objectPoolShadow.transform.localPosition.y;
		shadowMesh = sprites.Find("shadow").GetComponent<MeshRenderer>();
		shadow = GetComponent<ShadowBehavior>();
		// Default shadow mode: follow this object at originalShadowY; the entrance overrides this
		// and its completion handler restores it.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		tossedMovement = GetComponent<JinxTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<JinxPunchedBodyMovementBehavior>();
		movement = GetComponent<JinxMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
	}
	
	/// <summary>
	/// Pooled objects are re-enabled rather than rebuilt, so flags, the white opaque tint (tossing
	/// at zero health sets alpha 0) and the opening animation are reset here each time.
	/// </summary>
	void OnEnable ()
	{
		isJumping = false;
		isPaused = false;
		isDying = false;

		SetColor(Color.white);
		// Objects whose name contains "Nasher" skip the rocket entrance and go straight to
		// running, still subject to the checks in PlayRunningAnimation because overrideCheck is
		// false.
		if (myTransform.name.Contains("Nasher"))
		{
			// use standard running
			PlayRunningAnimation(false);
		}
		else
		{
			// check whether to play a rocket entrance animation
			PlayEntranceAnimation();
		}

		// Set after PlayEntranceAnimation but before any soft update runs, which is when the
		// entrance first reads it.
		middleZ = LaneManager.instance.lanes[3].transform.position.z;

		// A fresh delegate over the same method is equal to this one, so the removal in OnDisable
		// finds it.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	/// <summary>
	/// Runs each late soft update: watches game speed, then picks one body-clip branch (entrance,
	/// run or whistle) to reposition parts, then places the charge beam and tracks the leg frame.
	/// </summary>
	private void SoftUpdate (GameObject dispatcher)
	{
		if (SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		if (bodyAnimator.CurrentClip.name.Contains("entrance_body"))
		{
			// Progress is CurrentFrame over the frame count; with 20 frames, frame 5 gives 0.25,
			// putting the shadow a quarter of the way from -0.45 to originalShadowY - 0.075 and z
			// a quarter of the way from -1 to middleZ. The last frame gives (n-1)/n, never 1.
			float currentProgress = (float)bodyAnimator.CurrentFrame / (float)bodyAnimator.CurrentClip.frames.Length;
			shadow.baseY = Mathf.Lerp(-0.45f, originalShadowY - 0.075f, currentProgress); 
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, Mathf.Lerp(-1f, middleZ, currentProgress));
		}
		else if (bodyAnimator.CurrentClip.name.Contains("run"))
		{
			// Head offset is the same on every run frame; only the arm moves per frame. A frame
			// outside 0 to 8 leaves the arm at 0,0.
			float headX = -0.013879f;
			float headY = 0.1200051f;
			float rearArmX = 0;
			float rearArmY = 0;
			// 9 frames for this animation
			switch (bodyAnimator.CurrentFrame)
			{
				case 0:
					rearArmX = 0.03597975f;
					rearArmY = 0.2168714f;
					break;
				case 1:
					rearArmX = 0.03626287f;
					rearArmY = 0.2104429f;
					break;
				case 2:
					rearArmX = 0.03609049f;
					rearArmY = 0.2043629f;
					break;
				case 3:
					rearArmX = 0.03609049f;
					rearArmY = 0.2106052f;
					break;
				case 4:
					rearArmX = 0.03609049f;
					rearArmY = 0.2170546f;
					break;
				case 5:
					rearArmX = 0.04231465f;
					rearArmY = 0.2104642f;
					break;
				case 6:
					rearArmX = 0.03615749f;
					rearArmY = 0.2043072f;
					break;
				case 7:
					rearArmX = 0.03615749f;
					rearArmY = 0.2107721f;
					break;
				case 8:
					rearArmX = 0.03614759f;
					rearArmY = 0.2230458f;
					break;
			}
			head.localPosition = new Vector3(headX, headY, head.localPosition.z);
			// Restores the body height, which the whistle branch may have lowered.
			body.localPosition = new Vector3(body.localPosition.x, defaultBodyY, body.localPosition.z);
			rightArm.localPosition = new Vector3(rearArmX, rearArmY, rightArm.localPosition.z);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("whistle"))
		{
			float deltaY = 0f;
			// Body height follows the legs' frame, not the body's; frames 0, 4 and 8 use
			// defaultBodyY, and any frame above 8 leaves it at 0.
			switch (legsAnimator.CurrentFrame)
			{
			case 0:
				deltaY = defaultBodyY;
				break;
			case 1:
				deltaY = 0.1136009f;
				break;
			case 2:
				deltaY = 0.107222f;
				break;
			case 3:
				deltaY = 0.1136009f;
				break;
			case 4:
				deltaY = defaultBodyY;
				break;
			case 5:
				deltaY = 0.1136009f;
				break;
			case 6:
				deltaY = 0.107222f;
				break;
			case 7:
				deltaY = 0.1136009f;
				break;
			case 8:
				deltaY = defaultBodyY;
				break;
			}	
			body.localPosition = new Vector3(body.localPosition.x, deltaY, body.localPosition.z);
			
			// How far the body sits below its default; subtracting it from the hair Y moves the
			// hair by the same amount as the body. With legs on frame 2 the hair ends at hairY -
			// (defaultBodyY - 0.107222).
			float delta = defaultBodyY - deltaY;
			
			float hairX = 0f;
			float hairY = 0f;
			// The body frame number is parsed from the current sprite name after its first 18
			// characters; numbers 1 to 11 pick a hair position, any other leaves the hair at 0,0.
			int bodyAnimFrame = NumberFormatTool.ParseInt(bodySprite.CurrentSprite.name.Substring(18));
			switch (bodyAnimFrame)
			{
			case 1:
				hairX = 0.07049882f;
				hairY = 0.2512594f;
				break;
			case 2:
				hairX = 0.06422853f;
				hairY = 0.2575004f;
				break;
			case 3:
				hairX = 0.03923512f;
				hairY = 0.2575129f;
				break;
			case 4:
				hairX = 0.06424749f;
				hairY = 0.2574832f;
				break;
			case 5:
				hairX = 0.07673383f;
				hairY = 0.2575023f;
				break;
			case 6:
			case 7:
			case 8:
				hairX = 0.1080074f;
				hairY = 0.2449955f;
				break;
			case 9:
				hairX = 0.09547782f;
				hairY = 0.2449936f;
				break;
			case 10:
				hairX = 0.07675385f;
				hairY = 0.2575326f;
				break;
			case 11:
				hairX = 0.07049882f;
				hairY = 0.2512594f;
				break;
			}
			hair.localPosition = new Vector3(hairX, hairY - delta, hair.localPosition.z);
			
			// From body frame 6 onward the bubble is requested every update; hasDisplayedWhistle
			// limits it to once.
			if (bodyAnimFrame >= 6)
			{
				if (!hasDisplayedWhistle)
				{
					PlayWhistleBubbleAnimation();
				}
			}
		}
		
		if (chargeBeamMesh.enabled)
		{
			// Frames 0 to 3 raise the beam step by step; any later frame keeps the starting value,
			// which equals frame 3's.
			float beamY = 0.04862887f;
			switch (chargeBeamAnimator.CurrentFrame)
			{
			case 0:
				beamY = 0.03124972f;
				break;
			case 1:
				beamY = 0.03747959f;
				break;
			case 2:
				beamY = 0.0443207f;
				break;
			case 3:
				beamY = 0.04862887f;
				break;
			}
			chargeBeam.localPosition = new Vector3(chargeBeam.localPosition.x, beamY, chargeBeam.localPosition.z);
		}
		
		// CurrentClip is null-checked because the legs may not have played any clip yet.
		if (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
		{
			if (legsAnimator.CurrentFrame != lastLegFrame)
			{
				lastLegFrame = legsAnimator.CurrentFrame;
			}
		}
	}
	
	/// <summary>
	/// Empty override, so every UpdateFPS call in this class does nothing and the 20 fps default is
	/// never applied.
	/// </summary>
	protected override void UpdateFPS (float desiredFPS = 20.0f)
	{
		// FPS scaling is disabled for this boss
	}

	/// <summary>
	/// First step of the entrance chain: rocket_start, then the rocket spawn with entrance_body,
	/// then running. Only the body is shown, the object is placed at z -1 and its shadow hidden.
	/// </summary>
	public override void PlayEntranceAnimation ()
	{
		headMesh.enabled = false;
		legsMesh.enabled = false;
		rightArmMesh.enabled = false;
		hairMesh.enabled = false;
		
		bodyAnimator.Play("entrance_rocket_start");
		// AnimationCompleted fires for whatever clip completes on this animator, so the handler
		// checks the clip name.
		bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceRocketStartAnimationComplete);
		myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, -1);
		// Stops depth following height during the entrance so SoftUpdate's z interpolation holds;
		// this class does not turn it back on.
		myTransform.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
		shadowMesh.enabled = false;

		BPRSoundManager.instance.PlaySound(Constants.instance.JINX_ROCKET_INTRO_SOUND, 0.5f);
	}
	
	private void OnEntranceRocketStartAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unsubscribes before checking the name, so if another Play call replaced the clip, its
		// completion ends the entrance chain here.
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceRocketStartAnimationComplete);
		
		if (clip.name == "entrance_rocket_start")
		{
			// spawn rocket object and harness its animation
			GameObject rocket = PrefabManager.instance.ObjectPool("jinxEntranceRocket").Spawn(myTransform.position);
			// Offsets the rocket slightly in z so it does not share the body's depth.
			rocket.transform.Translate(0, 0, -0.0001f);
			// The rocket must outlive its first clip, so auto-unspawn stays off until the mid clip
			// completes and physics moves it meanwhile.
			rocket.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			rocket.GetComponent<Simple2DPhysicsScript>().enabled = true;
			tk2dSpriteAnimator rocketAnimator = rocket.GetComponent<tk2dSpriteAnimator>();
			rocketAnimator.Play("entrance_rocket_mid");
			// The handler gets the rocket through its animator argument, since no field keeps the
			// rocket.
			rocketAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceRocketMidAnimationComplete);
			
			// play the entrance animation starting at frame zero
			bodyAnimator.PlayFrom("entrance_body", 0);
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceBodyAnimationComplete);
			// Moves the body along a curve for the length of entrance_body; the completion handler
			// turns it off.
			GetComponent<MoveAlongCurveBehavior>().enabled = true;
			shadowMesh.enabled = true;
			shadow.followParent = false;
			shadow.followBlitz = false;
			// Detaches the shadow and starts it at -0.45, the same start SoftUpdate interpolates
			// from.
			shadow.baseY = -0.45f;
		}
	}
	
	private void OnEntranceRocketMidAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceRocketMidAnimationComplete);
		
		if (clip.name == "entrance_rocket_mid")
		{
			Transform rocket = animator.transform;
			
			// Re-enabling unspawn after the mid clip lets the pool reclaim the rocket once its
			// animation completes.
			rocket.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			rocket.GetComponent<Simple2DPhysicsScript>().enabled = false;

			GameObject rocketExplosion = PrefabManager.instance.ObjectPool("jinxEntranceRocketExplosion").Spawn(rocket.position);
			rocketExplosion.transform.Translate(-0.149987f, -0.49208087f, -0.8f);
			rocketExplosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}
	}
	
	private void OnEntranceBodyAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnEntranceBodyAnimationComplete);
		
		if (clip.name == "entrance_body")
		{
			// Entrance finished: curve movement stops and running is forced with overrideCheck so
			// the usual guards cannot block it.
			GetComponent<MoveAlongCurveBehavior>().enabled = false;
			
			// switch to the standard running animation
			PlayRunningAnimation(true);
			// Snaps Y to the lane at index 3; SoftUpdate only interpolated z and the shadow, never
			// Y.
			myTransform.position = new Vector3(myTransform.position.x, LaneManager.instance.lanes[3].transform.position.y, myTransform.position.z);
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
		}
	}

	/// <summary>
	/// Switches to the three-part run (head, body, arm) unless jumping, dying, the boss manager is
	/// disabled or at zero health, or the head already plays a run clip; overrideCheck skips all of
	/// that. A missing manager counts as allowed.
	/// </summary>
	public void PlayRunningAnimation (bool overrideCheck = false)
	{
		// only swap to the run animation if we're not doing something else
		// this is needed to keep from making an infinite loop of animations
		if ((!isJumping && !isDying && (JinxBossManager.instance == null || (JinxBossManager.instance != null && JinxBossManager.instance.enabled && JinxBossManager.instance.currentHealth > 0)) && (headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")))) || overrideCheck)
		{
			// Resumes at the current step: the legs' frame when legs are visible (after a
			// whistle), else the body's run frame, else 0. Legs on frame 5 start head, body and
			// arm on frame 5.
			int run = 0;
			if (legsMesh.enabled)
			{
				run = legsAnimator.CurrentFrame;
			}
			else if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains ("run"))
			{
				run = bodyAnimator.CurrentFrame;
			}
			headMesh.enabled = true;
			rightArmMesh.enabled = true;
			legsMesh.enabled = false;
			hairMesh.enabled = false;
			headAnimator.PlayFromFrame("run_head", run);
			bodyAnimator.PlayFromFrame("run_body", run);
			rightArmAnimator.PlayFromFrame("run_front_arm", run);
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
			// The collision box is re-enabled on every successful switch to running.
			JinxCollisionBehavior collision = GetComponent<JinxCollisionBehavior>();
			if (collision != null)
			{
				collision.ReenableBox();
			}
			
			// Undoes any arm flip made by shooting or charging.
			rightArm.localScale = Vector3.one;
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Body keeps its run frame while the arm restarts the charge clip; it restarts when showBeam
	/// is true or the arm is not already charging. Called with showBeam false when a shoot
	/// completes.
	/// </summary>
	public void PlayChargingShotAnimation (bool showBeam = true)
	{
		if (!isJumping && !isDying)
		{
			if (JinxBossManager.instance == null || (JinxBossManager.instance != null && JinxBossManager.instance.enabled && JinxBossManager.instance.currentHealth > 0))
			{
				if (rightArmAnimator.CurrentClip == null || (rightArmAnimator.CurrentClip != null && (!rightArmAnimator.CurrentClip.name.Contains("charge") || showBeam)))
				{
					int run = 0;
					if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains ("run"))
					{
						run = bodyAnimator.CurrentFrame;
					}
					headMesh.enabled = true;
					rightArmMesh.enabled = true;
					legsMesh.enabled = false;
					hairMesh.enabled = false;
					bodyAnimator.PlayFromFrame("run_body", run);
					rightArmAnimator.PlayFromFrame("charge_front_arm", 0);
					
					// might need to play the shooting head animation if the player is in the opposite lane
					if (myTransform.position.x < playerTransform.position.x)
					{
						rightArm.localScale = new Vector3(-1, 1, 1);
					}
					else
					{
						headAnimator.PlayFromFrame("shoot_head", run);
						rightArm.localScale = Vector3.one;
					}
					
					if (showBeam)
					{
						chargeBeamMesh.enabled = true;
						chargeBeamAnimator.Play("charge_shot");
						chargeBurstAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnChargeShotBeamAnimationComplete);
						// Beam and burst play together; the burst's completion hides the burst
						// mesh.
						chargeBurstMesh.enabled = true;
						chargeBurstAnimator.Play("charge_shot_burst");
						chargeBurstAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnChargeShotBurstAnimationComplete);
					}
					else
					{
						chargeBeamMesh.enabled = false;
						chargeBurstMesh.enabled = false;
					}
					
					// Cleared after the guard already required isJumping false, matching the other
					// Play methods.
					isJumping = false;
					hasThrown = false;
					hasDisplayedWhistle = false;
				}
			}
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Same gates as charging, but it will not restart while the arm is already on a shoot clip;
	/// after the shoot clip the arm settles into the charge pose without the beam.
	/// </summary>
	public void PlayShootingAnimation ()
	{
		// eligible to play the shooting animation: not jumping, not dying
		if (!isJumping && !isDying)
		{
			if (JinxBossManager.instance == null || (JinxBossManager.instance != null && JinxBossManager.instance.enabled && JinxBossManager.instance.currentHealth > 0))
			{
				// also have to make sure we're not in the middle of doing a shoot animation already
				if (rightArmAnimator.CurrentClip == null || (rightArmAnimator.CurrentClip != null && (!rightArmAnimator.CurrentClip.name.Contains("shoot"))))
				{
					int run = 0;
					if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains ("run"))
					{
						run = bodyAnimator.CurrentFrame;
					}
					headMesh.enabled = true;
					rightArmMesh.enabled = true;
					legsMesh.enabled = false;
					hairMesh.enabled = false;
					bodyAnimator.PlayFromFrame("run_body", run);
					rightArmAnimator.PlayFromFrame("shoot_front_arm", 0);
					// The handler does not check the clip name, so whichever arm clip completes
					// next triggers the charge pose.
					rightArmAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnRightArmShootingAnimationComplete);
					
					// might need to play the shooting head animation if the player is in the opposite lane
					if (myTransform.position.x < playerTransform.position.x)
					{
						rightArm.localScale = new Vector3(-1, 1, 1);
					}
					else
					{
						headAnimator.PlayFromFrame("shoot_head", run);
						rightArm.localScale = Vector3.one;
					}
					chargeBeamMesh.enabled = false;
					
					isJumping = false;
					hasThrown = false;
					hasDisplayedWhistle = false;
				}
			}
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Unsubscribes so it runs once per shot, then returns the arm to the charge pose without the
	/// beam.
	/// </summary>
	private void OnRightArmShootingAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		rightArmAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> (OnRightArmShootingAnimationComplete);
		PlayChargingShotAnimation(false);
	}
	
	private void OnChargeShotBeamAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		chargeBeamAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnChargeShotBeamAnimationComplete);
		chargeBeamMesh.enabled = false;
	}
	
	private void OnChargeShotBurstAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		chargeBurstAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnChargeShotBurstAnimationComplete);
		chargeBurstMesh.enabled = false;
	}
	
	/// <summary>
	/// No dying or health gate, and it clears isDying. Chain: jump_body_prep, jump_body with
	/// isJumping true, jump_body_end with isJumping false, then running. During prep and end
	/// isJumping is false, so gated Play methods can still take over.
	/// </summary>
	public override void PlayJumpingAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
		{
			headMesh.enabled = false;
			rightArmMesh.enabled = false;
			legsMesh.enabled = false;
			hairMesh.enabled = false;
			headAnimator.Play("shoot_head");
			bodyAnimator.PlayFromFrame("jump_body_prep", 0);
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpPrepAnimationCompleted);
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			isDying = false;
			
			rightArm.localScale = Vector3.one;
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// No clip-name check: any body clip completing here advances the jump.
	/// </summary>
	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpPrepAnimationCompleted);
		bodyAnimator.Play("jump_body");
		bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpMainAnimationCompleted);
		isJumping = true;
	}
	
	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpMainAnimationCompleted);
		bodyAnimator.Play("jump_body_end");
		bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpEndAnimationCompleted);
		isJumping = false;
	}
	
	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpEndAnimationCompleted);
		PlayRunningAnimation();
		// Requires JinxBossManager.instance to exist; it picks the next action and clears the
		// being-hit flag after the boss lands.
		JinxBossManager.instance.SetNewAction();
		JinxBossManager.instance.isBeingHit = false;
	}
	
	/// <summary>
	/// Same gates as shooting, and it will not start during a jump clip. Chain: throw_prep, then
	/// throw_end with hasThrown true, then running.
	/// </summary>
	public void PlayThrowingAnimation ()
	{
		if (!isJumping && !isDying)
		{
			if (JinxBossManager.instance == null || (JinxBossManager.instance != null && JinxBossManager.instance.enabled && JinxBossManager.instance.currentHealth > 0))
			{
				if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
				{
					headMesh.enabled = false;
					rightArmMesh.enabled = false;
					legsMesh.enabled = false;
					hairMesh.enabled = false;
					headAnimator.Play("shoot_head");
					bodyAnimator.PlayFromFrame("throw_prep", 0);
					bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnThrowPrepAnimationCompleted);
					chargeBeamMesh.enabled = false;
					chargeBurstMesh.enabled = false;
					isJumping = false;
					hasThrown = false;
					hasDisplayedWhistle = false;
					
					rightArm.localScale = Vector3.one;
				}
			}
		}
		
		UpdateFPS();
	}
	
	private void OnThrowPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnThrowPrepAnimationCompleted);
		if (clip.name == "throw_prep")
		{
			bodyAnimator.Play("throw_end");
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnThrowAnimationCompleted);
			hasThrown = true;
		}
	}
	
	private void OnThrowAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnThrowAnimationCompleted);
		if (clip.name == "throw_end")
		{
			PlayRunningAnimation();
		}
	}
	
	/// <summary>
	/// No health or dying gate; it will not restart during a whistle clip. Body plays the whistle
	/// while separate legs and hair keep running, and completion returns to running and disables
	/// the poros behaviour.
	/// </summary>
	public void PlayWhistleAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("whistle")))
		{
			headMesh.enabled = false;
			rightArmMesh.enabled = false;
			legsMesh.enabled = true;
			hairMesh.enabled = true;
			bodyAnimator.PlayFromFrame("whistle_body", 0);
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnWhistleAnimationComplete);
			// Reads the head's frame before the head switches to shoot_head below, so legs and
			// hair resume the run step the head was on.
			legsAnimator.PlayFromFrame("run_legs", headAnimator.CurrentFrame);
			hairAnimator.PlayFromFrame("run_hair", headAnimator.CurrentFrame);
			headAnimator.Play("shoot_head");
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			
			rightArm.localScale = Vector3.one;
		}
	}
	
	private void OnWhistleAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnWhistleAnimationComplete);
		if (clip.name == "whistle_body")
		{
			PlayRunningAnimation();
			poros.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows the bubble mesh only for one play of whistle_bubble; its completion handler hides it
	/// again.
	/// </summary>
	private void PlayWhistleBubbleAnimation ()
	{
		if (!hasDisplayedWhistle)
		{
			whistleMesh.enabled = true;
			whistleAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnWhistleBubbleAnimationComplete);
			whistleAnimator.Play("whistle_bubble");
			hasDisplayedWhistle = true;
			
			rightArm.localScale = Vector3.one;
		}
	}
	
	private void OnWhistleBubbleAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		whistleAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnWhistleBubbleAnimationComplete);
		whistleMesh.enabled = false;
	}
	
	/// <summary>
	/// Sets isDying, which blocks running, charging, shooting and throwing until OnEnable or a jump
	/// clears it; no completion handler follows, so other code must move it on.
	/// </summary>
	public override void PlayGrabbedAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
		{
			headMesh.enabled = false;
			rightArmMesh.enabled = false;
			legsMesh.enabled = false;
			hairMesh.enabled = false;
			headAnimator.Play("shoot_head");
			bodyAnimator.Play("grabbed_body");
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			isDying = true;
			
			rightArm.localScale = Vector3.one;
		}
		
		UpdateFPS();
	}
	
	public override void PlayTossedAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
		{
			headMesh.enabled = false;
			rightArmMesh.enabled = false;
			legsMesh.enabled = false;
			hairMesh.enabled = false;
			
			// At zero health every part is made transparent, then the body alone is restored to
			// opaque white.
			if (JinxBossManager.instance.currentHealth <= 0)
			{
				SetColor(new Color(1, 1, 1, 0));
				bodySprite.color = Color.white;
			}
			
			headAnimator.Play("shoot_head");
			bodyAnimator.Play("tossed_body");
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			
			if (tossedMovement != null)
			{
				// Lasts exactly one play of tossed_body: frame count times seconds per frame, so
				// 12 frames at 24 fps gives 0.5 seconds.
				tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1.0f / bodyAnimator.CurrentClip.fps);
				tossedMovement.enabled = true;
			}
			
			rightArm.localScale = Vector3.one;
		}
		
		UpdateFPS();
	}
	
	/// <summary>
	/// Chain: punched_body, then punched_body_end with punched movement on, then either the defeat
	/// sequence or a return to chasing the player. Tossed movement stops first so it cannot fight
	/// the punch.
	/// </summary>
	public override void PlayPunchedAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
		{
			headMesh.enabled = false;
			rightArmMesh.enabled = false;
			legsMesh.enabled = false;
			hairMesh.enabled = false;
			headAnimator.Play("shoot_head");
			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedAnimationComplete);
			chargeBeamMesh.enabled = false;
			chargeBurstMesh.enabled = false;
			isJumping = false;
			hasThrown = false;
			hasDisplayedWhistle = false;
			if (tossedMovement != null)
			{
				tossedMovement.enabled = false;
			}
			
			bool defeated = JinxBossManager.instance.currentHealth <= 0;
			if (defeated)
			{
				// slow-mo
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
			
			rightArm.localScale = Vector3.one;
		}
		
		UpdateFPS();
	}
	
	private void OnPunchedAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedAnimationComplete);
		
		if (clip.name == "punched_body")
		{
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndAnimationComplete);
			
			if (punchedMovement != null)
			{
				punchedMovement.enabled = true;
			}
		}
	}
	
	private void OnPunchedBodyEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndAnimationComplete);
		
		// Health is read again after the punch clips, so the outcome follows the health at that
		// moment.
		bool defeated = JinxBossManager.instance.currentHealth <= 0;
		if (defeated)
		{
			// start the defeated frames animation
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndBounceAnimationCompleted);
			// Powerups are switched on once the boss is defeated.
			PowerupManager.instance.enabled = true;
			
			// reset the time scale
			Time.timeScale = GameManager.instance.gameTimeScale;
		}
		else
		{
			// Recovery: punched movement stops, the poros-grabbed count resets, chasing resumes,
			// the shadow returns to following at originalShadowY and lane movement is forced.
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
			movement.ResetNumPorosGrabbed();
			movement.enabled = true;
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;
			moveToLane.forceMovement = true;
		}
	}
	
	private void OnPunchedBodyEndBounceAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndBounceAnimationCompleted);
		// defeated_body_start leads to defeated_body, and the blink-and-destroy behaviour is
		// enabled to remove the boss.
		if (clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			GetComponent<JinxBlinkAndDestroyBehavior>().enabled = true;
		}
	}
	
	/// <summary>
	/// Tints all six sprites, the whistle bubble included; the beam and burst are left untouched.
	/// </summary>
	protected override void SetColor (Color color)
	{
		bodySprite.color = color;
		headSprite.color = color;
		legsSprite.color = color;
		rightArmSprite.color = color;
		hairSprite.color = color;
		whistleSprite.color = color;
	}
}
