/*
 * Drives the layered sprite rig of one player character: head, body, arms, legs, lantern chain and
 * a lantern with its own door animation, each with its own tk2d animator. Awake finds every part
 * by child name. OnEnable registers SoftUpdate on the late soft-update handler. Each soft update
 * then keeps the body in step with the legs, moves the right arm, lantern and head by per-frame
 * offsets, and advances the lantern door through its states. The Play*Animation overrides switch
 * all part animators together and clear the grab, punch and stuff flags. Most of them also set
 * hideLantern, which makes SetDoorSprite show a blank lantern clip until a normal run clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Specialises the base player controller for a rig that has an extra lantern and lantern chain. It
/// overrides the door, head placement, colour, pause and visibility hooks so those two parts are
/// included, and it delays the base grab sequence behind a right-arm wind-up clip.
/// </summary>
public class ThreshAnimationController : PlayerAnimationController
{
	/// <summary>
	/// Lantern chain parts: animated with the run clip and blanked by every non-running pose;
	/// tinted, paused and hidden together with the body.
	/// </summary>
	private tk2dSprite lanternChainSprite;
	private tk2dSpriteAnimator lanternChainAnimator;
	private MeshRenderer lanternChainMesh;

	/// <summary>
	/// Repositioned each soft update while a run clip plays, so the lantern follows the bounce of
	/// the right arm.
	/// </summary>
	private Transform lanternTransform;
	private tk2dSprite lanternSprite;
	private tk2dSpriteAnimator lanternAnimator;
	private MeshRenderer lanternMesh;

	/// <summary>
	/// When true, SetDoorSprite plays "stumble_blank" on the lantern instead of any door clip. Set
	/// by every pose that blanks the lantern chain; cleared by OnEnable and by the normal running
	/// branch of PlayRunningAnims.
	/// </summary>
	private bool hideLantern;

	private void Awake()
	{
		// The latest instance to wake becomes mInstance.
		mInstance = this;

		// Each FindChild result is used on the very next line, so a renamed or missing child makes
		// Awake throw a NullReferenceException there.
		Transform sprites = transform.FindChild("sprites");
		head = sprites.FindChild("head");
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headMesh = head.GetComponent<MeshRenderer>();

		bodyTransform = sprites.FindChild("body");
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();

		Transform leftArm = sprites.FindChild("left arm");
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

		Transform lanternChain = sprites.FindChild("lantern chain");
		lanternChainSprite = lanternChain.GetComponent<tk2dSprite>();
		lanternChainAnimator = lanternChain.GetComponent<tk2dSpriteAnimator>();
		lanternChainMesh = lanternChain.GetComponent<MeshRenderer>();

		// The flash and the ice-chunk emitters hang under the body transform, not under "sprites".
		flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

		lanternTransform = sprites.FindChild("lantern");
		lanternSprite = lanternTransform.GetComponent<tk2dSprite>();
		lanternAnimator = lanternTransform.GetComponent<tk2dSpriteAnimator>();
		lanternMesh = lanternTransform.GetComponent<MeshRenderer>();
		Transform vortexTransform = lanternTransform.Find("vortex");
		vortexMesh = vortexTransform.GetComponent<MeshRenderer>();
		vortexAnimator = vortexTransform.GetComponent<tk2dSpriteAnimator>();

		// grab is a direct child of the root, while its anchor point lives under the right arm.
		grab = transform.FindChild("grab");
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

		// FindChildRecursive is used because these effects are nested deeper than the direct
		// children found above.
		slowedSmoke = transform.FindChildRecursive("slowed smoke").GetComponent<ParticleSystem>();
		Transform slowedEffect = transform.FindChildRecursive("slowed effect");
		slowedEffectMesh = slowedEffect.GetComponent<MeshRenderer>();
		slowedEffectAnimator = slowedEffect.GetComponent<tk2dSpriteAnimator>();

		// Starting at 0 means the first soft update with a non-zero game speed sees a change and
		// calls UpdateFPS.
		lastGameSpeed = 0;
		lastSpriteFrame = -1;

		shock = sprites.FindChild("shock").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();

		movement = GetComponent<PlayerMovementBehavior>();

		smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
		smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

		isBlinking = false;

		// Points the main camera's follow behaviour at this player; a second instance waking later
		// retargets it.
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = transform; 
	}

	void OnEnable()
	{
		// Resets pause and lantern state, then starts running so every part animator has a current
		// clip before SoftUpdate reads CurrentClip.name.
		isPaused = false;
		hideLantern = false;
		PlayRunningAnimation();
		isVisible = true;

		// Registration is balanced by the removal in OnDisable, so each enable adds SoftUpdate to
		// the handler exactly once.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Runs in the late soft-update pass. The order matters: timing sync, door timer and FPS first,
	/// then part offsets, then SetDoorSprite, which reads the doorState possibly just changed
	/// above.
	/// </summary>
	void SoftUpdate(GameObject dispatcher)
	{
		if (isBlinking) BlinkUpdate();

		// Keeps a run body clip at the legs' playback time so the body and stride never drift;
		// "cupcake_run_body" also matches "run".
		if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run") &&
			bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds)
		{
			bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
		}

		// Counts the open-door timer down by frame time. When it reaches zero while the door is
		// not closed (doorState 0), the door moves to closing (3).
		if (timeUntilDoorClose > 0)
		{
			timeUntilDoorClose -= Time.deltaTime;

			if (timeUntilDoorClose <= 0 && doorState != 0)
			{
				doorState = 3;
			}
		}

		// Frame rates are recomputed only when the global speed changes, not every update.
		if (SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS(20f);
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		// Run frames 0–11 each carry a fixed right-arm and lantern offset. For example, frame 4
		// raises the arm to y 0.07499552 and the lantern to y -0.03123318. Any other frame number
		// leaves both at (0, 0).
		if (bodyAnimator.CurrentClip.name.Contains("run"))
		{
			float rightArmX = 0f;
			float rightArmY = 0f;
			float lanternX = 0f;
			float lanternY = 0f;
			switch (bodyAnimator.CurrentFrame)
			{
				case 0:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04374613f;
						lanternX = 0.2687492f;
						lanternY = -0.0625041f;
						break;
					}

				case 1:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.03728086f;
						lanternX = 0.2687365f;
						lanternY = -0.07499085f;
						break;
					}

				case 2:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04376325f;
						lanternX = 0.2687528f;
						lanternY = -0.06249905f;
						break;
					}

				case 3:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.05623376f;
						lanternX = 0.2687309f;
						lanternY = -0.0500138f;
						break;
					}

				case 4:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.07499552f;
						lanternX = 0.2687583f;
						lanternY = -0.03123318f;
						break;
					}

				case 5:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04999843f;
						lanternX = 0.2687576f;
						lanternY = -0.05623721f;
						break;
					}

				case 6:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04374404f;
						lanternX = 0.268772f;
						lanternY = -0.06245831f;
						break;
					}

				case 7:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.0437185f;
						lanternX = 0.2687491f;
						lanternY = -0.06879368f;
						break;
					}

				case 8:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04374404f;
						lanternX = 0.2687494f;
						lanternY = -0.0625048f;
						break;
					}

				case 9:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.05624084f;
						lanternX = 0.2687466f;
						lanternY = -0.05001971f;
						break;
					}

				case 10:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.07498473f;
						lanternX = 0.2687619f;
						lanternY = -0.03125876f;
						break;
					}

				case 11:
					{
						rightArmX = -0.06875205f;
						rightArmY = 0.04999216f;
						lanternX = 0.2687545f;
						lanternY = -0.05627762f;
						break;
					}
			}
			// Zeroing x and y here undoes any bob offset left by the toss or victory branch below.
			bodyTransform.localPosition = new Vector3(0, 0, bodyTransform.localPosition.z);
			rightArm.localPosition = new Vector3(rightArmX, rightArmY, rightArm.localPosition.z);
			lanternTransform.localPosition = new Vector3(lanternX, lanternY, lanternTransform.localPosition.z);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("toss") || bodyAnimator.CurrentClip.name.Contains("uppercut") ||
			bodyAnimator.CurrentClip.name.Contains("victory_walk"))
		{
			// Toss clips ("boss_toss", "minion_toss"), uppercut clips and the victory walk bob the
			// whole body by a y offset chosen from the legs' frame, because the legs keep running
			// under those body clips.
			float bodyX = 0f;
			float bodyY = 0f;
			switch(legsAnimator.CurrentFrame)
			{
				case 0:
				{
					bodyX = 0;
					bodyY = 0;
					break;
				}

				case 1:
				{
					bodyX = 0;
					bodyY = -0.019f;
					break;
				}

				case 2:
				{
					bodyX = 0;
					bodyY = 0;
					break;
				}

				case 3:
				{
					bodyX = 0;
					bodyY = 0.006f;
					break;
				}

				case 4:
				{
					bodyX = 0;
					bodyY = 0.0185f;
					break;
				}

				case 5:
				{
					bodyX = 0;
					bodyY = 0;
					break;
				}

				case 6:
				{
					bodyX = 0;
					bodyY = -0.006278217f;
					break;
				}

				case 7:
				{
					bodyX = 0;
					bodyY = -0.013f;
					break;
				}

				case 8:
				{
					bodyX = 0;
					bodyY = 0;
					break;
				}

				case 9:
				{
					bodyX = 0;
					bodyY = 0.0063f;
					break;
				}

				case 10:
				{
					bodyX = 0;
					bodyY = 0.0188f;
					break;
				}

				case 11:
				{
					bodyX = 0;
					bodyY = 0;
					break;
				}
			}
			bodyTransform.localPosition = new Vector3(bodyX, bodyY, bodyTransform.localPosition.z);
		}

		// The door clip is chosen after this frame's timer and doorState changes above.
		SetDoorSprite();
		UpdateExpressionTimer();
		// Non-happy expressions follow the body's bounce through PlaceHead. Happy expressions, and
		// every other head clip, sit at the origin; happy ones are already time-synced to the legs
		// in PlayExpression.
		if (headAnimator.CurrentClip.name.Contains("expression") && !headAnimator.CurrentClip.name.Contains("happy"))
		{
			PlaceHead();
		}
		else
		{
			head.localPosition = new Vector3(0, 0, head.localPosition.z);
		}

		// lastLegFrame makes the cupcake run sound fire once on entering frame 5, not on every
		// update spent on that frame. It is reset to 0 whenever a different clip plays.
		if (bodyAnimator.CurrentClip.name.Contains("cupcake_run"))
		{
			if (bodyAnimator.CurrentFrame != lastLegFrame)
			{
				if (bodyAnimator.CurrentFrame == 5)
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
				}
				
				lastLegFrame = bodyAnimator.CurrentFrame;
			}
		}
		else
		{
			lastLegFrame = 0;
		}
	}

	/// <summary>
	/// Maps doorState to a lantern clip. 0 is closed, 1 is opening, 2 is open, 3 is closing. State
	/// 3 is shown as 1 until the door has opened and its timer has run out. State 1 is shown as 2
	/// once the door has opened.
	/// </summary>
	protected override void SetDoorSprite()
	{
		int finalDoorState = doorState;
		if (doorState == 3)
		{
			if (!doorHasOpened || timeUntilDoorClose > 0)
			{
				finalDoorState = 1;
			}
			else
			{
				finalDoorState = 3;
			}
		}
		else if (doorState == 1)
		{
			if (!doorHasOpened)
			{
				finalDoorState = 1;
			}
			else
			{
				finalDoorState = 2;
			}
		}

		string clipName = "lantern_closed";
		float time = 0;
		switch (finalDoorState)
		{
			case 0:
			{
				clipName = "lantern_closed";
				// The closed lantern swings with the legs, so it starts from the legs' clip time.
				time = legsAnimator.ClipTimeSeconds;
				break;
			}

			case 1:
			{
				// If the door has already opened, case 1 sets no clip and clipName stays at its
				// initial "lantern_closed".
				if (!doorHasOpened)
				{
					clipName = "lantern_opening";
					time = 0;

					// Detects the end of the opening clip by comparing elapsed time with frames ×
					// (1 / fps). For example, 6 frames at 12 fps ends at 0.5 s. The door is then
					// marked open and the close timer is started.
					if (lanternAnimator.CurrentClip.name == clipName && lanternAnimator.ClipTimeSeconds >= lanternAnimator.CurrentClip.frames.Length * (1 / lanternAnimator.CurrentClip.fps))
					{
						doorFrame = 1;
						timeUntilDoorClose = timeToCloseDoor;
						doorHasOpened = true;
					}
				}

				break;
			}

			case 2:
			{
				clipName = "lantern_open";
				time = 0;
				doorHasOpened = true;
				break;
			}

			case 3:
			{
				clipName = "lantern_closing";
				
				time = 0;

				// Same end-of-clip test for the closing clip; when it passes, the door returns to
				// closed (0).
				if (lanternAnimator.CurrentClip.name == clipName && lanternAnimator.ClipTimeSeconds >= lanternAnimator.CurrentClip.frames.Length * (1 / lanternAnimator.CurrentClip.fps))
				{
					doorState = 0;
				}

				break;
			}
		}

		// A hidden lantern overrides every door state but leaves doorState itself unchanged, so
		// the door resumes when hideLantern clears.
		if (hideLantern)
		{
			clipName = "stumble_blank";
			time = 0;
		}

		// A clip is restarted only when the name changes, so calling this every update does not
		// rewind the current clip.
		if (lanternAnimator.CurrentClip == null || lanternAnimator.CurrentClip.name != clipName)
		{
			lanternAnimator.PlayFrom(clipName, time);
		}
	}

	/// <summary>
	/// Restarts the run on every part. frame picks the start point: 0 follows the legs if they are
	/// already running, -1 always follows the legs, and other values start at that fraction of the
	/// run clip. framerateFactor scales the resulting fps. After a victory pose sets noMoreRunning,
	/// only overrideWhimsy gets through.
	/// </summary>
	public override void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
	{
		if (noMoreRunning && !overrideWhimsy) return;

		if (!isPunching)
		{
			// The expected body clip is "cupcake_run_body" while whimsy is active and not
			// overridden, otherwise "run_body". The clip is restarted only when it differs, unless
			// overrideCheck forces it.
			if (overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "run_body"))
			{	
				// Converts a frame index into seconds. For example, 12 frames at 20 fps is 0.6 s,
				// so frame 3 starts at 0.6 × 3 / 12 = 0.15 s.
				tk2dSpriteAnimationClip clip = headAnimator.GetClipByName("run_body");
				float clipTimeSeconds = clip.frames.Length / clip.fps;
				float actualTime = clipTimeSeconds * ((float)frame / clip.frames.Length);

				if (frame == 0 && legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
				{
					actualTime = legsAnimator.ClipTimeSeconds;
				}

				if (frame == -1)
				{
					actualTime = legsAnimator.ClipTimeSeconds;
				}

				PlayRunningAnims(actualTime, overrideWhimsy);
			}

			// The right arm is not started by PlayRunningAnims, so it is started here at the
			// head's time. This is skipped in cupcake form, where the arm stays blank.
			if (!whimsy.enabled || overrideWhimsy)
			{
				rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
			}

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			frozen.enabled = false;

			UpdateFPS(20f);

			// The cupcake run uses 30 fps and the normal run 20, each times framerateFactor. For
			// example, a factor of 1.5 gives 45 or 30 fps. The new fps is written onto every
			// part's current clip.
			float newFPS = bodyAnimator.CurrentClip.name.Contains("cupcake") ? 30 : 20;
			headAnimator.CurrentClip.fps = newFPS * framerateFactor;
			bodyAnimator.CurrentClip.fps = newFPS * framerateFactor;
			leftArmAnimator.CurrentClip.fps = newFPS * framerateFactor;
			rightArmAnimator.CurrentClip.fps = newFPS * framerateFactor;
			legsAnimator.CurrentClip.fps = newFPS * framerateFactor;

			// Replays at the body's current time so the clips pick up the fps just written. The
			// right arm is then re-synced to the head again.
			PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);

			if (!whimsy.enabled || overrideWhimsy)
			{
				rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
			}

			// Forces the body's running depth to -0.00001. The freezing pose uses -0.000025
			// instead.
			bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -0.00001f);
		}
	}

	/// <summary>
	/// The normal form plays the run clip on head, body, left arm, legs and chain at one shared
	/// time and shows the lantern. The whimsy form blanks every part except the body, which plays
	/// the cupcake run from frame 0, and hides the lantern.
	/// </summary>
	protected override void PlayRunningAnims(float actualTime, bool overrideWhimsy)
	{
		if (!whimsy.enabled || overrideWhimsy)
		{
			headAnimator.PlayFrom("run_head", actualTime);
			bodyAnimator.PlayFrom("run_body", actualTime);
			leftArmAnimator.PlayFrom("run_left_arm", actualTime);
			legsAnimator.PlayFrom("run_legs", actualTime);

			lanternChainAnimator.PlayFrom("run_lantern_chain", actualTime);

			hideLantern = false;
		}
		else
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
		}
	}

	public override void PlayStunnedAnimation(bool overrideWhimsy = false)
	{
		// A punch in progress is not interrupted by a stun.
		if (isPunching) return;

		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body"))
		{	
			// Cancels an active grab: shoot is switched off and retract is switched on and
			// straight back off, so neither is left enabled.
			if (shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}

			// Any open or opening lantern door is sent to closing.
			if (doorState != 0)
			{
				doorState = 3;
			}

			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame((whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	/// <summary>
	/// Starts the right-arm wind-up and leaves the base grab sequence to the completion handler.
	/// isGrabbing is set now, so other code sees the grab before the wind-up ends.
	/// </summary>
	protected override void StartGrabSequence()
	{
		isGrabbing = true;

		rightArmAnimator.StopAndResetFrame();
		rightArmAnimator.PlayFrom("grab_wind_up_right_arm", 0);
		rightArmAnimator.AnimationCompleted += OnGrabAnimationStartComplete;
	}

	private void OnGrabAnimationStartComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unsubscribes first, so the handler runs once whatever clip completed. The base grab
		// starts only if that clip was the wind-up; if another clip replaced it first, the base
		// sequence is not started.
		rightArmAnimator.AnimationCompleted -= OnGrabAnimationStartComplete;


		if (clip.name == "grab_wind_up_right_arm")
		{
			base.StartGrabSequence();
		}
	}

	/// <summary>
	/// The cupcake bump pose plays only in whimsy form and only when not stunned. Otherwise this
	/// method just clears the punch and stuff flags.
	/// </summary>
	public override void PlayChestBumpAnimation()
	{
		if (whimsy.enabled && !stunned.enabled)
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
		}

		isPunching = false;
		isStuffing = false;
	}

	public override void PlayBossUppercutAnimation(List<GameObject> objs = null)
	{
		// The guard stops a second call from restarting an uppercut already in progress;
		// "uppercut" is tested, not "toss".
		if (bodyAnimator.CurrentClip == null || 
			(bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("uppercut")))
		{
			isGrabbing = false;

			isPunching = true;

			isStuffing = false;

			// Every status effect is cleared before the toss. Slow and full slow also dissipate
			// their effect and force the expression back to Normal.
			TurnOffBlitzEffectHitBoxes();

			movement.ResetCurrentSpeed();

			objectsBeingPunched = objs;

			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;
			if (slow.enabled)
			{
				slow.enabled = false;
				slow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
			}
			if (fullSlow.enabled)
			{
				fullSlow.enabled = false;
				fullSlow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true);
			}

			headAnimator.PlayFromFrame("stumble_blank", 0);
			// When objs is non-null, objs[0] is read, so the list must hold at least one object. A
			// first object whose name contains "minion" picks "minion_toss"; a null list or any
			// other name picks "boss_toss".
			bodyAnimator.PlayFromFrame((objs != null && objs[0].name.Contains("minion") ? "minion" : "boss") + "_toss", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			// The legs keep running from their current frame under the toss, which is why
			// SoftUpdate bobs the body by the legs' frame.
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;


			bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
		}
	}

	public override void PlayFreezingAnimation(bool behind)
	{
		// Any clip name containing "freez" counts as already freezing, so repeat calls do nothing.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez")))
		{
			if (shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}

			if (stunned.enabled) stunned.enabled = false;

			bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -0.000025f);

			if (doorState != 0)
			{
				doorState = 3;
			}

			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			// behind selects "freezing_body_behind" instead of "freezing_body".
			bodyAnimator.PlayFromFrame("freezing_body" + (behind ? "_behind" : string.Empty), 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND);
		}
	}

	public override void PlayFrozenShakeAnimation(int index)
	{
		// Unlike the other guards this one is not negated: the shake plays only while the body
		// clip already contains "frozen", or when no clip is set.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			frozen.isReadyForTaps = false;

			// index is appended to the clip name. For example, index 2 plays
			// "frozen_shake_body_2". The shake completes through the same handler as the freezing
			// clip.
			bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL);
		}
	}

	public override void PlayUnfrozenAnimation()
	{
		// Needs a body clip containing "frozen", like the shake.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			bodyAnimator.PlayFromFrame("unfreeze_body", 0);
			bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;

			// Spawns a pooled ice burst at the body's world position, emits 20 particles at once
			// and turns on its delayed destroy.
			GameObject explosion = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position, Quaternion.identity, Vector3.zero, null);
			explosion.GetComponent<ParticleSystem>().Emit(20);
			explosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);
		}
	}

	public override void PlayGameOverAnimation()
	{
		// Any body clip containing "stop" counts as already stopped.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop")))
		{
			if (shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}

			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;

			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("stop_running", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public override void PlayVictoryRunAnimation()
	{
		// All the victory poses clear status effects and blank every part except the body and, for
		// some poses, the legs.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_walk")))
		{
			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;

			headAnimator.PlayFromFrame("stumble_blank", 0);
			// The body is started before the legs switch clips, so both read the legs' run time
			// and the walk continues the stride. Swapping these two lines would hand the body the
			// new legs clip's time.
			bodyAnimator.PlayFrom("victory_walk_body", legsAnimator.ClipTimeSeconds);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_walk_legs", legsAnimator.ClipTimeSeconds);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public override void PlayVictoryPunchAnimation()
	{
		// The guard matches any clip containing "victory", including the walk and stand, so a
		// punch does not replace another victory pose.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory")))
		{
			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;

			// Blocks later PlayRunningAnimation calls unless they pass overrideWhimsy.
			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public override void PlayVictoryStandingAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_stand")))
		{
			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;

			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_stand_body", leftArmAnimator.ClipTimeSeconds);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	public override void PlayVictoryJumpAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_jump")))
		{
			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;

			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_jump", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			// This pose also starts its own movement behaviour.
			GetComponent<VictoryJumpMovementBehavior>().enabled = true;
		}
	}

	/// <summary>
	/// After the base picks the expression, a happy head clip is moved to the legs' time so it
	/// bounces in step with the run.
	/// </summary>
	public override void PlayExpression(Enums.ExpressionType type, Enums.ExpressionPriority priority, float time, bool overridePriority)
	{
		base.PlayExpression(type, priority, time, overridePriority);

		if (headAnimator.CurrentClip.name.Contains("happy"))
		{
			headAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
		}
	}

	/// <summary>
	/// Sets the head's y offset from the body frame so the expression head rides the body's bounce.
	/// Frames 0–11 map to fixed heights; for example, frame 4 gives 0.1000424. Any other frame
	/// gives (0, 0).
	/// </summary>
	protected override void PlaceHead()
	{
		float x = 0f;
		float y = 0f;

		switch (bodyAnimator.CurrentFrame)
		{
			case 0:
			{
        		x = 0f;
        		y = 0.06912735f;
				break;
			}

			case 1:
			{
        		x = 0f;
        		y = 0.05649832f;
				break;
			}

			case 2:
			{
        		x = 0f;
        		y = 0.06868234f;
				break;
			}

			case 3:
			{
        		x = 0f;
        		y = 0.0812024f;
				break;
			}

			case 4:
			{
        		x = 0f;
        		y = 0.1000424f;
				break;
			}

			case 5:
			{
        		x = 0f;
        		y = 0.08130141f;
				break;
			}

			case 6:
			{
        		x = 0f;
        		y = 0.06874439f;
				break;
			}

			case 7:
			{
        		x = 0f;
        		y = 0.0625017f;
				break;
			}

			case 8:
			{
        		x = 0f;
        		y = 0.0687457f;
				break;
			}

			case 9:
			{
        		x = 0f;
        		y = 0.08124964f;
				break;
			}

			case 10:
			{
        		x = 0f;
        		y = 0.09999944f;
				break;
			}

			case 11:
			{
        		x = 0f;
        		y = 0.08125578f;
				break;
			}
		}

		head.localPosition = new Vector3(x, y, head.localPosition.z);
	}

	/// <summary>
	/// Applies one tint to every visible sprite part, including the lantern, its chain, the grab
	/// hand and the grab chain.
	/// </summary>
	public override void SetColor(Color color)
	{
		headSprite.color = color;
		bodySprite.color = color;
		leftArmSprite.color = color;
		rightArmSprite.color = color;
		legsSprite.color = color;
		lanternChainSprite.color = color;
		lanternSprite.color = color;
		grabSprite.color = color;
		chainSprite.color = color;
	}

	/// <summary>
	/// animations holds PlayerAnimationType values cast to int. Each listed part is paused or
	/// resumed; unlisted parts are left as they are. The lantern and its chain are controlled
	/// separately.
	/// </summary>
	public override void PauseAnimations(List<int> animations, bool pause)
	{
		if (animations.Contains((int)Enums.PlayerAnimationType.Head))
		{
			if (pause) headAnimator.Pause();
			else headAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.Body))
		{
			if (pause) bodyAnimator.Pause();
			else bodyAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.LeftArm))
		{
			if (pause) leftArmAnimator.Pause();
			else leftArmAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.RightArm))
		{
			if (pause) rightArmAnimator.Pause();
			else rightArmAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.Legs))
		{
			if (pause) legsAnimator.Pause();
			else legsAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.LanternChain))
		{
			if (pause) lanternChainAnimator.Pause();
			else lanternChainAnimator.Resume();
		}
		if (animations.Contains((int)Enums.PlayerAnimationType.Lantern))
		{
			if (pause) lanternAnimator.Pause();
			else lanternAnimator.Resume();
		}
	}

	/// <summary>
	/// disableBehaviors also clears status effects and stops blinking before the meshes change. The
	/// shadow is changed only when hideMisc is set, and isVisible always records the new state.
	/// </summary>
	public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
	{
		if (disableBehaviors)
		{
			if (stunned.enabled) stunned.enabled = false;
			if (frozen.enabled) frozen.enabled = false;
			if (whimsy.enabled) whimsy.enabled = false;
			if (fire.enabled) fire.enabled = false;
			if (isBlinking) StopBlinkingAnimation();
		}

		headMesh.enabled = visible;
		bodyMesh.enabled = visible;
		leftArmMesh.enabled = visible;
		rightArmMesh.enabled = visible;
		legsMesh.enabled = visible;
		lanternMesh.enabled = visible;
		lanternChainMesh.enabled = visible;

		if (hideMisc)
		{
			shadow.GetComponent<MeshRenderer>().enabled = visible;
		}

		isVisible = visible;
	}
}
