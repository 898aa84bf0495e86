/*
 * Drives the Lulu boss's tk2d sprite clips and keeps the companion Pix controller in step with
 * them. Clips are chained through AnimationCompleted handlers, and each handler removes itself
 * before it starts the next clip or hands control to movement behaviours or LuluBossManager. The
 * public Play methods start a clip only when the current clip's name lacks a matching fragment, so
 * calling them again does not restart a clip that is already playing. Blink time is counted down
 * in a late soft-update callback that OnEnable registers and OnDisable removes. Awake caches the
 * child renderers, animators and behaviours that every other method depends on.
 */
using UnityEngine;

public class LuluAnimationController : BossAnimationController {

	/// <summary>
	/// Set in Awake, so instance returns whichever Lulu awakened most recently.
	/// </summary>
	private static LuluAnimationController mInstance;
	public static LuluAnimationController instance
	{
		get { return mInstance; }
	}
	
	public bool isPaused;
	public bool isBlinking;

	private Transform myTransform;
	private Transform playerTransform;
	private Transform pix;
	
	private MeshRenderer bodyMesh;
	private MeshRenderer whimsyChargeMesh;
	private MeshRenderer shadowMesh;

	private tk2dSprite bodySprite;

	private tk2dSpriteAnimator bodyAnimator;
	private tk2dSpriteAnimator whimsyChargeAnimator;

	private BlinkBehavior bodyBlink;

	/// <summary>
	/// Starts at 0, so the first soft update with a nonzero speed counts as a speed change and
	/// calls UpdateFPS.
	/// </summary>
	private float lastGameSpeed;

	/// <summary>
	/// Seconds of blinking left; SetBlinkEnabled sets it and SoftUpdate counts it down, and it only
	/// matters while isBlinking is true.
	/// </summary>
	private float currentBlinkTime;

	private LuluWhimsyShootingBehavior whimsy;
	private LuluTossedBodyMovementBehavior tossedMovement;
	private LuluPunchedBodyMovementBehavior punchedMovement;
	private LuluMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	private ShadowBehavior shadow;
	/// <summary>
	/// Read from the pooled prefab's shadow child, so the shadow can be put back at the prefab's
	/// height here and again when Lulu recovers from a punch.
	/// </summary>
	private float originalShadowY;

	void Awake(){

		mInstance = this;
	
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;

		// The body and whimsyCharge children are looked up under "sprites"; if either is missing,
		// FindChild yields null and the GetComponent calls on it fail.
		Transform sprites = myTransform.FindChild("sprites");

		Transform body = sprites.FindChild("body");
		bodyMesh = body.GetComponent<MeshRenderer>();
		bodySprite = body.GetComponent<tk2dSprite>();

		bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();

		bodyBlink = body.GetComponent<BlinkBehavior>();

		Transform _whimsyCharge = sprites.FindChild("whimsyCharge");
		whimsyChargeMesh = _whimsyCharge.GetComponent<MeshRenderer>();
		whimsyChargeAnimator = _whimsyCharge.GetComponent<tk2dSpriteAnimator>();

		whimsy = GetComponent<LuluWhimsyShootingBehavior>();
		tossedMovement = GetComponent<LuluTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<LuluPunchedBodyMovementBehavior>();
		movement = GetComponent<LuluMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		Transform originalShadow = PrefabManager.instance.ObjectPool("lulu").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = originalShadow.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>();
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

		lastGameSpeed = 0;

	}

	/// <summary>
	/// pix is not set in Awake, so this must run before MovePixToLulu or SetVisible, which both
	/// read pix.parent.
	/// </summary>
	public void SetPixInfo(){

		pix = PixAnimationController.instance.transform;

	}

