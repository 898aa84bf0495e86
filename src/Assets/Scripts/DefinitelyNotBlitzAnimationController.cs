/*
 * Drives a multi-part tk2d sprite rig by keeping its pieces in step each tick. Awake caches the
 * child transforms, sprites, animators, meshes, particle systems and status behaviors by their
 * hierarchy names. OnEnable resets pause and visibility, starts the running animation and
 * registers SoftUpdate on the late soft-update handler; OnDisable removes it. Each SoftUpdate
 * handles blinking and snaps the body and right-arm run clips to the legs' clip time. It also
 * counts down the door auto-close, refreshes animation FPS when game speed changes, and moves the
 * head, arms, door and smoke from per-frame offset tables. Last, it places the head for expression
 * clips and plays the cupcake-run footstep.
 */
using UnityEngine;

/// <summary>
/// Specialises the shared player animation controller for one sprite rig whose body has a chest
/// door, a vortex inside it and two smoke emitters.
/// </summary>
public class DefinitelyNotBlitzAnimationController : PlayerAnimationController
{
    private void Awake()
    {
        // Registers this component as the shared static instance, so whichever controller runs
        // Awake last is the one other code reaches through it.
        PlayerAnimationController.mInstance = this;
        // Every lookup below uses an exact child name; if a name is absent, FindChild returns null
        // and the GetComponent call that follows throws, so the prefab hierarchy must match these
        // strings.
        Transform spriteTransform = transform.FindChild("sprites");

        head = spriteTransform.FindChild("head");
        headSprite = head.GetComponent<tk2dSprite>();
        headAnimator = head.GetComponent<tk2dSpriteAnimator>();
        headMesh = head.GetComponent<MeshRenderer>();

        bodyTransform = spriteTransform.FindChild("body");
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();

        leftArm = spriteTransform.FindChild("left arm");
        leftArmSprite = leftArm.GetComponent<tk2dSprite>();
        leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
        leftArmMesh = leftArm.GetComponent<MeshRenderer>();

        rightArm = spriteTransform.FindChild("right arm");
        rightArmSprite = rightArm.GetComponent<tk2dSprite>();
        rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
        rightArmMesh = rightArm.GetComponent<MeshRenderer>();

        Transform legs = spriteTransform.FindChild("legs");
        legsSprite = legs.GetComponent<tk2dSprite>();
        legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
        legsMesh = legs.GetComponent<MeshRenderer>();

        // The flash, door and both ice-chunk emitters are children of the body rather than of the
        // sprites root, so they follow any body transform changes.
        flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

        doorTransform = bodyTransform.FindChild("door");
        doorSprite = doorTransform.GetComponent<tk2dSprite>();
        doorMesh = doorTransform.GetComponent<MeshRenderer>();
        // Door look is kept as a fixed prefix plus a frame-name fragment; SoftUpdate rewrites the
        // fragment per body frame and SetDoorSprite is what applies it.
        doorPrefix = "definitelynotblitz-chest-";
        doorFrameName = "01or09-";
        doorFrame = 2;
        // In this file doorState 0 blocks the auto-close switch, 1 is refreshed after
        // repositioning, and 3 is set when the close timer runs out.
        doorState = 0;
        doorHasOpened = false;

        // The vortex is looked up under the door transform, so it moves with the per-frame door
        // offsets.
        Transform vortex = doorTransform.Find("vortex");
        vortexMesh = vortex.GetComponent<MeshRenderer>();
        vortexAnimator = vortex.GetComponent<tk2dSpriteAnimator>();

        smoke1Transform = spriteTransform.FindChild("smoke 1");
        smoke1 = smoke1Transform.GetComponent<ParticleSystem>();
        smoke2Transform = spriteTransform.FindChild("smoke 2");
        smoke2 = smoke2Transform.GetComponent<ParticleSystem>();

        grab = transform.FindChild("grab");
        // The grab locator hangs under the right arm, so the right-arm offsets applied during run
        // frames also move the point it marks.
        grabLocator = rightArm.FindChild("grab position");
        chain = spriteTransform.FindChild("chain");

        shoot = grab.GetComponent<GrabExpandBehavior>();
        retract = grab.GetComponent<GrabRetractBehavior>();
        grabSprite = grab.GetComponent<tk2dSprite>();
        chainSprite = chain.GetComponent<tk2dSprite>();

        shadow = spriteTransform.FindChild("shadow");

        stunned = GetComponent<StunnedBehavior>();
        frozen = GetComponent<FrozenBehavior>();
        whimsy = GetComponent<WhimsyTransformBehavior>();
        fire = GetComponent<FireBehavior>();
        slow = GetComponent<SlowPlayerBehavior>();
        fullSlow = GetComponent<FullSlowPlayerBehavior>();
        // FindChildRecursive is used here because the slowed smoke and effect sit deeper than
        // direct children of the root.
        slowedSmoke = transform.FindChildRecursive("slowed smoke").GetComponent<ParticleSystem>();
        Transform slowedEffect = transform.FindChildRecursive("slowed effect");
        slowedEffectMesh = slowedEffect.GetComponent<MeshRenderer>();
        slowedEffectAnimator = slowedEffect.GetComponent<tk2dSpriteAnimator>();
        // Starting at 0 means the first SoftUpdate whose current speed is not 0 sees a change and
        // calls UpdateFPS.
        lastGameSpeed = 0;
        // Starts at -1, a value no animator frame index takes.
        lastSpriteFrame = -1;

        shock = spriteTransform.FindChild("shock").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

        movement = GetComponent<PlayerMovementBehavior>();

        smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
        smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

        isBlinking = false;
        // Requires the main camera to carry MoveToPositionRelativeToTargetBehavior; pointing its
        // target here makes the camera follow this object.
        relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        relativeMovement.target = transform;
    }


