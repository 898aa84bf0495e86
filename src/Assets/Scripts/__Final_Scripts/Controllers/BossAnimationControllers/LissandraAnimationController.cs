/*
 * Drives a layered tk2d sprite rig for a boss. Awake finds the body, ice, hair, vapor, orb and
 * flash layers under a "sprites" child and caches each one's renderer and animator. Public Play*
 * methods switch clips, choose which layers render and play sounds. They chain follow-up clips
 * through AnimationCompleted handlers, each of which unsubscribes itself before subscribing the
 * next one. A late soft-update callback, registered in OnEnable and removed in OnDisable, moves
 * the hair and flash to match each body frame, pins the ice during jumps, plays the death sound
 * and mirrors the rig to face the player.
 */
using UnityEngine;

public class LissandraAnimationController : BossAnimationController {
	/// <summary>
	/// Set in Awake with no check, so the most recently awakened copy is the one the static
	/// instance property returns.
	/// </summary>
	private static LissandraAnimationController mInstance;
	/// <summary>
	/// Set by PauseAllAnimations and ResumeAllAnimations, and cleared in OnEnable so a re-enabled
	/// copy starts unpaused.
	/// </summary>
	public bool isPaused;

	//game objects
	private Transform body;
	private Transform ice;
	private Transform hair;
	private Transform vapor;
	private Transform flash;

	//mesh renderers
	private MeshRenderer bodyMesh;
	private MeshRenderer iceMesh;
	private MeshRenderer hairMesh;
	private MeshRenderer vaporMesh;
	private MeshRenderer orbMesh;
	private MeshRenderer flashMesh;

	//sprites
	private tk2dSprite bodySprite;
	private tk2dSprite iceSprite;
	private tk2dSprite hairSprite;
	private tk2dSprite vaporSprite;
	private tk2dSprite flashSprite;

	//sprite animators
	private tk2dSpriteAnimator bodyAnimator;
	private tk2dSpriteAnimator iceAnimator;
	private tk2dSpriteAnimator hairAnimator;
	private tk2dSpriteAnimator vaporAnimator;
	private tk2dSpriteAnimator orbAnimator;
	private tk2dSpriteAnimator flashAnimator;

	//particles
	private ParticleSystem iceParticles;

	//times np
	private float lastGameSpeed;
	
	//behaviors
	private LissandraTossedBodyMovementBehavior tossedMovement;
	private LissandraPunchedBodyMovementBehavior punchedMovement;
	private LissandraMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	private ShadowBehavior shadow;
	/// <summary>
	/// Lets OnPunchedBodyEndAnimationComplete put the shadow back to the same baseline that Awake
	/// first gave it.
	/// </summary>
	private float originalShadowY;

	//transforms
	private Transform myTransform;
	private Transform playerTransform;

	//positioning variables
	private float defaultHairX;
	/// <summary>
	/// These defaults are where the hair goes on any clip or frame that SoftUpdate's tables do not
	/// list.
	/// </summary>
	private float defaultHairY;
	private Vector3 defaultIcePosition;
	private Vector3 defaultFlashPosition;
	private MoveToPositionRelativeToTargetBehavior relativeMovement;
	/// <summary>
	/// Keeps the shatter sound to one play per enable, because the defeated clip can stay on frame
	/// 6 across several soft updates.
	/// </summary>
	private bool hasPlayedDeathSound;


	public static LissandraAnimationController instance {
		get {
			return mInstance;
		}
	}

