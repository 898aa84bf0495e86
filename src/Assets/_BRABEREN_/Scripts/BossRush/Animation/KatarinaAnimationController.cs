/*
 * Drives a boss body's tk2d sprite animations and chains multi-stage clips through the animator's
 * AnimationCompleted event. Each Play method starts its clip only when a matching clip is not
 * already playing, then usually shows the mesh, clears isJumping and calls UpdateFPS. Each
 * completion handler first unsubscribes itself, then checks the finished clip's name before it
 * plays the next stage and subscribes the next handler. The chains end by returning to the run
 * clip or by calling into other components: the hop, dagger and smoke spawns, finishing the
 * attack, picking a new action, recovery or defeat. Once registered in OnEnable, a late soft
 * update reacts to game-speed changes and counts down the blink timer.
 */
using UnityEngine;

public class KatarinaAnimationController : BossAnimationController {

  /// <summary>
  /// Returns the object whose Awake ran most recently; before any Awake it returns null.
  /// </summary>
  public static KatarinaAnimationController instance {
    get {
      return mInstance;
    }
  }
  private static KatarinaAnimationController mInstance;

  /// <summary>
  /// Set by PauseAllAnimations and ResumeAllAnimations, and reset to false by OnEnable.
  /// </summary>
  public bool isPaused;
  /// <summary>
  /// True while the body's BlinkBehavior is on; SoftUpdate counts currentBlinkTime down and
  /// switches blinking off when it reaches zero.
  /// </summary>
  public bool isBlinking;

  private Transform myTransform;
  private Transform playerTransform;
  private Transform bodyTransform;
  private MeshRenderer bodyMesh;
  private tk2dSprite bodySprite;
  private tk2dSpriteAnimator bodyAnimator;
  private BlinkBehavior bodyBlink;
  private MeshRenderer shadowMesh;
  /// <summary>
  /// Starts at 0, so the first SoftUpdate with a nonzero game speed calls UpdateFPS.
  /// </summary>
  private float lastGameSpeed;
  /// <summary>
  /// Seconds of blinking left; it is set only when blinking is enabled.
  /// </summary>
  private float currentBlinkTime;

  private KatarinaTossedBodyMovementBehavior tossedMovement;
  private KatarinaPunchedBodyMovementBehavior punchedMovement;
  private KatarinaMoveTowardsPlayerBehavior movement;
  private MoveToLaneBehavior moveToLane;

  private ShadowBehavior shadow;
  /// <summary>
  /// Shadow baseY that is restored whenever the body goes back to running, shunpo running or
  /// recovery after a punch.
  /// </summary>
  private float originalShadowY;

  private Vector3 originalShieldPosition;


  /// <summary>
  /// Needs ChampionManager, PrefabManager and a "sprites/body" child to exist; if the child is
  /// missing, Find returns null and the next line throws.
  /// </summary>
  private void Awake() {

    mInstance = this;
    myTransform = transform;
    playerTransform = ChampionManager.instance.playerTransform;


    Transform sprites = myTransform.Find("sprites");
    bodyTransform = sprites.Find("body");
    bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
    bodySprite = bodyTransform.GetComponent<tk2dSprite>();
    bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
    bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();
    
    // These components may be missing; the tossed and punched ones are null-checked later, but
    // movement and moveToLane are not.
    tossedMovement = GetComponent<KatarinaTossedBodyMovementBehavior>();
    punchedMovement = GetComponent<KatarinaPunchedBodyMovementBehavior>();
    movement = GetComponent<KatarinaMoveTowardsPlayerBehavior>();
    moveToLane = GetComponent<MoveToLaneBehavior>();

    // Reads the Y from the pooled prefab rather than from this instance, so baseY is the prefab's
    // value even if this instance's shadow has moved.
    Transform shadowTransform = PrefabManager.instance.ObjectPool("katarina").GetPrefab().transform.FindChildRecursive("shadow");
    originalShadowY = shadowTransform.transform.localPosition.y;
    
    shadow = GetComponent<ShadowBehavior>();
    shadow.followParent = true;
    shadow.followBlitz = false;
    shadow.baseY = originalShadowY;
    shadow.enabled = true;

    shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

    lastGameSpeed = 0;
  }



  /// <summary>
  /// A pooled object that is enabled again starts unpaused, fully opaque and running.
  /// </summary>
  private void OnEnable() {
    isPaused = false;
    SetColor(Color.white);
    PlayRunningAnimation();
    // Must pair with the removal in OnDisable so the handler is registered once per enable.
    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
  }

  private void OnDisable() {
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
  }

  private void SoftUpdate(GameObject dispatcher) {

    // UpdateFPS runs only on the update where the speed changes, not on every frame.
    if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
      UpdateFPS();
    }
    lastGameSpeed = SpeedManager.instance.currentSpeed;