    private void OnEnable()
    {
        // Pause and visibility are reset before registration so the first SoftUpdate after
        // enabling runs with a fresh running animation.
        isPaused = false;
        PlayRunningAnimation(false, 0);
        isVisible = true;
        // Uses the late soft-update pass, so these corrections run after the soft-pause system's
        // regular soft updates.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        // Mirrors the OnEnable registration so a disabled controller stops receiving ticks.
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }
    
    private void SoftUpdate(GameObject dispatcher)
    {
        // Blinking is handled first, before any clip or position is adjusted this tick.
        if(isBlinking) {
            BlinkUpdate();
        }

        // Legs act as the clock for run clips: whenever the body's clip time differs from the
        // legs', the body is replayed from the legs' time, so the body never drifts more than one
        // tick.
        if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) {
            if(bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
                bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
            }
            // The right arm is only resynced when it is itself on a run clip, leaving other arm
            // clips such as grabbing untouched while the body runs.
            if(rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name.Contains("run") && rightArmAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
                rightArmAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
            }
        }

        // The countdown uses Time.deltaTime; e.g. 0.5 seconds at 60 frames per second reaches zero
        // after about 30 ticks, then switches an open door to state 3 unless doorState is already
        // 0.
        if(timeUntilDoorClose > 0) {
            timeUntilDoorClose -= Time.deltaTime;
            if(timeUntilDoorClose <= 0 && doorState != 0) {
                doorState = 3; // Autoclose
            }
        }

