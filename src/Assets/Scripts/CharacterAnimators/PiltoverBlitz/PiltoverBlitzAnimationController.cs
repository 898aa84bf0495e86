/*
 * Drives the sprite animations of a multi-part player character whose head, body, arms, legs,
 * front legs, backpack, chest door and six smoke emitters are separate child objects. Awake looks
 * up every part by child name once, and OnEnable subscribes SoftUpdate to the late soft-update
 * tick that OnDisable removes. Each Play method switches all part animators together, using the
 * body animator's current clip name as a guard against restarting an animation already playing.
 * During run and victory-walk clips, SoftUpdate keeps the body in step with the legs' clip time
 * and moves the head, arms, door and smoke to per-frame offsets. Pause, colour and visibility
 * methods apply one setting across every part.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Adds the front legs, backpack and smoke 3 to 6 to the parts already handled by
/// PlayerAnimationController, so every method that drives all parts has to include these too, or
/// they stay on an old clip, colour or visibility.
/// </summary>
public class PiltoverBlitzAnimationController : PlayerAnimationController
{
    /// <summary>
    /// The Sprite of the backpack
    /// </summary>
    private tk2dSprite backpackSprite;

    /// <summary>
    /// The sprite animator of the backpack
    /// </summary>
    private tk2dSpriteAnimator backpackAnimator;

    /// <summary>
    /// The mesh renderer of the backpack
    /// </summary>
    private MeshRenderer backpackMesh;

    /// <summary>
    /// The Sprite of the front legs
    /// </summary>
    private tk2dSprite legsFrontSprite;

    /// <summary>
    /// The sprite animator of the front legs
    /// </summary>
    private tk2dSpriteAnimator legsFrontAnimator;

    /// <summary>
    /// The mesh renderer of the front legs
    /// </summary>
    private MeshRenderer legsFrontMesh;

    /// <summary>
    /// The smoke 3 transform
    /// </summary>
    private Transform smoke3Transform;

    /// <summary>
    /// The smoke 4 transform
    /// </summary>
    private Transform smoke4Transform;

    /// <summary>
    /// The smoke 5 transform
    /// </summary>
    private Transform smoke5Transform;

    /// <summary>
    /// The smoke 6 transform
    /// </summary>
    private Transform smoke6Transform;

    /// <summary>
    /// The smoke 3 particle system
    /// </summary>
    private ParticleSystem smoke3;

    /// <summary>
    /// The smoke 4 particle system
    /// </summary>
    private ParticleSystem smoke4;

    /// <summary>
    /// The smoke 5 particle system
    /// </summary>
    private ParticleSystem smoke5;

    /// <summary>
    /// The smoke 6 particle system
    /// </summary>
    private ParticleSystem smoke6;

    /// <summary>
    /// Setup animators and behavior references.
    /// </summary>
    private void Awake()
    {
        // Set the controller as the singleton instance.
        PlayerAnimationController.mInstance = this;

        // Get a reference to sprites object.
        Transform spriteTransform = transform.FindChild("sprites");

        // Find the head object.
        head = spriteTransform.FindChild("head");

        // Get the head's components (sprite, sprite animator, mesh renderer).
        headSprite = head.GetComponent<tk2dSprite>();
        // Each child looked up by name in Awake must exist under the expected parent;
        // Transform.Find returns null for a missing name, and the GetComponent call that follows
        // then throws.
        headAnimator = head.GetComponent<tk2dSpriteAnimator>();
        headMesh = head.GetComponent<MeshRenderer>();

        // Find the body object.
        bodyTransform = spriteTransform.FindChild("body");

        // Get the body's components (sprite, sprite animator, mesh renderer).
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        // The body animator's current clip name is what almost every Play method tests to decide
        // whether to act, so the body must always have a clip playing once running starts.
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();

        // Find the left arm object.
        leftArm = spriteTransform.FindChild("left arm");

        // Get the left arm's components (sprite, sprite animator, mesh renderer).
        leftArmSprite = leftArm.GetComponent<tk2dSprite>();
        leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
        leftArmMesh = leftArm.GetComponent<MeshRenderer>();

        // Find the right arm object.
        rightArm = spriteTransform.FindChild("right arm");

        // Get the right arms components (sprite, sprite animator, mesh renderer).
        rightArmSprite = rightArm.GetComponent<tk2dSprite>();
        rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
        rightArmMesh = rightArm.GetComponent<MeshRenderer>();

        // Find the legs object.
        Transform legsTransform = spriteTransform.FindChild("legs");

        // Get the legs components (sprite, sprite animator, mesh renderer).
        legsSprite = legsTransform.GetComponent<tk2dSprite>();
        // During running the legs animator is the time source: SoftUpdate and PlayRunningAnimation
        // copy its ClipTimeSeconds into the body and the other parts.
        legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>();
        legsMesh = legsTransform.GetComponent<MeshRenderer>();

        // Find the front legs object.
        Transform legsFrontTransform = spriteTransform.FindChild("legs front");

        // Get the front legs components (sprite, sprite animator, mesh renderer).
        legsFrontSprite = legsFrontTransform.GetComponent<tk2dSprite>();
        // The front legs and the backpack are declared in this class rather than inherited, and
        // they are set, paused, tinted and hidden alongside the inherited parts.
        legsFrontAnimator = legsFrontTransform.GetComponent<tk2dSpriteAnimator>();
        legsFrontMesh = legsFrontTransform.GetComponent<MeshRenderer>();

        // Find the backpack object.
        Transform backpackTransform = spriteTransform.FindChild("backpack");

        // Get the backpack components (sprite, sprite animator, mesh renderer).
        backpackSprite = backpackTransform.GetComponent<tk2dSprite>();
        backpackAnimator = backpackTransform.GetComponent<tk2dSpriteAnimator>();
        backpackMesh = backpackTransform.GetComponent<MeshRenderer>();

        // Get the flash set invisible.
        flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

        // Get the door object.
        doorTransform = bodyTransform.FindChild("door");

        // Get the door components (sprite, mesh renderer).
        doorSprite = doorTransform.GetComponent<tk2dSprite>();
        // The door gets a sprite and renderer but no animator; its frame is chosen through
        // SetDoorSprite from the door fields set below, not by a clip.
        doorMesh = doorTransform.GetComponent<MeshRenderer>();

        // Set some door stuff.
        doorPrefix = "PB-door-";
        // Door bookkeeping starts closed: state 0, frame 1, no frame name yet and not yet opened.
        // SoftUpdate and the Play methods compare doorState against 0, 1 and 3.
        doorFrameName = string.Empty;
        doorFrame = 1;
        doorState = 0;
        doorHasOpened = false;

        // Get the door's vortex object.
        Transform doorVortexTransform = doorTransform.Find("vortex");

        // Get the vortex components (animator, mesh renderer).
        vortexMesh = doorVortexTransform.GetComponent<MeshRenderer>();
        // The vortex is a child of the door, so it follows the door's per-frame offset in
        // SoftUpdate and is hidden whenever the door object is deactivated.
        vortexAnimator = doorVortexTransform.GetComponent<tk2dSpriteAnimator>();

        // Find the smoke objects
        smoke1Transform = spriteTransform.FindChild("smoke 1");
        // Smoke 1 and 2 use inherited fields while 3 to 6 are declared here; all six are children
        // of "sprites", and SoftUpdate rewrites their local x and y on every run frame.
        smoke1 = smoke1Transform.GetComponent<ParticleSystem>();
		
        smoke2Transform = spriteTransform.FindChild("smoke 2");
		smoke2 = smoke2Transform.GetComponent<ParticleSystem>();
		
        smoke3Transform = spriteTransform.FindChild("smoke 3");
		smoke3 = smoke3Transform.GetComponent<ParticleSystem>();
		
        smoke4Transform = spriteTransform.FindChild("smoke 4");
        smoke4 = smoke4Transform.GetComponent<ParticleSystem>();
		
        smoke5Transform = spriteTransform.FindChild("smoke 5");
        smoke5 = smoke5Transform.GetComponent<ParticleSystem>();
		
        smoke6Transform = spriteTransform.FindChild("smoke 6");
        smoke6 = smoke6Transform.GetComponent<ParticleSystem>();

        // Get a reference to the grab object.
        grab = transform.FindChild("grab");

        // Get a reference to the grab position on the right arm.
        grabLocator = rightArm.FindChild("grab position");

        // Get the chain object.
        chain = spriteTransform.FindChild("chain");

        // Get the behaviors.
        shoot = grab.GetComponent<GrabExpandBehavior>();
        // The shoot and retract behaviours both sit on the grab object; the stun, freeze and
        // game-over methods read their enabled flags to cancel a grab in progress.
        retract = grab.GetComponent<GrabRetractBehavior>();

        // Get the sprites.
        grabSprite = grab.GetComponent<tk2dSprite>();
        // The grab and chain sprites are kept so SetColor can tint them along with the body parts.
        chainSprite = chain.GetComponent<tk2dSprite>();

        // Get the shadow fo the body.
        shadow = spriteTransform.FindChild("shadow");

        // Get the behaviors.
        stunned = GetComponent<StunnedBehavior>();
        // These status behaviours are on this same GameObject; their enabled flags act as the
        // character's status flags, and many Play methods switch them off.
        frozen = GetComponent<FrozenBehavior>();
        whimsy = GetComponent<WhimsyTransformBehavior>();
        fire = GetComponent<FireBehavior>();
        slow = GetComponent<SlowPlayerBehavior>();
        fullSlow = GetComponent<FullSlowPlayerBehavior>();

        // Get the slowed smoke.
        slowedSmoke = ExtensionMethods.FindChildRecursive(transform,
            "slowed smoke").GetComponent<ParticleSystem>();

        // Get the slow effect.
        Transform slowedEffectTransform = ExtensionMethods.FindChildRecursive(transform, "slowed effect");
        // FindChildRecursive searches below the direct children, unlike FindChild, so the slowed
        // smoke and slowed effect may be nested at any depth.
        slowedEffectMesh = slowedEffectTransform.GetComponent<MeshRenderer>();
        slowedEffectAnimator = slowedEffectTransform.GetComponent<tk2dSpriteAnimator>();

        // Perf optim - initialize to 0
        lastGameSpeed = 0.0f;

        // Perf optim - not anywhere close to the actual value at the start
        lastSpriteFrame = -1;

        // Get the set invisible.
        shock = spriteTransform.FindChild("shock").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

        // Get the movement.
        movement = GetComponent<PlayerMovementBehavior>();

        // Get the ice chunks.
        smallIceChunksLeft = bodyTransform.FindChild(
            "smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();

        // Both ice chunk systems sit two levels down, under body, then a named holder, then
        // "chunks".
        smallIceChunksRight = bodyTransform.FindChild(
            "smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

        // Set some values.
        isBlinking = false;

        // Get the camera relative movement.
        relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        // Camera.main needs a camera tagged MainCamera; pointing its relative-movement behaviour
        // at this transform ties the camera to this character.
        relativeMovement.target = transform;
    }

    /// <summary>
    /// OnEnable this instance.
    ///
    /// Start running animation on enabled.
    /// </summary>
    private void OnEnable()
    {
        // Clearing isPaused before the run animation starts, so a controller that was disabled
        // while paused comes back unpaused.
        isPaused = false;
        // Called with frame 0, so if the legs are already on a run clip, the body, head and other
        // parts pick up the legs' current time instead of restarting at zero.
        PlayRunningAnimation(false, 0);
        isVisible = true;

        // Registered on the late soft update, so SoftUpdate runs after the regular soft-update
        // work each tick; OnDisable removes the same delegate, so re-enabling does not add a
        // second subscription.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    /// <summary>
    /// Called when this controller is disabled, unsubscribes from updates
    /// </summary>
    private void OnDisable()
    {
        // Without this removal a disabled controller would keep receiving ticks and move parts of
        // an inactive character.
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    /// <summary>
    /// Soft Update
    /// </summary>
    /// <param name="dispatcher">dispatcher</param>
    private void SoftUpdate(GameObject dispatcher)
    {
        // If the character is blinking then do the blink animation.
        if (isBlinking == true)
        {
            // Blinking advances here once per tick while isBlinking is set; SetVisible can stop it
            // through StopBlinkingAnimation.
            BlinkUpdate();
        }

        // The body and legs run clips drift apart because they are separate animators; re-seeking
        // the body to the legs' clip time each tick keeps the torso bob in step with the stride.
        if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run"))
        {
            // The comparison is exact, so the body is re-seeked on any tick where the two times
            // differ at all, which also resnaps it after a pause or an fps change.
            if (bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds)
            {
                bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
            }
        }

        // timeUntilDoorClose is a countdown set outside this class; it only ticks down while
        // positive, so zero or a negative value means no pending close.
        if (timeUntilDoorClose > 0.0f)
        {
            timeUntilDoorClose -= Time.deltaTime;
            if (timeUntilDoorClose <= 0.0f && doorState != 0)
            {
                // When the countdown runs out, an open door (any state other than 0) is moved to
                // state 3, which the door sprite logic then acts on.
                doorState = 3;
            }
        }

        // lastGameSpeed starts at 0 in Awake, so the first tick with a nonzero game speed also
        // triggers this refresh.
        if (SpeedManager.instance.currentSpeed != lastGameSpeed)
        {
            // The frame rate is reset to the base 20 whenever the game speed has changed since the
            // previous tick, and not on every tick.
            UpdateFPS(20);
        }

        // Stored after the check, so the comparison above always uses the speed seen on the
        // previous tick.
        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // Only change the door if the player is in the appropreit run mode, save perf
        if (bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk"))
        {
            // Every offset defaults to 0, so a body frame outside 0 to 7 falls through the switch
            // and snaps all these parts to local x and y of 0.
            float headX = 0.0f;
            float headY = 0.0f;
            float leftArmX = 0.0f;
            float leftArmY = 0.0f;
            float rightArmX = 0.0f;
            float rightArmY = 0.0f;
            float doorX = 0.0f;
            float doorY = 0.0f;
            float smoke1X = 0.0f;
            float smoke1Y = 0.0f;
            float smoke2X = 0.0f;
            float smoke2Y = 0.0f;
            float smoke3X = 0.0f;
            float smoke3Y = 0.0f;
            float smoke4X = 0.0f;
            float smoke4Y = 0.0f;
            float smoke5X = 0.0f;
            float smoke5Y = 0.0f;
            float smoke6X = 0.0f;
            float smoke6Y = 0.0f;

            // Since we're cheating on the body with no left/right arms, gotta manually set these based on the run body frame.
            if (bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk"))
            {
                // The eight cases match the eight body frames of the run and victory-walk clips,
                // and each case holds hand-placed offsets for that frame. The head and left arm
                // are moved only in victory walk; in a plain run they get 0, 0.
                switch(bodyAnimator.CurrentFrame)
                {
                    case 0:
                        // Only the victory walk sets the head here; during the ordinary run the
                        // head keeps the zero default, and its own run_head clip carries the
                        // motion.
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1685946f;

                            leftArmY = 0.0f;
                        }
                        // The right arm's x barely changes across frames (about -0.0278) while its
                        // y follows the body bob, for example 0.1279 on frame 0 up to 0.1592 on
                        // frame 4.
                        rightArmX = -0.0278368f;
                        rightArmY = 0.1279463f;

                        // The door's x stays at about 0.0754 throughout, and its y follows the bob
                        // from -0.0122 on frame 6 up to 0.0186 on frame 3.
                        doorX = 0.07538688f;
                        doorY = -0.0001465082f;

                        // The six smoke emitters keep a fixed spacing; from frame 0 to frame 3
                        // only their y values rise together, which lifts the whole smoke trail
                        // with the body.
                        smoke1X = -0.3126125f;
                        smoke1Y = 0.2013493f;

                        smoke2X = -0.2498254f;
                        smoke2Y = 0.2243038f;

                        smoke3X = -0.174109f;
                        smoke3Y = 0.2609f;

                        smoke4X = -0.1614898f;
                        smoke4Y = 0.2129464f;

                        smoke5X = -0.09713078f;
                        smoke5Y = 0.2508045f;

                        smoke6X = -0.05927277f;
                        smoke6Y = 0.2836149f;
                        break;
                    case 1:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1752776f;

                            leftArmY = 0.006095007f;
                        }
                        rightArmX = -0.0278368f;
                        rightArmY = 0.1345524f;

                        doorX = 0.07538688f;
                        doorY = 0.006459579f;

                        smoke1X = -0.3126125f;
                        smoke1Y = 0.2079554f;

                        smoke2X = -0.2498254f;
                        smoke2Y = 0.2309099f;

                        smoke3X = -0.174109f;
                        smoke3Y = 0.2675061f;

                        smoke4X = -0.1614898f;
                        smoke4Y = 0.2195524f;

                        smoke5X = -0.09713078f;
                        smoke5Y = 0.2574106f;

                        smoke6X = -0.05927277f;
                        smoke6Y = 0.2902209f;
                        break;

                    case 2:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1812927f;

                            leftArmY = 0.01232903f;
                        }
                        rightArmX = -0.02791309f;
                        rightArmY = 0.1404102f;

                        doorX = 0.07538688f;
                        doorY = 0.01228774f;

                        smoke1X = -0.3126125f;
                        smoke1Y = 0.2260116f;

                        smoke2X = -0.2498254f;
                        smoke2Y = 0.248966f;

                        smoke3X = -0.174109f;
                        smoke3Y = 0.2855623f;

                        smoke4X = -0.1614898f;
                        smoke4Y = 0.2376086f;

                        smoke5X = -0.09713078f;
                        smoke5Y = 0.2754668f;

                        smoke6X = -0.05927277f;
                        smoke6Y = 0.3082771f;
                        break;

                    case 3:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1938446f;

                            leftArmY = 0.01870026f;
                        }
                        rightArmX = -0.02756155f;
                        rightArmY = 0.1530391f;

                        doorX = 0.07538688f;
                        doorY = 0.01860772f;

                        smoke1X = -0.3126125f;
                        smoke1Y = 0.2323316f;

                        smoke2X = -0.2498254f;
                        smoke2Y = 0.255286f;

                        smoke3X = -0.174109f;
                        smoke3Y = 0.2918822f;

                        smoke4X = -0.1614898f;
                        smoke4Y = 0.2439286f;

                        smoke5X = -0.09713078f;
                        smoke5Y = 0.2817868f;

                        smoke6X = -0.05927277f;
                        smoke6Y = 0.3145971f;
                        break;

                    case 4:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1938446f;

                            leftArmY = 0.02450748f;
                        }
                        rightArmX = -0.02756155f;
                        rightArmY = 0.1591988f;

                        doorX = 0.07538837f;
                        doorY = 0.01246534f;

                        // From frame 4 on, every smoke x shifts right by about 0.0238, for example
                        // smoke 1 from -0.3126 to -0.2889, and stays there through frame 7.
                        smoke1X = -0.2888641f;
                        smoke1Y = 0.2312779f;

                        smoke2X = -0.2260771f;
                        smoke2Y = 0.2542323f;

                        smoke3X = -0.1503606f;
                        smoke3Y = 0.2908285f;

                        smoke4X = -0.1377416f;
                        smoke4Y = 0.2428749f;

                        smoke5X = -0.07338232f;
                        smoke5Y = 0.280733f;

                        smoke6X = -0.03552431f;
                        smoke6Y = 0.3135435f;
                        break;

                    case 5:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1747637f;

                            leftArmY = 0.006513134f;
                        }
                        rightArmX = -0.02780116f;
                        rightArmY = 0.1342447f;

                        doorX = 0.07538837f;
                        doorY = 7.69943e-05f;

                        smoke1X = -0.2888641f;
                        smoke1Y = 0.2188895f;

                        smoke2X = -0.2260771f;
                        smoke2Y = 0.2418439f;

                        smoke3X = -0.1503606f;
                        smoke3Y = 0.2784402f;

                        smoke4X = -0.1377416f;
                        smoke4Y = 0.2304865f;

                        smoke5X = -0.07338232f;
                        smoke5Y = 0.2683447f;

                        smoke6X = -0.03552431f;
                        smoke6Y = 0.3011551f;
                        break;

                    case 6:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1629615f;

                            leftArmY = -0.006887719f;
                        }
                        rightArmX = -0.02780116f;
                        rightArmY = 0.1287602f;

                        doorX = 0.07538837f;
                        doorY = -0.01221757f;

                        smoke1X = -0.2888641f;
                        smoke1Y = 0.206595f;

                        smoke2X = -0.2260771f;
                        smoke2Y = 0.2295494f;

                        smoke3X = -0.1503606f;
                        smoke3Y = 0.2661456f;

                        smoke4X = -0.1377416f;
                        smoke4Y = 0.218192f;

                        smoke5X = -0.07338232f;
                        smoke5Y = 0.2560501f;

                        smoke6X = -0.03552431f;
                        smoke6Y = 0.2888606f;
                        break;

                    case 7:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headX = 0.08718061f;
                            headY = 0.1629615f;

                            leftArmY = -0.006887719f;
                        }
                        rightArmX = -0.02780116f;
                        rightArmY = 0.1280794f;

                        doorX = 0.07538837f;
                        doorY = -0.006378293f;

                        smoke1X = -0.2888641f;
                        smoke1Y = 0.2124343f;

                        smoke2X = -0.2260771f;
                        smoke2Y = 0.2353887f;

                        smoke3X = -0.1503606f;
                        smoke3Y = 0.2719849f;

                        smoke4X = -0.1377416f;
                        smoke4Y = 0.2240312f;

                        smoke5X = -0.07338232f;
                        smoke5Y = 0.2618894f;

                        smoke6X = -0.03552431f;
                        smoke6Y = 0.2946998f;
                        break;
                }

                // Only x and y are overwritten; each part keeps its current z, which sets its draw
                // order.
                head.localPosition = new Vector3(headX, headY, head.localPosition.z);
                leftArm.localPosition = new Vector3(leftArmX, leftArmY, leftArm.localPosition.z);
                rightArm.localPosition = new Vector3(rightArmX, rightArmY, rightArm.localPosition.z);
                doorTransform.localPosition = new Vector3(doorX, doorY, doorTransform.localPosition.z);
                smoke1Transform.localPosition = new Vector3(smoke1X, smoke1Y, smoke1Transform.localPosition.z);
                smoke2Transform.localPosition = new Vector3(smoke2X, smoke2Y, smoke2Transform.localPosition.z);
                smoke3Transform.localPosition = new Vector3(smoke3X, smoke3Y, smoke3Transform.localPosition.z);
                smoke4Transform.localPosition = new Vector3(smoke4X, smoke4Y, smoke4Transform.localPosition.z);
                smoke5Transform.localPosition = new Vector3(smoke5X, smoke5Y, smoke5Transform.localPosition.z);
                smoke6Transform.localPosition = new Vector3(smoke6X, smoke6Y, smoke6Transform.localPosition.z);

                // Taken together with the check below, SetDoorSprite runs once per tick while
                // running. It runs a second time only if this first call sets doorState to 1.
                if (doorState != 1)
                {
                    SetDoorSprite();
                }
            }
            // This check sits outside the inner clip test and still runs when doorState is 1.
            if (doorState == 1)
            {
                SetDoorSprite();
            }
        }
            
        // Update the expresson timer if neccesary.
        UpdateExpressionTimer();
            
        // Sync head to body position
        if (headAnimator.CurrentClip.name.Contains("expression"))
        {
            // While the head plays an expression clip instead of its run clip, its position is
            // taken from the body frame through PlaceHead, so the face stays on the bobbing body.
            PlaceHead();
        }

        // Cupcake body plays the run sound on frame 5 of the run
        if (bodyAnimator.CurrentClip.name.Contains("cupcake_run"))
        {
            // lastLegFrame records the last body frame seen, so the sound fires once when the clip
            // reaches frame 5 and not on every tick spent on that frame.
            if (bodyAnimator.CurrentFrame != lastLegFrame)
            {
                // For example, frames 4, 5, 5, 6 play the sound once, on the first 5. When the
                // body leaves the cupcake run, lastLegFrame goes back to 0, so the next cupcake
                // run can play it again.
                if (bodyAnimator.CurrentFrame == 5)
                {
                    // Played at volume 1 with no extra argument, matching the other sound calls in
                    // this class.
                    BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND, 1f, null);
                }

                lastLegFrame = bodyAnimator.CurrentFrame;
            }
        }
        else
        {
            // Reset so it doesn't play continously
            lastLegFrame = 0;
        }
    }

    /// <summary>
    /// Play the running animation.
    /// Overloaded to accept an index for when the sequence should begin.
    /// </summary>
    /// <param name="overrideWhimsy">overrideWhimsy</param>
    /// <param name="frame">frame</param>
    /// <param name="overrideCheck">Checks if the current clip is the same as the call before deciding whether to change the sprites or not</param>
    /// <param name="framerateFactor">a number between 0 and 1 to slow the animations. Default is 1</param>
    public override void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
    {
        // After a victory animation sets noMoreRunning, running can only be restarted by passing
        // overrideWhimsy true.
        if (noMoreRunning == false || overrideWhimsy == true)
        {
            // An active punch or toss blocks the run entirely, including the fps reset, until
            // isPunching is cleared elsewhere.
            if (!isPunching)
            {
                // Only set these new sprites if they are not already set
                if (overrideCheck == true || bodyAnimator.CurrentClip == null ||
                   bodyAnimator.CurrentClip != null &&
                    bodyAnimator.CurrentClip.name != (((whimsy.enabled == true && overrideWhimsy == false) ? "cupcake_" : string.Empty) + "run_body"))
                {
                    // The clip length is computed from "run_body" on the head animator's library,
                    // so frame indices refer to the body run clip.
                    tk2dSpriteAnimationClip clip = headAnimator.GetClipByName("run_body");
                    // frames.Length is an int and fps a float, so this is float division: an
                    // 8-frame clip at 20 fps lasts 0.4 seconds.
                    float maxTime = clip.frames.Length / clip.fps;
                    // The frame is turned into a time by its share of the clip: frame 2 of 8 gives
                    // 0.4 × 2 / 8 = 0.1 seconds.
                    float actualTime = maxTime * (((float)frame) / clip.frames.Length);

                    if (frame == 0 &&
                        legsAnimator.CurrentClip != null &&
                        legsAnimator.CurrentClip.name.Contains("run"))
                    {
                        // With frame 0 and the legs already running, the legs' time wins over
                        // zero, so re-entering the run does not restart the stride.
                        actualTime = legsAnimator.ClipTimeSeconds;
                    }
                    
                    // Frame -1 used so we dont reset the optimizations
                    if (frame == -1)
                    {
                        // Frame -1 always takes the legs' time, whatever the legs are playing,
                        // instead of the negative time the formula above would give.
                        actualTime = legsAnimator.ClipTimeSeconds;
                    }

                    // This first restart only happens when the body is not already on the expected
                    // run clip, or when overrideCheck forces it.
                    PlayRunningAnims(actualTime, overrideWhimsy);
                }

                // Keep the right arm in sync with the head
                if (whimsy.enabled == false || overrideWhimsy == true)
                {
                    // Only the normal body uses a separate right arm; in the cupcake form
                    // PlayRunningAnims has left the right arm on the blank clip, and it stays
                    // there.
                    rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
                }

                // Shooting & Retracting
                isGrabbing = false;
                // Whichever path was taken above, reaching this point ends any grab, punch or
                // stuff state.
                isPunching = false;
                isStuffing = false;

                // Disable frozen
                frozen.enabled = false;

                // Reset FPS
                UpdateFPS(20);

                // Set the fps.
                float fps = bodyAnimator.CurrentClip.name.Contains("cupcake") ? 30 : 20;
                // The base rate is 30 fps for a cupcake body clip and 20 otherwise, scaled by
                // framerateFactor; for example, a factor of 0.5 gives 15 and 10. The rate is
                // written onto each part's current clip object.
                headAnimator.CurrentClip.fps = fps * framerateFactor;
                bodyAnimator.CurrentClip.fps = fps * framerateFactor;
                leftArmAnimator.CurrentClip.fps = fps * framerateFactor;
                rightArmAnimator.CurrentClip.fps = fps * framerateFactor;
                legsAnimator.CurrentClip.fps = fps * framerateFactor;
                legsFrontAnimator.CurrentClip.fps = fps * framerateFactor;
                backpackAnimator.CurrentClip.fps = fps * framerateFactor;

                // All parts are restarted from the body's current time, so the new rate takes
                // effect while every part stays on one shared time base.
                PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);

                if (whimsy.enabled == false || overrideWhimsy == true)
                {
                    // Keep the right arm in sync with the head
                    rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
                }
            }
        }
    }

    /// <summary>
    /// Plays the running animations for all the different parts of the blitz body
    /// </summary>
    /// <param name="actualTime">The time to start the animations</param>
    /// <param name="overrideWhimsy">Whether or not to play the reguler running body, or the cupcake one</param>
    protected override void PlayRunningAnims(float actualTime, bool overrideWhimsy)
    {
        // The normal body plays when whimsy is off, or when overrideWhimsy forces it even though
        // whimsy is on.
        if (!whimsy.enabled || overrideWhimsy)
        {
            headAnimator.PlayFrom("run_head", actualTime);
            bodyAnimator.PlayFrom("run_body", actualTime);
            leftArmAnimator.PlayFrom("run_left_arm", actualTime);
            legsAnimator.PlayFrom("run_legs", actualTime);
            legsFrontAnimator.PlayFrom("run_legs_front", actualTime);
            backpackAnimator.PlayFrom("run_backpack", actualTime);
            doorTransform.gameObject.SetActive(true);
            // Create smoke
            smoke1.enableEmission = !overrideWhimsy;
            // Smoke emission follows !overrideWhimsy, so a forced normal run while whimsy is
            // active shows the body without smoke; the right arm is not started here, and callers
            // handle it.
            smoke2.enableEmission = !overrideWhimsy;
            smoke3.enableEmission = !overrideWhimsy;
            smoke4.enableEmission = !overrideWhimsy;
            smoke5.enableEmission = !overrideWhimsy;
            smoke6.enableEmission = !overrideWhimsy;
        }
        else
        {
            // In the cupcake form only the body shows a clip; every other part, the right arm
            // included, is blanked from frame 0, and the door and smoke are turned off.
            headAnimator.PlayFromFrame("stumble_blank", 0);
            bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFromFrame("stumble_blank", 0);
            legsFrontAnimator.PlayFromFrame("stumble_blank", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            // Deactivating the door object also hides its vortex child.
            doorTransform.gameObject.SetActive(false);
            // Stop smoke
            smoke1.enableEmission = false;
            smoke2.enableEmission = false;
            smoke3.enableEmission = false;
            smoke4.enableEmission = false;
            smoke5.enableEmission = false;
            smoke6.enableEmission = false;
        }
    }

    /// <summary>
    /// Play the stunned animation.
    /// </summary>
    /// <param name="overrideWhimsy">overrideWhimsy</param> 
    public override void PlayStunnedAnimation(bool overrideWhimsy = false)
    {
        // A punch in progress blocks the stun animation, so a stun during a toss shows no stumble.
        if (!isPunching)
        {
            // Only set these new sprites if they are not already set
            if (bodyAnimator.CurrentClip == null ||
                bodyAnimator.CurrentClip != null &&
                bodyAnimator.CurrentClip.name != (((whimsy.enabled == true && overrideWhimsy == false) ? "cupcake_" : string.Empty) + "stumble_body"))
            {
                // Shooting & Retracting
                if (shoot.enabled || retract.enabled)
                {
                    // Enabling and then disabling the retract behaviour in this order runs its
                    // OnEnable and then its OnDisable, and leaves both grab behaviours off.
                    shoot.enabled = false;
                    retract.enabled = true;
                    retract.enabled = false;
                }

                // An open door (any state but 0) is sent to state 3, the same state SoftUpdate
                // sets when the close countdown expires.
                if (doorState != 0)
                {
                    doorState = 3;
                }

                headAnimator.PlayFromFrame("stumble_blank", 0);
                // Built the same way as the guard's expected name: "cupcake_stumble_body" while
                // whimsy is on without an override, otherwise "stumble_body".
                bodyAnimator.PlayFromFrame(((whimsy.enabled == true && overrideWhimsy == false) ? "cupcake_" : string.Empty) + "stumble_body", 0);
                leftArmAnimator.PlayFromFrame("stumble_blank", 0);
                rightArmAnimator.PlayFromFrame("stumble_blank", 0);
                legsAnimator.PlayFromFrame("stumble_blank", 0);
                legsFrontAnimator.PlayFromFrame("stumble_blank", 0);
                backpackAnimator.PlayFromFrame("stumble_blank", 0);
                // The stumble, like the other non-running poses here, is drawn entirely by the
                // body clip, so the door is hidden along with the blanked parts.
                doorTransform.gameObject.SetActive(false);

                // Cleared only when the stumble actually starts; if the guard skips, the current
                // flags are left as they were.
                isGrabbing = false;
                isPunching = false;
                isStuffing = false;
            }
        }
    }

    /// <summary>
    /// Play the chest bump animation.
    /// </summary>
    public override void PlayChestBumpAnimation()
    {
        // Only do the chest bump animation if the body is the cupcake one and the player is not stunned.
        if (whimsy.enabled == true && stunned.enabled == false)
        {
            // Set the animations.
            headAnimator.PlayFromFrame("stumble_blank", 0);
            // The bump exists only for the cupcake body and never while stunned; the completion
            // handler is attached to the body animator after all parts are set.
            bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFromFrame("stumble_blank", 0);
            legsFrontAnimator.PlayFromFrame("stumble_blank", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            // The door is hidden because the cupcake bump body is drawn as a single sprite.
            doorTransform.gameObject.SetActive(false);

            // Play the animation.
            bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
        }

        // These two flags are cleared whether or not the bump played, so calling this ends a punch
        // state even for the normal body.
        isPunching = false;
        isStuffing = false;
    }

    /// <summary>
    /// Play the toss animation.
    /// </summary>
    /// <param name="objs">objs</param> 
    public override void PlayBossUppercutAnimation(List<GameObject> objs = null)
    {
        // The guard checks for "uppercut" in the body clip name, while the clips started below are
        // named "minion_toss" or "boss_toss".
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("uppercut") == false)
        {
            // Shooting & Retracting
            isGrabbing = false;
            // isPunching is set true, so PlayRunningAnimation and PlayStunnedAnimation do nothing
            // until a later call clears it.
            isPunching = true;
            isStuffing = false;

            // The Blitz effect hit boxes are switched off before the toss begins.
            TurnOffBlitzEffectHitBoxes();

            // Reset speed
			movement.ResetCurrentSpeed();

            // The list is kept so the toss completion handler can act on the same objects; it may
            // be null.
            objectsBeingPunched = objs;

            // Stunned
            if (stunned.enabled == true)
            {
                // Every status effect is cancelled so that none of them can replace the toss pose
                // while it plays.
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            // Slow
            if (slow.enabled == true)
            {
                // Slow and full slow dissipate their visual effect as well and reset the face to
                // the normal expression with no priority.
                slow.enabled = false;
                slow.DissipateEffect();
                PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
            }

            // Full slow
            if (fullSlow.enabled == true)
            {
                fullSlow.enabled = false;
                fullSlow.DissipateEffect();
                PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
            }

            // Minions get a different toss animation than bosses
            headAnimator.PlayFromFrame("stumble_blank", 0);
            // The minion toss is used only when a list is given and its first object's name
            // contains "minion"; a null list or any other first name plays "boss_toss".
            bodyAnimator.PlayFromFrame(((objs != null && objs[0].name.Contains("minion") == true) ? "minion" : "boss") + "_toss", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            // The legs and front legs keep their run clip from their current frame, so the stride
            // continues under the toss.
            legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
            legsFrontAnimator.PlayFromFrame("run_legs_front", legsFrontAnimator.CurrentFrame);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            // The completion handler is attached after the door is hidden and all parts are set.
            doorTransform.gameObject.SetActive(false);

            // Play the animation.
            bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
        }
    }

    /// <summary>
    /// Play the freezing animation.
    /// </summary>
    public override void PlayFreezingAnimation(bool behind)
    {
        // Only set these new sprites if they are not already set.
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("freez") == false)
        {
            // Shooting & Retracting
            if (shoot.enabled || retract.enabled)
            {
                // Same cancel sequence as the stun: the retract behaviour is enabled and then
                // disabled, so both grab behaviours end up off.
                shoot.enabled = false;
                retract.enabled = true;
                retract.enabled = false;
            }

            // Stunned
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }

            // Entering the freeze sends an open door to state 3, like the stun and the close
            // countdown.
            if (doorState != 0)
            {
                doorState = 3;
            }

            headAnimator.PlayFromFrame("stumble_blank", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            // The legs continue their run from the current frame while the upper parts are
            // blanked.
            legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
            legsFrontAnimator.PlayFromFrame("run_legs_front", legsFrontAnimator.CurrentFrame);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);
            // The behind flag selects "freezing_body_behind" instead of "freezing_body"; the
            // guard's "freez" substring matches both names.
            bodyAnimator.PlayFromFrame("freezing_body" + (behind ? "_behind" : string.Empty), 0);

            // Play the animation.
            bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

            // Grab, punch and stuff states end, and the frozen sound plays only when the freeze
            // actually starts.
            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
            // Because of the guard, calling this again during the freeze plays no second sound.
            BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND, 1f, null);
        }
    }

    /// <summary>
    /// Play the frozen shake animation.
    /// </summary>
    /// <param name="index">index</param>
    public override void PlayFrozenShakeAnimation(int index)
    {
        // Only set these new sprites if they are not already set.
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("frozen") == true)
        {
            // Unlike most guards here, this one acts only while a "frozen" clip is playing (or no
            // clip at all), so a shake cannot start from running.
            headAnimator.PlayFromFrame("stumble_blank", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
            legsFrontAnimator.PlayFromFrame("run_legs_front", legsFrontAnimator.CurrentFrame);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);

            // Set that the frozen icon is not ready
            frozen.isReadyForTaps = false;

            // The index is appended to the clip name: index 2 plays "frozen_shake_body_2", and a
            // clip with that name must exist.
            bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);

            // Play the animation.
            bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

            // The shake attaches the same completion handler as the freeze, so both end through
            // OnFreezingAnimationComplete.
            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
            // The small ice-break sound plays on every shake that passes the guard.
            BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL, 1f, null);
        }
    }

    /// <summary>
    /// Play the unfrozen animation.
    /// </summary>
    public override void PlayUnfrozenAnimation()
    {
        // Only set these new sprites if they are not already set.
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("frozen") == true)
        {
            // Only acts while in a frozen clip (or with no clip), the same entry rule as the
            // shake.
            headAnimator.PlayFromFrame("stumble_blank", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
            legsFrontAnimator.PlayFromFrame("run_legs_front", legsFrontAnimator.CurrentFrame);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);
            // The body plays "unfreeze_body", and OnUnfreezingAnimationComplete is attached right
            // after this.
            bodyAnimator.PlayFromFrame("unfreeze_body", 0);

            // Play the animation.
            bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;

            // Create ice chips.
            GameObject smallIceChunks = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn
                (bodyTransform.position, Quaternion.identity, new Vector3(), null);
            // The pooled "frozenIceExplosion" object is spawned at the body's world position and
            // bursts 20 particles at once.
            ParticleSystem system = smallIceChunks.GetComponent<ParticleSystem>();
            system.Emit(20);
            // Enabling DestroyAfterDelayBehavior on the spawned object gives its cleanup to that
            // behaviour.
            smallIceChunks.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
            // The large ice-break sound marks the full break out, while each shake uses the small
            // one.
            BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE, 1f, null);
        }
    }

    /// <summary>
    /// Play the game over animation.
    /// </summary>
    public override void PlayGameOverAnimation()
    {
        // Only set these new sprites if they are not already set
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("stop") == false)
        {
            // Shooting & Retracting
            if (shoot.enabled || retract.enabled)
            {
                // A grab in progress is cancelled the same way as in the stun and the freeze.
                shoot.enabled = false;
                retract.enabled = true;
                retract.enabled = false;
            }

            // Stunned
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            headAnimator.PlayFromFrame("stumble_blank", 0);
            // Game over shows only the "stop_running" body clip; the guard matches on "stop", so
            // repeated calls do not restart it.
            bodyAnimator.PlayFromFrame("stop_running", 0);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFromFrame("stumble_blank", 0);
            legsFrontAnimator.PlayFromFrame("stumble_blank", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);
            // stop smoke
            smoke1.enableEmission = false;
            // Smoke is switched off here, while the shadow and renderers are left as they are.
            smoke2.enableEmission = false;
            smoke3.enableEmission = false;
            smoke4.enableEmission = false;
            smoke5.enableEmission = false;
            smoke6.enableEmission = false;

            // Clearing these flags does not bring back running, because the body clip no longer
            // contains "run".
            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
        }
    }

    /// <summary>
    /// Play the victory run animation.
    /// </summary>
    public override void PlayVictoryRunAnimation()
    {
        // Only set these new sprites if they are not already set
        if (bodyAnimator.CurrentClip == null || bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("victory_walk") == false)
        {
            // Stunned
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            headAnimator.PlayFromFrame("victory_walk_head", 0);
            // Every time argument is read from the legs before they change clip, so the body
            // starts the walk at the legs' running phase.
            bodyAnimator.PlayFrom("victory_walk_body", legsAnimator.ClipTimeSeconds);
            leftArmAnimator.PlayFromFrame("victory_walk_left_arm", 0);
            rightArmAnimator.PlayFromFrame("victory_walk_right_arm", 0);
            // The legs take their own old run time as they switch to the walk clip; the front legs
            // then read the time the legs have just been given.
            legsAnimator.PlayFrom("victory_walk_legs", legsAnimator.ClipTimeSeconds);
            legsFrontAnimator.PlayFrom("victory_walk_legs_front", legsAnimator.ClipTimeSeconds);
            backpackAnimator.PlayFrom("victory_walk_backpack", legsAnimator.ClipTimeSeconds);

            // The door stays visible during the walk because SoftUpdate positions it for
            // "victory_walk" frames.
            doorTransform.gameObject.SetActive(true);

            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
        }
    }

    /// <summary>
    /// Play the victory punch animation.
    /// </summary>
    public override void PlayVictoryPunchAnimation()
    {
        // Only set these new sprites if they are not already set
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("victory") == false)
        {
            // Stunned
            if (stunned.enabled == true)
            {
                // The guard matches any clip containing "victory", so the punch does not start
                // while the victory walk or victory stand is playing.
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            // noMoreRunning blocks PlayRunningAnimation from now on unless it is called with
            // overrideWhimsy true.
            noMoreRunning = true;
            headAnimator.PlayFromFrame("stumble_blank", 0);
            // The body and legs start at time 0 on their victory clips, and the front legs start
            // at frame 0.
            bodyAnimator.PlayFrom("victory_body", 0.0f);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFrom("victory_legs", 0.0f);
            legsFrontAnimator.PlayFromFrame("victory_legs_front", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);

            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
        }
    }

    /// <summary>
    /// Play the victory standing animation.
    /// </summary>
    public override void PlayVictoryStandingAnimation()
    {
        // Only set these new sprites if they are not already set
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("victory_stand") == false)
        {
            // Stunned
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            // Standing also blocks running unless it is overridden.
            noMoreRunning = true;
            headAnimator.PlayFromFrame("stumble_blank", 0);
            // The body takes the left arm's clip time, read before the left arm is blanked on the
            // next line.
            bodyAnimator.PlayFrom("victory_stand_body", leftArmAnimator.ClipTimeSeconds);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            // All lower parts are blanked, so only the body clip draws the standing pose.
            legsAnimator.PlayFrom("stumble_blank", 0.0f);
            legsFrontAnimator.PlayFromFrame("stumble_blank", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);

            isGrabbing = false;
            isPunching = false;
            isStuffing = false;
        }
    }

    /// <summary>
    /// Play the victory jump animation.
    /// </summary>
    public override void PlayVictoryJumpAnimation()
    {
        // Only set these new sprites if they are not already set
        if (bodyAnimator.CurrentClip == null ||
            bodyAnimator.CurrentClip != null &&
            bodyAnimator.CurrentClip.name.Contains("victory_jump") == false)
        {
            // Stunned
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }

            // Frozen
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }

            // Uses the same clips as the victory punch; the difference is the jump movement
            // behaviour enabled below.
            noMoreRunning = true;
            headAnimator.PlayFromFrame("stumble_blank", 0);
            bodyAnimator.PlayFrom("victory_body", 0.0f);
            leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
            legsAnimator.PlayFrom("victory_legs", 0.0f);
            legsFrontAnimator.PlayFromFrame("victory_legs_front", 0);
            backpackAnimator.PlayFromFrame("stumble_blank", 0);
            doorTransform.gameObject.SetActive(false);

            isGrabbing = false;
            isPunching = false;
            isStuffing = false;

            // VictoryJumpMovementBehavior is looked up on this GameObject at call time, and the
            // line after throws if it is missing.
            VictoryJumpMovementBehavior victoryJump = GetComponent<VictoryJumpMovementBehavior>();
            victoryJump.enabled = true;
        }
    }

    /// <summary>
    /// Place the head to match the body's current frame.
    /// </summary>
    protected override void PlaceHead()
    {
        float headX = 0.0f;
        float headY = 0.0f;

        // The head heights follow the body bob: the head is lowest on frames 6 and 7 (0.1630) and
        // highest on frames 3 and 4 (0.1938), while x stays at 0.0872.
        switch (bodyAnimator.CurrentFrame)
        {
            // These are the same values SoftUpdate uses for the head during the victory walk; a
            // frame outside 0 to 7 leaves the head at 0, 0.
            case 0:
                headX = 0.08718061f;
                headY = 0.1685946f;
                break;
            case 1:
                headX = 0.08718061f;
                headY = 0.1752776f;
                break;
            case 2:
                headX = 0.08718061f;
                headY = 0.1812927f;
                break;
            case 3:
                headX = 0.08718061f;
                headY = 0.1938446f;
                break;
            case 4:
                headX = 0.08718061f;
                headY = 0.1938446f;
                break;
            case 5:
                headX = 0.08718061f;
                headY = 0.1747637f;
                break;
            case 6:
                headX = 0.08718061f;
                headY = 0.1629615f;
                break;
            case 7:
                headX = 0.08718061f;
                headY = 0.1629615f;
                break;
        }

        // Sync head to body position
        head.localPosition = new Vector3(headX, headY, head.localPosition.z);
    }

    /// <summary>
    /// Set the color of the character.
    /// </summary>
    /// <param name="color">Desired color.</param>
    public override void SetColor(Color color)
    {
        // Set color on all the sprites.
        headSprite.color = color;
        // The tint covers the body parts, the door, the grab and the chain; the smoke and the
        // shadow keep their own colours.
        bodySprite.color = color;
        leftArmSprite.color = color;
        rightArmSprite.color = color;
        legsSprite.color = color;
        legsFrontSprite.color = color;
        backpackSprite.color = color;
        doorSprite.color = color;
        grabSprite.color = color;
        chainSprite.color = color;
    }

    /// <summary>
    /// Pause or Resume certain particles / animations.
    /// </summary>
    /// <param name="animations">List of animations to pause or resume.</param>
    /// <param name="pause">>True to pause false to resume.</param>
    public override void PauseAnimations(List<int> animations, bool pause)
    {
        // Index map: 0 head, 1 body, 2 left arm, 3 right arm, 4 legs, 5 front legs, 6 backpack, 7
        // to 12 smoke 1 to 6. Indices outside 0 to 12 are ignored, duplicates act once, and an
        // empty list does nothing.
        if (animations.Contains(0))
        {
            if (pause == true)
            {
                headAnimator.Pause();
            }
            else
            {
                headAnimator.Resume();
            }
        }

        if (animations.Contains(1))
        {
            if (pause == true)
            {
                bodyAnimator.Pause();
            }
            else
            {
                bodyAnimator.Resume();
            }
        }

        if (animations.Contains(2))
        {
            if (pause == true)
            {
                leftArmAnimator.Pause();
            }
            else
            {
                leftArmAnimator.Resume();
            }
        }

        if (animations.Contains(3))
        {
            if (pause == true)
            {
                rightArmAnimator.Pause();
            }
            else
            {
                rightArmAnimator.Resume();
            }
        }

        if (animations.Contains(4))
        {
            if (pause == true)
            {
                legsAnimator.Pause();
            }
            else
            {
                legsAnimator.Resume();
            }
        }

        if (animations.Contains(5))
        {
            if (pause == true)
            {
                legsFrontAnimator.Pause();
            }
            else
            {
                legsFrontAnimator.Resume();
            }
        }

        if (animations.Contains(6))
        {
            if (pause == true)
            {
                backpackAnimator.Pause();
            }
            else
            {
                backpackAnimator.Resume();
            }
        }

        // The smoke is resumed by ParticleSystem.Play, which resumes a paused system; resuming
        // smoke does not check whether it was paused.
        if (animations.Contains(7))
        {
            if (pause == true)
            {
                smoke1.Pause();
            }
            else
            {
                smoke1.Play();
            }
        }

        if (animations.Contains(8))
        {
            if (pause == true)
            {
                smoke2.Pause();
            }
            else
            {
                smoke2.Play();
            }
        }

        if (animations.Contains(9))
        {
            if (pause == true)
            {
                smoke3.Pause();
            }
            else
            {
                smoke3.Play();
            }
        }

        if (animations.Contains(10))
        {
            if (pause == true)
            {
                smoke4.Pause();
            }
            else
            {
                smoke4.Play();
            }
        }

        if (animations.Contains(11))
        {
            if (pause == true)
            {
                smoke5.Pause();
            }
            else
            {
                smoke5.Play();
            }
        }

        if (animations.Contains(12))
        {
            if (pause == true)
            {
                smoke6.Pause();
            }
            else
            {
                smoke6.Play();
            }
        }
    }

    /// <summary>
    /// Pauses all animations
    /// </summary>
    public override void PauseAllAnimations()
    {
        // Covers every index 0 to 12, then sets isPaused so other code can tell the character is
        // frozen in place.
        PauseAnimations(new List<int>()
            {
                0,1,2,3,4,5,6,7,8,9,10,11,12
            }, true);
        isPaused = true;
    }

    /// <summary>
    /// Resumes all animations
    /// </summary>
    public override void ResumeAllAnimations()
    {
        // The exact reverse of PauseAllAnimations: every part resumes and isPaused is cleared.
        PauseAnimations(new List<int>()
            {
                0,1,2,3,4,5,6,7,8,9,10,11,12
            }, false);
        isPaused = false;
    }

    /// <summary>
    /// Make the character visible (or invisible).
    /// </summary>
    /// <param name="visible">True = visible. False = Invisible.</param>
    /// <param name="hideMisc">True = Hide the character's "helpers" (shadows, vortex, also any other particles as a rule). This Prevents the character from being invisible and still interacting</param>
    /// <param name="disableBehaviors">Prevents behaviors from messing up when the player is playing the tutorial</param>
    public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
    {
        // disableBehaviors switches off stun, freeze, whimsy and fever and ends any blink before
        // the renderers change; slow and full slow are not touched.
        if (disableBehaviors)
        {
            if (stunned.enabled == true)
            {
                stunned.enabled = false;
            }
            
            if (frozen.enabled == true)
            {
                frozen.enabled = false;
            }

            // Reverse
            if (whimsy.enabled == true)
            {
                whimsy.enabled = false;
            }

            // Fever
            if (fire.enabled == true)
            {
                fire.enabled = false;
            }
            
            // The blink is stopped so it cannot toggle a renderer back after it has been hidden.
            if (isBlinking == true)
            {
                StopBlinkingAnimation();
            }
        }

        // Only the mesh renderers change, so the animators keep running while the character is
        // hidden and the pose is current when it is shown again.
        headMesh.enabled = visible;
        bodyMesh.enabled = visible;
        leftArmMesh.enabled = visible;
        rightArmMesh.enabled = visible;
        legsMesh.enabled = visible;
        legsFrontMesh.enabled = visible;
        backpackMesh.enabled = visible;
        doorMesh.enabled = visible;

        // Just make it invisible!
        if (hideMisc)
        {
            // hideMisc also covers the shadow and the smoke. Clear runs when showing as well as
            // hiding, so any particles already emitted disappear in both cases.
            shadow.GetComponent<MeshRenderer>().enabled = visible;
            smoke1.enableEmission = visible;
            smoke2.enableEmission = visible;
            smoke3.enableEmission = visible;
            smoke4.enableEmission = visible;
            smoke5.enableEmission = visible;
            smoke6.enableEmission = visible;
            // Clear removes particles already in flight; without it the old trail would keep
            // drifting while the character is hidden.
            smoke1.Clear();
            smoke2.Clear();
            smoke3.Clear();
            smoke4.Clear();
            smoke5.Clear();
            smoke6.Clear();
        }

        // isVisible is updated last, so it matches the renderer state after the call.
        isVisible = visible;
    }
}
