/*
 * Drives the layered sprite rig of a goalkeeper-blitz player. Awake caches the transforms,
 * sprites, animators and effect components under the "sprites" child, and OnEnable/OnDisable add
 * and remove SoftUpdate in the soft-pause manager's LateSoftUpdate pass. Each SoftUpdate keeps the
 * body and right-arm run clips in step with the legs, counts down the door close timer and reacts
 * to game speed changes. During run or victory_walk clips it also moves the head, arms, door and
 * smoke to per-frame offsets keyed on the body animator's current frame. SetDoorSprite runs a
 * small door state machine whose frame, joined with the body frame, picks the door sprite, and
 * PlaceHead reuses the victory_walk head offsets while an expression clip plays on the head.
 */
using UnityEngine;

public class GoalkeeperBlitzAnimationController : PlayerAnimationController
{
    private void Awake()
    {
        // Stores this controller as mInstance before any lookup, so mInstance points at the most
        // recently awakened controller.
        mInstance = this;
        // Every named child looked up below must exist. FindChild returns null for a missing name,
        // and the GetComponent call that follows it would then throw, stopping Awake part way
        // through.
        Transform sprites = transform.FindChild("sprites");

        head = sprites.FindChild("head");
        headSprite = head.GetComponent<tk2dSprite>();
        headAnimator = head.GetComponent<tk2dSpriteAnimator>();
        headMesh = head.GetComponent<MeshRenderer>();

        bodyTransform = sprites.FindChild("body");
        bodySprite = bodyTransform.GetComponent<tk2dSprite>();
        bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();

        leftArm = sprites.FindChild("left arm");
        leftArmSprite = leftArm.GetComponent<tk2dSprite>();
        leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
        leftArmMesh = leftArm.GetComponent<MeshRenderer>();

        rightArm = sprites.FindChild("right arm");
        rightArmSprite = rightArm.GetComponent<tk2dSprite>();
        rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
        rightArmMesh = rightArm.GetComponent<MeshRenderer>();

        Transform legs = sprites.FindChild("legs");
        legsSprite = legs.GetComponent<tk2dSprite>();
        legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
        legsMesh = legs.GetComponent<MeshRenderer>();

        // The flash is a child of the body, not of "sprites", so it moves with the body transform.
        flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

        doorTransform = bodyTransform.FindChild("door");
        doorSprite = doorTransform.GetComponent<tk2dSprite>();
        doorMesh = doorTransform.GetComponent<MeshRenderer>();

        // The door sprite name is doorPrefix + doorFrameName + doorFrame. The starting values give
        // "goalkeeperblitz-walk-doors-01-2".
        doorPrefix = "goalkeeperblitz-walk-doors-";
        doorFrameName = "01-";

        // Frame 2 with state 0 and doorHasOpened false is the closed door, the same values case 0
        // of SetDoorSprite writes.
        doorFrame = 2;
        doorState = 0;
        doorHasOpened = false;

        // The vortex sits under the door transform, so it follows every door offset applied in
        // SoftUpdate.
        Transform vortexTransform = doorTransform.Find("vortex");
        vortexMesh = vortexTransform.GetComponent<MeshRenderer>();
        vortexAnimator = vortexTransform.GetComponent<tk2dSpriteAnimator>();

        // The smoke transforms are kept, not just their particle systems, because SoftUpdate moves
        // them each frame.
        smoke1Transform = sprites.FindChild("smoke 1");
        smoke1 = smoke1Transform.GetComponent<ParticleSystem>();

        smoke2Transform = sprites.FindChild("smoke 2");
        smoke2 = smoke2Transform.GetComponent<ParticleSystem>();

        grab = transform.FindChild("grab");
        // The grab position is a child of the right arm, so it follows the per-frame right-arm
        // offsets.
        grabLocator = rightArm.FindChild("grab position");
        chain = sprites.FindChild("chain");
        shoot = grab.GetComponent<GrabExpandBehavior>();
        retract = grab.GetComponent<GrabRetractBehavior>();
        grabSprite = grab.GetComponent<tk2dSprite>();
        chainSprite = chain.GetComponent<tk2dSprite>();

        shadow = sprites.FindChild("shadow");

        stunned = GetComponent<StunnedBehavior>();
        frozen = GetComponent<FrozenBehavior>();
        whimsy = GetComponent<WhimsyTransformBehavior>();
        fire = GetComponent<FireBehavior>();
        slow = GetComponent<SlowPlayerBehavior>();
        fullSlow = GetComponent<FullSlowPlayerBehavior>();
        slowedSmoke = transform.FindChildRecursive("slowed smoke").GetComponent<ParticleSystem>();

        Transform slowedEffectTransform = transform.FindChildRecursive("slowed effect");
        slowedEffectMesh = slowedEffectTransform.GetComponent<MeshRenderer>();
        slowedEffectAnimator = slowedEffectTransform.GetComponent<tk2dSpriteAnimator>();

        // Starting at 0 makes the first SoftUpdate call UpdateFPS whenever the current game speed
        // is not 0.
        lastGameSpeed = 0f;
        lastSpriteFrame = -1;
        movement = GetComponent<PlayerMovementBehavior>();

        smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
        smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

        isBlinking = false;

        // Points the main camera's relative-movement behaviour at this player. This needs
        // Camera.main to exist and to carry that component.
        relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        relativeMovement.target = this.transform;
    }

