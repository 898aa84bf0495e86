/*
 * Controls the Pix boss body's sprite animations, slowing effect, blinking and return trips to the
 * lulu object. Awake caches the child renderers and animators and finds lulu by name. OnEnable
 * records the home local position and registers SoftUpdate with the soft-pause dispatcher, which
 * runs the blink countdown. The punched sequence is chained through AnimationCompleted handlers:
 * punched_body, then punched_body_end, then a move back to lulu that ends in idle and a new boss
 * action.
 */
using UnityEngine;

public class PixAnimationController : MonoBehaviour {
   /// <summary>
   /// Awake overwrites this, so the most recently awakened instance is the one returned.
   /// </summary>
   private static PixAnimationController mInstance;

    public bool isPaused;
    public bool isJumping;
    public bool isBlinking;
    public bool hasBeenPunchedThisPhase;
    public bool isBeingPunched;

    #region private vars
    private Transform myTransform;
    private Transform luluTransform;
    private Transform playerTransform;

    // animations
    private MeshRenderer bodyMesh;
    private tk2dSprite bodySprite;
    public tk2dSpriteAnimator bodyAnimator;
    private tk2dSpriteAnimator luluAnimator;
    private BlinkBehavior bodyBlink;
    private ParticleSystem slowingSmoke;
    private MeshRenderer slowingEffectMesh;
    private tk2dSpriteAnimator slowingEffectAnimator;

    private float lastGameSpeed;

    // movement
    private float currentBlinkTime;
    public MoveToObjectAndAttachAsChildBehavior movement;
    /// <summary>
    /// Set in OnEnable. Used both as the arrival position for the move back to lulu and as the
    /// snap-back position in OnArrival.
    /// </summary>
    public Vector3 initialLocalPosition;
    private PixTossedBodyMovementBehavior tossedMovement;
    private PixPunchedBodyMovementBehavior punchedMovement;

	#endregion
	public static PixAnimationController instance {
        get {
            return mInstance;
        }
    }

    void Awake() {
        mInstance = this;
        myTransform = transform;

        // Needs a child "sprites" holding "body", "slowing smoke" and "slowing effect". A missing
        // child makes FindChild return null, and the chained GetComponent then throws.
        Transform spriteTransform = myTransform.FindChild("sprites");
        Transform bodyTransform = spriteTransform.FindChild("body");
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();
        slowingSmoke = spriteTransform.FindChild("slowing smoke").GetComponent<ParticleSystem>();
        Transform slowingEffectTransform = spriteTransform.FindChild("slowing effect");
        slowingEffectMesh = slowingEffectTransform.GetComponent<MeshRenderer>();
        slowingEffectAnimator = slowingEffectTransform.GetComponent<tk2dSpriteAnimator>();

        // The clone named "lulu(Clone)" is preferred; if neither name exists, luluObj is null and
        // reading transform throws.
        GameObject luluObj = GameObject.Find("lulu(Clone)");
        if (luluObj == null) {
            luluObj = GameObject.Find("luluNasher(Clone)");
        }
        luluTransform = luluObj.transform;

        movement = myTransform.GetComponent<MoveToObjectAndAttachAsChildBehavior>();
        tossedMovement = GetComponent<PixTossedBodyMovementBehavior>();
        punchedMovement = GetComponent<PixPunchedBodyMovementBehavior>();
    }

    void OnEnable() {
        isPaused = false;
        // Whatever local position the body has at enable time becomes its home position.
        initialLocalPosition = myTransform.localPosition;
        PlayIdleAnimation();
        // Paired with the removal in OnDisable so that disabling and re-enabling leaves a single
        // subscription.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        // lastGameSpeed starts at 0, so the first tick with any nonzero speed counts as a change.
        if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

        // For example, SetBlinkEnabled(true, 1.5f) keeps blinking until about 1.5 s of deltaTime
        // has been subtracted, then switches the blink off.
        if (isBlinking) {
            currentBlinkTime -= Time.deltaTime;
            if (currentBlinkTime <= 0) {
                SetBlinkEnabled(false);
            }
        }
    }

    private void UpdateFPS(float desiredFPS = 20) {
    }

