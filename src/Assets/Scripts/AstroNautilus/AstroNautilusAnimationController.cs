/*
 * Drives the layered sprite rig of one playable character: head, body, right arm, legs and a bowl,
 * each with its own tk2d animator, plus a grab claw and chain. Awake caches every part by child
 * name. OnEnable starts the run cycle and hooks SoftUpdate into the soft-pause loop. On each late
 * soft update, SoftUpdate keeps body and legs in step and moves the arm, bowl, head and grab
 * anchor to hand-placed offsets for the frame on screen. The Play overrides switch the animators
 * to a state's clips together and reset the shared grabbing, punching and stuffing flags; several
 * chain follow-up clips through one-shot AnimationCompleted handlers that remove themselves before
 * acting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills in the base controller's part references and state flags for this rig and adds a fifth
/// animated part, the bowl, which the state methods drive alongside the other four parts.
/// </summary>
public class AstroNautilusAnimationController : PlayerAnimationController
{
  Transform myTransform, legsTransform, bowlTransform;
  tk2dSprite bowlSprite;
  tk2dSpriteAnimator bowlAnimator;
  MeshRenderer bowlMesh;
  /// <summary>
  /// Local positions taken in Awake before any animation moves them; PlayRunningAnimation puts the
  /// body back to defaultBodyPosition, and SoftUpdate restores the grab locator whenever the pull
  /// clip is not playing.
  /// </summary>
  Vector3 defaultBodyPosition, defaultGrabLocatorPosition;
  /// <summary>
  /// Child of the grab sprite whose local Y is set by SoftUpdate on each update; it sits lower
  /// while the anchor-in sprite is showing.
  /// </summary>
  Transform anchorPointTransform;
  /// <summary>
  /// Pooled anchor effect spawned when the victory walk's start clip ends and null otherwise; the
  /// mid-clip handler, PlayRunningAnimation and PlayVictoryJumpAnimation return it to
  /// victoryAnchorPool and clear this field.
  /// </summary>
  GameObject victoryAnchor;

  GameObjectPool victoryAnchorPool;
  
  /// <summary>
  /// Rate passed to UpdateFPS both when the game speed changes and when running resumes.
  /// </summary>
  const int expressionFramerate = 20;
  
  /// <summary>
  /// Starting Z depths of body and legs; PlaceBodyOnTop writes them back, either as captured or
  /// swapped between the two parts.
  /// </summary>
  float defaultBodyZ, defaultLegsZ;
  
  
  void Awake()
  {
    // Registers this rig as the base class's static instance; if more than one such controller
    // wakes, the last one wins.
    PlayerAnimationController.mInstance = this;
    myTransform = transform;
    
    // Every part is found by exact child name, so renaming a child in the prefab makes the chained
    // GetComponent calls below throw.
    Transform sprites = myTransform.FindChild("sprites");
    
    head = sprites.FindChild("head");
    headSprite = head.GetComponent<tk2dSprite>();
    headAnimator = head.GetComponent<tk2dSpriteAnimator>();
    headMesh = head.GetComponent<MeshRenderer>();
    
    bodyTransform = sprites.FindChild ("body");
    bodySprite = bodyTransform.GetComponent<tk2dSprite>();
    bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
    bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
    
    rightArm = sprites.FindChild("right arm");
    rightArmSprite = rightArm.GetComponent<tk2dSprite>();
    rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
    rightArmMesh = rightArm.GetComponent<MeshRenderer>();
    
    legsTransform = sprites.FindChild ("legs");
    legsSprite = legsTransform.GetComponent<tk2dSprite>();
    legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>();
    legsMesh = legsTransform.GetComponent<MeshRenderer>();
    
    bowlTransform = sprites.FindChild("bowl");
    bowlSprite = bowlTransform.GetComponent<tk2dSprite>();
    bowlAnimator = bowlTransform.GetComponent<tk2dSpriteAnimator>();
    bowlMesh = bowlTransform.GetComponent<MeshRenderer>();
    
    // The flash lives under the body rather than under sprites, so it moves with any body offset.
    flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
    
    // The vortex is a child of the bowl, so it moves with the bowl offsets that SoftUpdate
    // applies.
    Transform vortex = bowlTransform.Find("vortex");
    vortexMesh = vortex.GetComponent<MeshRenderer>();
    vortexAnimator = vortex.GetComponent<tk2dSpriteAnimator>();
    
    // The grab claw hangs off the root transform, while its locator sits under the right arm, so
    // the arm's per-frame offsets carry the locator with them.
    grab = transform.FindChild ("grab");
    grabLocator = rightArm.FindChild("grab position");
    chain = sprites.FindChild ("chain");
    
    shoot = grab.GetComponent<GrabExpandBehavior>();
    retract = grab.GetComponent<GrabRetractBehavior>();
    
    grabSprite = grab.Find ("sprite").GetComponent<tk2dSprite>();
    chainSprite = chain.GetComponent<tk2dSprite>();
    anchorPointTransform = grabSprite.transform.Find("anchor point");
    
    shadow = sprites.FindChild ("shadow");
    
    stunned = GetComponent<StunnedBehavior>();
    
    frozen = GetComponent<FrozenBehavior>();
    whimsy = GetComponent<WhimsyTransformBehavior>();
    fire = GetComponent<FireBehavior>();
    slow = GetComponent<SlowPlayerBehavior>();
    fullSlow = GetComponent<FullSlowPlayerBehavior>();
    slowedSmoke = transform.FindChildRecursive("slowed smoke").GetComponent<ParticleSystem>();
    Transform slowedEffect = transform.FindChildRecursive("slowed effect");
    slowedEffectMesh = slowedEffect.GetComponent<MeshRenderer>();
    slowedEffectAnimator = slowedEffect.GetComponent<tk2dSpriteAnimator>();

    // Starting from a game speed of 0 makes the first SoftUpdate that sees a non-zero speed call
    // UpdateFPS.
    lastGameSpeed = 0;
    lastSpriteFrame = -1;
    
    movement = GetComponent<PlayerMovementBehavior>();
    smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
    smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

    isBlinking = false;
    
    // Points the main camera's relative-movement component at this character; that component must
    // be on Camera.main or this line throws.
    relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
    relativeMovement.target = transform;
    
    // Taken here because Awake precedes OnEnable on the same object, so these are the prefab
    // values before PlayRunningAnimation applies any offset.
    defaultBodyPosition = bodyTransform.localPosition;
    defaultGrabLocatorPosition = grabLocator.localPosition;
    
    // Fetched once so the victory handlers can spawn and return anchors without another lookup.
    victoryAnchorPool = PrefabManager.instance.ObjectPool("astroNautilusVictoryAnchor");
    
    defaultBodyZ = bodyTransform.localPosition.z;
    defaultLegsZ = legsTransform.localPosition.z;
  }
  
  
  /// <summary>
  /// Runs on every enable, not only the first, so re-enabling the character clears the pause flag,
  /// restarts running and marks it visible again before SoftUpdate is registered.
  /// </summary>
  void OnEnable()
  {
    isPaused = false;
    
    PlayRunningAnimation();
    
    isVisible = true;
    
    // Late soft updates arrive through SoftPauseScript rather than Unity's Update, so this
    // subscription is paired with the removal in OnDisable; without it, the handler would keep a
    // delegate to a disabled rig.
    SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
  }
  
  
  void OnDisable()
  {
    SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
  }


  /// <summary>
  /// Order matters here: the body resync and speed check run first, so the clip names and frames
  /// read by the offset branches below are the ones now playing.
  /// </summary>
  void SoftUpdate(GameObject dispatcher)
  {
    if(isBlinking)
      BlinkUpdate();
    
    // Locks the running body to the legs: whenever the two clip times differ, the body jumps to
    // the legs' time, which makes the legs the timing master for the run.
    if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run") && bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds)
      bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
    
    // UpdateFPS runs again only when the global speed value changes, not on every update.
    if(SpeedManager.instance.currentSpeed != lastGameSpeed)
      UpdateFPS(expressionFramerate);
    
    lastGameSpeed = SpeedManager.instance.currentSpeed;
    
    // During the pull clip the grab locator follows the arm: frames 0 and 1 get fixed X/Y offsets,
    // any later frame keeps whatever the last case set, and Z stays at its default.
    if(rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name == "grab_right_arm_pull")
    {
      switch (rightArmAnimator.CurrentFrame)
      {
        case 0:
          {
            grabLocator.localPosition = new Vector3(0.2218783f, -0.07474093f, defaultGrabLocatorPosition.z);
          }break;
        case 1:
          {
            grabLocator.localPosition = new Vector3(0.2126167f, -0.07738711f, defaultGrabLocatorPosition.z);
          }break;
      }
    }
    else
    {
      grabLocator.localPosition = defaultGrabLocatorPosition;
    }
    
    // The anchor point sits lower on the anchor-in sprite than on any other grab sprite.
    float anchorY = 0.1667176f;
    if(grabSprite.CurrentSprite.name == "naut-grab-anchor-in")
      anchorY = 0.1158110f;
    
    anchorPointTransform.localPosition = new Vector3(anchorPointTransform.localPosition.x, anchorY, anchorPointTransform.localPosition.z);
    
    // Only one of these three branches runs, picked by a substring of the body clip name.
    // cupcake_run_body and stop_running clips also contain run, and unfreeze_body contains freez.
    // Clips such as stumble or victory_jump match none of them and keep the last offsets.
    if(bodyAnimator.CurrentClip.name.Contains("run"))
    {
      // In the run branch the body itself stays at the origin, and the arm and bowl move instead,
      // one hand-measured X/Y pair per body frame; frames 8 and 9 share a pose, and a frame
      // outside 0 to 11 gives 0,0 for both.
      float bodyX = 0f, bodyY = 0f, bowlX = 0f, bowlY = 0f;
      
      switch(bodyAnimator.CurrentFrame)
      {
        case 0:
          bodyX = -0.1062540f; bodyY = 0.06249727f; bowlX = -0.1437589f; bowlY = 0.1375020f;
          break;
        case 1:
          bodyX = -0.1062471f; bodyY = 0.01249853f; bowlX = -0.1437161f; bowlY = 0.08753946f;
          break;
        case 2:
          bodyX = -0.1062595f; bodyY = -0.006255552f; bowlX = -0.1437519f; bowlY = 0.06874754f;
          break;
        case 3:
          bodyX = -0.1062595f; bodyY = -0.006255552f; bowlX = -0.1437581f; bowlY = 0.07499737f;
          break;
        case 4:
          bodyX = -0.1062446f; bodyY = 0.04374942f; bowlX = -0.1437601f; bowlY = 0.1312534f;
          break;
        case 5:
          bodyX = -0.1062501f; bodyY = 0.08125404f; bowlX = -0.1437503f; bowlY = 0.1562558f;
          break;
        case 6:
          bodyX = -0.1062560f; bodyY = 0.0624993f; bowlX = -0.1437556f; bowlY = 0.1375031f;
          break;
        case 7:
          bodyX = -0.1062599f; bodyY = 0.01874326f; bowlX = -0.1437533f; bowlY = 0.1062309f;
          break;
        case 8:
        case 9:
          bodyX = -0.1062447f; bodyY = -0.0000141561f; bowlX = -0.1437441f; bowlY = 0.08124012f;
          break;
        case 10:
          bodyX = -0.1062767f; bodyY = 0.05625419f; bowlX = -0.1437581f; bowlY = 0.1312621f;
          break;
        case 11:
          bodyX = -0.1062547f; bodyY = 0.08124954f; bowlX = -0.1437554f; bowlY = 0.1499902f;
          break;
      }
      
      bodyTransform.localPosition = new Vector3(0, 0, bodyTransform.localPosition.z);
      rightArm.localPosition = new Vector3(bodyX, bodyY, rightArm.localPosition.z);
      bowlTransform.localPosition = new Vector3(bowlX, bowlY, bowlTransform.localPosition.z);
      
      // The freeze branch pauses the bowl, so on returning to a run clip the bowl restarts at the
      // body's clip time to fall back into step.
      if(bowlAnimator.Paused)
        bowlAnimator.PlayFrom(bodyAnimator.ClipTimeSeconds);
    }
    else if(bodyAnimator.CurrentClip.name.Contains("freez") || bodyAnimator.CurrentClip.name.Contains("frozen"))
    {
      // Frozen poses put the bowl at a fixed height. X depends on whether the body sprite's name
      // says right or left, with a centre value otherwise, and the bowl's animation is held still
      // while frozen.
      float X = -0.1062418f, Y = 0.1187490f;
      
      if(bodySprite.CurrentSprite.name.Contains("right"))
        X = -0.04996321f;
      else if(bodySprite.CurrentSprite.name.Contains("left"))
        X = -0.1499206f;
      
      bowlTransform.localPosition = new Vector3(X, Y, bowlTransform.localPosition.z);
      bowlAnimator.Pause();
    }
    else if(bodyAnimator.CurrentClip.name.Contains("toss") || bodyAnimator.CurrentClip.name.Contains("uppercut") || bodyAnimator.CurrentClip.name.Contains("victory_walk"))
    {
      // Toss, uppercut and victory-walk clips ride on running legs, so the body bobs with the
      // legs' run frame. That frame is read from the last two characters of the legs sprite name,
      // which must be digits or int.Parse throws. Numbers outside 1 to 12 leave 0,0.
      float bodyX = 0, bodyY = 0;
      
      if(legsSprite.CurrentSprite.name.Contains("run"))
      {
        // Example: a legs sprite name ending in 05 gives frame 5, so body (-0.0000023, 0.0187529)
        // and bowl (-0.1437604, 0.1562549).
        int frameNumber = int.Parse(legsSprite.CurrentSprite.name.Substring(legsSprite.CurrentSprite.name.Length - 2));
        switch(frameNumber)
        {
          case 1: bodyX = 0.000f; bodyY = 0.0000000f; break;
          case 2: bodyX = 0.000f; bodyY = -0.006242186f; break;
          case 3: bodyX = 0.000f; bodyY = -0.018743950f; break;
          case 4: bodyX = 0.000f; bodyY = -0.006241292f; break;
          case 5: bodyX = -0.000002324581f; bodyY = 0.018752930f; break;
          case 6: bodyX = 0.000f; bodyY = 0.043756430f; break;
          case 7: bodyX = 0.000f; bodyY = 0.000f; break;
          case 8: bodyX = 0.000f; bodyY = -0.006241441f; break;
          case 9: bodyX = 0.006249920f; bodyY = -0.018741650f; break;
          case 10: bodyX = 0.000f; bodyY = -0.006241977f; break;
          case 11: bodyX = -0.006252497f; bodyY = 0.031252950f; break;
          case 12: bodyX = 0.000f; bodyY = 0.043756930f; break;
        }
      }
      else
      {
        // When the legs are not on a run sprite, the body gets a small fixed lift and no X offset.
        bodyX = 0; bodyY = 0.0125155900f;
      }
      
      bodyTransform.localPosition = new Vector3(bodyX, bodyY, bodyTransform.localPosition.z);
      // In this branch the bowl keeps a constant offset from the body instead of using its own
      // per-frame table.
      bowlTransform.localPosition = new Vector3(bodyX - 0.1437581f, bodyY + 0.1375020f, bowlTransform.localPosition.z);
    }
        
    // The head follows the body-frame table only while an expression clip is playing; otherwise it
    // sits at X/Y zero.
    UpdateExpressionTimer();
    if(headAnimator.CurrentClip.name.Contains("expression"))
      PlaceHead();
    else
      head.localPosition = new Vector3(0, 0, head.localPosition.z);
    
    // Plays the cupcake run sound once per pass through body frame 5. lastLegFrame changes only
    // when the frame does, so staying on frame 5 across several updates does not replay the sound.
    // Leaving the cupcake clip resets the tracker to 0.
    if(bodyAnimator.CurrentClip.name.Contains("cupcake_run"))
    {
      if(bodyAnimator.CurrentFrame != lastLegFrame)
      {
        if(bodyAnimator.CurrentFrame == 5)
          BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
        
        lastLegFrame = bodyAnimator.CurrentFrame;
      }
    }
    else
      lastLegFrame = 0;
  }
  
  
  /// <summary>
  /// Does nothing for this rig.
  /// </summary>
  protected override void SetDoorSprite()
  {
  }
  
  
  /// <summary>
  /// Returns the rig to the run cycle. It is refused after a victory state sets noMoreRunning,
  /// unless overrideWhimsy is passed, and refused while punching. frame picks the start point: -1,
  /// or 0 with the legs already running, means match the legs. overrideCheck forces a restart even
  /// when the run clip is already on, and framerateFactor scales the clip rate.
  /// </summary>
  public override void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
  {
    if(noMoreRunning && !overrideWhimsy)
      return;
    
    if(isPunching)
      return;
    
    // The expected clip is cupcake_run_body while whimsy is active and not overridden, otherwise
    // run_body; the start time is recomputed only when the body is on some other clip.
    if(overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "run_body") )
    {
      tk2dSpriteAnimationClip clip = headAnimator.GetClipByName("run_body");
      
      // Clip length in seconds is frames divided by fps, and the requested frame maps onto it
      // linearly. Example: 12 frames at 15 fps gives 0.8 s, so frame 3 starts at 0.2 s.
      float actualTime, totalTime = clip.frames.Length / clip.fps;
      float timePosition = totalTime * ((float)frame / clip.frames.Length);
      
      // With the default frame, the legs' current time wins if they are already running, so
      // switching back to the run does not make the legs skip.
      if(frame == 0 && legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
      {
        
        timePosition = legsAnimator.ClipTimeSeconds;
      }
      
      if(frame == -1)
      {
        timePosition = legsAnimator.ClipTimeSeconds;
      }
      
      actualTime = timePosition;
      
      PlayRunningAnims(actualTime, overrideWhimsy);
    }
    
    if(!whimsy.enabled || overrideWhimsy)
      rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);

    // These flags and the frozen behaviour are cleared even when the run clip was already playing.
    isGrabbing = false;
    isPunching = false;
    isStuffing = false;
    frozen.enabled = false;
    
    UpdateFPS(expressionFramerate);
    
    // The cupcake clip runs at 30 fps and the normal run at 15, each times framerateFactor. The
    // value is written onto each animator's current clip object, so it stays on those clips until
    // set again.
    float curFPS = bodyAnimator.CurrentClip.name.Contains("cupcake") ? 30 : 15;
    
    headAnimator.CurrentClip.fps = curFPS * framerateFactor;
    bodyAnimator.CurrentClip.fps = curFPS * framerateFactor;
    rightArmAnimator.CurrentClip.fps = curFPS * framerateFactor;
    legsAnimator.CurrentClip.fps = curFPS * framerateFactor;
    bowlAnimator.CurrentClip.fps = curFPS * framerateFactor;
    
    // Replaying at the body's current time applies the new rates without moving the cycle; the arm
    // is then re-synced to the head for the same reason.
    PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
    
    if(!whimsy.enabled || overrideWhimsy)
      rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
    
    // Undoes body offsets left by toss, victory-walk or freeze poses; PlaceBodyOnTop(false) below
    // then swaps the body and legs depths.
    bodyTransform.localPosition = defaultBodyPosition;

    // Returns any victory-walk anchor to its pool so it does not stay spawned when the walk is cut
    // short.
    if(victoryAnchor != null)
    {
      victoryAnchorPool.Unspawn(victoryAnchor);
      victoryAnchor = null;
    }
    
    PlaceBodyOnTop(false);
  }
  
  
  /// <summary>
  /// Normal mode starts all five run clips at the same time so they stay aligned; whimsy mode
  /// blanks every part except the body, which plays the cupcake run from its first frame.
  /// </summary>
  protected override void PlayRunningAnims(float actualTime, bool overrideWhimsy)
  {
    if(!whimsy.enabled || overrideWhimsy)
    {
      headAnimator.PlayFrom("run_head", actualTime);
      bodyAnimator.PlayFrom("run_body", actualTime);
      rightArmAnimator.PlayFrom("run_right_arm", actualTime);
      legsAnimator.PlayFrom("run_legs", actualTime);
      bowlAnimator.PlayFrom("run_bowl", actualTime);
    }
    else
    {
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFromFrame("stumble_blank", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);
    }
  }
  
  
  /// <summary>
  /// Switches to the stumble pose unless punching or already on the stumble clip, which is
  /// cupcake_stumble_body under whimsy and stumble_body otherwise.
  /// </summary>
  public override void PlayStunnedAnimation(bool overrideWhimsy = false)
  {
    if(isPunching)
      return;
    
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body") )
    {
      // Cuts off an active grab: shoot is stopped, and retract is turned on and straight off
      // again, which on an active object lets Unity run its OnEnable and OnDisable once without
      // leaving it running.
      if(shoot.enabled || retract.enabled)
      {
        shoot.enabled = false;
        retract.enabled = true;
        retract.enabled = false;
      }
      
      if(doorState != 0)
        doorState = 3;
      
      // Only the body shows the stumble; the other parts switch to the blank clip.
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFromFrame((whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFromFrame("stumble_blank", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
    }
  }
  
  
  /// <summary>
  /// Does nothing while punching; otherwise both hit boxes under the grab are re-initialised before
  /// the base grab sequence starts.
  /// </summary>
  public override void PlayGrabAnimation()
  {
    if(isPunching)
      return;
    
    grab.Find("upper hit box").GetComponent<GrabCollisionBehavior>().Init();
    grab.Find("lower hit box").GetComponent<GrabCollisionBehavior>().Init();

    StartGrabSequence();
  }
  
  
  public override void PlayPullAnimation()
  {
    rightArmAnimator.PlayFromFrame("grab_right_arm_pull", 0);
  }
  
  
  /// <summary>
  /// Hooks a one-shot handler for the end of the arm's grab clip; each call adds the handler again,
  /// so calling twice before completion subscribes it twice.
  /// </summary>
  public override void PlayEndGrabAnimation()
  {
    rightArmAnimator.PlayFromFrame("grab_right_arm_end", 0);
    rightArmAnimator.AnimationCompleted += OnGrabAnimationEndComplete;
  }
  
  
  /// <summary>
  /// Removes itself on the first arm clip to complete, whatever that clip is. It goes back to
  /// running only if that clip was grab_right_arm_end, so any other clip ending first means no
  /// return to running from here.
  /// </summary>
  void OnGrabAnimationEndComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
  {
    rightArmAnimator.AnimationCompleted -= OnGrabAnimationEndComplete;
    
    if(clip.name == "grab_right_arm_end")
      PlayRunningAnimation();
  }
  
  
  /// <summary>
  /// The cupcake bump plays only under whimsy while not stunned, with OnBumpAnimationComplete
  /// hooked to its end; the punching and stuffing flags are cleared in every case.
  /// </summary>
  public override void PlayChestBumpAnimation()
  {
    if(whimsy.enabled && !stunned.enabled)
    {
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFromFrame("stumble_blank", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
    }

    isPunching = false;
    isStuffing = false;
  }
  
  
  /// <summary>
  /// Starts the boss or minion toss. It sets punching, which makes running, stun and grab requests
  /// return early until something clears it. It also switches off stun, freeze, whimsy, fire and
  /// both slow effects; the slow effects are also dissipated and the expression reset.
  /// </summary>
  public override void PlayBossUppercutAnimation(List<GameObject> objs = null)
  {
    if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("uppercut"))
      return;
    
    isGrabbing = false;
    isPunching = true;
    isStuffing = false;
    
    TurnOffBlitzEffectHitBoxes();

    movement.ResetCurrentSpeed();

    objectsBeingPunched = objs;
    
    if(stunned.enabled)
      stunned.enabled = false;
    
    if(frozen.enabled)
      frozen.enabled = false;
    
    if(whimsy.enabled)
      whimsy.enabled = false;
    
    if(fire.enabled)
      fire.enabled = false;
    
    if(slow.enabled)
    {
      slow.enabled = false;
      slow.DissipateEffect();
      PlayExpression(Enums.ExpressionType.Normal);
    }
    
    if(fullSlow.enabled)
    {
      fullSlow.enabled = false;
      fullSlow.DissipateEffect();
      PlayExpression(Enums.ExpressionType.Normal);
    }

    headAnimator.PlayFromFrame("stumble_blank", 0);
    // The minion toss is chosen when the first object's name contains minion, otherwise the boss
    // toss; a non-null list must hold at least one element. The legs keep running at their current
    // time beneath the toss.
    bodyAnimator.PlayFromFrame(((objs != null && objs[0].name.Contains("minion")) ? "minion" : "boss") + "_toss", 0);
    rightArmAnimator.PlayFromFrame("stumble_blank", 0);
    legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
    bowlAnimator.PlayFromFrame("stumble_blank", 0);

    bodyAnimator.AnimationCompleted += OnTossAnimationComplete;

    PlaceBodyOnTop(false);
  }
  
  
  /// <summary>
  /// Starts freezing unless a freez clip is already on; behind selects the _behind variant. The
  /// grab is cut off as in the stun case, the legs keep their run time, OnFreezingAnimationComplete
  /// is hooked to the body clip, and PlaceBodyOnTop(true) finally writes the captured depths back.
  /// </summary>
  public override void PlayFreezingAnimation(bool behind)
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez")) )
    {
      if(shoot.enabled || retract.enabled)
      {
        shoot.enabled = false;
        retract.enabled = true;
        retract.enabled = false;
      }
      
      if(stunned.enabled)
        stunned.enabled = false;

      bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -25/1000f);
      
      if(doorState != 0)
        doorState = 3;
      
      headAnimator.PlayFromFrame("stumble_blank", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
      bodyAnimator.PlayFromFrame ("freezing_body" + (behind ? "_behind" : string.Empty), 0);
      bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND);
      
      PlaceBodyOnTop(true);
    }
  }


  /// <summary>
  /// Acts only while the body is on a frozen clip or has no clip. index picks the variant, so 2
  /// plays frozen_shake_body_2; isReadyForTaps is cleared, and completion goes to the same handler
  /// as freezing.
  /// </summary>
  public override void PlayFrozenShakeAnimation(int index)
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")) )
    {
      headAnimator.PlayFromFrame("stumble_blank", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
      frozen.isReadyForTaps = false;
      bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);
      bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
      
      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL);
    }
  }
  
  
  /// <summary>
  /// Also requires a frozen clip. It plays the unfreeze clip and spawns a pooled ice burst at the
  /// body's world position, emitting 20 particles and enabling its delayed destroy.
  /// </summary>
  public override void PlayUnfrozenAnimation()
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")) )
    {
      headAnimator.PlayFromFrame("stumble_blank", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
      bodyAnimator.PlayFromFrame("unfreeze_body", 0);
      bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;
      
      GameObject iceExplosion = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position);
      iceExplosion.GetComponent<ParticleSystem>().Emit(20);
      iceExplosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
      
      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);
    }
  }
  
  
  /// <summary>
  /// Ends the run with a stop_running clip named after BackgroundManager's mud colour, after
  /// cancelling the grab and clearing stun, freeze, whimsy and fire; a call while a stop_running
  /// clip is already on does nothing.
  /// </summary>
  public override void PlayGameOverAnimation()
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop_running")) )
    {
      if(shoot.enabled || retract.enabled)
      {
        shoot.enabled = false;
        retract.enabled = true;
        retract.enabled = false;
      }
      
      if(stunned.enabled)
        stunned.enabled = false;
      if(frozen.enabled)
        frozen.enabled = false;
      if(whimsy.enabled)
        whimsy.enabled = false;
      if(fire.enabled)
        fire.enabled = false;
      
      headAnimator.PlayFromFrame("stumble_blank", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFromFrame("stumble_blank", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFromFrame(string.Format("stop_running_{0}", BackgroundManager.instance.NautilusMudColor()), 0);
      bodyAnimator.AnimationCompleted += OnStopRunningStartAnimationComplete;

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
    }
  }
  
  /// <summary>
  /// The handler removes itself before starting stop_running_end, so that clip's own completion
  /// does not come back here even though its name also contains stop_running_.
  /// </summary>
  void OnStopRunningStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
  {
    bodyAnimator.AnimationCompleted -= OnStopRunningStartAnimationComplete;
    
    if(clip.name.Contains("stop_running_"))
    {
      bodyAnimator.PlayFromFrame("stop_running_end", 0);
      
      //spawn hole
      Vector3 spawnPos = new Vector3(myTransform.position.x + 0.3314200f, myTransform.position.y - 0.06490555f, 0.001f);
      GameObject hole = PrefabManager.instance.ObjectPool("astroNautilusGameOverHole").Spawn(spawnPos);
      // Substring(13) drops the 13-character stop_running_ prefix to leave the colour, with blue
      // mapped to wood; the last digit is 1 when visible and 2 when hidden. Example:
      // stop_running_blue while visible gives astronautilus-gameover-hole-wood-01.
      hole.GetComponent<tk2dSprite>().SetSprite(string.Format("astronautilus-gameover-hole-{0}-0{1}", clip.name.Substring(13).Replace("blue", "wood"), isVisible ? "1" : "2"));
    }
  }
  
  
  /// <summary>
  /// Starts a looping victory walk: the body runs start, mid, end and back to start through three
  /// handlers. Each handler removes itself and continues only if the finished clip has the expected
  /// name, so playing any other body clip breaks the loop. Legs and bowl play their victory clips
  /// directly.
  /// </summary>
  public override void PlayVictoryRunAnimation()
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_walk")) )
    {
      if(stunned.enabled)
        stunned.enabled = false;
      if(frozen.enabled)
        frozen.enabled = false;
      if(whimsy.enabled)
        whimsy.enabled = false;
      if(fire.enabled)
        fire.enabled = false;
      
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFrom("victory_walk_body_start", 0);
      bodyAnimator.AnimationCompleted += OnVictoryWalkBodyStartAnimationComplete;
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("victory_walk_legs", legsAnimator.ClipTimeSeconds);
      bowlAnimator.PlayFromFrame("victory_bowl", 0);

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      PlaceBodyOnTop(false);
    }
  }
  
  void OnVictoryWalkBodyStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
  {
    bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyStartAnimationComplete;
    
    if(clip.name == "victory_walk_body_start")
    {
      bodyAnimator.PlayFrom("victory_walk_body_mid", 0);
      bodyAnimator.AnimationCompleted += OnVictoryWalkBodyMidAnimationComplete;
      
      //spawn/begin moving anchor
      victoryAnchor = victoryAnchorPool.Spawn(myTransform.position);
      victoryAnchor.transform.Translate(-0.1f, 0.5f, -0.1f);
      tk2dSpriteAnimator thisAnimator = victoryAnchor.GetComponent<tk2dSpriteAnimator>();
      thisAnimator.StopAndResetFrame();
      thisAnimator.Play();
      
      FollowTargetScript spriteFollow = victoryAnchor.GetComponent<FollowTargetScript>();
      // Disabling before setting the target and re-enabling lets the follower's OnEnable run with
      // the new target; the curve mover is reset the same way.
      spriteFollow.enabled = false;
      spriteFollow.target = myTransform;
      spriteFollow.enabled = true;
      
      MoveAlongCurveBehavior curveFollow = victoryAnchor.GetComponent<MoveAlongCurveBehavior>();
      curveFollow.enabled = false;
      // By this point bodyAnimator.CurrentClip is victory_walk_body_mid, so the anchor travels for
      // exactly that clip's length in seconds, and the mid handler returns it to the pool when the
      // clip ends.
      curveFollow.timeToMoveFor = bodyAnimator.CurrentClip.frames.Length / bodyAnimator.CurrentClip.fps;
      curveFollow.enabled = true;
    }
  }
  
  void OnVictoryWalkBodyMidAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
  {
    bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyMidAnimationComplete;
    
    if(clip.name == "victory_walk_body_mid")
    {
      bodyAnimator.PlayFrom("victory_walk_body_end", 0);
      bodyAnimator.AnimationCompleted += OnVictoryWalkBodyEndAnimationComplete;
      
      //destroy anchor
      if(victoryAnchor != null)
      {
        victoryAnchorPool.Unspawn(victoryAnchor);
        victoryAnchor = null;
      }
    }
  }
  
  void OnVictoryWalkBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
  {
    bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyEndAnimationComplete;
    
    if(clip.name == "victory_walk_body_end")
    {
      bodyAnimator.PlayFrom("victory_walk_body_start", 0);
      bodyAnimator.AnimationCompleted += OnVictoryWalkBodyStartAnimationComplete;
    }
  }
  
  
  /// <summary>
  /// Plays the victory punch unless any victory clip is on, and sets noMoreRunning so later
  /// PlayRunningAnimation calls are ignored unless they pass overrideWhimsy.
  /// </summary>
  public override void PlayVictoryPunchAnimation()
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory")) )
    {
      if(stunned.enabled)
        stunned.enabled = false;
      if(frozen.enabled)
        frozen.enabled = false;
      if(whimsy.enabled)
        whimsy.enabled = false;
      if(fire.enabled)
        fire.enabled = false;

      noMoreRunning = true;
      
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFrom("victory_body", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("victory_legs", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      PlaceBodyOnTop(false);
    }
  }
  
  
  /// <summary>
  /// Checks the legs clip rather than the body's and changes only the legs, leaving body, head, arm
  /// and bowl on whatever they were playing; the body then gets its captured depth.
  /// </summary>
  public override void PlayVictoryStandingAnimation()
  {
    if(legsAnimator.CurrentClip == null || (legsAnimator.CurrentClip != null && !legsAnimator.CurrentClip.name.Contains("victory_stand_legs")) )
    {
      if(stunned.enabled)
        stunned.enabled = false;
      if(frozen.enabled)
        frozen.enabled = false;
      if(whimsy.enabled)
        whimsy.enabled = false;
      if(fire.enabled)
        fire.enabled = false;

      noMoreRunning = true;
      
      legsAnimator.PlayFrom("victory_stand_legs", 0);

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;
      
      PlaceBodyOnTop(true);
    }
  }
  
  
  /// <summary>
  /// Besides the jump clips, this enables VictoryJumpMovementBehavior on the same object and
  /// returns any walking anchor to its pool.
  /// </summary>
  public override void PlayVictoryJumpAnimation()
  {
    if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_jump")) )
    {
      if(stunned.enabled)
        stunned.enabled = false;
      if(frozen.enabled)
        frozen.enabled = false;
      if(whimsy.enabled)
        whimsy.enabled = false;
      if(fire.enabled)
        fire.enabled = false;

      noMoreRunning = true;
      
      headAnimator.PlayFromFrame("stumble_blank", 0);
      bodyAnimator.PlayFrom("victory_jump", 0);
      rightArmAnimator.PlayFromFrame("stumble_blank", 0);
      legsAnimator.PlayFrom("victory_legs", 0);
      bowlAnimator.PlayFromFrame("stumble_blank", 0);

      isGrabbing = false;
      isPunching = false;
      isStuffing = false;

      GetComponent<VictoryJumpMovementBehavior>().enabled = true;
      
      if(victoryAnchor != null)
      {
        victoryAnchorPool.Unspawn(victoryAnchor);
        victoryAnchor = null;
      }
    }
  }
  
  
  /// <summary>
  /// Head Y follows the body frame through a 12-entry table for frames 0 to 11, with X always 0;
  /// any other frame puts the head at 0,0. SoftUpdate calls this only while an expression clip is
  /// on.
  /// </summary>
  protected override void PlaceHead()
  {
    float x = 0, y = 0;
    
    switch(bodyAnimator.CurrentFrame)
    {
      case 0: x = 0; y = 0.0691273500f; break;
      case 1: x = 0; y = 0.0374718900f; break;
      case 2: x = 0; y = 0.0250058200f; break;
      case 3: x = 0; y = 0.0375107700f; break;
      case 4: x = 0; y = 0.0875262600f; break;
      case 5: x = 0; y = 0.1125377000f; break;
      case 6: x = 0; y = 0.0687815400f; break;
      case 7: x = 0; y = 0.0375563800f; break;
      case 8: x = 0; y = 0.0249822100f; break;
      case 9: x = 0; y = 0.0374777300f; break;
      case 10: x = 0; y = 0.0874708900f; break;
      case 11: x = 0; y = 0.1125064000f; break;
    }
    
    head.localPosition = new Vector3(x, y, head.localPosition.z);
  }
  
  
  /// <summary>
  /// Tints the grab claw and chain along with the five body parts.
  /// </summary>
  public override void SetColor(Color color)
  {
    headSprite.color = color;
    bodySprite.color = color;
    rightArmSprite.color = color;
    legsSprite.color = color;
    grabSprite.color = color;
    chainSprite.color = color;
    bowlSprite.color = color;
  }
  
  
  /// <summary>
  /// Each listed number selects one animator: 0 head, 1 body, 2 right arm, 3 legs, 4 bowl. Other
  /// numbers are ignored, and repeats have no extra effect.
  /// </summary>
  public override void PauseAnimations(List<int> animations, bool pause)
  {
    if(animations.Contains(0))
    {
      if(pause)
        headAnimator.Pause();
      else
        headAnimator.Resume();
    }
    if(animations.Contains(1))
    {
      if(pause)
        bodyAnimator.Pause();
      else
        bodyAnimator.Resume();
    }
    if(animations.Contains(2))
    {
      if(pause)
        rightArmAnimator.Pause();
      else
        rightArmAnimator.Resume();
    }
    if(animations.Contains(3))
    {
      if(pause)
        legsAnimator.Pause();
      else
        legsAnimator.Resume();
    }
    if(animations.Contains(4))
    {
      if(pause)
        bowlAnimator.Pause();
      else
        bowlAnimator.Resume();
    }
  }
  
  
  /// <summary>
  /// Only the five part meshes follow visible; the shadow follows too when hideMisc is set.
  /// disableBehaviors first switches off stun, freeze, whimsy, fire and blinking. isVisible is read
  /// later when the game-over hole picks its sprite.
  /// </summary>
  public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
  {
    if(disableBehaviors)
    {
      if(stunned.enabled)
        stunned.enabled = false;
      
      if(frozen.enabled)
        frozen.enabled = false;
      
      if(whimsy.enabled)
        whimsy.enabled = false;
      
      if(fire.enabled)
        fire.enabled = false;
      
      if(isBlinking) StopBlinkingAnimation();
    }
    
    headMesh.enabled = visible;
    bodyMesh.enabled = visible;
    rightArmMesh.enabled = visible;
    legsMesh.enabled = visible;
    bowlMesh.enabled = visible;
    
    if(hideMisc)
      shadow.GetComponent<MeshRenderer>().enabled = visible;
    
    isVisible = visible;
  }
  
  
  /// <summary>
  /// true writes the body and legs depths captured in Awake back unchanged; false swaps them, so
  /// the two parts trade draw order. X and Y are left untouched.
  /// </summary>
  void PlaceBodyOnTop(bool top)
  {
    bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, top ? defaultBodyZ : defaultLegsZ);
    legsTransform.localPosition = new Vector3(legsTransform.localPosition.x, legsTransform.localPosition.y, top ? defaultLegsZ : defaultBodyZ);
  }
}