    private void OnEnable()
    {
        // The pause flag is cleared and PlayRunningAnimation is called before SoftUpdate is
        // registered, so the first soft update comes after both.
        isPaused = false;

        PlayRunningAnimation(false, 0, false, 1f);
        isVisible = true;

        // SoftUpdate runs in the LateSoftUpdate pass. OnDisable removes the same delegate, so a
        // disabled controller gets no soft updates.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        // Removes exactly the handler OnEnable added, so repeated enable and disable cycles never
        // register it twice.
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (isBlinking)
        {
            BlinkUpdate();
        }

        // Body and right arm follow the legs. When the body plays a clip whose name contains "run"
        // and its clip time differs from the legs, PlayFrom restarts it at the legs' time so both
        // layers show the same pose.
        if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run"))
        {
            if (bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds)
            {
                bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
            }

            // The right arm is re-synced only when it is also on a run clip, so any other arm clip
            // keeps its own timing.
            if (rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name.Contains("run"))
            {
                if (rightArmAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds)
                {
                    rightArmAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
                }
            }
        }

        // SetDoorSprite arms this timer when an opening finishes. Once it crosses to zero or
        // below, any door that is not closed (state 0) is set to state 3, closing.
        if (timeUntilDoorClose > 0f)
        {
            timeUntilDoorClose -= Time.deltaTime;

            if (timeUntilDoorClose <= 0f)
            {
                // Only a door that is not closed starts closing
                if (doorState != 0)
                {
                    doorState = 3;
                }
            }
        }

        // UpdateFPS(20f) runs only on the update where SpeedManager's currentSpeed differs from
        // the value stored last time, not on every update.
        if (SpeedManager.instance.currentSpeed != lastGameSpeed)
        {
            UpdateFPS(20f);
        }

        lastGameSpeed = SpeedManager.instance.currentSpeed;

        // Clip names are matched by substring, so a clip such as "cupcake_run" also takes this
        // offset path.
        if (bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk"))
        {
            // Every offset starts at zero. Body frames outside 0–13 put all six parts at local
            // (0,0). On run clips the head and left arm also stay at (0,0), because only
            // victory_walk frames set them.
            float rightArmPosX = 0f, rightArmPosY = 0f, doorPosX = 0f, doorPosY = 0f;
            float smoke1PosX = 0f, smoke1PosY = 0f, smoke2PosX = 0f, smoke2PosY = 0f;
            float headPosX = 0f, headPosY = 0f, leftArmPosX = 0f, leftArmPosY = 0f;

            if (bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk"))
            {
                // The offsets are keyed on the body frame. doorFrameName is the frame plus one,
                // zero-padded ("01-" for frame 0, "14-" for frame 13), so the door art matches the
                // body pose.
                switch (bodyAnimator.CurrentFrame)
                {
                    case 0:
                        // For example, on victory_walk frame 0 the head goes to (-0.0188, 0.1625).
                        // PlaceHead uses the same table for expressions.
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.01876307f;
                            headPosY = 0.1624903f;

                            leftArmPosX = 0.05945808f;
                            leftArmPosY = 0.09374321f;
                        }

                        rightArmPosX = -0.06862676f;
                        rightArmPosY = -0.05955961f;

                        doorPosX = 0.03123993f;
                        doorPosY = -0.006260887f;
                        doorFrameName = "01-";

                        smoke1PosX = -0.1342203f;
                        smoke1PosY = 0.2319621f;

                        smoke2PosX = 0.007609785f;
                        smoke2PosY = 0.2541898f;

                        break;

                    case 1:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.006318092f;
                            headPosY = 0.1500453f;

                            leftArmPosX = 0.07199872f;
                            leftArmPosY = 0.08130893f;
                        }

                        rightArmPosX = -0.06236732f;
                        rightArmPosY = -0.05955961f;

                        doorPosX = 0.04374927f;
                        doorPosY = -0.02504517f;
                        doorFrameName = "02-";

                        smoke1PosX = -0.1205156f;
                        smoke1PosY = 0.2260888f;

                        smoke2PosX = 0.009567499f;
                        smoke2PosY = 0.2444009f;

                        break;

                    case 2:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = 0.006072938f;
                            headPosY = 0.1373711f;

                            leftArmPosX = 0.0843907f;
                            leftArmPosY = 0.0624163f;
                        }

                        rightArmPosX = -0.04984844f;
                        rightArmPosY = -0.07207851f;

                        doorPosX = 0.05625007f;
                        doorPosY = -0.04374957f;
                        doorFrameName = "03-";

                        smoke1PosX = -0.1048535f;
                        smoke1PosY = 0.206511f;

                        smoke2PosX = 0.02327204f;
                        smoke2PosY = 0.2228654f;

                        break;

                    case 3:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = 0.0125981f;
                            headPosY = 0.1499195f;

                            leftArmPosX = 0.09066999f;
                            leftArmPosY = 0.06869556f;
                        }

                        rightArmPosX = -0.04358906f;
                        rightArmPosY = -0.05955964f;

                        doorPosX = 0.056251f;
                        doorPosY = -0.03125143f;
                        doorFrameName = "04-";

                        smoke1PosX = -0.09506464f;
                        smoke1PosY = 0.2202155f;

                        smoke2PosX = 0.0428499f;
                        smoke2PosY = 0.2189498f;

                        break;

                    case 4:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = 0.01879156f;
                            headPosY = 0.1626113f;

                            leftArmPosX = 0.09686613f;
                            leftArmPosY = 0.08748946f;
                        }

                        rightArmPosX = -0.03116983f;
                        rightArmPosY = -0.04661599f;

                        doorPosX = 0.05624976f;
                        doorPosY = -0.01249951f;
                        doorFrameName = "05-";

                        smoke1PosX = -0.09114915f;
                        smoke1PosY = 0.2358777f;

                        smoke2PosX = 0.04872322f;
                        smoke2PosY = 0.234612f;

                        break;

                    case 5:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = 0.01249069f;
                            headPosY = 0.1687469f;

                            leftArmPosX = 0.09062093f;
                            leftArmPosY = 0.09375858f;
                        }

