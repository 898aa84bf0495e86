/*
 * Drives the layered sprite animation of a boss built from separate body, legs, back arm, front
 * arm and shield parts, each with its own tk2d sprite, renderer and animator that Awake looks up
 * under a "sprites" child. Public Play methods start clips, and most of them also choose which
 * part meshes are visible. Multi-stage animations chain through AnimationCompleted handlers: each
 * handler unsubscribes itself, checks the finished clip's name and starts the next stage, often
 * ending in PlayRunningAnimation. A late soft update keeps the body's run clip in step with the
 * legs and shifts the shield and front arm on each leg frame. Shield visuals come from the shield
 * collision behaviour's enabled flag and hit count, and the defeat path hands control to the boss
 * manager, movement and destroy behaviours.
 */
using UnityEngine;

public class SingedAnimationController : BossAnimationController
{
	/// <summary>
	/// Set in Awake, so the instance property returns the most recently awakened controller;
	/// nothing here clears it.
	/// </summary>
	private static SingedAnimationController mInstance;

	// Make other scripts pause running while this is true (this will pause walking, shooting, etc,
	// but not pause animations of other things, and not pause timers or other triggers/events)
	public bool isPaused = false;

	/// <summary>
	/// Stays true while the strike blink runs. SoftUpdate counts currentBlinkTime down and turns
	/// blinking off once it reaches zero.
	/// </summary>
	public bool isBlinking = false;

	/// <summary>
	/// Cached parts, all found once in Awake by child name. If a child is missing, Find returns
	/// null and the GetComponent call that follows throws.
	/// </summary>
	private Transform myTransform;
	private Transform bodyTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;
	private Transform backArmTransform;
	private MeshRenderer backArmMesh;
	private tk2dSprite backArmSprite;
	private tk2dSpriteAnimator backArmAnimator;
	private Transform frontArmTransform;
	private MeshRenderer frontArmMesh;
	private tk2dSprite frontArmSprite;
	private tk2dSpriteAnimator frontArmAnimator;
	private Transform legsTransform;
	private MeshRenderer legsMesh;
	private tk2dSprite legsSprite;
	private tk2dSpriteAnimator legsAnimator;
	private Transform shieldTransform;
	private MeshRenderer shieldMesh;
	private tk2dSprite shieldSprite;
	/// <summary>
	/// Its enabled flag is the shield state that UpdateShield and PlayRunningAnimation read, and
	/// its numHitsLeft chooses which shield sprite is drawn.
	/// </summary>
	private SingedShieldCollisionBehavior shield;
	private MeshRenderer shadowMesh;
	// For checking if game speed updated
	private float lastGameSpeed;
	// For blink when being struck
	private float currentBlinkTime;
	// For special animations
	private SingedTossedBodyMovementBehavior tossedMovement;
	private SingedPunchedBodyMovementBehavior punchedMovement;
	private SingedMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	// For character's drop shadow
	private ShadowBehavior shadow;
	/// <summary>
	/// Restored as the shadow's baseY whenever a grounded animation starts or the boss resumes
	/// after a punch.
	/// </summary>
	private float originalShadowY;
	/// <summary>
	/// Its y is the shield height on running frame 0 and whenever the legs are not running; its z
	/// is the depth used while the shield behaviour is disabled.
	/// </summary>
	private Vector3 originalShieldPosition;

	public static SingedAnimationController instance
	{
		get { return SingedAnimationController.mInstance; }
	}

	private void Awake()
	{
    	mInstance = this;
		myTransform = this.transform;
		// Every part is a direct child of this "sprites" transform, not of the root.
		Transform renderTransform = myTransform.Find("sprites");
		bodyTransform = renderTransform.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();
		legsTransform = renderTransform.Find("legs");
		legsMesh = legsTransform.GetComponent<MeshRenderer>();
		legsSprite = legsTransform.GetComponent<tk2dSprite>();
		legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>();
		backArmTransform = renderTransform.Find("back arm");
		backArmMesh = backArmTransform.GetComponent<MeshRenderer>();
		backArmSprite = backArmTransform.GetComponent<tk2dSprite>();
		backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>();
		frontArmTransform = renderTransform.Find("front arm");
		frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>();
		frontArmSprite = frontArmTransform.GetComponent<tk2dSprite>();
		frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>();
		shieldTransform = renderTransform.Find("shield");
		shieldMesh = shieldTransform.GetComponent<MeshRenderer>();
		shieldSprite = shieldTransform.GetComponent<tk2dSprite>();
		shield = shieldTransform.GetComponent<SingedShieldCollisionBehavior>();

		tossedMovement = GetComponent<SingedTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<SingedPunchedBodyMovementBehavior>();
		movement = GetComponent<SingedMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// Get original shadow position, and manually set in case we get weird timings
		// with this getting called and Poro's original being 0 => 0.1
		Transform original = PrefabManager.instance.ObjectPool("singed").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = original.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>();
		// The shadow follows this object at the prefab's base height, and is enabled here in case
		// it was left off.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		// Find shadow mesh so we can hide it when the character should hide
		shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

		originalShieldPosition = shieldTransform.localPosition;

		// Starting at zero means the first SoftUpdate treats any nonzero current speed as a
		// change.
		lastGameSpeed = 0;
	}