    if (isBlinking) {
      // Counts in real frame time; for example, a 1-second blink lasts about 60 updates at 60 fps.
      currentBlinkTime -= Time.deltaTime;
      if (currentBlinkTime <= 0) {
        SetBlinkEnabled(false);
      }
    }
  }



  /// <summary>
  /// Empty override: every UpdateFPS call in this class has no effect.
  /// </summary>
  protected override void UpdateFPS(float desiredFPS = 20) {
  }

  public void PlayRunningAnimation() {
    // If run_body is already playing, it is not restarted; only UpdateFPS is called.
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "run_body")) {
      float currentRunElapsed = 0;
      bodyMesh.enabled = true;

      // Elapsed time is 0, so the clip always starts from its beginning.
      bodyAnimator.PlayFrom("run_body", currentRunElapsed);
      isJumping = false;
      // Stops the knockback motion once the body is running again.
      if (punchedMovement != null) {
        punchedMovement.enabled = false;
      }

      shadow.followParent = true;
      shadow.followBlitz = false;
      shadow.baseY = originalShadowY;
    }
    UpdateFPS();
  }


  /// <summary>
  /// The sequence is start, then jump, then land, then end, then running. Because the check uses
  /// Contains, any dagger_toss_body clip blocks a restart in the middle of the sequence.
  /// </summary>
  public void PlayDaggerTossAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("dagger_toss_body"))) {
      bodyMesh.enabled = true;
      bodyAnimator.Play("dagger_toss_body_start");
      // The handler runs once: it removes itself as its first step.
      bodyAnimator.AnimationCompleted += OnDaggerTossStartAnimationCompleted;
      isJumping = false;
    }
    UpdateFPS();
  }

  private void OnDaggerTossStartAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {

    // Removal comes before the name check, so if another clip finishes first the rest of the chain
    // is dropped silently.
    bodyAnimator.AnimationCompleted -= OnDaggerTossStartAnimationCompleted;

    if (clip.name == "dagger_toss_body_start") {
      bodyAnimator.Play("dagger_toss_body_jump");
      bodyAnimator.AnimationCompleted += OnDaggerTossJumpAnimationCompleted;

      // The jump effect removes itself after its animation, while ExecuteHop moves the body during
      // the jump clip.
      GameObject jumpEffect = PrefabManager.instance.ObjectPool("katarinaJumpEffect").Spawn(myTransform.position);
      jumpEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;

      GetComponent<KatarinaDaggerTossBehavior>().ExecuteHop();
    }
  }

  private void OnDaggerTossJumpAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {

    bodyAnimator.AnimationCompleted -= OnDaggerTossJumpAnimationCompleted;
    if (clip.name == "dagger_toss_body_jump") {
      // Picks the forward variant when the boss is left of the player; for example, boss x=2 and
      // player x=5 gives "dagger_toss_body_land_forward".
      bodyAnimator.Play(string.Format("dagger_toss_body_land{0}", myTransform.position.x < playerTransform.position.x ? "_forward" : string.Empty));
      bodyAnimator.AnimationCompleted += OnDaggerTossLandAnimationCompleted;
    }
  }

  private void OnDaggerTossLandAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {

    bodyAnimator.AnimationCompleted -= OnDaggerTossLandAnimationCompleted;
    if (clip.name.Contains("dagger_toss_body_land")) {
      // The land clip's name carries the facing on to the end clip and to the dagger.
      bool isRunningForward = clip.name.Contains("forward");

      bodyAnimator.Play(string.Format("dagger_toss_body_end{0}", isRunningForward ? "_forward" : string.Empty));
      bodyAnimator.AnimationCompleted += OnDaggerTossEndAnimationCompleted;

      //Toss dagger
      GameObject dagger = PrefabManager.instance.ObjectPool("katarinaDagger").Spawn(myTransform.position);
      // Offsets the dagger 0.14 up and 0.26 along x, in the positive direction when facing forward
      // and the negative direction otherwise.
      dagger.transform.Translate(0.26f * (isRunningForward ? 1 : -1), 0.14f, 0);
      // Keeps the dagger from going back to the pool when its sprite animation ends.
      dagger.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
      MissileMovementBehavior daggerMovement = dagger.GetComponent<MissileMovementBehavior>();
      daggerMovement.enabled = false;
      // Keeps the speed's magnitude and picks its sign by facing: forward gives a negative speed,
      // so 3 becomes -3, and otherwise it stays positive.
      daggerMovement.speed = Mathf.Abs(daggerMovement.speed) * (isRunningForward ? -1 : 1);
      daggerMovement.enabled = true;
      dagger.GetComponent<tk2dSpriteAnimator>().Play("dagger_projectile_idle");
      BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DAGGER_TOSS_SOUND);
    }
  }

  private void OnDaggerTossEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {

    bodyAnimator.AnimationCompleted -= OnDaggerTossEndAnimationCompleted;
    if (clip.name.Contains("dagger_toss_body_end")) {
      PlayRunningAnimation();
    }
  }


  /// <summary>
  /// Same as PlayRunningAnimation with the shunpo run clip, including the shadow reset.
  /// </summary>
  public void PlayShunpoRunAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "shunpo_run_body")) {
      float currentRunElapsed = 0;
      bodyMesh.enabled = true;
      bodyAnimator.PlayFrom("shunpo_run_body", currentRunElapsed);
      isJumping = false;
      if (punchedMovement != null) {
        punchedMovement.enabled = false;
      }
      shadow.followParent = true;
      shadow.followBlitz = false;
      shadow.baseY = originalShadowY;
    }
    UpdateFPS();
  }

  /// <summary>
  /// Unlike the run variants, this leaves the shadow settings unchanged. On completion the body
  /// returns to running and KatarinaShunpoBehavior is told the attack has finished.
  /// </summary>
  public void PlayShunpoAttackAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "shunpo_attack_body")) {
      float currentRunElapsed = 0;
      bodyMesh.enabled = true;
      bodyAnimator.PlayFrom("shunpo_attack_body", currentRunElapsed);
      bodyAnimator.AnimationCompleted += OnShunpoAttackAnimationComplete;
      isJumping = false;
      if (punchedMovement != null) {
        punchedMovement.enabled = false;
      }
    }
    UpdateFPS();
  }

  private void OnShunpoAttackAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnShunpoAttackAnimationComplete;

    if (clip.name.Contains("shunpo_attack_body")) {
      PlayRunningAnimation(); 
      GetComponent<KatarinaShunpoBehavior>().FinishAttack();
    } else {
      // The handler is already unsubscribed, so an unexpected clip ends the chain without
      // FinishAttack being called.
      Debug.Log("What clip did I play?? "+clip.name);
    }
  }

  /// <summary>
  /// Self-unspawning is off while the start clip plays and is turned on when that clip completes,
  /// so the smoke is removed only after a later clip ends. The caller receives the object.
  /// </summary>
  public GameObject CreateShunpoSmoke() {
    GameObject shunpoSmoke = PrefabManager.instance.ObjectPool("shunpoSmoke").Spawn(myTransform.position, Quaternion.identity);
    shunpoSmoke.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
    tk2dSpriteAnimator smokeAnim = shunpoSmoke.GetComponent<tk2dSpriteAnimator>();
    smokeAnim.PlayFrom("shunpo_smoke_start", 0);
    smokeAnim.AnimationCompleted += OnShunpoSmokeStartAnimationComplete;
    return shunpoSmoke;
  }

  private void OnShunpoSmokeStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    // Uses the animator parameter because this handler is subscribed on the smoke's animator, not
    // the body's.
    animator.AnimationCompleted -= OnShunpoSmokeStartAnimationComplete;

    if (clip.name.Contains("shunpo_smoke_start")) {
      animator.gameObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
    }
  }


  /// <summary>
  /// No completion handler is attached, so this clip stays until another Play method replaces it.
  /// </summary>
  public void PlayDeathLotusAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != "death_lotus_body")) {
      float currentRunElapsed = 0;
      bodyMesh.enabled = true;

      bodyAnimator.PlayFrom("death_lotus_body", currentRunElapsed);
      isJumping = false;
      if (punchedMovement != null) {
        punchedMovement.enabled = false;
      }
    }
    UpdateFPS();
  }


  /// <summary>
  /// The sequence is prep, then the jump clip (isJumping true while it plays), then the end clip,
  /// then running with a new action. The Contains("jump") guard also matches
  /// "dagger_toss_body_jump".
  /// </summary>
  public override void PlayJumpingAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump"))) {
      bodyMesh.enabled = true;
      bodyAnimator.PlayFromFrame("jump_body_prep", 0);
      bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
      isJumping = false;
    }
    UpdateFPS();
  }

  private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;

    if (clip.name.Contains("jump_body_prep")) {
      bodyAnimator.Play("jump_body");
      bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
      isJumping = true;
    }
  }

  private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;

    // Contains("jump_body") would also match the prep and end names; since only one handler is
    // subscribed at a time, it fires once, after the main clip.
    if (clip.name.Contains("jump_body")) {
      bodyAnimator.Play("jump_body_end");
      bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
      isJumping = false;
    }
  }

  private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;

    if (clip.name.Contains("jump_body_end")) {
      PlayRunningAnimation();
      // The run clip is started before the manager picks the next action and clears isBeingHit.
      KatarinaBossManager.instance.SetNewAction();
      KatarinaBossManager.instance.isBeingHit = false;
    }
  }

  public override void PlayGrabbedAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed"))) {
      bodyMesh.enabled = true;
      bodyAnimator.Play("grabbed_body");
      isJumping = false;
    }
    UpdateFPS();
  }


  public override void PlayPulledAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled"))) {
      bodyMesh.enabled = true;
      bodyAnimator.Play("pulled_body");
      isJumping = false;
    }
    UpdateFPS();
  }


  /// <summary>
  /// The upward motion is timed to the clip's length, frame count × (1 / fps); for example, 12
  /// frames at 24 fps gives 0.5 s.
  /// </summary>
  public override void PlayTossedAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed"))) {
      bodyMesh.enabled = true;
      bodyAnimator.Play("tossed_body");
      isJumping = false;

      if (tossedMovement != null) {
        // CurrentClip is read after Play, so it refers to tossed_body.
        tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
        tossedMovement.enabled = true;
      }
    }
    UpdateFPS();
  }


  /// <summary>
  /// Ends any toss motion. If health is at or below zero, time slows to 0.2 × the game time scale
  /// (1.0 becomes 0.2) until the defeat branch of OnPunchedBodyEndAnimationComplete restores it.
  /// </summary>
  public override void PlayPunchedAnimation() {
    if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched"))) {
      bodyAnimator.Play("punched_body");
      bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
      isJumping = false;

      if (tossedMovement != null) {
        tossedMovement.enabled = false;
      }

      bool defeated = (KatarinaBossManager.instance.currentHealth <= 0);
      if (defeated) {
        Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
      }
    }
    UpdateFPS();
  }

  private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;

    if (clip.name.Contains("punched_body")) {
      bodyAnimator.Play("punched_body_end");
      bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

      // The knockback motion starts with the end clip, not with the hit itself.
      if (punchedMovement != null) {
        punchedMovement.enabled = true;
      }
    }
  }

  /// <summary>
  /// This handler checks no clip name. It branches on health: at or below zero it plays the defeat
  /// sequence, re-enables powerups and restores the time scale; otherwise it restarts the chase,
  /// resets the shadow and sends the body back to a lane.
  /// </summary>
  private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;

    bool defeated = (KatarinaBossManager.instance.currentHealth <= 0);
    if (defeated) {
      bodyAnimator.Play("defeated_body_start");
      bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;

      PowerupManager.instance.enabled = true;

      Time.timeScale = GameManager.instance.gameTimeScale;
    } else {
      if (punchedMovement != null) {
        punchedMovement.enabled = false;
      }
      movement.ResetNumPorosGrabbed();
      movement.enabled = true;

      shadow.followParent = true;
      shadow.followBlitz = false;
      shadow.baseY = originalShadowY;
      shadow.enabled = true;

      // Sends the body to lane 3 with forced movement, arriving within 0.5 seconds, after dropping
      // any earlier listeners on the lane component.
      moveToLane.forceMovement = true;
      moveToLane.ClearEventListener();
      moveToLane.overrideJump = false;
      moveToLane.overrideInitialPlacement = true;
      moveToLane.currentLane = 3;
      moveToLane.timeToArriveAtDestinationLane = 0.5f;
      moveToLane.overrideAdjustZ = false;

      if (!moveToLane.enabled) {
        moveToLane.enabled = true;
      }
    }
  }

  private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
    bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;

    // Plays the defeated clip and turns on KatarinaBlinkAndDestroyBehavior.
    if (clip.name == "defeated_body_start") {
      bodyAnimator.Play("defeated_body");

      GetComponent<KatarinaBlinkAndDestroyBehavior>().enabled = true;
    }
  }


  /// <summary>
  /// Tints only the body sprite; the shadow is not recolored.
  /// </summary>
  protected override void SetColor(Color color) {
    bodySprite.color = color;
  }

  /// <summary>
  /// time is stored only when enabling. With the default of 0, the next SoftUpdate switches
  /// blinking off straight away.
  /// </summary>
  public override void SetBlinkEnabled(bool enabled, float time = 0) {
    bodyBlink.enabled = enabled;
    isBlinking = enabled;

    if (isBlinking) {
      currentBlinkTime = time;
    }
  }

  public override void SetVisible(bool visible) {
    SetVisible(visible, true);
  }

  /// <summary>
  /// Hides the body by making it fully transparent while its mesh stays enabled; the shadow is
  /// hidden through its renderer only when changeShadow is true.
  /// </summary>
  public void SetVisible(bool visible, bool changeShadow) {
    SetColor(visible ? Color.white : new Color(0, 0, 0, 0));
    if (changeShadow) {
      shadowMesh.enabled = visible;
    }
  }

  /// <summary>
  /// Only the body animator is paused; other spawned animators keep playing.
  /// </summary>
  public override void PauseAllAnimations() {
    bodyAnimator.Pause();
    isPaused = true;
  }

  public override void ResumeAllAnimations() {
    bodyAnimator.Resume();
    isPaused = false;
  }


}