                        rightArmPosX = -0.03792959f;
                        rightArmPosY = -0.0408219f;

                        doorPosX = 0.04999958f;
                        doorPosY = -0.006250218f;
                        doorFrameName = "06-";

                        smoke1PosX = -0.0950647f;
                        smoke1PosY = 0.2456666f;

                        smoke2PosX = 0.03501868f;
                        smoke2PosY = 0.2444008f;

                        break;

                    case 6:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = 0f;
                            headPosY = 0.1750109f;

                            leftArmPosX = 0.07813042f;
                            leftArmPosY = 0.1000081f;
                        }

                        rightArmPosX = -0.04951793f;
                        rightArmPosY = -0.03406212f;

                        doorPosX = 0.0499821f;
                        doorPosY = -0.000001803041f;
                        doorFrameName = "07-";

                        smoke1PosX = -0.1126848f;
                        smoke1PosY = 0.2476245f;

                        smoke2PosX = 0.01348311f;
                        smoke2PosY = 0.2541898f;

                        break;

                    case 7:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.006331444f;
                            headPosY = 0.1750109f;

                            leftArmPosX = 0.07185698f;
                            leftArmPosY = 0.1062566f;
                        }

                        rightArmPosX = -0.05627352f;
                        rightArmPosY = -0.04055455f;

                        doorPosX = 0.03749976f;
                        doorPosY = 0.006250426f;
                        doorFrameName = "08-";

                        smoke1PosX = -0.1185582f;
                        smoke1PosY = 0.2378355f;

                        smoke2PosX = 0.007609725f;
                        smoke2PosY = 0.2502742f;

                        break;

                    case 8:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.0187521f;
                            headPosY = 0.1686628f;

                            leftArmPosX = 0.05939806f;
                            leftArmPosY = 0.09998706f;
                        }

                        rightArmPosX = -0.06212229f;
                        rightArmPosY = -0.05927081f;

                        doorPosX = 0.03749976f;
                        doorPosY = 0.0000003725290f;
                        doorFrameName = "09-";

                        smoke1PosX = -0.1303049f;
                        smoke1PosY = 0.2280466f;

                        smoke2PosX = -0.008052588f;
                        smoke2PosY = 0.2444009f;

                        break;

                    case 9:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.02495646f;
                            headPosY = 0.1561038f;

                            leftArmPosX = 0.05943692f;
                            leftArmPosY = 0.09373561f;
                        }

                        rightArmPosX = -0.0688315f;
                        rightArmPosY = -0.06496394f;

                        doorPosX = 0.03750011f;
                        doorPosY = -0.01250635f;
                        doorFrameName = "10-";

                        smoke1PosX = -0.1361783f;
                        smoke1PosY = 0.2162999f;

                        smoke2PosX = -0.01392591f;
                        smoke2PosY = 0.2326542f;

                        break;

                    case 10:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.03737926f;
                            headPosY = 0.1437359f;

                            leftArmPosX = 0.04686993f;
                            leftArmPosY = 0.08123073f;
                        }

                        rightArmPosX = -0.08138531f;
                        rightArmPosY = -0.09103736f;

                        doorPosX = 0.01874869f;
                        doorPosY = -0.02500497f;
                        doorFrameName = "11-";

                        smoke1PosX = -0.1459672f;
                        smoke1PosY = 0.196722f;

                        smoke2PosX = -0.02958816f;
                        smoke2PosY = 0.226781f;

                        break;

                    case 11:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.03737926f;
                            headPosY = 0.1565315f;

                            leftArmPosX = 0.04684365f;
                            leftArmPosY = 0.1000207f;
                        }

                        rightArmPosX = -0.08114564f;
                        rightArmPosY = -0.07833795f;

                        doorPosX = 0.02500765f;
                        doorPosY = -0.006249934f;
                        doorFrameName = "12-";

                        smoke1PosX = -0.1440094f;
                        smoke1PosY = 0.2006376f;

                        smoke2PosX = -0.03350377f;
                        smoke2PosY = 0.2365699f;

                        break;

                    case 12:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.04990047f;
                            headPosY = 0.15623f;

                            leftArmPosX = 0.03437269f;
                            leftArmPosY = 0.1000011f;
                        }

                        rightArmPosX = -0.09455866f;
                        rightArmPosY = -0.08459736f;

                        doorPosX = 0.01874928f;
                        doorPosY = -0.000005796552f;
                        doorFrameName = "13-";

                        smoke1PosX = -0.1675027f;
                        smoke1PosY = 0.2065109f;

                        smoke2PosX = -0.05112386f;
                        smoke2PosY = 0.2385277f;

                        break;

                    case 13:
                        if (bodyAnimator.CurrentClip.name.Contains("victory_walk"))
                        {
                            headPosX = -0.04995126f;
                            headPosY = 0.1750121f;

                            leftArmPosX = 0.04062235f;
                            leftArmPosY = 0.1187519f;
                        }

                        rightArmPosX = -0.08740503f;
                        rightArmPosY = -0.05955961f;

                        doorPosX = 0.03125995f;
                        doorPosY = 0.01250626f;
                        doorFrameName = "14-";

                        smoke1PosX = -0.1537983f;
                        smoke1PosY = 0.2221732f;

                        smoke2PosX = -0.03546172f;
                        smoke2PosY = 0.2483166f;

                        break;
                }

                // Only x and y are replaced. Each part keeps its existing z, which preserves the
                // layer order between sprites.
                head.localPosition = new Vector3(headPosX, headPosY, head.localPosition.z);
                leftArm.localPosition = new Vector3(leftArmPosX, leftArmPosY, leftArm.localPosition.z);
                rightArm.localPosition = new Vector3(rightArmPosX, rightArmPosY, rightArm.localPosition.z);
                doorTransform.localPosition = new Vector3(doorPosX, doorPosY, doorTransform.localPosition.z);
                smoke1Transform.localPosition = new Vector3(smoke1PosX, smoke1PosY, smoke1Transform.localPosition.z);
                smoke2Transform.localPosition = new Vector3(smoke2PosX, smoke2PosY, smoke2Transform.localPosition.z);

                // Together with the check below, this calls SetDoorSprite exactly once per update.
                // SetDoorSprite can only set doorState to 0, so a state that is not 1 here cannot
                // become 1 before the second check.
                if (doorState != 1)
                {
                    SetDoorSprite();
                }
            }

            // The door advances one frame per soft update, and only while the body plays a run or
            // victory_walk clip.
            if (doorState == 1)
            {
                SetDoorSprite();
            }
        }

        // PlaceHead runs after the offsets were written above, so during an expression clip its
        // head position replaces the zero that run clips set.
        UpdateExpressionTimer();

        if (headAnimator.CurrentClip.name.Contains("expression"))
        {
            PlaceHead();
        }

        // Footstep sound: the tracked frame changes when the body frame changes, and the sound
        // plays when the new frame is 5. That gives one sound per pass through frame 5, not one
        // per update spent on it.
        if (bodyAnimator.CurrentClip.name.Contains("cupcake_run"))
        {
            if (bodyAnimator.CurrentFrame != lastLegFrame)
            {
                if (bodyAnimator.CurrentFrame == 5)
                {
                    BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND, 1f, null);
                }

                lastLegFrame = bodyAnimator.CurrentFrame;
            }
        }
        else
        {
            // Resetting to 0 outside cupcake_run lets frame 5 trigger the sound again after the
            // clip restarts.
            lastLegFrame = 0;
        }
    }

    /// <summary>
    /// Door states are 0 closed, 1 opening, 2 held open and 3 closing. doorState is first mapped to
    /// the effective state tempDoorState, which then moves doorFrame by at most one step per call.
    /// </summary>
    protected override void SetDoorSprite()
    {
        int tempDoorState = doorState;

        // A closing request waits until the door has fully opened and its close timer has run out.
        // Before that it is treated as state 1, which either finishes the opening or holds frame
        // 1.
        if (doorState == 3)
        {
            if (!doorHasOpened || timeUntilDoorClose > 0f)
            {
                tempDoorState = 1;
            }
            else
            {
                tempDoorState = 3;
            }
        }
        else if (doorState == 1)
        {
            // An opening request animates until doorHasOpened is set, then becomes state 2, which
            // holds the open frame.
            if (!doorHasOpened)
            {
                tempDoorState = 1;
            }
            else
            {
                tempDoorState = 2;
            }
        }

        switch (tempDoorState)
        {
            case 0:
                // Closed always shows frame 2 and clears doorHasOpened, so the next opening
                // request animates from the start.
                doorFrame = 2;
                doorHasOpened = false;
                break;

            case 1:
                if (!doorHasOpened)
                {
                    // Opening steps through frames 3, 4, 5 and 6. The step after 6 gives 7, which
                    // wraps to frame 1, the open pose, arms the close timer with timeToCloseDoor
                    // and marks the door opened.
                    doorFrame++;

                    if (doorFrame > 6)
                    {
                        doorFrame = 1;
                        timeUntilDoorClose = timeToCloseDoor;
                        doorHasOpened = true;
                    }
                }
                else
                {
                    // An opened door in state 1 (reached through a closing request whose timer is
                    // still running) holds frame 1.
                    doorFrame = 1;
                }

                break;

            case 2:
                // Held open always shows frame 1.
                doorFrame = 1;
                doorHasOpened = true;
                break;

            case 3:
                // Closing from the open frame 1 first jumps to 6, so the first decrement shows 5.
                if (doorFrame == 1)
                {
                    doorFrame = 6;
                }

                // From 5 the frames go 4, 3 and 2. The next call takes 2 down to 1, clamps back to
                // 2 and sets doorState to 0, so frame 2 is shown twice.
                doorFrame--;

                if (doorFrame < 2)
                {
                    doorFrame = 2;
                    // Door is now closed
                    doorState = 0;
                }

                break;
        }

        // For example, body frame 2 with doorFrame 4 gives "goalkeeperblitz-walk-doors-03-4".
        doorSprite.SetSprite(doorPrefix + doorFrameName + doorFrame);
    }

    /// <summary>
    /// Places the head from the body animator's current frame, using the same offsets as the
    /// victory_walk table, so an expression head lines up with the body pose.
    /// </summary>
    override protected void PlaceHead()
    {
        float posX = 0f, posY = 0f;

        // Body frames outside 0–13 match no case, and the head goes to local (0,0) with its z
        // unchanged.
        switch (bodyAnimator.CurrentFrame)
        {
            case 0:
                posX = -0.01876307f;
                posY = 0.1624903f;
                break;
            case 1:
                posX = -0.006318092f;
                posY = 0.1500453f;
                break;
            case 2:
                posX = 0.006072938f;
                posY = 0.1373711f;
                break;
            case 3:
                posX = 0.0125981f;
                posY = 0.1499195f;
                break;
            case 4:
                posX = 0.01879156f;
                posY = 0.1626113f;
                break;
            case 5:
                posX = 0.01249069f;
                posY = 0.1687469f;
                break;
            case 6:
                posX = 0f;
                posY = 0.1750109f;
                break;
            case 7:
                posX = -0.006331444f;
                posY = 0.1750109f;
                break;
            case 8:
                posX = -0.0187521f;
                posY = 0.1686628f;
                break;
            case 9:
                posX = -0.02495646f;
                posY = 0.1561038f;
                break;
            case 10:
                posX = -0.03737926f;
                posY = 0.1437359f;
                break;
            case 11:
                posX = -0.03737926f;
                posY = 0.1565315f;
                break;
            case 12:
                posX = -0.04990047f;
                posY = 0.15623f;
                break;
            case 13:
                posX = -0.04995126f;
                posY = 0.1750121f;
                break;
        }

        head.localPosition = new Vector3(posX, posY, head.localPosition.z);
    }
}