	private void OnEnable()
	{
		// This runs on every enable, not just the first, so the boss always starts unpaused,
		// untinted and running.
		isPaused = false;
		SetColor(Color.white);
		PlayRunningAnimation();
		// Registered with the same method group that OnDisable removes, so every enable is paired
		// with exactly one removal.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Runs in the late soft update phase, so the offsets set here apply after this frame's
	/// animator changes.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		// Check if game speed has changed
		if (SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		// These defaults apply whenever the legs are not running, so both parts snap back as soon
		// as another leg clip plays.
		float newShieldY = originalShieldPosition.y;
		float newArmY = 0f;
		if (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
		{
			// Update body to match timing of the legs, in case walking is sped up/slowed down
			if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run"))
			{
				// Restarting the body at the legs' clip time on every tick keeps the two running
				// frames aligned even when their playback speeds drift apart.
				bodyAnimator.PlayFrom("run_body", legsAnimator.ClipTimeSeconds);
			}

			// Using Python from animation data to find y offset to use in the arms/shield during
			// the running animations to match the body's movement up/down in the air as it runs
			switch (legsAnimator.CurrentFrame)
		    {
			    // Per-frame shield heights for the legs' run cycle. Any frame above 8 has no case,
			    // so it keeps the original height.
			    case 0:
				    newShieldY = originalShieldPosition.y;
				    break;
			    case 1:
				    newShieldY = 0.131452f;
				    break;
			    case 2:
				    newShieldY = 0.1562392f;
				    break;
			    case 3:
				    newShieldY = 0.1749588f;
				    break;
			    case 4:
				    newShieldY = 0.1625085f;
				    break;
			    case 5:
				    newShieldY = 0.1437621f;
				    break;
			    case 6:
				    newShieldY = 0.1250011f;
				    break;
			    case 7:
				    newShieldY = 0.1561152f;
				    break;
			    case 8:
				    newShieldY = 0.181264f;
				    break;
			}

			// If the front arm animation is fling, update where his front arm goes
			// based on this
			if (frontArmAnimator.CurrentClip != null)
			{
				// Arm offsets apply only while the legs run and the front arm plays a fling,
				// insanity potion or flip shield clip; in every other case newArmY stays 0.
				if (frontArmAnimator.CurrentClip.name.Contains("fling") || frontArmAnimator.CurrentClip.name.Contains("insanity_potion")
					|| frontArmAnimator.CurrentClip.name.Contains("flip_shield"))
				{
					switch (legsAnimator.CurrentFrame)
					{
						// delta frame is array[i] - array[0]
						case 0: // (0 - 0)
							newArmY = 0f;
							break;
						case 1: // (-0.01250994 - 0)
							newArmY = -0.01250939f;
							break;
						case 2: // (0.0124878 - 0)
							newArmY = 0.0124878f;
							break;
						case 3: // (0.03124952 - 0)
							newArmY = 0.03124952f;
							break;
						case 4: // (0.01874465 - 0)
							newArmY = 0.01874465f;
							break;
						case 5: // (-0.0000009685755 - 0)
							newArmY = -9.685755E-07f;
							break;
						case 6: // (-0.01874818 - 0)
							newArmY = -0.01874818f;
							break;
						case 7: // (0.01249675 - 0)
							newArmY = 0.01249675f;
							break;
						case 8: // (0.03749597 - 0)
							newArmY = 0.03749597f;
							break;
					}
				}
			}
		}

		// Both positions are rewritten on every tick. For example, legs on frame 3 with a fling
		// clip on the arm give shield y 0.1749588 and arm y 0.03124952.
		shieldTransform.localPosition = new Vector3(shieldTransform.localPosition.x, newShieldY, shieldTransform.localPosition.z);
		frontArmTransform.localPosition = new Vector3(frontArmTransform.localPosition.x, newArmY, frontArmTransform.localPosition.z);

		// For blink when being struck
		if (isBlinking)
		{
			// Time.deltaTime is scaled by Time.timeScale, so the blink runs longer in real time
			// during the defeat slow-motion.
			currentBlinkTime -= Time.deltaTime;

			if (currentBlinkTime <= 0)
			{
				// Clears isBlinking, which ends this countdown until SetBlinkEnabled starts it
				// again.
				SetBlinkEnabled(false);
			}
		}
	}

	protected override void UpdateFPS(float desiredFPS = 20f)
	{
	}

	public void PlayRunningAnimation()
	{
		// Get time to play animation from so it matches perfectly
		if (!frontArmMesh.enabled || frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("run")))
		{
			// Continues from the legs' current run time, or starts at 0 if they are not running.
			// All four parts start from this one time so they stay in step.
			float animationTime = (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run")) ? legsAnimator.ClipTimeSeconds : 0f;

			bodyMesh.enabled = true;
			legsMesh.enabled = true;
			backArmMesh.enabled = true;
			// The front arm is hidden while an enabled shield is visible. UpdateShield can still
			// show it again when no hits are left.
			frontArmMesh.enabled = !shield.enabled || !shieldMesh.enabled;
			bodyAnimator.PlayFrom("run_body", animationTime);
			legsAnimator.PlayFrom("run_legs", animationTime);
			frontArmAnimator.PlayFrom("run_front_arm", animationTime);
			backArmAnimator.PlayFrom("run_back_arm", animationTime);

			// Any run restart ends the jump state and stops punched movement, so a chain that ends
			// here leaves no movement behind.
			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;

			// Called after the meshes are set, so UpdateShield's zero-hits case can override the
			// front arm visibility chosen above.
			UpdateShield();
		}

		UpdateFPS();
	}

	public void PlayFlingPickUpAnimation()
	{
		// The name guard keeps repeated calls during the pickup from subscribing the completion
		// handler twice.
		if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fling_pickup")))
		{
			// The pickup clip plays on the front arm animator alone, with only the legs and front
			// arm visible.
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			frontArmAnimator.PlayFrom("fling_pickup_body", 0f);
			frontArmAnimator.AnimationCompleted += OnFlingPickupAnimationCompleted;

			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;

			UpdateShield();
		}

		UpdateFPS();
	}

	private void OnFlingPickupAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Each of these handlers removes itself on the next completion of any front arm clip, and
		// acts only if that clip's name matches.
		frontArmAnimator.AnimationCompleted -= OnFlingPickupAnimationCompleted;
		if (clip.name.Contains("fling_pickup"))
		{
			// Go back to running animation, but with poro in hand
			bodyMesh.enabled = true;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;

			// The body comes back on the legs' run time, while the back arm stays hidden because
			// the front arm holds the poro.
			bodyAnimator.PlayFrom("run_body", legsAnimator.ClipTimeSeconds);
			frontArmAnimator.PlayFrom("fling_hold_arms", 0f);

			// Set poro in hand based on run color and play hold animation
			Transform porosInHand = frontArmTransform.Find("poro(Clone)");
			// Find returns null when no "poro(Clone)" child exists, so a poro must already be
			// parented under the front arm before the pickup completes.
			porosInHand.localPosition = new Vector3(0.1437492f, 0.2000053f, -0.00001f);	// Z = 0.1437492 - 0.1437601
			PoroRunFramerateBehavior poroFromList = porosInHand.GetComponent<PoroRunFramerateBehavior>();
			// Its own run framerate behaviour is turned off first so it does not override the hold
			// clip. That clip's name is built from the poro's color, so a color X plays
			// "X_fling_hold".
			poroFromList.enabled = false;
			porosInHand.GetComponent<tk2dSpriteAnimator>().Play(string.Format("{0}_fling_hold", poroFromList.color));
		}
	}

	public void PlayFlingAnimation()
	{
		// Same layout and name guard as the pickup, but this chain goes straight back to running.
		if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fling_body")))
		{
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			frontArmAnimator.PlayFrom("fling_body", 0);
			frontArmAnimator.AnimationCompleted += OnFlingAnimationCompleted;

			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;

			UpdateShield();
		}

		UpdateFPS();
	}

	private void OnFlingAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnFlingAnimationCompleted;
		if (clip.name.Contains("fling_body"))
		{
			// Go back to running animation
			PlayRunningAnimation();
		}
	}

