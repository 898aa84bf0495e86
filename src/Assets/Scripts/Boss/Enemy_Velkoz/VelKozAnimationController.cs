/*
 * Drives the multi-part sprite animation of the VelKoz boss and uses clip timing to trigger
 * gameplay steps. Awake caches the body, tentacle, rift and ray-charge sprite parts and the
 * shadow. Each Play method starts a sequence, and one-shot AnimationCompleted handlers chain the
 * next clip, usually ending in PlayRunningAnimation. Some handlers call other behaviours
 * (projectile and laser spawning, movement, the boss manager), so the order of clips decides when
 * those effects happen. A LateSoftUpdate callback keeps the shadow offset in line with the current
 * body clip and counts down the blink timer.
 */
using UnityEngine;
using System;
using System.Linq;

public class VelKozAnimationController : BossAnimationController
{
	/// <summary>
	/// Set in Awake and never cleared, so the instance property returns the most recently awakened
	/// controller, even after that object is disabled.
	/// </summary>
	private static VelKozAnimationController mInstance;
	public static VelKozAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Set by PauseAllAnimations and ResumeAllAnimations and reset to false in OnEnable; nothing in
	/// this class reads it.
	/// </summary>
	public bool isPaused;
	/// <summary>
	/// While true, SoftUpdate counts currentBlinkTime down and turns blinking off when it reaches
	/// zero.
	/// </summary>
	public bool isBlinking;

	private Transform myTransform;

	private Transform bodyTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;

	private Transform tentacleTransform;
	private MeshRenderer tentacleMesh;
	private tk2dSprite tentacleSprite;
	private tk2dSpriteAnimator tentacleAnimator;

	private Transform riftTransform;
	private MeshRenderer riftMesh;
	private tk2dSpriteAnimator riftAnimator;

	private Transform lifeformDisintegrationRayChargeTransform;
	private MeshRenderer lifeformDisintegrationRayChargeMesh;
	private tk2dSpriteAnimator lifeformDisintegrationRayChargeAnimator;

	private Transform shadowTransform;
	private MeshRenderer shadowMesh;

	/// <summary>
	/// Starts at 0, so the first SoftUpdate with a nonzero game speed counts as a speed change.
	/// </summary>
	private float lastGameSpeed;

	/// <summary>
	/// Remaining blink time in seconds; assigned only when blinking is enabled.
	/// </summary>
	private float currentBlinkTime;

	private VelKozTossedBodyMovementBehavior tossedMovement;
	private VelKozPunchedBodyMovementBehavior punchedMovement;
	private VelKozMoveTowardsPlayerBehavior movement;

	private MoveToLaneBehavior moveToLane;

	private ShadowBehavior shadow;
	/// <summary>
	/// Read from the pooled prefab rather than this instance, so they hold the authored shadow
	/// offset even if this instance's shadow has since been moved.
	/// </summary>
	private float originalShadowX;
	private float originalShadowY;

	private Vector3 originalShieldPosition;

	

	private void Awake()
	{
		mInstance = this;

		myTransform = transform;

		// Every part lookup below depends on this child; if "sprites" or any named child is
		// missing, the chained Find or GetComponent call throws a NullReferenceException.
		Transform spritesTransform = myTransform.Find("sprites");
		
		bodyTransform = spritesTransform.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();

		tentacleTransform = spritesTransform.Find("tentacle");
		tentacleMesh = tentacleTransform.GetComponent<MeshRenderer>();
		tentacleSprite = tentacleTransform.GetComponent<tk2dSprite>();
		tentacleAnimator = tentacleTransform.GetComponent<tk2dSpriteAnimator>();

		riftTransform = spritesTransform.Find("rift");
		riftMesh = riftTransform.GetComponent<MeshRenderer>();
		riftAnimator = riftTransform.GetComponent<tk2dSpriteAnimator>();

		lifeformDisintegrationRayChargeTransform = spritesTransform.Find("lifeform disintegration ray charge");
		lifeformDisintegrationRayChargeMesh = lifeformDisintegrationRayChargeTransform.GetComponent<MeshRenderer>();
		lifeformDisintegrationRayChargeAnimator = lifeformDisintegrationRayChargeTransform.GetComponent<tk2dSpriteAnimator>();

		tossedMovement = GetComponent<VelKozTossedBodyMovementBehavior> ();
		punchedMovement = GetComponent<VelKozPunchedBodyMovementBehavior> ();

		movement = GetComponent<VelKozMoveTowardsPlayerBehavior> ();

		moveToLane = GetComponent<MoveToLaneBehavior> ();

		GameObject prefab = PrefabManager.instance.ObjectPool ("velkoz").GetPrefab();

		// At this point shadowTransform points at the prefab's shadow only to read its original
		// offset; it is reassigned to this instance's own shadow a few lines down.
		shadowTransform = prefab.transform.FindChildRecursive ("shadow");
		originalShadowX = shadowTransform.localPosition.x;
		originalShadowY = shadowTransform.localPosition.y;

		shadow = GetComponent<ShadowBehavior>();

		// The shadow follows this object at the prefab's original height rather than following
		// Blitz; PlayRunningAnimation and the punched-recovery path restore these same settings.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowTransform = transform.FindChildRecursive("shadow");
		shadowMesh = shadowTransform.GetComponent<MeshRenderer>();

		lastGameSpeed = 0;
	}

