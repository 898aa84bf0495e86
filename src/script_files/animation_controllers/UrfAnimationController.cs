/*
 * Drives the two-part sprite rig of one runner character: a body and a separately animated right
 * arm whose clip is kept time-synced to the body clip. Awake caches the child sprites, animators
 * and the flip hit box. OnEnable starts the run cycle and registers SoftUpdate with the late
 * soft-update dispatcher, and OnDisable removes it. Each soft update repositions the arm for the
 * current run frame, poses any held poro during the flip wind-up, and turns the flip hit box on
 * only for certain flip frames. A grab starts a two-clip flip chain through the AnimationCompleted
 * event, which throws the held poro and then returns the arm to the run clip.
 */
using UnityEngine;
using System.Collections.Generic;
using Enums;
using System;

/* 
 * Controller script for Urf PlayerAnimationController_prefab
 */
public class UrfAnimationController : PlayerAnimationController
{
    /// <summary>
    /// Enabled only while a right-arm flip clip shows a sprite whose name contains "1"; SoftUpdate
    /// switches it off on every other tick.
    /// </summary>
    private BoxCollider flipBox;

    void Awake()
    {
        // The static instance points at whichever controller was awakened most recently.
        mInstance = this;

        // Find returns null for a missing child, so the prefab needs "sprites" with "body", "right
        // arm" and "shadow" children, plus a root-level "flip hit box"; without them the
        // GetComponent calls below throw.
        Transform spriteTransform = transform.Find("sprites");
        bodyTransform = spriteTransform.Find("body");
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
        rightArm = spriteTransform.Find("right arm");
        rightArmSprite = rightArm.GetComponent<tk2dSprite>();
        rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
        rightArmMesh = rightArm.GetComponent<MeshRenderer>();
        shadow = spriteTransform.Find("shadow");

        // Starting at 0 means the first SoftUpdate sees a speed change whenever the current speed
        // is nonzero, so the frame rate is refreshed on that first tick.
        lastGameSpeed = 0;
        lastSpriteFrame = -1;
        isBlinking = false;

        flipBox = transform.Find("flip hit box").GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        isPaused = false;

        // Plays from frame 0 at the normal rate without forcing, so a body already on its expected
        // run clip is not restarted before the rate and arm sync are applied.
        PlayRunningAnimation(false, 0, false, 1);

        isVisible = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (SpeedManager.instance.currentSpeed != lastGameSpeed)
        {
            UpdateFPS(20f);
        }

        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // The run clip cycles three arm positions twice: frames 0 and 3, 1 and 4, and 2 and 5
        // share an offset. Any other frame leaves x and y at 0, which moves the arm to its local
        // origin.
        if (bodyAnimator.CurrentClip.name.Contains("run"))
        {
            float x = 0, y = 0;
            switch(bodyAnimator.CurrentFrame)
            {
                case 0:
                case 3:
                    x = -.1062505f;
                    y = 0.2437473f;
                    break;
                case 1:
                case 4:
                    x = -.09999128f;
                    y = 0.2374861f;
                    break;
                case 2:
                case 5:
                    x = -.09373934f;
                    y = 0.2187431f;
                    break;
            }

            rightArm.localPosition = new Vector3(x, y, rightArm.localPosition.z);
        }

        // Poses a poro parented under the arm during the wind-up clip. The last two characters of
        // the arm sprite name are parsed as the pose index. For example, a name ending in "02"
        // gives 2, which places the poro at (.325, -.28) with the "throw-...-04" sprite. Indices
        // not listed keep (0, 0) and the hit template. int.Parse throws if those two characters
        // are not digits.
        if (rightArmAnimator.CurrentClip.name.Contains("flip_right_arm_start"))
        {
            Transform poroInHand = rightArm.Find("poro(Clone)");
            if (poroInHand != null)
            {
                float x = 0, y = 0;
                var template = "singed-fling-poro-hit-{0}";
                var poroIndex = int.Parse(rightArmSprite.CurrentSprite.name.Substring(rightArmSprite.CurrentSprite.name.Length - 2));
                switch (poroIndex)
                {
                    case 1:
                        x = .15f;
                        y = -.4f;
                        break;
                    case 2:
                        x = .325f;
                        y = -.28f;
                        template = "singed-fling-poro-throw-{0}-04";
                        break;
                    case 3:
                        x = .2f;
                        y = .3f;
                        template = "singed-fling-poro-throw-{0}-01";
                        break;
                }

                // The fixed z of -.01 holds the poro at a constant depth relative to the arm.
                poroInHand.localPosition = new Vector3(x, y, -.01f);
                poroInHand.GetComponent<tk2dSprite>().SetSprite(string.Format(template, poroInHand.GetComponent<PoroRunFramerateBehavior>().color));
            }
        }

        // The hit box follows the same sprite-name test across both flip clips, so it opens and
        // closes frame by frame during the throw.
        if (rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name.Contains("flip"))
        {
            flipBox.enabled = rightArmSprite.CurrentSprite.name.Contains("1");
        }
        else
        {
            flipBox.enabled = false;
        }

        UpdateExpressionTimer();
    }

    protected override void SetDoorSprite()
    {
     
    }