        // Animation speed update
        if(SpeedManager.instance.currentSpeed != lastGameSpeed) {
            // Only called when the speed differs from last tick's, so steady speed costs nothing;
            // the new speed is stored just below.
            UpdateFPS(20);
        }
        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // Any clip whose name contains "run" qualifies, which includes cupcake_run, along with
        // victory_walk.
        if(bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {

            // All offsets default to zero, so a body frame outside 0 to 13 puts every part at
            // local x,y of 0, and during plain run clips the head and left arm stay at 0 because
            // only victory_walk sets them.
            float xHead = 0;
            float yHead = 0;
            float xRightArm = 0;
            float yRightArm = 0;
            float xDoor = 0;
            float yDoor = 0;
            float xSmoke1 = 0;
            float ySmoke1 = 0;
            float xSmoke2 = 0;
            float ySmoke2 = 0;
            float xLeftArm = 0;
            float yLeftArm = 0;

            if(bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                // Offsets are keyed by the body's frame index 0 to 13; for example on run frame 4
                // the right arm goes to (-0.0312, -0.0466), the door to (0.0250, -0.0250) with
                // fragment "05-", and the head and left arm to (0, 0).
                switch (bodyAnimator.CurrentFrame) {
                    case 0:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.01876307f;
                            yHead = 0.1624903f;
                            xLeftArm = 0.05945808f;
                            yLeftArm = 0.09374321f;
                        }
                        xRightArm = -0.06862676f;
                        yRightArm = -0.05955961f;
                        xDoor = 0.03747788f;
                        yDoor = -0.006242856f;
                        // Door fragments mirror around frame 4: frames 0 and 8 share "01or09-", 1
                        // and 7 share "02or08-", 2 and 6 share "03or07-", 3 and 5 share "04or06-",
                        // and 11 and 13 share "12or14-".
                        doorFrameName = "01or09-";
                        xSmoke1 = -.1342203f;
                        ySmoke1 = 0.2319621f;
                        xSmoke2 = 0.007609785f;
                        ySmoke2 = 0.2541898f;
                        break;
                    case 1:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.006318092f;
                            yHead = 0.1500453f;
                            xLeftArm = 0.07199872f;
                            yLeftArm = 0.08130893f;
                        }
                        xRightArm = -0.06236732f;
                        yRightArm = -0.05955961f;
                        xDoor = 0.01876116f;
                        yDoor = -0.03750442f;
                        doorFrameName = "02or08-";
                        xSmoke1 = -0.1205156f;
                        ySmoke1 = 0.2260888f;
                        xSmoke2 = 0.009567499f;
                        ySmoke2 = 0.2444009f;
                        break;
                    case 2:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = 0.006072938f;
                            yHead = 0.1373711f;
                            xLeftArm = 0.0843907f;
                            yLeftArm = 0.0624163f;
                        }
                        xRightArm = -0.04984844f;
                        yRightArm = -0.07207851f;
                        xDoor = 0.006248927f;
                        yDoor = -0.05624799f;
                        doorFrameName = "03or07-";
                        xSmoke1 = -.1048535f;
                        ySmoke1 = 0.206511f;
                        xSmoke2 = 0.02327204f;
                        ySmoke2 = 0.2228654f;
                        break;
                    case 3:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = 0.0125981f;
                            yHead = 0.1499195f;
                            xLeftArm = 0.09066999f;
                            yLeftArm = 0.06869556f;
                        }
                        xRightArm = -0.04358906f;
                        yRightArm = -0.05955964f;
                        xDoor = 0.0249961f;
                        yDoor = -0.04999728f;
                        doorFrameName = "04or06-";
                        xSmoke1 = -0.09506464f;
                        ySmoke1 = 0.2202155f;
                        xSmoke2 = 0.0428499f;
                        ySmoke2 = 0.2189498f;
                        break;
                    case 4:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = 0.01879156f;
                            yHead = 0.1626113f;
                            xLeftArm = 0.09686613f;
                            yLeftArm = 0.08748946f;
                        }
                        xRightArm = -0.03116983f;
                        yRightArm = -0.04661599f;
                        xDoor = 0.02499323f;
                        yDoor = -0.02499974f;
                        // Frame 4 is the only frame using the "05-" fragment, the turning point of
                        // the mirrored door sequence.
                        doorFrameName = "05-";
                        xSmoke1 = -0.09114915f;
                        ySmoke1 = 0.2358777f;
                        xSmoke2 = 0.04872322f;
                        ySmoke2 = 0.234612f;
                        break;
                    case 5:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = 0.01249069f;
                            yHead = 0.1687469f;
                            xLeftArm = 0.09062093f;
                            yLeftArm = 0.09375858f;
                        }
                        xRightArm = -0.03792959f;
                        yRightArm = -0.0408219f;
                        xDoor = 0.02499585f;
                        yDoor = -0.01874188f;
                        doorFrameName = "04or06-";
                        xSmoke1 = -0.0950647f;
                        ySmoke1 = 0.2456666f;
                        xSmoke2 = 0.03501868f;
                        ySmoke2 = 0.2444008f;
                        break;
                    case 6:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = 0f;
                            yHead = 0.1750109f;
                            xLeftArm = 0.07813042f;
                            yLeftArm = 0.1000081f;
                        }
                        xRightArm = -0.04951793f;
                        yRightArm = -0.03406212f;
                        xDoor = 2.981629E-06f;
                        yDoor = -0.0187507f;
                        doorFrameName = "03or07-";
                        xSmoke1 = -0.1126848f;
                        ySmoke1 = 0.2476245f;
                        xSmoke2 = 0.01348311f;
                        ySmoke2 = 0.2541898f;
                        break;
                    case 7:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.006331444f;
                            yHead = 0.1750109f;
                            xLeftArm = 0.07185698f;
                            yLeftArm = 0.1062566f;
                        }
                        xRightArm = -0.05627352f;
                        yRightArm = -0.04055455f;
                        xDoor = 0.01875506f;
                        yDoor = -0.0125045f;
                        doorFrameName = "02or08-";
                        xSmoke1 = -0.1185582f;
                        ySmoke1 = 0.2378355f;
                        xSmoke2 = 0.007609725f;
                        ySmoke2 = 0.2502742f;
                        break;
                    case 8:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.0187521f;
                            yHead = 0.1686628f;
                            xLeftArm = 0.05939806f;
                            yLeftArm = 0.09998706f;
                        }
                        xRightArm = -0.06212229f;
                        yRightArm = -0.05927081f;
                        xDoor = 0.03750791f;
                        yDoor = -3.129244E-06f;
                        doorFrameName = "01or09-";
                        xSmoke1 = -0.1303049f;
                        ySmoke1 = 0.2280466f;
                        xSmoke2 = -0.008052588f;
                        ySmoke2 = 0.2444009f;
                        break;
                    case 9:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.02495646f;
                            yHead = 0.1561038f;
                            xLeftArm = 0.05943692f;
                            yLeftArm = 0.09373561f;
                        }
                        xRightArm = -0.0688315f;
                        yRightArm = -0.06496394f;
                        xDoor = 0.006255699f;
                        yDoor = -0.01874962f;
                        // Frames 9 to 13 leave the mirrored pattern, using "10-", "11-",
                        // "12or14-", "13-", then "12or14-" again.
                        doorFrameName = "10-";
                        xSmoke1 = -0.1361783f;
                        ySmoke1 = 0.2162999f;
                        xSmoke2 = -0.01392591f;
                        ySmoke2 = 0.2326542f;
                        break;
                    case 10:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.03737926f;
                            yHead = 0.1437359f;
                            xLeftArm = 0.04686993f;
                            yLeftArm = 0.08123073f;
                        }
                        xRightArm = -0.08138531f;
                        yRightArm = -0.09103736f;
                        xDoor = -4.365109E-06f;
                        yDoor = -0.02500342f;
                        doorFrameName = "11-";
                        xSmoke1 = -0.1459672f;
                        ySmoke1 = 0.196722f;
                        xSmoke2 = -0.02958816f;
                        ySmoke2 = 0.226781f;
                        break;
                    case 11:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.03737926f;
                            yHead = 0.1565315f;
                            xLeftArm = 0.04684365f;
                            yLeftArm = 0.1000207f;
                        }
                        xRightArm = -0.08114564f;
                        yRightArm = -0.07833795f;
                        xDoor = 0.0125041f;
                        yDoor = -0.01875323f;
                        doorFrameName = "12or14-";
                        xSmoke1 = -0.1440094f;
                        ySmoke1 = 0.2006376f;
                        xSmoke2 = -0.03350377f;
                        ySmoke2 = 0.2365699f;
                        break;
                    case 12:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.04990047f;
                            yHead = 0.15623f;
                            xLeftArm = 0.03437269f;
                            yLeftArm = 0.1000011f;
                        }
                        xRightArm = -0.09455866f;
                        yRightArm = -0.08459736f;
                        xDoor = -0.006246474f;
                        yDoor = -0.006252244f;
                        doorFrameName = "13-";
                        xSmoke1 = -0.1675027f;
                        ySmoke1 = 0.2065109f;
                        xSmoke2 = -0.05112386f;
                        ySmoke2 = 0.2385277f;
                        break;
                    case 13:
                        if(bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
                            xHead = -0.04995126f;
                            yHead = 0.1750121f;
                            xLeftArm = 0.04062235f;
                            yLeftArm = 0.1187519f;
                        }
                        xRightArm = -0.08740503f;
                        yRightArm = -0.05955961f;
                        xDoor = 0.00625081f;
                        yDoor = -5.811453E-07f;
                        doorFrameName = "12or14-";
                        xSmoke1 = -0.1537983f;
                        ySmoke1 = 0.2221732f;
                        xSmoke2 = -0.03546172f;
                        ySmoke2 = 0.2483166f;
                        break;
                }

                // Only x and y come from the table; each part keeps its own z so draw ordering
                // between parts is unchanged.
                head.localPosition = new Vector3(xHead, yHead, head.localPosition.z);
                leftArm.localPosition = new Vector3(xLeftArm, yLeftArm, leftArm.localPosition.z);
                rightArm.localPosition = new Vector3(xRightArm, yRightArm, rightArm.localPosition.z);
                doorTransform.localPosition = new Vector3(xDoor, yDoor, doorTransform.localPosition.z);
                smoke1Transform.localPosition = new Vector3(xSmoke1, ySmoke1, smoke1Transform.localPosition.z);
                smoke2Transform.localPosition = new Vector3(xSmoke2, ySmoke2, smoke2Transform.localPosition.z);

                if(doorState != 1) {    // Don't want the just-opening door to get all jumpy.
                    SetDoorSprite();
                }
            }

            // Combined with the check above, every door state gets exactly one SetDoorSprite call
            // per tick in this branch, always after the door has been moved to its new offset.
            if(doorState == 1) {
                SetDoorSprite();
            }
        }

        // The expression timer is advanced first so a clip change it causes is seen by the
        // head-clip check on the next line.
        UpdateExpressionTimer();
        // Expression clips get the head placed from the body frame table, which the run branch
        // above only does for victory_walk.
        if(headAnimator.CurrentClip.name.Contains("expression")) {
            PlaceHead();
        }

        // Update cupcake run legs sound
        if(bodyAnimator.CurrentClip.name.Contains("cupcake_run")) {
            // The sound fires on arriving at body frame 5, not on staying there; e.g. frames 4, 5,
            // 5, 6 play it once, at the first 5.
            if(bodyAnimator.CurrentFrame != lastLegFrame) {
                if(bodyAnimator.CurrentFrame == 5) {
                    BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
                }
                lastLegFrame = bodyAnimator.CurrentFrame;
            }
        }
        else {
            // Resetting outside cupcake_run means a return to that clip plays the sound again at
            // its next frame 5.
            lastLegFrame = 0;
        }
    }

    /// <summary>
    /// Moves the head by the current body frame using the same coordinates as the victory_walk head
    /// column, so expressions line up with the body; a frame outside 0 to 13 leaves the head at
    /// local x,y of 0.
    /// </summary>
    protected override void PlaceHead() {
        float xHead = 0;
        float yHead = 0;
        switch (bodyAnimator.CurrentFrame) {
            case 0:
                xHead = -0.01876307f;
                yHead = 0.1624903f;
                break;
            case 1:
                xHead = -0.006318092f;
                yHead = 0.1500453f;
                break;
            case 2:
                xHead = 0.006072938f;
                yHead = 0.1373711f;
                break;
            case 3:
                xHead = 0.0125981f;
                yHead = 0.1499195f;
                break;
            case 4:
                xHead = 0.01879156f;
                yHead = 0.1626113f;
                break;
            case 5:
                xHead = 0.01249069f;
                yHead = 0.1687469f;
                break;
            case 6:
                xHead = 0f;
                yHead = 0.1750109f;
                break;
            case 7:
                xHead = -0.006331444f;
                yHead = 0.1750109f;
                break;
            case 8:
                xHead = -0.0187521f;
                yHead = 0.1686628f;
                break;
            case 9:
                xHead = -0.02495646f;
                yHead = 0.1561038f;
                break;
            case 10:
                xHead = -0.03737926f;
                yHead = 0.1437359f;
                break;
            case 11:
                xHead = -0.03737926f;
                yHead = 0.1565315f;
                break;
            case 12:
                xHead = -0.04990047f;
                yHead = 0.15623f;
                break;
            case 13:
                xHead = -0.04995126f;
                yHead = 0.1750121f;
                break;
        }

        // As in SoftUpdate, the head's existing z is kept so it stays in the same layer relative
        // to the body.
        head.localPosition = new Vector3(xHead, yHead, head.localPosition.z);
    }
}