    #region animations
    public void PlayIdleAnimation() {
        // The name check uses Contains, so any clip whose name includes "idle_body" counts as
        // already playing and is not restarted. The same guard pattern is used in each Play
        // method.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("idle_body"))) {
            bodyMesh.enabled = true;
            bodyAnimator.PlayFrom("idle_body", 0);
            isJumping = false;
            isBeingPunched = false;
        }
        UpdateFPS();
    }

    public void PlayGrabbedAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed_body"))) {
            int frame = 0;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("grabbed_body", frame);
            isJumping = false;
            // Nothing in this file clears this flag.
            hasBeenPunchedThisPhase = true;
            isBeingPunched = true;
        }
        UpdateFPS();
    }

    public void PlayPulledAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled_body"))) {
            int frame = 0;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("pulled_body", frame);
            isJumping = false;
        }
        UpdateFPS();
    }

    public void PlayTossedAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed_body"))) {
            int frame = 0;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("tossed_body", frame);
            isJumping = false;

            // Makes the toss movement last one pass of the clip, for example 12 frames at 24 fps
            // gives 12 × (1/24) = 0.5 s.
            tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
            tossedMovement.enabled = true;
        }
        UpdateFPS();
    }

    public void PlayPunchedAnimation() {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched_body"))) {
            int frame = 0;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("punched_body", frame);
            // Subscribed only when the clip actually starts, and the handler unsubscribes itself,
            // so one punch fires one completion.
            bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
            isJumping = false;
            tossedMovement.enabled = false;

            LuluBossManager.instance.StopAttacks();
        }
        UpdateFPS();
    }

    /// <summary>
    /// Second stage of the punch: plays the end clip and starts the punched movement, then hands
    /// off to the next handler.
    /// </summary>
    private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
        bodyAnimator.PlayFromFrame("punched_body_end", 0);
        bodyAnimator.AnimationCompleted += OnPunchedEndAnimationComplete;
        punchedMovement.enabled = true;
    }

    private void OnPunchedEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        bodyAnimator.AnimationCompleted -= OnPunchedEndAnimationComplete;
        punchedMovement.enabled = false;
        // Passing true queues SetNewLuluAction for arrival, so the boss only picks its next action
        // once the body is back at lulu.
        MoveToLulu(true);
        PlayIdleAnimation();
    }

    /// <summary>
    /// Each call adds an OnArrival subscription, and each handler removes itself when it runs.
    /// RunAlongTrackBehavior stays enabled for the trip and is turned off again in OnArrival.
    /// </summary>
    public void MoveToLulu(bool setNewAction = false) {
        movement.target = luluTransform;
        movement.timeToArrive = .5f;
        movement.localPositionOnArrival = initialLocalPosition;
        movement.OnArrival += OnArrival;

        if (setNewAction) {
            movement.OnArrival += SetNewLuluAction;
        }
        movement.enabled = true;

        GetComponent<RunAlongTrackBehavior>().enabled = true;
    }

    private void OnArrival() {
        movement.OnArrival -= OnArrival;
        // Snaps to the exact home position in case the movement stopped slightly off.
        myTransform.localPosition = initialLocalPosition;
        GetComponent<RunAlongTrackBehavior>().enabled = false;
    }

    private void SetNewLuluAction() {
        movement.OnArrival -= SetNewLuluAction;
        // The hit flag is cleared and the phase advanced before SetNewAction, so the new action is
        // chosen for the next phase.
        LuluBossManager.instance.isBeingHit = false;
        LuluBossManager.instance.IncrementPhase();
        LuluBossManager.instance.SetNewAction();
    }

    public void PlaySlowDownAnimation(bool enabled) {

        // Only a change of state does anything, so repeated calls with the same value never
        // restart the effect or add extra dissipate handlers.
        if (slowingSmoke.enableEmission != enabled) {
            slowingSmoke.enableEmission = enabled;

            if (enabled) {
                slowingEffectMesh.enabled = true;
                slowingEffectAnimator.PlayFromFrame("slow_effect", 0);
            } else {
                slowingEffectAnimator.PlayFromFrame("slow_effect_dissipate", 0);
                // The effect mesh stays visible until the dissipate clip finishes.
                slowingEffectAnimator.AnimationCompleted += OnSlowingEffectDissipateComplete;
            }
        }
        
    }
    #endregion

    private void OnSlowingEffectDissipateComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        slowingEffectAnimator.AnimationCompleted -= OnSlowingEffectDissipateComplete;
        slowingEffectMesh.enabled = false;
    }

    #region setters
    public void SetColor(Color color) {
        bodySprite.color = color;
    }

    /// <summary>
    /// time only matters when enabling. With the default of 0 the blink stops on the next
    /// SoftUpdate.
    /// </summary>
    public void SetBlinkEnabled(bool enabled, float time = 0) {
        bodyBlink.enabled = enabled;
        isBlinking = enabled;

        if (isBlinking) {
            currentBlinkTime = time;
        }
    }

    public void SetVisible(bool visible) {
        bodyMesh.enabled = visible;
    }

    /// <summary>
    /// Only the body animator is paused; the slowing effect keeps animating.
    /// </summary>
    public void PauseAllAnimations() {
        bodyAnimator.Pause();
        isPaused = true;
    }

    public void ResumeAllAnimations() {
        bodyAnimator.Resume();
        isPaused = false;
    }
    #endregion
}