	/// <summary>
	/// Clears the pause flag and restarts running whenever the object is enabled again. OnDisable
	/// removes the same handler so it is not left registered.
	/// </summary>
	void OnEnable(){

		isPaused = false;

		PlayRunningAnimation();

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);

	}

	void OnDisable(){

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);

	}

	/// <summary>
	/// For example, after SetBlinkEnabled(true, 1.5f), each call subtracts Time.deltaTime; after
	/// about 1.5 s the count reaches zero or below and blinking is switched off for both the body
	/// and Pix.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher){

		if (SpeedManager.instance.currentSpeed != lastGameSpeed){
			UpdateFPS();
		}

		lastGameSpeed = SpeedManager.instance.currentSpeed;

		if (isBlinking){
			currentBlinkTime -= Time.deltaTime;
			if (currentBlinkTime <= 0){
				SetBlinkEnabled(false);
			}
		}

	}

	/// <summary>
	/// The override body is empty, so the UpdateFPS calls after each Play method and on a speed
	/// change have no effect for this boss.
	/// </summary>
	protected override void UpdateFPS(float desiredFPS = 20){

	}

	public void PlayRunningAnimation() {
		
		// Any current clip whose name contains "run_body" counts as already running, so nothing
		// restarts; UpdateFPS still runs either way.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_body"))){

			int startFrame = 0;

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.PlayFromFrame("run_body", startFrame);

			isJumping = false;

		}

		UpdateFPS();

	}

	public void PlayRunningLeftAnimation() {
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("face_left_body"))){

			int startFrame = 0;
			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.PlayFromFrame("face_left_body", startFrame);
		
			// The handler is added only when the clip actually starts, and it removes itself on
			// the first completion it receives.
			bodyAnimator.AnimationCompleted += OnReadyToFaceLeft;
			
			isJumping = false;
		}

		UpdateFPS();
		
	}
	
	private void OnReadyToFaceLeft(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnReadyToFaceLeft;

		// AnimationCompleted fires for whatever clip finishes, so the shot is allowed only if
		// face_left_body itself completed. Either way Lulu switches to running backwards.
		if (clip.name == "face_left_body"){
			whimsy.ableToPerformShot = true;
		}
		
		bodyAnimator.Play("run_backwards_body");
		
		isJumping = false;
	}
	
	public void PlayChargeWhimsyAnimation(bool isWhimsy = true) {

		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_whimsy"))){

			int startFrame = 0;

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = true;

			// At or to the right of the player, Lulu plays the normal charge clip. To the left,
			// she plays the left clip and is mirrored with x scale -1, which TurnBackToRight
			// undoes.
			if (myTransform.position.x >= playerTransform.position.x){
				bodyAnimator.PlayFromFrame("charge_whimsy_body", startFrame);
			} else {
				bodyAnimator.PlayFromFrame("charge_whimsy_body_left", 0);
				myTransform.localScale = new Vector3(-1, 1, 1);
			}
			// Builds "whimsy_shot_charge" or "stun_shot_charge"; the cast sound plays only for
			// whimsy.
			whimsyChargeAnimator.PlayFromFrame((isWhimsy ? "whimsy" : "stun") + "_shot_charge", 0);

			isJumping = false;

			if (isWhimsy){
				BPRSoundManager.instance.PlaySound(Constants.instance.LULU_CAST_WHIMSY_SOUND);
			}

		}

		UpdateFPS();

	}
	
	public void PlayFireWhimsyAnimation() {
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("fire_whimsy"))){

			int startFrame = 0;

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.PlayFromFrame("fire_whimsy_body", startFrame);

			bodyAnimator.AnimationCompleted += TurnBackToRight;

			isJumping = false;

		}

		UpdateFPS();
		
	}

	private void TurnBackToRight(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){

		bodyAnimator.AnimationCompleted -= TurnBackToRight;

		// Still right of the player means a turn clip that ends in running. Otherwise Lulu runs at
		// once and her mirrored scale is reset to one.
		if (myTransform.position.x >= playerTransform.position.x){
			PlayTurnBackToRightAnimation();
		} else {
			PlayRunningAnimation();
			myTransform.localScale = Vector3.one;
		}

	}

	public void PlayTurnBackToRightAnimation() {
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("face_left_body"))){

			int startFrame = 0;
			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.PlayFromFrame("face_right_body", startFrame);
			
			bodyAnimator.AnimationCompleted += OnFacingRightAnimationComplete;
			
			isJumping = false;
		}

		UpdateFPS();
		
	}

	private void OnFacingRightAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnFacingRightAnimationComplete;
		
		PlayRunningAnimation();
	}

	public override void PlayJumpingAnimation(){

		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump"))){

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			// The jump runs as a chain: jump_body_prep, then jump_body (the only stage where
			// isJumping is true), then jump_body_end, then running. The chain ends with the boss
			// manager choosing a new action and clearing isBeingHit.
			bodyAnimator.PlayFromFrame("jump_body_prep", 0);

			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;

			isJumping = false;

		}

		UpdateFPS();

	}

	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){

		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;

		bodyAnimator.Play("jump_body");

		bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;

		isJumping = true;

	}

	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;

		bodyAnimator.Play("jump_body_end");

		bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
		
		isJumping = false;
		
	}

	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		
		PlayRunningAnimation();

		// Asks the boss manager for the next action once the jump has landed.
		LuluBossManager.instance.SetNewAction();

		LuluBossManager.instance.isBeingHit = false;
		
	}

	public override void PlayGrabbedAnimation(){
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed"))){

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.Play("grabbed_body");

			isJumping = false;

		}

		UpdateFPS();

	}

	public override void PlayPulledAnimation(){
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled"))){

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.Play("pulled_body");
			
			isJumping = false;

		}

		UpdateFPS();
		
	}

	public override void PlayTossedAnimation(){

		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed"))){

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;

			bodyAnimator.Play("tossed_body");

			isJumping = false;

			// The toss lasts one play of the clip, frames divided by fps; for example, 12 frames
			// at 24 fps gives 0.5 s.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
			
			tossedMovement.enabled = true;

		}

		UpdateFPS();

	}

	public override void PlayPunchedAnimation(){

		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched"))){

			bodyMesh.enabled = true;
			whimsyChargeMesh.enabled = false;
			
			bodyAnimator.Play("punched_body");

			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;

			isJumping = false;

			// Stops any toss still running so the punch takes over movement.
			tossedMovement.enabled = false;

			// At zero or less health, time runs at a fifth of gameTimeScale and 100 petal
			// particles burst out. OnPunchedBodyEndAnimationComplete restores the normal scale on
			// the defeated path.
			bool done = LuluBossManager.instance.currentHealth <= 0;

			if (done){
				Time.timeScale = GameManager.instance.gameTimeScale * .2f;
				transform.FindChildRecursive("petal burst").GetComponent<ParticleSystem>().Emit(100);
			}

		}

		UpdateFPS();

	}

	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){

		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;

		bodyAnimator.Play("punched_body_end");

		bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

		// Punched movement starts only after the first punch clip has finished, together with the
		// follow-up clip.
		punchedMovement.enabled = true;

		MovePixToLulu();

	}

	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;

		bool done = LuluBossManager.instance.currentHealth <= 0;

		// If defeated, Lulu moves into the defeated clips and powerups are re-enabled. Otherwise
		// she returns to chasing the player with her shadow and lane placement reset.
		if (done){

			bodyAnimator.Play("defeated_body_start");

			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;

			PowerupManager.instance.enabled = true;

			Time.timeScale = GameManager.instance.gameTimeScale;

		} else {

			punchedMovement.enabled = false;

			movement.ResetNumPorosGrabbed();
			movement.enabled = true;

			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;

			// Movement is forced every time, but initial placement is overridden only when
			// MoveToLane is being switched on from off.
			moveToLane.forceMovement = true;
			if (!moveToLane.enabled){
				moveToLane.overrideInitialPlacement = true;
				moveToLane.enabled = true;
			}

		}

	}

	private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip){
		
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;

		// The defeated_body loop and the blink-and-destroy behaviour start only if the clip that
		// just finished is a defeated clip.
		if (clip.name.Contains("defeated")){
			
			bodyAnimator.Play("defeated_body");

			GetComponent<LuluBlinkAndDestroyBehavior>().enabled = true;
		}

	}

	public void MovePixToLulu(){

		// Pix is asked to move only when it is not already a child of Lulu.
		if (pix.parent != transform){
			PixAnimationController.instance.MoveToLulu(false);
		}

	}

	/// <summary>
	/// Applies the tint to the body and Pix together.
	/// </summary>
	protected override void SetColor(Color color){
		bodySprite.color = color;
		PixAnimationController.instance.SetColor(color);
	}

	public override void SetBlinkEnabled(bool enabled, float time = 0){

		// Pix receives the same time, and currentBlinkTime is updated only when blinking is turned
		// on.
		bodyBlink.enabled = enabled;

		PixAnimationController.instance.SetBlinkEnabled(enabled, time);

		isBlinking = enabled;
		if (isBlinking){
			currentBlinkTime = time;
		}

	}

	public override void SetVisible(bool visible){
		bodyMesh.enabled = visible;
		shadowMesh.enabled = visible;
		// Pix visibility follows only while Pix is parented to Lulu.
		if (pix.parent == transform){
			PixAnimationController.instance.SetVisible(visible);
		}
	}

	/// <summary>
	/// Pauses the body animator and Pix; isPaused records the state for other code to read.
	/// </summary>
	public override void PauseAllAnimations(){
		
		bodyAnimator.Pause();

		PixAnimationController.instance.PauseAllAnimations();
		
		isPaused = true;

	}
	
	public override void ResumeAllAnimations(){
		
		bodyAnimator.Resume();

		PixAnimationController.instance.ResumeAllAnimations();

		isPaused = false;
		
	}

}