	/// <summary>
	/// Resets state for pooled reuse: the boss starts with a running clip but fully transparent,
	/// with its shadow hidden, until SetVisible(true) is called.
	/// </summary>
	private void OnEnable()
	{	
		isPaused = false;

		SetColor(Color.white);

		PlayRunningAnimation ();

		SetVisible (false);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Unregisters the same delegate that OnEnable added, so a disabled pooled instance gets no
	/// soft updates.
	/// </summary>
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Runs on the LateSoftUpdate pass each soft tick, after the animators have chosen their clips
	/// for the frame.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{	
		//Check for speed change
		if(SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS(20f);
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		if (bodyAnimator.CurrentClip != null)
		{
			// Substring match, so "grabbed_body" and "pulled_body" both shift the shadow to x =
			// 0.25; every other clip, or no clip, puts it back at the prefab offset.
			if (bodyAnimator.CurrentClip.name.Contains ("grab") || bodyAnimator.CurrentClip.name.Contains ("pull")) {
				shadowTransform.localPosition = new Vector3 (0.25f, originalShadowY, shadowTransform.localPosition.z);
				
			} else {
				shadowTransform.localPosition = new Vector3 (originalShadowX, originalShadowY, shadowTransform.localPosition.z);
				
			}
		}
		else
		{
			shadowTransform.localPosition = new Vector3 (originalShadowX, originalShadowY, shadowTransform.localPosition.z);
		}

		if(isBlinking)
		{
			// Time.deltaTime is scaled, so while a defeat slowdown sets the timescale to 0.2, a 1
			// second blink lasts about 5 real seconds.
			currentBlinkTime -= Time.deltaTime;
			
			if(currentBlinkTime <= 0)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	/// <summary>
	/// Empty override, so every UpdateFPS(20f) call in this class leaves animator playback rates
	/// unchanged.
	/// </summary>
	protected override void UpdateFPS(float desiredFPS = 20f)
	{
	}
	
	/// <summary>
	/// The name guard keeps a repeated call from restarting or double-subscribing the entrance. The
	/// tentacle and shadow stay hidden until the rift phase begins in the completion handler.
	/// </summary>
	public override void PlayEntranceAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "entrance_body_start")) {
			float startTime = 0;
			
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFrom ("entrance_body_start", startTime);
			bodyAnimator.AnimationCompleted += OnEntranceBodyStartAnimationComplete;
			
			isJumping = false;

			punchedMovement.enabled = false;

			shadowMesh.enabled = false;
		}
		
		UpdateFPS(20f);
	}
	
	/// <summary>
	/// Each completion handler removes itself first, so it runs at most once per subscription. The
	/// clip-name check stops it from chaining if a different clip finished because the sequence was
	/// interrupted.
	/// </summary>
	private void OnEntranceBodyStartAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnEntranceBodyStartAnimationComplete;
		