	void Awake () {
		mInstance = this;
		myTransform = transform;
		// Every lookup below assumes this hierarchy. FindChild returns null for a missing name,
		// and the GetComponent call that follows would then throw a NullReferenceException.
		Transform sprites = myTransform.FindChild("sprites");

		//objects
		body = sprites.FindChild("body");
		bodyMesh = body.GetComponent<MeshRenderer>();
		bodySprite = body.GetComponent<tk2dSprite>();
		bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();

		ice = sprites.FindChild("ice");
		iceMesh = ice.GetComponent<MeshRenderer>();
		iceSprite = ice.GetComponent<tk2dSprite>();
		iceAnimator = ice.GetComponent<tk2dSpriteAnimator>();
		iceParticles = ice.transform.FindChild("shattering").GetComponent<ParticleSystem>();

		hair = sprites.FindChild("hair");
		hairMesh = hair.GetComponent<MeshRenderer>();
		hairSprite = hair.GetComponent<tk2dSprite>();
		hairAnimator = hair.GetComponent<tk2dSpriteAnimator>();

		// Vapor is a child of ice, not of sprites, so moving or scaling the ice layer carries the
		// vapor with it.
		vapor = ice.FindChild("vapor");
		vaporMesh = vapor.GetComponent<MeshRenderer>();
		vaporSprite = vapor.GetComponent<tk2dSprite>();
		vaporAnimator = vapor.GetComponent<tk2dSpriteAnimator>();

		// The orb hangs under the body and only its renderer and animator are needed; it is shown
		// only while charging.
		Transform ice_orb = body.FindChild("orb");
		orbMesh = ice_orb.GetComponent<MeshRenderer>();
		orbAnimator = ice_orb.GetComponent<tk2dSpriteAnimator>();

		flash = sprites.FindChild("flash");
		flashMesh = flash.GetComponent<MeshRenderer>();
		flashSprite = flash.GetComponent<tk2dSprite>();
		flashAnimator = flash.GetComponent<tk2dSpriteAnimator>();

		tossedMovement = GetComponent<LissandraTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<LissandraPunchedBodyMovementBehavior>();
		movement = GetComponent<LissandraMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		//shadow
		Transform shadowPrefab = PrefabManager.instance.ObjectPool("lissandra").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = 	shadowPrefab.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		//times
		playerTransform = ChampionManager.instance.playerTransform;
		// Starting at 0 means the first soft update at any non-zero speed sees a change and calls
		// UpdateFPS.
		lastGameSpeed = 0f;

		//defaults
		defaultHairX = hair.localPosition.x;
		defaultHairY = hair.localPosition.y;
		defaultIcePosition = ice.localPosition;
		defaultFlashPosition = flash.localPosition;
		
		// Relies on the main camera carrying this behaviour. Its target is pointed at the player
		// taken from ChampionManager a few lines above.
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = playerTransform;

	}

