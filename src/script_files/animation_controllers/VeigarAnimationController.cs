/*
 * Drives a boss's body sprite and two effect sprites (a staff spell effect and a burst charge
 * effect) through chained clips, and coordinates them with the boss's movement, lane and shadow
 * behaviors. Awake caches components and reads the shadow's baseline height from the pooled
 * prefab. OnEnable starts either the run clip or the entrance clip and registers SoftUpdate for
 * late soft updates. Multi-step sequences (spell, burst, jump, punch, defeat) link clips by
 * subscribing a handler to AnimationCompleted; each handler plays the next clip and subscribes the
 * next handler, and most handlers remove themselves. SoftUpdate places the spell effect for each
 * body frame and counts down blinking.
 */
using UnityEngine;
using System;

/* 
Animation script for Veigar
*/
public class VeigarAnimationController : BossAnimationController
{
    private const float RUN_FPS = 20f;
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    private static VeigarAnimationController mInstance;
    public static VeigarAnimationController instance
    {
        get { return mInstance; }
    }

    public bool isPaused;
    public bool isBlinking;

    private Transform myTransform;

    private Transform bodyTransform;
    private Transform spellCastEffectTransform;

    private MeshRenderer bodyMesh;
    private MeshRenderer primordialBurstChargeMesh;
    private MeshRenderer spellCastEffectMesh;
    private MeshRenderer shadowMesh;

    private tk2dSprite bodySprite;

    private tk2dSpriteAnimator bodyAnimator;
    private tk2dSpriteAnimator primordialBurstChargeAnimator;
    private tk2dSpriteAnimator spellCastEffectAnimator;

    private BlinkBehavior bodyBlink;

    private float lastGameSpeed;
    /// <summary>
    /// Seconds of blinking left; SoftUpdate decreases it while isBlinking is true.
    /// </summary>
    private float currentBlinkTime;

    private VeigarTossedBodyMovementBehavior tossedMovement;
    private VeigarPunchedBodyMovementBehavior punchedMovement;
    private VeigarMoveTowardsPlayerBehavior movement;
    private MoveToLaneBehavior moveToLane;

    private ShadowBehavior shadow;
    private float originalShadowY;

    void Awake()
    {
        mInstance = this;

        myTransform = transform;

        Transform spriteTransform = myTransform.Find("sprites");

        bodyTransform = spriteTransform.Find("body");
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();

        Transform primordialBurstChargeTransform = spriteTransform.Find("primordialBurstCharge");
        primordialBurstChargeMesh = primordialBurstChargeTransform.GetComponent<MeshRenderer>();
        primordialBurstChargeAnimator = primordialBurstChargeTransform.GetComponent<tk2dSpriteAnimator>();
        spellCastEffectTransform = spriteTransform.Find("spellCastEffect");
        spellCastEffectMesh = spellCastEffectTransform.GetComponent<MeshRenderer>();
        spellCastEffectAnimator = spellCastEffectTransform.GetComponent<tk2dSpriteAnimator>();

        tossedMovement = GetComponent<VeigarTossedBodyMovementBehavior>();
        punchedMovement = GetComponent<VeigarPunchedBodyMovementBehavior>();
        movement = GetComponent<VeigarMoveTowardsPlayerBehavior>();
        moveToLane = GetComponent<MoveToLaneBehavior>();

        // The baseline is read from the pool's prefab rather than from this instance, so it gets
        // the authored value even if this reused object's shadow was moved at runtime.
        Transform shadowRootTransform = PrefabManager.instance.ObjectPool("veigar").GetPrefab().transform;
        Transform preFabShadow = shadowRootTransform.FindChildRecursive("shadow");
        originalShadowY = preFabShadow.transform.localPosition.y;
        shadow = GetComponent<ShadowBehavior>();
        // The shadow starts out following this object at the authored height; the entrance and
        // running clips later switch this.
        shadow.followParent = true;
        shadow.followBlitz = false;
        shadow.baseY = originalShadowY;
        shadow.enabled = true;
        shadowMesh = myTransform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();

        lastGameSpeed = 0;
    }