    public override void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
    {
        // Running is refused once noMoreRunning is set, unless overrideWhimsy forces it, and it is
        // always refused while a punch is playing.
        if (!noMoreRunning || overrideWhimsy)
        {
            if (!isPunching)
            {

                // The expected clip name is "cupcake_run_body" when whimsy is enabled and not
                // overridden, and "run_body" otherwise. The clip restarts only when forced, when
                // no clip is set, or when the current clip has a different name.
                if (overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != ((whimsy != null && whimsy.enabled && !overrideWhimsy)? "cupcake_" : string.Empty) + "run_body"))
                {
                    tk2dSpriteAnimationClip clip = bodyAnimator.GetClipByName("run_body");
                    // The start time is the requested frame's share of the clip length. A 6-frame
                    // clip at 15 fps lasts 0.4 s, so frame 3 starts at 0.2 s. A frame of -1 keeps
                    // the body's current clip time instead.
                    float fullTime = clip.frames.Length / clip.fps;
                    float actualTime = fullTime * ((float)frame / (float)clip.frames.Length);
                    if (frame == -1)
                    {
                        actualTime = bodyAnimator.ClipTimeSeconds;
                    }
                    PlayRunningAnims(actualTime, overrideWhimsy);
                }

                isGrabbing = false;
                isPunching = false;
                isStuffing = false;

                UpdateFPS(20f);

                // Runs on every accepted call, whether or not the clip restarted. Both current
                // clips are set to 15 fps scaled by framerateFactor (for example, 1.5 gives 22.5),
                // then replayed from the body's current time so the arm stays frame-aligned. The
                // fps is assigned on the clip objects themselves.
                float fps = 15;
                bodyAnimator.CurrentClip.fps = fps * framerateFactor;
                rightArmAnimator.CurrentClip.fps = fps * framerateFactor;
                PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
                rightArmAnimator.PlayFrom("run_right_arm", bodyAnimator.ClipTimeSeconds);

                // Keeps x and y but pins the body to a fixed z depth.
                bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -.00001f);
            }
        }
    }

    /// <summary>
    /// Ignores overrideWhimsy and plays the plain run clips on both animators from the same time.
    /// </summary>
    protected override void PlayRunningAnims(float actualTime, bool overrideWhimsy)
    {
        bodyAnimator.PlayFrom("run_body", actualTime);
        rightArmAnimator.PlayFrom("run_right_arm", actualTime);
    }

    public override void PlayGrabAnimation()
    {
        // isGrabbing stays true until the second flip clip finishes.
        isGrabbing = true;
        rightArmAnimator.StopAndResetFrame();
        rightArmAnimator.PlayFrom("flip_right_arm_start", 0);
        // The handler is added on every call and removed only when flip_right_arm completes.
        rightArmAnimator.AnimationCompleted += new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnFlipAnimationComplete);
    }

    private void OnFlipAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Stage one: the wind-up has finished. A held poro is unparented, shifted, handed to its
        // curve-movement behavior with its toss clip, and the throw sound plays. The arm then
        // plays the throw clip.
        if(clip.name == "flip_right_arm_start")
        {
            Transform poroInHand = rightArm.Find("poro(Clone)");
            if (poroInHand != null)
            {
                poroInHand.parent = null;
                poroInHand.Translate(-.45f, .15f, 0);
                poroInHand.GetComponent<MoveAlongCurveBehavior>().enabled = true;
                poroInHand.GetComponent<tk2dSpriteAnimator>().Play(string.Format("{0}_fling_toss", poroInHand.GetComponent<PoroRunFramerateBehavior>().color));
                BPRSoundManager.instance.PlaySound(Constants.instance.URF_FLIP_PORO_SOUND);
            }

            rightArmAnimator.PlayFrom("flip_right_arm", 0);
        }
        else if(clip.name == "flip_right_arm")
        {
            // Stage two: unsubscribing here ends the chain. The arm rejoins the run clip at the
            // body's current time so both parts stay in step.
            rightArmAnimator.AnimationCompleted -= new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(OnFlipAnimationComplete);
            rightArmAnimator.PlayFrom("run_right_arm", bodyAnimator.ClipTimeSeconds);
            isGrabbing = false;
        }
    }

    public override void PlayChestBumpAnimation()
    {
      
    }

    public override void PlayPixSlowDownSequence(bool enabled)
    {
  
    }

    public override void PlaySlowDownAnimation(bool enabled, bool full = false)
    {

    }

    public override void PlayGameOverAnimation()
    {
        // Any clip name containing "stop" counts as already stopped, so repeated game-over calls
        // neither restart the clip nor replay the sound.
        if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop")))
        {
            bodyAnimator.PlayFromFrame("stop_running", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);

            isGrabbing = false;
            isPunching = false;
            isStuffing = false;

            BPRSoundManager.instance.PlaySound(Constants.instance.URF_CLAPPING_DEATH_SOUND, .5f);
        }
    }

    public override void PlayExpression(Enums.ExpressionType type, ExpressionPriority priority, float time, bool overridePriority)
    {

    }

    public override void SetColor(Color color)
    {
        bodySprite.color = color;
        rightArmSprite.color = color;
    }

    /// <summary>
    /// Index 0 is the body animator and 1 is the right arm. Other entries in the list are ignored,
    /// and an empty list changes nothing.
    /// </summary>
    public override void PauseAnimations(List<int> animations, bool pause)
    {
        if(animations.Contains(0))
        {
            if(pause)
            {
                bodyAnimator.Pause();
            }
            else
            {
                bodyAnimator.Resume();
            }
        }
        if(animations.Contains(1))
        {
            if (pause)
            {
                rightArmAnimator.Pause();
            }
            else
            {
                rightArmAnimator.Resume();
            }
        }
    }

    public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
    {
        bodyMesh.enabled = visible;
        rightArmMesh.enabled = visible;
        // The shadow renderer follows the visibility flag only when hideMisc is set; otherwise it
        // keeps its current state.
        if (hideMisc)
        {
            shadow.GetComponent<MeshRenderer>().enabled = visible;
        }
        isVisible = visible;
    }
}