		if (clip.name.Contains ("entrance_body_start")) {
			bodyAnimator.PlayFrom ("entrance_body_end", 0);
			bodyAnimator.AnimationCompleted += OnEntranceBodyEndAnimationComplete;
			
			// The rift plays alongside the second body clip, and its own handler hides it when
			// done, separately from the body chain.
			riftMesh.enabled = true;
			riftAnimator.PlayFrom ("entrance_rift_end", 0);
			riftAnimator.AnimationCompleted += OnEntranceRiftAnimationComplete;

			shadowMesh.enabled = true;
		}
	}
	
	private void OnEntranceBodyEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnEntranceBodyEndAnimationComplete;
		
		if (clip.name.Contains ("entrance_body_end")) {
			PlayRunningAnimation ();
		}
	}
	
	private void OnEntranceRiftAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		riftAnimator.AnimationCompleted -= OnEntranceRiftAnimationComplete;
		
		if (clip.name.Contains ("entrance_rift_end")) {
			riftMesh.enabled = false;
			riftAnimator.StopAndResetFrame ();
		}
	}
	
	/// <summary>
	/// Does nothing if "run_body" is already playing, apart from the UpdateFPS call. Otherwise it
	/// restores the body and tentacle, hides the ray charge, and resets the shadow to follow this
	/// object.
	/// </summary>
	public void PlayRunningAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "run_body")) {
			float startTime = 0;
			
			bodyMesh.enabled = true;
			tentacleMesh.enabled = true;
			
			lifeformDisintegrationRayChargeMesh.enabled = false;
			
			bodyAnimator.PlayFrom ("run_body", startTime);
			// Resetting first makes the tentacle restart from frame 0 together with the body, even
			// if "run_tentacle" was already playing.
			tentacleAnimator.StopAndResetFrame ();
			tentacleAnimator.PlayFrom ("run_tentacle", startTime);
			
			isJumping = false;
			
			punchedMovement.enabled = false;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
		}
		
		UpdateFPS (20f);
	}
	
	/// <summary>
	/// Two stages: the pre-fire clip, then the fire clip, then running. The initial projectile
	/// spawns at the moment the fire clip starts, not when it ends.
	/// </summary>
	public void PlayPlasmaFissionAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("plasma_fission_pre_fire_body"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame ("plasma_fission_pre_fire_body", 0);
			bodyAnimator.AnimationCompleted += OnPlasmaFissionPreFireAnimationComplete;

			lifeformDisintegrationRayChargeMesh.enabled = false;
			
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}
	
	private void OnPlasmaFissionPreFireAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPlasmaFissionPreFireAnimationComplete;
		
		if (clip.name.Contains ("plasma_fission_pre_fire_body")) {
			bodyAnimator.PlayFromFrame ("plasma_fission_fire_body", 0);
			bodyAnimator.AnimationCompleted += OnPlasmaFissionFireAnimationComplete;
			
			// Looked up on every call instead of cached; the behaviour must be on this GameObject
			// or this line throws.
			GetComponent<VelKozFirePlasmaFissionBehavior>().SpawnInitialProjectile();
		}
	}
	
	private void OnPlasmaFissionFireAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPlasmaFissionFireAnimationComplete;
		
		if (clip.name.Contains ("plasma_fission_fire_body")) {
			PlayRunningAnimation ();
		}
	}

	public void PlayVoidRiftAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("void_rift_body"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame ("void_rift_body", 0);
			bodyAnimator.AnimationCompleted += OnVoidRiftAnimationComplete;
			
			lifeformDisintegrationRayChargeMesh.enabled = false;
			
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}
	
	private void OnVoidRiftAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnVoidRiftAnimationComplete;
		
		if (clip.name.Contains ("void_rift_body")) {
			PlayRunningAnimation ();
		}
	}
	
	public void PlayLifeformDisintegrationRayAnimation ()
	{
		// "lifeform_disintegration_ray" also matches "lifeform_disintegration_ray_body_end", so
		// calling this during the end sequence is ignored. The body clip has no completion
		// handler; the charge animator drives the sequence.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("lifeform_disintegration_ray"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame ("lifeform_disintegration_ray_body", 0);
			
			lifeformDisintegrationRayChargeMesh.enabled = true;
			lifeformDisintegrationRayChargeAnimator.PlayFromFrame ("lifeform_disintegration_ray_charge", 0);
			lifeformDisintegrationRayChargeAnimator.AnimationCompleted += OnLifeformDisintegrationRayChargeAnimationComplete;
			
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}
	
	private void OnLifeformDisintegrationRayChargeAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		lifeformDisintegrationRayChargeAnimator.AnimationCompleted -= OnLifeformDisintegrationRayChargeAnimationComplete;
		
		if (clip.name.Contains ("lifeform_disintegration_ray_charge")) {
			// The fire clip gets no handler and keeps playing until
			// PlayLifeformDisintegrationRayEndAnimation switches the charge animator to its end
			// clip.
			lifeformDisintegrationRayChargeAnimator.PlayFrom ("lifeform_disintegration_ray_fire", 0);
			
			GetComponent<VelKozLifeformDisintegrationRayBehavior>().SpawnLaser();
		}
	}
	
	/// <summary>
	/// Starts two parallel chains. When the body end clip finishes, the boss returns to running and
	/// the ray behaviour is ended. When the charge end clip finishes, the charge sprite is hidden.
	/// </summary>
	public void PlayLifeformDisintegrationRayEndAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("lifeform_disintegration_ray_body_end"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame ("lifeform_disintegration_ray_body_end", 0);

			
			bodyAnimator.AnimationCompleted += OnLifeformDisintegrationRayBodyEndAnimationComplete;
			
			lifeformDisintegrationRayChargeAnimator.PlayFromFrame ("lifeform_disintegration_ray_end", 0);
			lifeformDisintegrationRayChargeAnimator.AnimationCompleted += OnLifeformDisintegrationRayEndAnimationComplete;
			
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}
	
	private void OnLifeformDisintegrationRayBodyEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnLifeformDisintegrationRayBodyEndAnimationComplete;
		
		if (clip.name.Contains ("lifeform_disintegration_ray_body_end")) {
			PlayRunningAnimation ();
			
			// Runs after PlayRunningAnimation, so the ray behaviour ends with the running clip
			// already set.
			GetComponent<VelKozLifeformDisintegrationRayBehavior>().EndBehavior();
		}
	}
	
	private void OnLifeformDisintegrationRayEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		lifeformDisintegrationRayChargeAnimator.AnimationCompleted -= OnLifeformDisintegrationRayEndAnimationComplete;
		
		if (clip.name.Contains ("lifeform_disintegration_ray_end")) {
			lifeformDisintegrationRayChargeMesh.enabled = false;
		}
	}

	public override void PlayJumpingAnimation ()
	{
		// "jump" matches all three stage names, so a call anywhere in the jump sequence does not
		// restart it.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("jump"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame ("jump_body_prep", 0);
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
			
			// isJumping is true only while the main "jump_body" clip plays: false during prep, set
			// true in the prep handler, and cleared again when the end clip starts.
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}
	
	private void OnJumpPrepAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		
		if (clip.name.Contains ("jump_body_prep")) {
			bodyAnimator.Play ("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			
			isJumping = true;
		}
	}
	
	private void OnJumpMainAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		
		if (clip.name.Contains ("jump_body")) {
			bodyAnimator.Play ("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			
			isJumping = false;
		}
	}
	
	private void OnJumpEndAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		
		if (clip.name.Contains ("jump_body_end")) {
			PlayRunningAnimation ();
			
			// After landing, the boss manager chooses the next action and clears isBeingHit.
			VelKozBossManager.instance.SetNewAction ();
			
			VelKozBossManager.instance.isBeingHit = false;
		}
	}
	
	public override void PlayGrabbedAnimation ()
	{
		// The "grabbed" clip has no completion handler; the boss stays in it until another Play
		// method is called.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("grabbed"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;
			
			bodyAnimator.Play("grabbed_body");
			
			lifeformDisintegrationRayChargeMesh.enabled = false;

			// Applies the grab shadow offset immediately instead of waiting for the next
			// SoftUpdate, which would set the same value.
			shadowTransform.localPosition = new Vector3 (0.25f, originalShadowY, shadowTransform.localPosition.z);


			// Sets this object's LocalTimeScale factor to 0 on entering the grab; nothing in this
			// class sets it back.
			GetComponent<LocalTimeScale>().factor = 0;

			isJumping = false;
		}
		
		UpdateFPS(20f);
	}

	public override void PlayPulledAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("pulled"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;

			bodyAnimator.Play("pulled_body");
			
			isJumping = false;
		}
		
		UpdateFPS(20f);
	}

	public override void PlayTossedAnimation ()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("tossed"))) {
			bodyMesh.enabled = true;
			tentacleMesh.enabled = false;

			bodyAnimator.Play("tossed_body");
			
			isJumping = false;


			// Reads the clip just started by Play, so the vertical toss lasts exactly one
			// playthrough. For example, 12 frames at 24 fps gives 12 × (1 / 24) = 0.5 seconds.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1.0f / bodyAnimator.CurrentClip.fps);

			tossedMovement.enabled = true;
		}
		
		UpdateFPS(20f);
	}

	public override void PlayPunchedAnimation ()
	{
		// Unlike the other Play methods, this leaves mesh visibility untouched, so whichever parts
		// were showing stay as they are.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains ("punched"))) {
			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			
			isJumping = false;
			
			if (tossedMovement != null) {
				tossedMovement.enabled = false;
			}


			// A final hit slows global time to 20% of the game's time scale (1.0 becomes 0.2). The
			// defeated branch of OnPunchedBodyEndAnimationComplete restores it.
			bool isDefeated = VelKozBossManager.instance.currentHealth <= 0;

			if (isDefeated) {
				//slow down
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
		
		UpdateFPS(20f);
	}
	
	private void OnPunchedAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		
		if (clip.name.Contains ("punched_body")) {
			bodyAnimator.Play ("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
			
			if (punchedMovement != null) {
				// Knock-back movement runs during "punched_body_end" and is switched off again
				// only on the non-defeated path.
				punchedMovement.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Defeated: plays the defeat clips, re-enables powerups and restores normal time. Otherwise:
	/// stops the knock-back, resets the grab count, and sends the boss back to lane 3 in 0.5
	/// seconds while it pursues the player again.
	/// </summary>
	private void OnPunchedBodyEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		
		bool isDefeated = VelKozBossManager.instance.currentHealth <= 0;
		
		if (isDefeated) {
			bodyAnimator.Play ("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;
			
			PowerupManager.instance.enabled = true;

			//return back to normal speed
			Time.timeScale = GameManager.instance.gameTimeScale;
		} else {
			if (punchedMovement != null) {
				punchedMovement.enabled = false;
			}
			
			movement.ResetNumPorosGrabbed ();
			movement.enabled = true;

			//enable shadow
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;


			// This is the same VelKozMoveTowardsPlayerBehavior as the cached movement field,
			// fetched again.
			GetComponent<VelKozMoveTowardsPlayerBehavior>().shouldMove = true;
			
			moveToLane.forceMovement = true;
			
			// Old listeners are cleared before moveToLane is reconfigured, so none from an earlier
			// move fire when this one arrives.
			moveToLane.ClearEventListener ();
			moveToLane.overrideJump = false;
			
			moveToLane.overrideInitialPlacement = true;
			moveToLane.currentLane = 3;
			moveToLane.timeToArriveAtDestinationLane = 0.5f;
			
			moveToLane.overrideAdjustZ = false;
			
			// Enabling only when disabled avoids retriggering the component's enable logic when it
			// is already running.
			if (moveToLane.enabled == false) {
				moveToLane.enabled = true;
			}
		}
	}
	
	private void OnPunchedBodyEndBounceAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
		
		// Exact name match here, unlike the substring checks used elsewhere.
		if (clip.name == "defeated_body_start") {
			bodyAnimator.Play ("defeated_body");
			
			// The "defeated_body" clip has no completion handler; from here, removal is left to
			// VelKozBlinkAndDestroyBehavior.
			GetComponent<VelKozBlinkAndDestroyBehavior>().enabled = true;
		}
	}

	/// <summary>
	/// Only the body and tentacle are tinted; the rift and ray charge keep their own colours, so
	/// SetVisible(false) does not hide them.
	/// </summary>
	protected override void SetColor (Color color)
	{
		bodySprite.color = color;
		tentacleSprite.color = color;
	}
	
	/// <summary>
	/// time is stored only when enabling. With the default 0, the next SoftUpdate sees
	/// currentBlinkTime &lt;= 0 and turns blinking off straight away.
	/// </summary>
	public override void SetBlinkEnabled (bool enabled, float time = 0)
	{
		bodyBlink.enabled = enabled;
		
		isBlinking = enabled;
		
		if (isBlinking) {
			currentBlinkTime = time;
		}
	}
	
	public override void SetVisible (bool visible)
	{
		SetVisible(visible, true);
	}

	public void SetVisible (bool visible, bool changeShadow)
	{
		// Hides by tinting to fully transparent black and leaves the meshes enabled, so the
		// animators keep playing while the boss is invisible.
		SetColor(visible ? Color.white : new Color (0, 0, 0, 0));
		
		if (changeShadow) {
			shadowMesh.enabled = visible;
		}
	}
	
	/// <summary>
	/// Only the body and tentacle pause; the rift and ray-charge animators keep running and can
	/// still fire their completion handlers.
	/// </summary>
	public override void PauseAllAnimations ()
	{
		bodyAnimator.Pause ();
		tentacleAnimator.Pause ();
		
		isPaused = true;
	}
	
	public override void ResumeAllAnimations ()
	{
		bodyAnimator.Resume ();
		tentacleAnimator.Resume ();
		
		isPaused = false;
	}
}