    void OnEnable()
    {
        isPaused = false;

        SetColor(Color.white);

        // Objects whose name contains "Nasher" skip the entrance and start running.
        if(myTransform.name.Contains("Nasher"))
        {
            PlayRunningAnimation();
        }
        else
        {
            PlayEntranceAnimation();
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }
    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }


    private void SoftUpdate(GameObject dispatcher)
    {
        if(SpeedManager.instance.currentSpeed != lastGameSpeed)
        {
            UpdateFPS(RUN_FPS);
        }

        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // The staff effect follows the caster through the eight spell frames with a per-frame
        // offset. A frame outside 0–7 leaves x and y at 0. The existing z is kept, so depth
        // ordering does not change.
        if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name == "spell_body")
        {
            float x = 0, y = 0;
            switch (bodyAnimator.CurrentFrame)
            {
                case 0:
                    x = .1630485f;
                    y = .3672567f;
                    break;
                case 1:
                    x = .09441859f;
                    y = .4953658f;
                    break;
                case 2:
                    x = -.1183341f;
                    y = .5342561f;
                    break;
                case 3:
                    x = -.07944384f;
                    y = .6738036f;
                    break;
                case 4:
                    x = .1081446f;
                    y = .5731464f;
                    break;
                case 5:
                    x = .09441859f;
                    y = .4930782f;
                    break;
                case 6:
                    x = .1630485f;
                    y = .4221606f;
                    break;
                case 7:
                    x = .1744868f;
                    y = .2551612f;
                    break;
            }

            spellCastEffectTransform.localPosition = new Vector3(x, y, spellCastEffectTransform.localPosition.z);

        }