	public void PlayInsanityPotionAnimation() // shield prep animation
	{
		// Starts a two-stage chain: the potion clip, then the shield flip, then running.
		if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("insanity_potion_body")))
		{
			bodyMesh.enabled = false;
			legsMesh.enabled = true;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = true;
			frontArmAnimator.PlayFrom("insanity_potion_body", 0f);
			frontArmAnimator.AnimationCompleted += OnInsanityPotionAnimationCompleted;

			isJumping = false;
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;

			UpdateShield();
		}

		UpdateFPS();
	}

	private void OnInsanityPotionAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnInsanityPotionAnimationCompleted;
		if (clip.name.Contains("insanity_potion_body"))
		{
			// Flip the shields by disabling the collision behavior and switching to flip_shield_body animation
			shieldMesh.enabled = false;
			// The behaviour stays disabled for the whole flip, so any UpdateShield call during it
			// draws the back shield sprite.
			shield.enabled = false;
			frontArmAnimator.PlayFrom("flip_shield_body", 0f);
			frontArmAnimator.AnimationCompleted += OnShieldFlipAnimationComplete;
		}
	}

	private void OnShieldFlipAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnShieldFlipAnimationComplete;
		if (clip.name.Contains("flip_shield_body"))
		{
			// Make shield active
			shield.enabled = true;
			// Don't requeue attack/eject for spam here

			// Go back to running animation
			PlayRunningAnimation();
			// Hidden after PlayRunningAnimation so it overrides both the shield check there and
			// UpdateShield's zero-hits case.
			frontArmMesh.enabled = false;
		}
	}

	public override void PlayJumpingAnimation()
	{
		// Starts a chain of prep, main jump, landing and then running. Only the body is visible
		// throughout, and the shield mesh is hidden as well.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.PlayFromFrame(string.Format("jump_body_prep{0}", shieldSuffix), 0);
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;

			isJumping = false;
		}

		UpdateFPS();
	}

	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		if (clip.name.Contains("jump_body_prep"))
		{
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("jump_body{0}", shieldSuffix));
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;

			// isJumping is true only while the main jump clip plays; the prep and landing stages
			// keep it false.
			isJumping = true;
		}
	}

	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		if (clip.name.Contains("jump_body"))
		{
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("jump_body_end{0}", shieldSuffix));
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;

			isJumping = false;
		}
	}

	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if (clip.name.Contains("jump_body_end"))
		{
			// Resume!
			PlayRunningAnimation();
			// Once the landing finishes, the boss manager picks the next action and clears the hit
			// flag that the jump ended.
			SingedBossManager.instance.SetNewAction();
			SingedBossManager.instance.isBeingHit = false;
		}
	}

	public override void PlayGrabbedAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
		{
			// If he was fling picking up, stop that animation first
			if (frontArmAnimator.CurrentClip != null && frontArmAnimator.CurrentClip.name.Contains("fling_pickup"))
			{
				// The pickup clip is stopped so it does not continue under the grabbed pose, since
				// only the body is shown.
				frontArmAnimator.Stop();
			}

			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			// No completion handler is attached here, so this pose holds until another Play method
			// replaces it.
			bodyAnimator.Play(string.Format("grabbed_body{0}", shieldSuffix));

			isJumping = false;
		}

		UpdateFPS();
	}

	public override void PlayPulledAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("pulled_body{0}", shieldSuffix));

			isJumping = false;
		}

		UpdateFPS();
	}

	public override void PlayTossedAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
		{
			bodyMesh.enabled = true;
			legsMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			shieldMesh.enabled = false;
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("tossed_body{0}", shieldSuffix));

			isJumping = false;

			// Set duration to be from animation total so movement matches timing of animation
			float duration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
			tossedMovement.verticalMovementDuration = duration;
			// Begin tossing
			tossedMovement.enabled = true;
		}

		UpdateFPS();
	}

	public override void PlayPunchedAnimation()
	{
		// Unlike the other hit reactions, this one leaves mesh visibility as it is. The chain runs
		// the punch, then its end clip, then either defeat or recovery.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
		{
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("punched_body{0}", shieldSuffix));
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;

			isJumping = false;

			if (tossedMovement != null)
			{
				tossedMovement.enabled = false;
			}

			// Slow-mo's the animation
			bool isBeingDefeated = SingedBossManager.instance.currentHealth <= 0;
			if (isBeingDefeated)
			{
				// Slows time to a fifth of the game's scale, so a scale of 1 becomes 0.2.
				// OnPunchedBodyEndAnimationComplete restores it on the defeat path.
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}

		UpdateFPS();
	}

	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		if (clip.name.Contains("punched_body"))
		{
			string shieldSuffix = shield.enabled ? "_no_shield" : string.Empty;
			bodyAnimator.Play(string.Format("punched_body_end{0}", shieldSuffix));
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

			// Reset position/y speed
			if (punchedMovement != null)
			{
				// Punched movement runs only during the end clip. The recovery path turns it off
				// again, and PlayRunningAnimation also disables it.
				punchedMovement.enabled = true;
			}
		}
	}

	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		// Health is read again here instead of being carried over from the punch, so the value at
		// the end of the clip decides the branch.
		bool isBeingDefeated = SingedBossManager.instance.currentHealth <= 0;
		if (isBeingDefeated) // boss is defeated
		{
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;

			// Give powerup back
			PowerupManager.instance.enabled = true;
			// Restores the scale that PlayPunchedAnimation reduced, so the defeat clips play at
			// normal speed.
			Time.timeScale = GameManager.instance.gameTimeScale;
		}
		else // boss is not defeated
		{
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}

			// Reset number poros grabbed - moved here since no power anyway in this minigame & reset difficulty
			movement.ResetNumPorosGrabbed();

			// Begin walking towards player again, regardless of intensity level
			movement.enabled = true;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;

			// Begin moving toward the lane we were moving toward before he was punched
			moveToLane.forceMovement = true;
			moveToLane.ClearEventListener();
			moveToLane.overrideJump = false;
			moveToLane.overrideInitialPlacement = true;
			moveToLane.currentLane = 3;
			moveToLane.overrideAdjustZ = false;
			if (!moveToLane.enabled)
			{
				moveToLane.enabled = true;
			}
		}
	}

	// Used if we got the point to defeat Singed - bounce down and destroy animation playing
	private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
		// Matches the exact clip name, unlike the substring checks in the other handlers.
		if (clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			// The final defeat clip loops on the body while the blink and destroy behaviour takes
			// over.
			GetComponent<SingedBlinkAndDestroyBehavior>().enabled = true;
		}
	}

	public void UpdateShield()
	{
		// Z starts at the original depth, which is used only when the shield behaviour is
		// disabled.
		float shieldZ = originalShieldPosition.z;
		if (!shield.enabled)
		{
			shieldSprite.SetSprite("singed-run-shield-back");
			shieldMesh.enabled = true;
		}
		else
		{
			shieldMesh.enabled = true;
			int shieldNum = 4;
			// Maps the remaining hits to a sprite: 3 gives 01, 2 gives 03, and 1 or any unlisted
			// count gives 04. At 0 the sprite is still set to 04, but the shield is hidden and the
			// front arm shown in its place.
			switch (shield.numHitsLeft)
			{
				case 3:
					shieldNum = 1;
					break;
				case 2:
					shieldNum = 3;
					break;
				case 1:
					shieldNum = 4;
					break;
				case 0: // Make shield invisible
					shieldMesh.enabled = false;
					frontArmMesh.enabled = true;
					break;
			}

			shieldSprite.SetSprite(string.Format("singed-run-shield-hold-0{0}", shieldNum.ToString()));

			// The 2D overlay between shield & arms draws before we can see it in the editor + tk2dSlicedSprite does
			// not let us manually modify drawcalls/shader stuff, so manually set the Z position of the shield to force shield to be behind arms
			shieldZ = -0.000027f;
		}
		shieldTransform.localPosition = new Vector3(shieldTransform.localPosition.x, shieldTransform.localPosition.y, shieldZ);
	}

	protected override void SetColor(Color color)
	{
		// The shield is tinted along with the body parts. The shadow is not tinted.
		bodySprite.color = color;
		legsSprite.color = color;
		backArmSprite.color = color;
		frontArmSprite.color = color;
		shieldSprite.color = color;
	}

	public override void SetBlinkEnabled(bool enabled, float time = 0)
	{
		// The time is stored only when enabling, so disabling leaves the old countdown value
		// unused.
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if (isBlinking)
		{
			currentBlinkTime = time;
		}
	}

	public override void SetVisible(bool visible)
	{
		// This overrides each animation's own mesh choices, including the shadow, until the next
		// Play method sets them again.
		bodyMesh.enabled = visible;
		legsMesh.enabled = visible;
		backArmMesh.enabled = visible;
		frontArmMesh.enabled = visible;
		shieldMesh.enabled = visible;
		shadowMesh.enabled = visible;
	}

	public override void PauseAllAnimations()
	{
		// The shield has no animator and stays as it is. Completion handlers stay subscribed and
		// fire once the paused clips resume and finish.
		bodyAnimator.Pause();
		legsAnimator.Pause();
		backArmAnimator.Pause();
		frontArmAnimator.Pause();

		isPaused = true;
	}

	public override void ResumeAllAnimations()
	{
		// Resumes the same four animators that PauseAllAnimations paused and clears the pause flag
		// that other scripts read.
		bodyAnimator.Resume();
		legsAnimator.Resume();
		backArmAnimator.Resume();
		frontArmAnimator.Resume();

		isPaused = false;
	}
}