	/// <summary>
	/// A pooled copy that is re-enabled restarts cleanly: unpaused, death sound re-armed, running,
	/// and hooked into the late soft update.
	/// </summary>
	private void OnEnable() {
		isPaused = false;
		hasPlayedDeathSound = false;
		PlayRunningAnimation();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Removes the same delegate OnEnable added, so a disabled copy no longer repositions layers.
	/// </summary>
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Runs every late soft update. It refreshes the frame rate only when the game speed changed,
	/// then works out hair and flash offsets from the body's current clip and frame. It applies
	/// those offsets and finally mirrors the whole rig toward the player.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher) {
		//let's make our fake fps
		if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		//positionals
		float hairX = defaultHairX;
		float hairY = defaultHairY;
		float flashX = defaultFlashPosition.x;
		float flashY = defaultFlashPosition.y;
		// Clips are matched by substring in this order, so the first branch whose text appears in
		// the clip name wins. Run frames 5 to 7 share one hair offset because the body pose holds
		// there.
		if (bodyAnimator.CurrentClip.name.Contains("run")) { //edge case of playing run
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				hairX = 0.007521212f;
				hairY = 0.4784584f;
				break;
			case 1:
				hairX = 0.03886437f;
				hairY = 0.5037059f;
				break;
			case 2:
				hairX = 0.04503894f;
				hairY = 0.5160304f;
				break;
			case 3:
				hairX = 0.03895652f;
				hairY = 0.5225126f;
				break;
			case 4:
				hairX = 0.03890115f;
				hairY = 0.5286672f;
				break;
			case 5:
			case 6:
			case 7:
				hairX = 0.03890109f;
				hairY = 0.5411781f;
				break;
			case 8:
				hairX = 0.03890109f;
				hairY = 0.5346579f;
				break;
			case 9:
				hairX = 0.03890109f;
				hairY = 0.5287897f;
				break;
			case 10:
				hairX = 0.03890109f;
				hairY = 0.5161406f;
				break;
			case 11:
				hairX = 0.03269583f;
				hairY = 0.5098794f;
				break;
			case 12:
				hairX = 0.007893622f;
				hairY = 0.5035414f;
				break;
			case 13:
				hairX = 0.007591903f;
				hairY = 0.4974313f;
				break;
			case 14:
				hairX = 0.00763458f;
				hairY = 0.4786328f;
				break;
			}
		} else if (bodyAnimator.CurrentClip.name.Contains("charging")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				hairX = 0.02669805f;
				hairY = 0.4784584f;
				break;
			}
		} else if (bodyAnimator.CurrentClip.name.Contains("firing")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				hairX = -0.013879f;
				hairY = 0.4732003f;
				break;
			case 1:
				hairX = -0.06092495f;
				hairY = 0.4857176f;
				break;
			case 2:
				hairX = -0.02307689f;
				hairY = 0.4791014f;
				break;
			case 3:
				hairX = 0.01437831f;
				hairY = 0.4669681f;
				break;
			}
		} else if (bodyAnimator.CurrentClip.name.Contains("summon_ice")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				hairX = 0.008060873f;
				hairY = 0.510787f;
				break;
			case 1:
				hairX = 0.008060873f;
				hairY = 0.5043675f;
				break;
			case 2:
				hairX = 0.008060873f;
				hairY = 0.5169411f;
				break;
			case 3:
			case 4:
				hairX = -0.00462693f;
				hairY = 0.5479646f;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				hairX = 0.001822531f;
				hairY = 0.5728412f;
				break;
			case 10:
				hairX = 0.001822531f;
				hairY = 0.5673131f;
				break;
			case 11:
				hairX = 0.001822531f;
				hairY = 0.5295376f;
				break;
			case 12:
				hairX = 0.001822531f;
				hairY = 0.523072f;
				break;
			case 13:
				hairX = 0.001822531f;
				hairY = 0.5106027f;
				break;
			case 14:
				hairX = 0.007880747f;
				hairY = 0.5105481f;
				break;
			}
		} else if (bodyAnimator.CurrentClip.name.Contains("summon_claw")) {
			switch(bodyAnimator.CurrentFrame) {
			case 0:
				hairX = 0.007913589f;
				hairY = 0.535773f;
				break;
			case 1:
				hairX = -0.210638f;
				hairY = 0.5543658f;
				break;
			case 2:
				hairX = -0.2045689f;
				hairY = 0.5101998f;
				break;
			case 3:
				hairX = -0.1853313f;
				hairY = 0.4856374f;
				break;
			case 4:
				hairX = -0.0861969f;
				hairY = 0.5102576f;
				break;
			case 5:
				hairX = 0.001810074f;
				hairY = 0.5293537f;
				break;
			case 6:
				hairX = -0.00438118f;
				hairY = 0.5363103f;
				break;
			case 7:
				hairX = 0.03966522f;
				hairY = 0.5298882f;
				break;
			}

			// This position pairs with the 0.75 flash scale that PlaySummoningAnimation passes to
			// PlayFlash.
			flashX = -0.4307529f;
			flashY = 0.4009881f;
		} else if (bodyAnimator.CurrentClip.name.Contains("jump")) {
			//camera components
			float iceX = CameraManager.instance.main.transform.position.x + 0.9f;
			float iceY = LaneManager.instance.lanes[3].transform.position.y;

			//porosen in middle of lane
			if (bodySprite.CurrentSprite.name == "lissandra-jump-11") {
				PlayIceRisingAnimation();
			}

			ice.position = new Vector3(iceX, iceY, ice.position.z);
		} else if (bodyAnimator.CurrentClip.name.Contains("defeated")) { //play the shattering sound as her body breaks apart
			// The sound fires on defeated frame 6, when the body visibly breaks apart, and the
			// flag stops it from repeating.
			if (!hasPlayedDeathSound && bodyAnimator.CurrentFrame == 6) {
				hasPlayedDeathSound = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_SHATTER_SOUND);
			}
		}
		// Only x and y come from the tables; each layer keeps its own z for draw order.
		hair.localPosition = new Vector3(hairX, hairY, hair.localPosition.z);
		flash.localPosition = new Vector3(flashX, flashY, flash.localPosition.z);

		//flip the vapors if needed
		if (myTransform.position.x < playerTransform.position.x) {
			myTransform.localScale = new Vector3(-1f, 1f, 1f);
			vaporSprite.scale = hairSprite.scale = iceSprite.scale = myTransform.localScale; //update the fake layers
		} else {
			myTransform.localScale = new Vector3(1f, 1f, 1f);
			vaporSprite.scale = hairSprite.scale = iceSprite.scale = myTransform.localScale; //update the fake layers
		}
	}

	protected override void UpdateFPS(float desiredFPS = 20f) {
	}

	/*
	Handling Animations
	=======================
	*/

	public void PlayRunningAnimation() {
		// The guard stops an already running rig from restarting at frame 0. UpdateFPS still runs
		// either way. All four run layers start together from the same frame so they stay in step.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run"))) {
			int frame = 0;

			//refresh visibilities
			bodyMesh.enabled = iceMesh.enabled = hairMesh.enabled = vaporMesh.enabled = true;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.PlayFromFrame("run_body", frame);
			iceAnimator.PlayFromFrame("run_ice", frame);
			hairAnimator.PlayFromFrame("run_hair", frame);
			vaporAnimator.PlayFromFrame("run_vapor", frame);

			//refresh other variables
			isJumping = false;
			// Puts the ice back under the body after a jump placed it in world space next to the
			// camera.
			ice.localPosition = defaultIcePosition;
			// Running also ends any leftover punched drift.
			punchedMovement.enabled = false; //not punched
		}
		UpdateFPS();
	}

	public override void PlayJumpingAnimation() { 
		// Starts a three-step chain: prep, then jump_body, then jump_body_end, and then back to
		// running. isJumping is true only while jump_body plays.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump"))) {
			int frame = 0;

			//refresh visibilities
			bodyMesh.enabled = true;
			iceMesh.enabled = false;
			hairMesh.enabled = false;
			vaporMesh.enabled = false;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.PlayFromFrame("jump_body_prep", frame);
			// The handler is added only when the guard passes, so repeated calls during a jump do
			// not stack subscriptions.
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;

			//refresh other variables
			isJumping = false;
		}
		UpdateFPS();
	}

	/// <summary>
	/// Unsubscribing before subscribing the next handler means each clip completion moves the chain
	/// forward exactly one step.
	/// </summary>
	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;

		//play new animation
		bodyAnimator.Play("jump_body");

		//setup new listener
		bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;

		//now, actually make porosen jump
		isJumping = true;
	}

	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;

		//play new animation
		bodyAnimator.Play("jump_body_end");

		//setup new listener
		bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;

		//now stop jumping
		isJumping = false;
	}

	/// <summary>
	/// Once the landing clip finishes, the boss goes back to running, the manager picks the next
	/// action, and the hit flag is cleared.
	/// </summary>
	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;

		//play running animation
		PlayRunningAnimation();
		LissandraBossManager.instance.SetNewAction();
		LissandraBossManager.instance.isBeingHit = false; //done being hit
	}

	//called when porosen is jumping
	private void PlayIceRisingAnimation() {
		//show the ice
		iceMesh.enabled = true;

		//animate it
		iceAnimator.Play("rise_ice");
	}

	/// <summary>
	/// Shows the orb along with the other layers. The orb plays a start clip and
	/// OnOrbChargeStartAnimationComplete switches it to a loop. The body charging clip has no
	/// completion handler here, so some other caller must end it.
	/// </summary>
	public void PlayChargingAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charging"))) {
			//force renders
			bodyMesh.enabled = iceMesh.enabled = hairMesh.enabled = vaporMesh.enabled = orbMesh.enabled = true;
	
			//played charging animation
			bodyAnimator.Play("charging_body");
			orbAnimator.Play("charging_orb_start");
			orbAnimator.AnimationCompleted += OnOrbChargeStartAnimationComplete;
	
			//other properties
			isJumping = false;

			//play sound
			BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CHARGE_ICE_SHARD_SOUND);
		}
		UpdateFPS();
	}

	/// <summary>
	/// After the one-shot start clip ends, the orb loops until another Play* call hides its
	/// renderer.
	/// </summary>
	private void OnOrbChargeStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		orbAnimator.AnimationCompleted -= OnOrbChargeStartAnimationComplete;

		//play new one
		orbAnimator.Play("charging_orb_loop");
	}

	/// <summary>
	/// Hides the orb left over from charging, starts the body firing clip with a full-size flash,
	/// and goes back to running when the body clip completes.
	/// </summary>
	public void PlayFiringAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("firing"))) {
			//force renders
			bodyMesh.enabled = iceMesh.enabled = hairMesh.enabled = vaporMesh.enabled = true;
			orbMesh.enabled = false;
	
			//play firing animation
			bodyAnimator.Play("firing_body");
	
			//setup listener
			bodyAnimator.AnimationCompleted += OnFiringAnimationComplete;
	
			//turn on flash animation
			PlayFlash();
	
			//other properties
			isJumping = false;
			
			//play sound
			BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CAST_ICE_SHARD_SOUND);
		}
		UpdateFPS();
	}

	private void OnFiringAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnFiringAnimationComplete;

		//switch to running
		PlayRunningAnimation();
	}

	/// <summary>
	/// The guard tests "summon" rather than "summon_ice", so neither summon variant can interrupt
	/// the other. Both variants share OnSummoningAnimationComplete to go back to running.
	/// </summary>
	public void PlaySummoningIceAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("summon"))) {
			//force renders
			bodyMesh.enabled = iceMesh.enabled = hairMesh.enabled = vaporMesh.enabled = true;
			orbMesh.enabled = false;
	
			//play summoning animation
			bodyAnimator.Play("summon_ice_body");
	
			//setup listener
			bodyAnimator.AnimationCompleted += OnSummoningAnimationComplete;
	
			//other properties
			isJumping = false;
			
			//play sound
			BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_FREEZE_GROUND_SOUND);
		}
		UpdateFPS();
	}

	/// <summary>
	/// Claw variant of the summon. It also starts a flash at 0.75 scale, which SoftUpdate places at
	/// the claw-summon offset.
	/// </summary>
	public void PlaySummoningAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("summon"))) {
			//force renders
			bodyMesh.enabled = iceMesh.enabled = hairMesh.enabled = vaporMesh.enabled = true;
			orbMesh.enabled = false;
	
			//play summoning animation
			bodyAnimator.Play("summon_claw_body");
	
			//setup listener
			bodyAnimator.AnimationCompleted += OnSummoningAnimationComplete;
	
			//turn on flash animation
			PlayFlash(true);
	
			//other properties
			isJumping = false;
			
			//play sound
			BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_CAST_ICE_CLAW_SOUND);
		}
		UpdateFPS();
	}

	/// <summary>
	/// Shared by both summon variants, which each subscribed it once when their guard passed.
	/// </summary>
	private void OnSummoningAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnSummoningAnimationComplete;

		//switch to running
		PlayRunningAnimation();
	}

	/// <summary>
	/// Hides the ice layers and bursts 20 shard particles so the ice looks broken off the body.
	/// </summary>
	public override void PlayGrabbedAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed"))) {
			//refresh visibilities
			bodyMesh.enabled = true;
			iceMesh.enabled = false;
			hairMesh.enabled = false;
			vaporMesh.enabled = false;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.Play("grabbed_body");
			iceParticles.Emit(20);

			//play sound
			BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_ICE_BREAK_SOUND);

			//refresh other variables
			isJumping = false;
		}
		UpdateFPS();
	}

	public override void PlayPulledAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled"))) {
			//refresh visibilities
			bodyMesh.enabled = true;
			iceMesh.enabled = false;
			hairMesh.enabled = false;
			vaporMesh.enabled = false;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.Play("pulled_body");

			//refresh other variables
			isJumping = false;
		}
		UpdateFPS();
	}

	/// <summary>
	/// The vertical toss lasts exactly as long as the clip: frames times 1/fps. For example, 12
	/// frames at 20 fps gives 0.6 seconds.
	/// </summary>
	public override void PlayTossedAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed"))) {
			//refresh visibilities
			bodyMesh.enabled = true;
			iceMesh.enabled = false;
			hairMesh.enabled = false;
			vaporMesh.enabled = false;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.Play("tossed_body");

			//refresh other variables
			isJumping = false;

			//tell the tossed movement component how long the animation is
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);

			//turn on movement
			tossedMovement.enabled = true;
		}
		UpdateFPS();
	}

	/// <summary>
	/// The punched clip stops the toss. At zero or lower health, time slows to a fifth of the
	/// game's time scale; for example, a gameTimeScale of 1 becomes 0.2. Nothing in this method
	/// restores it.
	/// </summary>
	public override void PlayPunchedAnimation() {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched"))) {
			//refresh visibilities
			bodyMesh.enabled = true;
			iceMesh.enabled = false;
			hairMesh.enabled = false;
			vaporMesh.enabled = false;
			orbMesh.enabled = false;

			//play animation
			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;

			//refresh other variables
			isJumping = false;

			//reset tossed movement
			tossedMovement.enabled = false;

			//if health is 0, slow time
			if (LissandraBossManager.instance.currentHealth <= 0) {
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
		UpdateFPS();
	}

	/// <summary>
	/// Health is checked again here, when the punch clip ends. At zero or below it goes to the
	/// defeated clip, otherwise to the recovery clip. Both paths start the punched drift.
	/// </summary>
	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;

		//play new animation based on if health is 0 or not
		if (LissandraBossManager.instance.currentHealth <= 0) { //dead
			bodyAnimator.Play("defeated_body");
			bodyAnimator.AnimationCompleted += OnDefeatedBodyEnd;
		} else {
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
		}

		//turn on punched movement
		punchedMovement.enabled = true;
	}

	/// <summary>
	/// Recovery gives control back to the chase movement and resets its grab count. It restores the
	/// shadow settings Awake applied and forces the lane movement to run.
	/// </summary>
	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//remove listener
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;

		//turn off punched movement
		punchedMovement.enabled = false;

		//reset everything
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;

		//shadow back to normal
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		moveToLane.forceMovement = true;
	}

	/// <summary>
	/// Expects a LissandraBlinkAndDestroyBehavior on the same GameObject. Enabling it takes over
	/// the end of the defeated sequence.
	/// </summary>
	private void OnDefeatedBodyEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		//turn off punched movement
		punchedMovement.enabled = false;

		//show blink destroy
		GetComponent<LissandraBlinkAndDestroyBehavior>().enabled = true;
	}

	/// <summary>
	/// The flash is shown at full size, or at 0.75 when scaleDown is true. The completion handler
	/// then hides it and removes itself.
	/// </summary>
	private void PlayFlash(bool scaleDown = false) {
		//force render
		float scale = scaleDown ? 0.75f : 1f;
		flashSprite.scale = new Vector3(scale, scale, 1f);
		flashMesh.enabled = true;
		flashAnimator.AnimationCompleted += OnFlashAnimationComplete;

		//play flash
		flashAnimator.Play("attack_effect");
	}

	private void OnFlashAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		flashMesh.enabled = false;
		flashAnimator.AnimationCompleted -= OnFlashAnimationComplete;
	}

	/*
	Pausing Animations
	=======================
	*/

	public override void PauseAllAnimations() {
		//update sprites
		bodyAnimator.Pause();
		iceAnimator.Pause();
		hairAnimator.Pause();
		vaporAnimator.Pause();
		orbAnimator.Pause();

		//update state var
		isPaused = true;
	}

	/// <summary>
	/// Resumes the same five animators that PauseAllAnimations paused and clears isPaused.
	/// </summary>
	public override void ResumeAllAnimations() {
		//update sprites
		bodyAnimator.Resume();
		iceAnimator.Resume();
		hairAnimator.Resume();
		vaporAnimator.Resume();
		orbAnimator.Resume();

		//update state var
		isPaused = false;
	}
}