        if(isBlinking)
        {
            // Counts down with Time.deltaTime, so the countdown scales with Time.timeScale.
            // Blinking stops on the first update at or below zero; a time of 0 stops it on the
            // next update.
            currentBlinkTime -= Time.deltaTime;
            if(currentBlinkTime <= 0)
            {
                SetBlinkEnabled(false);
            }
        }
    }


    /// <summary>
    /// The body is empty, so every UpdateFPS(RUN_FPS) call in this class, and the speed-change
    /// check in SoftUpdate, leave clip rates as authored.
    /// </summary>
    protected override void UpdateFPS(float desiredFPS = RUN_FPS)
    {
    }

    public override void PlayEntranceAnimation()
    {
        // The name test makes repeat calls do nothing while the entrance clip is playing, though
        // UpdateFPS still runs.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("entrance_body")))
        {
            float actualTime = 0f;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFrom("entrance_body", actualTime);
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }

            // During the entrance the shadow stops following and is pinned just below lane 3's y.
            // Lane movement is disabled, so the boss is not pulled toward a lane.
            shadow.followParent = false;
            shadow.followBlitz = false;
            shadow.baseY = LaneManager.instance.lanes[3].transform.position.y - .05731041f;
            moveToLane.enabled = false;
        }
        UpdateFPS(RUN_FPS);
    }

    public void PlayEntranceFallAnimation()
    {
        // Same setup as the entrance, but the shadow is left as it is. It also spawns a balloons
        // object from the pool at this position, shifted by a fixed offset.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("entrance_fall_body")))
        {
            float actualTime = 0f;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFrom("entrance_fall_body", actualTime);
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }
            moveToLane.enabled = false;

            GameObject balloons = PrefabManager.instance.ObjectPool("veigarBalloons").Spawn(myTransform.position, Quaternion.identity);
            balloons.transform.Translate(.046875f, .156875f, 0);
        }
        UpdateFPS(RUN_FPS);
    }


	public void PlayRunningAnimation()
	{
        // Any clip name containing "run" counts as running, so a call made mid-run does not
        // restart the clip.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run")))
        {
            float actualTime = 0f;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFrom("run_body", actualTime);
            isJumping = false;
            if (punchedMovement != null)
            {
                punchedMovement.enabled = false;
            }

            // Returns the shadow to following this object at the prefab baseline, undoing the
            // height the entrance pinned.
            shadow.followParent = true;
            shadow.followBlitz = false;
            shadow.baseY = originalShadowY;
        }
        UpdateFPS(RUN_FPS);
    }

    public void PlaySpellAnimation()
    {
        // Plays the body and staff effect together, each with its own completion handler. Each
        // handler removes itself on the first completion it sees, so it fires once per
        // subscription.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("spell_body")))
        {
            int frame = 0;
            bodyMesh.enabled = true;
            spellCastEffectMesh.enabled = true;
            bodyAnimator.PlayFromFrame("spell_body", frame);
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnSpellAnimationComplete);

            spellCastEffectAnimator.PlayFrom("spell_staff", 0);
            spellCastEffectAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnSpellEffectAnimationComplete);
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }

    private void OnSpellAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Unsubscribes before checking the name. If another body clip completes first, the handler
        // is gone and the return to running will not come from here.
        bodyAnimator.AnimationCompleted -= OnSpellAnimationComplete;
        if (clip.name == "spell_body")
        {
            PlayRunningAnimation();
        }
    }
    private void OnSpellEffectAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // The effect mesh, enabled when the spell starts, is hidden only when the staff clip ends.
        spellCastEffectAnimator.AnimationCompleted -= OnSpellEffectAnimationComplete;
        if (clip.name == "spell_staff")
        {
            spellCastEffectMesh.enabled = false;
        }
    }

    public void PlayChargePrimordialBurstAnimation()
    {
        // The charge pose plays on the body. The separate charge effect starts only once that clip
        // completes.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("charge_primordial_burst")))
        {
            int frame = 0;
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("charge_primordial_burst_body", frame);
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnChargePrimordialBurstAnimationComplete);
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }
    private void OnChargePrimordialBurstAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnChargePrimordialBurstAnimationComplete;
        if (clip.name == "charge_primordial_burst_body")
        {
            // The charge effect stays visible until firing the burst or being grabbed hides its
            // mesh.
            primordialBurstChargeMesh.enabled = true;
            primordialBurstChargeAnimator.PlayFromFrame("primordial_burst_charge", 0);
        }
    }

    public void PlayFirePrimordialBurstAnimation()
    {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("fire_primordial")))
        {
            int frame = 0;
            bodyMesh.enabled = true; 
            // Hides the charge effect as the burst is fired.
            primordialBurstChargeMesh.enabled = false;
            bodyAnimator.PlayFromFrame("fire_primordial_burst_body", frame);
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(TurnBackToRight);
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }

    private void TurnBackToRight(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Unlike the other handlers, this one unsubscribes only when the fire clip ends, so it
        // stays attached through other clip completions.
        if (clip.name == "fire_primordial_burst_body")
        {
            bodyAnimator.AnimationCompleted -= TurnBackToRight;
            PlayRunningAnimation();
        }
    }

    public override void PlayJumpingAnimation()
    {
        // The jump plays prep, main and end clips in order; isJumping is true only during the main
        // clip.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
        {
            bodyMesh.enabled = true;
            bodyAnimator.PlayFromFrame("jump_body_prep", 0);
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpPrepAnimationCompleted);
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }

    private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
        // Uses Contains rather than equality, so any clip name containing "jump_body_prep"
        // advances the chain.
        if (clip.name.Contains("jump_body_prep"))
        {
            bodyAnimator.Play("jump_body");
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpMainAnimationCompleted);
            isJumping = true;
        }
    }

    private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
        if (clip.name == "jump_body")
        {
            bodyAnimator.Play("jump_body_end");
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnJumpEndAnimationCompleted);
            isJumping = false;
        }
    }

    private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
        if(clip.name.Contains("jump_body_end"))
        {
            // Ending a jump returns to running, asks the boss manager for its next action and
            // clears its being-hit flag.
            PlayRunningAnimation();
            VeigarBossManager.instance.SetNewAction();
            VeigarBossManager.instance.isBeingHit = false;
        }
    }

    public override void PlayGrabbedAnimation()
    {
        // Also hides the burst charge effect, which cancels a charge in progress.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
        {
            bodyMesh.enabled = true;
            primordialBurstChargeMesh.enabled = false;
            bodyAnimator.Play("grabbed_body");
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }
    public override void PlayPulledAnimation()
    {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
        {
            bodyMesh.enabled = true;
            bodyAnimator.Play("pulled_body");
            isJumping = false;
        }
        UpdateFPS(RUN_FPS);
    }
    public override void PlayTossedAnimation()
    {
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
        {
            bodyMesh.enabled = true;
            bodyAnimator.Play("tossed_body");
            isJumping = false;

            if(tossedMovement != null)
            {
                // Matches the vertical movement to the clip length, as frame count times seconds
                // per frame: 8 frames at 16 fps gives 0.5 s. It is read after Play, so CurrentClip
                // is already the tossed clip.
                tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
                tossedMovement.enabled = true;
            }
        }
        UpdateFPS(RUN_FPS);
    }

    public override void PlayPunchedAnimation()
    {
        // "punched" also matches punched_body_end, so a new punch during the recovery clip is
        // ignored.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
        {
            //Play the punch animation
            bodyAnimator.Play("punched_body");
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedAnimationComplete);
            isJumping = false;

            if (tossedMovement != null)
            {
                // Stops the toss movement so it does not continue under the punch.
                tossedMovement.enabled = false;
            }

            // At zero or negative health the game slows to a fifth of its normal time scale (1.0
            // becomes 0.2) until the defeat clip begins.
            bool isDead = VeigarBossManager.instance.currentHealth <= 0;

            //slow down time
            if(isDead)
            {
                Time.timeScale = GameManager.instance.gameTimeScale * .2f;
            }
        }
        UpdateFPS(RUN_FPS);
    }

    private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
        // The knockback movement starts only after the hit clip ends, together with the recovery
        // clip.
        if (clip.name == "punched_body")
        {
            bodyAnimator.Play("punched_body_end");
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndAnimationComplete);

            if(punchedMovement != null)
            {
                punchedMovement.enabled = true;
            }
        }
    }

    private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
        // Health is read again after the recovery clip to choose between defeat and recovery.
        bool isDead = VeigarBossManager.instance.currentHealth <= 0;

        if (isDead)
        {
            // Defeat: the first defeated clip chains to the final defeated clip, power-ups are
            // re-enabled, and the time scale returns to the game's normal value.
            bodyAnimator.Play("defeated_body_start");
            bodyAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnPunchedBodyEndBounceAnimationCompleted);
            PowerupManager.instance.enabled = true;
            Time.timeScale = GameManager.instance.gameTimeScale;
        }
        else
        {
            //re-center player
            if(punchedMovement != null)
            {
                // Recovery: knockback stops, the grab count resets, chasing resumes, the shadow
                // follows at its baseline, and lane movement is forced back to lane 3 with its
                // initial placement overridden.
                punchedMovement.enabled = false;
            }

            movement.ResetNumPorosGrabbed();
            movement.enabled = true;

            shadow.followParent = true;
            shadow.followBlitz = false;
            shadow.baseY = originalShadowY;
            shadow.enabled = true;

            moveToLane.forceMovement = true;
            moveToLane.overrideJump = false;
            moveToLane.overrideInitialPlacement = true;
            moveToLane.overrideAdjustZ = false;
            moveToLane.currentLane = 3;
            if (!moveToLane.enabled)
            {
                moveToLane.enabled = true;
            }
        }
    }


    private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
        if (clip.name == "defeated_body_start")
        {
            bodyAnimator.Play("defeated_body");
            // After the defeat intro completes, the final defeated clip plays and the
            // blink-and-destroy behavior on this object is enabled.
            GetComponent<VeigarBlinkAndDestroyBehavior>().enabled = true;
        }
    }


    protected override void SetColor(Color color)
    {
        bodySprite.color = color;
    }

    public override void SetBlinkEnabled(bool enabled, float time = 0)
    {
        // A time is stored only when enabling. Disabling leaves currentBlinkTime as it is, and
        // SoftUpdate ignores it while isBlinking is false.
        bodyBlink.enabled = enabled;
        isBlinking = enabled;
        if(isBlinking)
        {
            currentBlinkTime = time;
        }
    }

    public override void SetVisible(bool visible)
    {
        // Only the body and shadow renderers are toggled; the spell and charge effect meshes keep
        // their current state.
        bodyMesh.enabled = visible;
        shadowMesh.enabled = visible;
    }

    public override void PauseAllAnimations()
    {
        // Pauses only the body animator; the effect animators keep playing.
        bodyAnimator.Pause();
        isPaused = true;
    }

    public override void ResumeAllAnimations()
    {
        bodyAnimator.Resume();
        isPaused = false;
    }
}
