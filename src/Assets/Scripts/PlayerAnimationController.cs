/*
 * Drives the player's multi-part sprite character, in which the head, body, arms and legs each
 * have their own tk2d animator. Most Play methods switch all of these animators together between
 * running, stumbling, grabbing, uppercutting, freezing, slowed and victory poses. Several
 * sequences are chained through AnimationCompleted handlers: each one subscribes when a clip
 * starts, checks the finished clip's name, and unsubscribes. Shared flags (isPunching,
 * noMoreRunning and the enabled state of the status behaviours) decide which methods may act. Most
 * sequences return to running through PlayRunningAnimation. The door frames, facial expressions
 * and hit blinking each keep their own timers and small state machines, advanced by SetDoorSprite,
 * UpdateExpressionTimer and BlinkUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
	/// <summary>
	/// A single shared reference, overwritten by whichever instance ran Awake last and read through
	/// the static instance property.
	/// </summary>
	protected static PlayerAnimationController mInstance;
	
	/// <summary>
	/// Seconds copied into timeUntilDoorClose when the door finishes opening. While that countdown
	/// is above zero, a close request keeps the door shown open.
	/// </summary>
	public float timeToCloseDoor;
	
	public bool isGrabbing = false;
	/// <summary>
	/// While true, PlayRunningAnimation, PlayStunnedAnimation and PlayGrabAnimation do nothing.
	/// PlayBossUppercutAnimation sets it, and it is cleared when the uppercut end clip completes.
	/// </summary>
	public bool isPunching = false;
	public bool isPaused = false;
	public bool isStuffing;
	
	/// <summary>
	/// Default blink length that PlayBlinkingAnimation uses when it is passed a time of 0.
	/// </summary>
	public float timeToBlinkWhenHit;
	/// <summary>
	/// Seconds between visibility toggles while blinking. During the second half of a flashing
	/// blink this interval is cut to a third.
	/// </summary>
	public float timeBetweenBlinkStates;
	public bool isBlinking = false;
	
	// body parts
	protected Transform head;
	protected Transform leftArm;
	protected Transform rightArm;
	
	// door
	protected Transform doorTransform;
	protected tk2dSprite doorSprite;
	protected string doorPrefix;
	protected string doorFrameName;
	/// <summary>
	/// Current door sprite index as stepped by SetDoorSprite: 2 is closed, 3 to 5 are the opening
	/// frames, and 1 is fully open.
	/// </summary>
	protected int doorFrame;

	// vortex
	protected MeshRenderer vortexMesh;
	protected tk2dSpriteAnimator vortexAnimator;
	
	// blinking
	protected float blinkTime;
	/// <summary>
	/// Blink timers: the total elapsed time is compared against blinkTime, and the time spent in
	/// the current visible or hidden state against currentTimeBetweenBlinks.
	/// </summary>
	protected float currentTotalBlinkTime;
	protected float currentBlinkStateTime;
	protected float currentTimeBetweenBlinks;
	protected bool flashRunningAnimation;
	/// <summary>
	/// During a flashing blink, selects which running form is played next when the meshes are shown
	/// again (true means the normal form). Each form's body frame is kept in the two fields below
	/// so that form resumes where it left off.
	/// </summary>
	protected bool showNormalState = false;
	protected int currentCupcakeRunFrame;
	protected int currentNormalRunFrame;
	
	/// <summary>
	/// Door request state: 0 is closed, 1 asks to open and 3 asks to close. SetDoorSprite turns
	/// these requests into sprite frames and sets the value back to 0 once the door has closed.
	/// </summary>
	protected int _doorState = 0;
	public int doorState
	{
		get
		{
			return _doorState;
		}
		// Setting the value to 1 clears doorHasOpened, so the opening frames play again from the
		// start. The two empty branches have no effect.
		set
		{
			if(_doorState == 0 && value == 1)
			{
				// opening
			}
			else if(_doorState == 3 && value == 0)
			{
				// closing
			}
			_doorState = value;
			if(value == 1)
			{
				doorHasOpened = false;
			}
		}
	}
	/// <summary>
	/// Becomes true once the opening frames have run through, so later calls hold the open frame
	/// instead of replaying the opening.
	/// </summary>
	protected bool doorHasOpened = false;
	
	// smoke
	protected Transform bodyTransform;
	protected Transform smoke1Transform;
	protected Transform smoke2Transform;
	protected ParticleSystem smoke1;
	protected ParticleSystem smoke2;
	
	// component caching
	protected tk2dSprite headSprite;
	protected tk2dSprite bodySprite;
	protected tk2dSprite leftArmSprite;
	protected tk2dSprite rightArmSprite;
	protected tk2dSprite legsSprite;
	protected tk2dSprite grabSprite;
	protected tk2dSprite chainSprite;
	protected tk2dSpriteAnimator headAnimator;
	public tk2dSpriteAnimator bodyAnimator;
	protected tk2dSpriteAnimator leftArmAnimator;
	protected tk2dSpriteAnimator rightArmAnimator;
	protected tk2dSpriteAnimator legsAnimator;
	protected SetInvisibleAfterAnimationCompleteBehavior flash;
	protected MeshRenderer headMesh;
	protected MeshRenderer bodyMesh;
	protected MeshRenderer leftArmMesh;
	protected MeshRenderer rightArmMesh;
	protected MeshRenderer legsMesh;
	protected MeshRenderer doorMesh;
	protected Transform grab;
	protected Transform grabLocator;
	protected Transform chain;
	protected GrabExpandBehavior shoot;
	protected GrabRetractBehavior retract;
	protected Transform shadow;
	protected StunnedBehavior stunned;
	protected FrozenBehavior frozen;
	protected WhimsyTransformBehavior whimsy;
	protected FireBehavior fire;
	protected SlowPlayerBehavior slow;
	protected FullSlowPlayerBehavior fullSlow;
	protected ParticleSystem slowedSmoke;
	protected MeshRenderer slowedEffectMesh;
	protected tk2dSpriteAnimator slowedEffectAnimator;
	
	protected float lastGameSpeed;
	protected int lastSpriteFrame;
	/// <summary>
	/// Base frame rate for the normal run clips; the cupcake run uses 30 instead.
	/// </summary>
	protected int defaultRunFramerate = 20;
	
	protected float timeUntilDoorClose;
	
	protected SetInvisibleAfterAnimationCompleteBehavior shock;
	
	protected PlayerMovementBehavior movement;
	
	protected ParticleSystem smallIceChunksLeft;
	protected ParticleSystem smallIceChunksRight;

	/// <summary>
	/// The minions or boss parts struck by the current uppercut, set by PlayBossUppercutAnimation.
	/// Each minion is removed from this list as its punch finishes.
	/// </summary>
	public List<GameObject> objectsBeingPunched = null;

	/// <summary>
	/// Once true, PlayRunningAnimation is ignored unless overrideWhimsy is passed. The victory
	/// punch, standing and jump animations set it, and Awake clears it.
	/// </summary>
	public bool noMoreRunning = false;
	
	protected MoveToPositionRelativeToTargetBehavior relativeMovement;
	
	protected int lastLegFrame;
	
	/// <summary>
	/// The last value passed to SetVisible. PlayRunningAnims re-enables the head mesh only when
	/// this is true, so a hidden player stays hidden.
	/// </summary>
	protected bool isVisible;
	
	// expression
	protected Enums.ExpressionType currentExpression = Enums.ExpressionType.Normal;
	/// <summary>
	/// Priority of the expression currently shown. A new non-normal expression replaces it only
	/// with a strictly higher priority or with overridePriority.
	/// </summary>
	protected Enums.ExpressionPriority currentExpressionPriority;
	/// <summary>
	/// expressionTime is how long the current expression should last (0 keeps it until replaced),
	/// and currentExpressionTime is how long it has shown so far.
	/// </summary>
	protected float expressionTime = 0f;
	protected float currentExpressionTime = 0f;
	
	public static PlayerAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}
	
	private void Awake()
	{
		mInstance = this;
		noMoreRunning = false;
	}
	
	/// <summary>
	/// Advances the door by one frame per call. doorState is first mapped to an effective state. A
	/// close request (3) keeps opening or holding the door (1) until the opening has finished and
	/// timeUntilDoorClose is no longer above zero. An open request (1) becomes hold-open (2) once
	/// the door has opened. Opening from closed then shows frames 3, 4, 5 and then 1. Closing from
	/// frame 1 shows 4, 3 and 2, and the following call keeps 2 and resets doorState to 0.
	/// </summary>
	protected virtual void SetDoorSprite()
	{
		int state = doorState;
		switch(doorState)
		{
			case 3:
				if(!doorHasOpened || timeUntilDoorClose > 0)
				{
					state = 1;
				}
				else
				{
					state = 3;
				}
				break;
			case 1:
				if(!doorHasOpened)
				{
					state = 1;
				}
				else
				{
					state = 2;
				}
				break;
		}
		switch(state)
		{
			case 0:
				doorFrame = 2;
				doorHasOpened = false;
				break;
			case 1:
				if(!doorHasOpened)
				{
					// Frames count up from 2. Passing 5 wraps to frame 1 (the open frame), starts
					// the close countdown and marks the door as opened.
					doorFrame++;
					if(doorFrame > 5)
					{
						doorFrame = 1;
						timeUntilDoorClose = timeToCloseDoor;
						doorHasOpened = true;
					}
				}
				else
				{
					doorFrame = 1;
				}
				break;
			case 2:
				doorFrame = 1;
				doorHasOpened = true;
				break;
			case 3:
				// Frame 1 (open) is not next to the closing frames, so the count restarts at 5 and
				// the decrement below makes the first closing frame 4.
				if(doorFrame == 1)
				{
					doorFrame = 5;
				}
				doorFrame--;
				if(doorFrame < 2)
				{
					doorFrame = 2;
					// This assignment goes through the setter. The next call then takes case 0,
					// which clears doorHasOpened.
					doorState = 0;
				}
				break;
		}
		// The sprite name is the two string fields followed by the frame number, for example
		// prefix + name + "3".
		doorSprite.SetSprite(doorPrefix + doorFrameName + doorFrame);
	}
	
	/// <summary>
	/// Does nothing here. PlayRunningAnimation calls it with 20 before setting the run clip rates.
	/// </summary>
	protected virtual void UpdateFPS(float desiredFPS = 20)
	{
		
	}
	
	/// <summary>
	/// Returns all parts to running. overrideWhimsy forces the normal run even when the whimsy
	/// (cupcake) form is active, and it also bypasses noMoreRunning. The clips restart only when
	/// overrideCheck is set or the body is not already in the expected run clip, so repeated calls
	/// don't reset the cycle. frame picks the start position in run_body: 0 follows the legs if
	/// they are already running, and -1 always follows them.
	/// </summary>
	public virtual void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1)
	{
		if(!noMoreRunning || overrideWhimsy)
		{
			if(!isPunching)
			{
                if (overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != ((whimsy.enabled && !overrideWhimsy) ? "cupcake_" : string.Empty) + "run_body"))
				{
					var clip = headAnimator.GetClipByName("run_body");
					// Computes the clip length in seconds and the offset for frame. For example,
					// 12 frames at 20 fps last 0.6 s, so frame 3 gives 0.6 × 3 / 12 = 0.15 s.
					var clipLength = clip.frames.Length / clip.fps;
					var partToGo = clipLength * ((float)frame / clip.frames.Length);
					if(frame == 0)
					{
						if(legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
						{
							partToGo = legsAnimator.ClipTimeSeconds;
						}
					}
					if(frame == -1)
					{
						partToGo = legsAnimator.ClipTimeSeconds;
					}
					PlayRunningAnims(partToGo, overrideWhimsy);
				}
				// PlayRunningAnims never touches the right arm in the normal form, so the arm is
				// started here, synced to the legs.
				if(!whimsy.enabled || overrideWhimsy)
				{
					rightArmAnimator.PlayFrom("run_right_arm", legsAnimator.ClipTimeSeconds);
				}
				isGrabbing = false;
				isPunching = false;
                isStuffing = false;
                // Returning to running from any other pose ends the frozen state.
                frozen.enabled = false;
                UpdateFPS(20f);
                // The rate is 30 for a cupcake body clip and defaultRunFramerate otherwise, scaled
                // by framerateFactor. A factor of 1.5 gives 30 fps for the normal run or 45 for
                // the cupcake run.
                float newFPS = bodyAnimator.CurrentClip.name.Contains("cupcake") ? 30 : defaultRunFramerate;
                headAnimator.CurrentClip.fps = newFPS * framerateFactor;
				bodyAnimator.CurrentClip.fps = newFPS * framerateFactor;
				leftArmAnimator.CurrentClip.fps = newFPS * framerateFactor;
				rightArmAnimator.CurrentClip.fps = newFPS * framerateFactor;
				legsAnimator.CurrentClip.fps = newFPS * framerateFactor;
				// The clips restart at the body's current time so the new rates take effect
				// without jumping in the cycle. The right arm is then synced again.
				PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
				if(!whimsy.enabled || overrideWhimsy)
				{
					rightArmAnimator.PlayFrom("run_right_arm", legsAnimator.ClipTimeSeconds);
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the run clips starting actualTime seconds in. In the normal form the door is shown and
	/// the stored expression is replayed on the head with only its remaining time. For example, an
	/// expression of 2 s that has already shown for 0.5 s is replayed for 1.5 s with its timer
	/// reset. In the whimsy form only the cupcake body clip plays; the other parts get blank clips
	/// and the door is hidden.
	/// </summary>
	protected virtual void PlayRunningAnims(float actualTime, bool overrideWhimsy)
	{
		if(!whimsy.enabled || overrideWhimsy)
		{
			if(isVisible)
			{
				headMesh.enabled = true;
			}
			bodyAnimator.PlayFrom("run_body", actualTime);
			leftArmAnimator.PlayFrom("run_left_arm", actualTime);
			legsAnimator.PlayFrom("run_legs", actualTime);
			
			doorTransform.gameObject.SetActive(true);
			PlayExpression(currentExpression, currentExpressionPriority, expressionTime - currentExpressionTime, true);
			
			if(smoke1 != null)
			{
				// Smoke is switched off when overrideWhimsy forces the normal form, such as while
				// a flashing blink alternates between forms.
				smoke1.enableEmission = !overrideWhimsy;
				smoke2.enableEmission = !overrideWhimsy;
			}
		}
		else
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			
			doorTransform.gameObject.SetActive(false);
			
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
			}
		}
	}
	
	/// <summary>
	/// Switches to the stumble pose unless an uppercut is running. If the body is already in the
	/// matching stumble clip, nothing is restarted. When only the form changes (cupcake or normal
	/// stumble), the current body frame is kept so the stumble continues from the same frame.
	/// </summary>
	public virtual void PlayStunnedAnimation(bool overrideWhimsy = false)
	{
		if(!isPunching)
		{
            if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != ((whimsy.enabled && !overrideWhimsy) ? "cupcake_" : string.Empty) + "stumble_body"))
			{
				// Cancels a grab in progress. The expand behaviour is turned off, and retract is
				// enabled and then disabled at once, which runs its enable and disable handlers
				// without leaving it active.
				if(shoot.enabled || retract.enabled)
				{
					shoot.enabled = false;
					retract.enabled = true;
					retract.enabled = false;
				}
				// An open or opening door is sent to closing; a closed door stays at 0.
				if(doorState != 0)
				{
					doorState = 3;
				}
                var bodyFrame = bodyAnimator.CurrentClip.name.Contains("stumble") ? bodyAnimator.CurrentFrame : 0;
				headAnimator.PlayFromFrame("stumble_blank", 0);
				bodyAnimator.PlayFromFrame((whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body", bodyFrame);
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
				rightArmAnimator.PlayFromFrame("stumble_blank", 0);
				legsAnimator.PlayFromFrame("stumble_blank", 0);
				doorTransform.gameObject.SetActive(false);
				isGrabbing = false;
				isPunching = false;
                isStuffing = false;
			}
		}
	}
	
	/// <summary>
	/// Resets the grab hitbox through its Init before the arm and hook start.
	/// </summary>
	public virtual void PlayGrabAnimation()
	{
		if(!isPunching)
		{
			grab.GetComponent<GrabCollisionBehavior>().Init();
			StartGrabSequence();
		}
	}
	
	/// <summary>
	/// The grab sound depends on the player object's name. A name containing "litz" gets its sound
	/// at 0.375 volume; "thresh" and every other name get their sounds at 0.5.
	/// </summary>
	protected virtual void StartGrabSequence()
	{
		isGrabbing = true;
		if(ChampionManager.instance.player.name.Contains("litz"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_GRAB_SOUND, 0.375f);
		}
		else if(ChampionManager.instance.player.name.Contains("thresh"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_GRAB_SOUND, 0.5f);
		}
		else
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_GRAB_SOUND, 0.5f);
		}
		rightArmAnimator.PlayFrom("grab_right_arm", 0);
		// The arm still plays its grab clip while stunned or frozen, but the hook only extends
		// when neither state is active.
		if (!stunned.enabled && !frozen.enabled)
		{
			shoot.enabled = true;
		}
		// Keeps the chain's x and z and aligns only its height with the grab locator.
		chain.position = new Vector3(chain.position.x, grabLocator.position.y, chain.position.z);
        isGrabbing = false;
        isPunching = false;
        isStuffing = false;
    }
	
	public virtual void PlayPullAnimation()
	{
	}
	
	public virtual void PlayEndGrabAnimation()
	{
		PlayRunningAnimation(false, 0, false, 1f);
	}
	
	/// <summary>
	/// Fires for whatever clip the right arm completes. Only end_grab_right_arm closes the door and
	/// returns to running, but the handler unsubscribes after any completion.
	/// </summary>
	protected virtual void OnEndGrabAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("end_grab_right_arm"))
		{
			if(doorState != 0)
			{
				doorState = 3;
			}
			PlayRunningAnimation(false, 0, false, 1f);
		}
		rightArmAnimator.AnimationCompleted -= OnEndGrabAnimationComplete;
	}

	/// <summary>
	/// Restarts the vortex from its first frame on each call; its mesh is hidden again once the
	/// clip completes.
	/// </summary>
	public void PlayVortexAnimation()
	{
		vortexMesh.enabled = true;
		vortexAnimator.StopAndResetFrame();
		vortexAnimator.Play();
		vortexAnimator.AnimationCompleted += OnVortexAnimationComplete;
	}
	
	protected void OnVortexAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		vortexAnimator.AnimationCompleted -= OnVortexAnimationComplete;
		vortexMesh.enabled = false;
	}

	/// <summary>
	/// The cupcake bump only plays in the whimsy form when the player is not stunned. The punch and
	/// stuff flags are cleared in every case.
	/// </summary>
	public virtual void PlayChestBumpAnimation()
	{
        if(whimsy.enabled && !stunned.enabled) 
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
		}
        isPunching = false;
        isStuffing = false;
    }
	
	/// <summary>
	/// Unsubscribes after any completed body clip, but returns to running only when that clip was a
	/// bump clip.
	/// </summary>
	protected virtual void OnBumpAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("bump_body"))
		{
			PlayRunningAnimation(false, 0, false, 1f);
		}
		bodyAnimator.AnimationCompleted -= OnBumpAnimationComplete;
	}
	
	/// <summary>
	/// Starts the toss, uppercut and uppercut-end chain, skipped while a toss clip is already
	/// playing. The three hit-box colliders are turned off until the end clip completes, speed is
	/// reset, and every status behaviour is ended. The minion variant of each clip is used when the
	/// first entry of objs is a cloned minion; otherwise the boss variant is used.
	/// </summary>
	public virtual void PlayBossUppercutAnimation(List<GameObject> objs = null)
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("toss")))
			{

			isGrabbing = false;
			isPunching = true;
            isStuffing = false;
            TurnOffBlitzEffectHitBoxes();
			movement.ResetCurrentSpeed();
			objectsBeingPunched = objs;
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			// Slows are lifted and the face reset to Normal only when DeadlyVenomBehavior is not
			// enabled; while it is enabled, the slow stays.
			if(slow.enabled && !GetComponent<DeadlyVenomBehavior>().enabled)
			{
				slow.enabled = false;
				slow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, true);
			}
			if(fullSlow.enabled && !GetComponent<DeadlyVenomBehavior>().enabled)
			{
				fullSlow.enabled = false;
				fullSlow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, true);
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame((objs != null && objs[0].name.Contains("minion(Clone)") ? "minion" : "boss") + "_toss", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			// The legs keep running from their current frame so the stride doesn't restart.
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
		}
	}
	
	protected virtual void OnTossAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("_toss"))
		{
			// The follow-up clip name is derived from the finished one: "minion_toss" becomes
			// "minion_uppercut" and "boss_toss" becomes "boss_uppercut".
			bodyAnimator.PlayFromFrame(clip.name.Replace("toss", "uppercut"), 0);
			bodyAnimator.AnimationCompleted += OnUppercutAnimationComplete;
		}
		bodyAnimator.AnimationCompleted -= OnTossAnimationComplete;
	}
	
	/// <summary>
	/// After the uppercut, a boss still above zero health, or any minion, goes straight to
	/// FinishUppercutAnimation. A defeated boss other than BaronNashor only enables
	/// PunchEffectBackgroundManager here. A defeated BaronNashor finishes at once.
	/// </summary>
	protected virtual void OnUppercutAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("_uppercut"))
		{
			if(BossManager.instance.bossHealth > 0 || BossManager.instance.currentBoss == Enums.BossType.Minion)
			{
				FinishUppercutAnimation();
			}
			else
			{
				if(BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
				{
					PunchEffectBackgroundManager.instance.enabled = true;
				}
				else
				{
					FinishUppercutAnimation();
				}
			}
		}
		bodyAnimator.AnimationCompleted -= OnUppercutAnimationComplete;
	}
	
	/// <summary>
	/// Plays the uppercut end clip, whose completion returns to running and restores the hit boxes.
	/// With punch set, it also fires the hit flash, shakes the cameras and tells the struck boss or
	/// minions that they were hit. With punch false, only the animation plays.
	/// </summary>
	public virtual void FinishUppercutAnimation(bool punch = true)
	{
        bodyAnimator.PlayFromFrame((objectsBeingPunched != null && objectsBeingPunched[0].name.Contains("minion(Clone)") ? "minion" : "boss") + "_uppercut_end", 0);
		bodyAnimator.AnimationCompleted += OnUppercutEndAnimationComplete;
		headAnimator.PlayFromFrame("stumble_blank", 0);
		if(leftArmAnimator != null)
		{
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
		}
		rightArmAnimator.PlayFromFrame("stumble_blank", 0);
		legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
		if(punch)
		{
			flash.enabled = true;
			// Base camera shake and wiggle. A killing blow multiplies both by 1.5, giving 0.3 and
			// 0.015.
			float camShake = 0.2f;
			float camWiggle = 0.01f;
			if(BossManager.instance.currentBoss != Enums.BossType.Minion)
			{
				// Cleared only when BaronNashor's minions were punched. Otherwise, after the hit,
				// the player's speed factor is reset to 1 and the Pix slow-down is switched off.
				var shouldMakeTimeBossBasedBool = true;
				switch(BossManager.instance.currentBoss)
				{
					case Enums.BossType.Jinx:
						JinxAnimationController.instance.PlayPunchedAnimation();
						break;
					case Enums.BossType.Lissandra:
						// At health 2 or more, the player is pushed 0.9 units forward over 1.5 s
						// by the relative-movement behaviour.
						if(BossManager.instance.bossHealth >= 2)
						{
							relativeMovement.relativeDestination = new Vector3(0.9f, 0f, 0f);
							relativeMovement.timeToArriveAtDestination = 1.5f;
							relativeMovement.enabled = true;
						}
						LissandraAnimationController.instance.PlayPunchedAnimation();
						break;
					case Enums.BossType.Lulu:
						if(objectsBeingPunched != null)
						{
							PixAnimationController.instance.PlayPunchedAnimation();
						}
						else
						{
							LuluAnimationController.instance.PlayPunchedAnimation();
						}
						break;
					case Enums.BossType.Annie:
						// currentPhase is 1-based here, so phase 1 reads phases[0]. When that
						// phase lacks TibbersBack, the player moves 0.9 units over 0.75 s and
						// Annie's move behaviour is given position 1.8.
						if(!AnnieBossManager.instance.phases[AnnieBossManager.instance.currentPhase - 1].Contains(Enums.AnnieActions.TibbersBack))
						{
							relativeMovement.relativeDestination = new Vector3(0.9f, 0f, 0f);
							relativeMovement.timeToArriveAtDestination = 0.75f;
							relativeMovement.enabled = true;
							BossManager.instance.currentBossObject.GetComponent<AnnieMoveTowardsPlayerBehavior>().SetPosition(1.8f);
						}
						// With punched objects the hit goes to Tibbers' animation, otherwise to
						// Annie's. The Lulu case above likewise picks Pix or Lulu.
						if(objectsBeingPunched != null)
						{
							TibbersAnimationController.instance.PlayPunchedBigAnimation();
						}
						else
						{
							AnnieAnimationController.instance.PlayPunchedAnimation();
						}
						break;
					case Enums.BossType.BaronNashor:
						if(objectsBeingPunched != null)
						{
							if(objectsBeingPunched.Count > 1)
							{
								EventManager.instance.QueueEvent(new MultipleMinionsPunchedEvent());
							}
							// Walks the list from the end, because FinishMinionPunch removes each
							// finished minion and would shift later indexes in a forward loop.
							for(int i = objectsBeingPunched.Count - 1; i >= 0; i--)
							{
								MinionPunch(i);
							}
							shouldMakeTimeBossBasedBool = false;
						}
						break;
					case Enums.BossType.Gangplank:
						GangplankAnimationController.instance.PlayPunchedAnimation();
						break;
					case Enums.BossType.Veigar:
						VeigarAnimationController.instance.PlayPunchedAnimation();
						break;
                    case Enums.BossType.Singed:
                        SingedAnimationController.instance.PlayPunchedAnimation();
                        break;
                    case Enums.BossType.Twitch:
                        TwitchAnimationController.instance.PlayPunchedAnimation();
                        break;
                    case Enums.BossType.Katarina:
                        KatarinaAnimationController.instance.PlayPunchedAnimation();
                        break;
                    case Enums.BossType.VelKoz:
                        VelKozAnimationController.instance.PlayPunchedAnimation();
                        break;
                }
				// On a killing blow, the champion's sound plays (chosen by "thresh" or "nautilus"
				// in the name, otherwise the Blitz kill sound), followed by the boss's own death
				// sound. Jinx and Lissandra share one scream, and Lulu and Annie share the younger
				// scream at 0.75 volume. For BaronNashor, all music fades out instead.
				if(BossManager.instance.bossHealth <= 0)
				{
					if(BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
					{
						string killBossAudio = Constants.instance.BLITZ_KILL_BOSS_SOUND;
						string name = ChampionManager.instance.player.name;
						if(name.Contains("thresh"))
						{
							killBossAudio = Constants.instance.THRESH_UPPERCUT_SOUND;
						}
						else if(name.Contains("nautilus"))
						{
							killBossAudio = Constants.instance.NAUTILUS_UPPERCUT_SOUND;
						}
						BPRSoundManager.instance.PlaySound(killBossAudio, 1f);
						switch(BossManager.instance.currentBoss)
						{
							case Enums.BossType.Jinx:
							case Enums.BossType.Lissandra:
								BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEATH_SCREAM_SOUND, 1f);
								break;
							case Enums.BossType.Lulu:
							case Enums.BossType.Annie:
								BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEATH_SCREAM_YOUNG_SOUND, 0.75f);
								break;
							case Enums.BossType.Gangplank:
								BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_DEATH_SOUND, 1f);
								break;
							case Enums.BossType.Veigar:
								BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_DEATH_SOUND, 1f);
								break;
							case Enums.BossType.Singed:
								BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_DEATH_SOUND, 1f);
								break;
							case Enums.BossType.Twitch:
								BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_DEATH_SOUND, 1f);
								break;
							case Enums.BossType.Katarina:
								BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_DEATH_SOUND, 1f);
								break;
							case Enums.BossType.VelKoz:
								BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_DEATH_SOUND, 1f);
								break;
						}
					}
					else
					{
						BPRSoundManager.instance.StopAllMusic(1f);
					}
					camShake *= 1.5f;
					camWiggle *= 1.5f;
				}
				else if(BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
				{
					// A non-lethal hit plays the flay sound for names containing "hresh" and the
					// Blitz punch sound for all other names.
					BPRSoundManager.instance.PlaySound(ChampionManager.instance.player.name.Contains("hresh") ? Constants.instance.THRESH_FLAY_SOUND : Constants.instance.BLITZ_PUNCH_BOSS_SOUND, 1f);
				}
				if(shouldMakeTimeBossBasedBool)
				{
					movement.speedFactor = 1f;
					instance.PlayPixSlowDownSequence(false);
				}
			}
			else 
			{
				// In the minion branch every punched minion is launched, last index first, for the
				// same reason as above.
				for(int i = objectsBeingPunched.Count - 1; i >= 0; i--)
				{
					MinionPunch(i);
				}
			}
			CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, camWiggle, 0f, camShake, camWiggle, true);
		}
	}
	
	/// <summary>
	/// Stops the minion's tossed movement, then either finishes the punch at once or, for a minion
	/// in a poro suit, waits for its punched_start clip. Null entries are skipped and stay in the
	/// list.
	/// </summary>
	private void MinionPunch(int i)
	{
		var minion = objectsBeingPunched[i];
		if(minion != null)
		{
			minion.GetComponent<TossedMinionMovementBehavior>().enabled = false;
			if(minion.name.Contains("minionInPoroSuit"))
			{
				var minionAnimator = minion.GetComponent<tk2dSpriteAnimator>();
				minionAnimator.PlayFrom("punched_start", 0f);
				minionAnimator.AnimationCompleted += OnMinionInPoroSuitPunchComplete;
			}
			else
			{
				FinishMinionPunch(minion);
			}
		}
	}
	
	private void OnMinionInPoroSuitPunchComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// The subscription is on the minion's own animator, so it is removed from the animator
		// passed in.
		animator.AnimationCompleted -= OnMinionInPoroSuitPunchComplete;
		if(clip.name.Contains("punched_start"))
		{
			FinishMinionPunch(animator.gameObject);
		}
	}
	
	private void FinishMinionPunch(GameObject obj)
	{
		var com = obj.GetComponent<PunchedMinionMovementBehavior>();
		// The offset comes from the list size before this minion is removed. With three plain
		// minions finished in a row from the end, they get 1.0, 0.5 and 0 in turn. Poro-suit
		// minions finish later, so they see whatever size the list has by then.
		com.verticalDestinationOffset = 0.5f * (objectsBeingPunched.Count - 1);
		com.shouldSlowTime = false;
		com.enabled = true;
		objectsBeingPunched.Remove(obj);
		EventManager.instance.QueueEvent(new MinionPunchedEvent(obj));
	}
	
	/// <summary>
	/// Ends the punch chain: clears isPunching so running can start again, and turns the hit boxes
	/// back on.
	/// </summary>
	protected virtual void OnUppercutEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("_uppercut_end"))
		{
			isPunching = false;
			PlayRunningAnimation(false, 0, false, 1f);
			TurnOnBlitzEffectHitBoxes();
		}
		bodyAnimator.AnimationCompleted -= OnUppercutEndAnimationComplete;
	}
	
	/// <summary>
	/// Both hit-box helpers look up three children by name and switch their BoxCollider. Each child
	/// must exist with that component; otherwise Find returns null and the call throws.
	/// </summary>
	protected virtual void TurnOnBlitzEffectHitBoxes()
	{
		transform.Find("projectile hit box").GetComponent<BoxCollider>().enabled = true;
		transform.Find("obstacle hit box").GetComponent<BoxCollider>().enabled = true;
		transform.Find("ground obstacle hit box").GetComponent<BoxCollider>().enabled = true;
	}
	
	protected virtual void TurnOffBlitzEffectHitBoxes()
	{
		transform.Find("projectile hit box").GetComponent<BoxCollider>().enabled = false;
		transform.Find("obstacle hit box").GetComponent<BoxCollider>().enabled = false;
		transform.Find("ground obstacle hit box").GetComponent<BoxCollider>().enabled = false;
	}
	
	/// <summary>
	/// Starts freezing unless a freezing_body clip is already playing; behind selects the _behind
	/// variant. Like the stun, it cancels any grab and closes the door. The completion handler then
	/// holds the frozen pose.
	/// </summary>
	public virtual void PlayFreezingAnimation(bool behind)
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez")))
		{
			if(shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(doorState != 0)
			{
				doorState = 3;
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
			}
			bodyAnimator.PlayFromFrame("freezing_body" + (behind ? "_behind" : string.Empty), 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND, 1f);
		}
	}
	
	/// <summary>
	/// Shared completion handler for the freezing and shake clips. A finished freezing clip moves
	/// to frozen_body_0. A finished frozen_shake_body_N moves to frozen_body_N and emits 6 + N ice
	/// chunks, on the right for N = 2 and on the left otherwise (N = 1 gives 7 chunks on the left).
	/// The frozen behaviour is then ready for taps again.
	/// </summary>
	protected virtual void OnFreezingAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("freezing_body"))
		{
			bodyAnimator.PlayFromFrame("frozen_body_0", 0);
		}
		else if(clip.name.Contains("frozen_shake_body_"))
		{
			// Only the last character of the name is parsed, so the index must be a single digit.
			var frame = NumberFormatTool.ParseInt(clip.name.Substring(clip.name.Length - 1));
			bodyAnimator.PlayFromFrame("frozen_body_" + frame, 0);
			switch(frame)
			{
				default:
					smallIceChunksLeft.Emit(6 + frame);
					break;
				case 2:
					smallIceChunksRight.Emit(6 + frame);
					break;
			}
		}
		frozen.isReadyForTaps = true;
		bodyAnimator.AnimationCompleted -= OnFreezingAnimationComplete;
	}
	
	/// <summary>
	/// Only acts while a frozen clip (or no clip) is on the body. Taps are blocked until the shake
	/// clip finishes and OnFreezingAnimationComplete allows them again.
	/// </summary>
	public virtual void PlayFrozenShakeAnimation(int index)
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			doorTransform.gameObject.SetActive(false);
			frozen.isReadyForTaps = false;
			bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL, 1f);
		}
	}
	
	/// <summary>
	/// Only acts from a frozen pose. It spawns a pooled ice explosion at the body, bursts 20
	/// particles, and lets the delay behaviour remove the explosion object.
	/// </summary>
	public virtual void PlayUnfrozenAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen")))
		{
			headAnimator.PlayFromFrame("stumble_blank", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			bodyAnimator.PlayFromFrame("unfreeze_body", 0);
			bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;
			var obj = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position, Quaternion.identity);
			var particles = obj.GetComponent<ParticleSystem>();
			particles.Emit(20);
			obj.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE, 1f);
		}
	}
	
	/// <summary>
	/// The frozen behaviour is turned off after any completed body clip, even one that is not the
	/// unfreeze clip.
	/// </summary>
	protected virtual void OnUnfreezingAnimationComplete(tk2dSpriteAnimator Animator, tk2dSpriteAnimationClip clip)
	{
		if(clip.name.Contains("unfreeze_body"))
		{
			PlayRunningAnimation(false, 0, false, 1f);
		}
		frozen.enabled = false;
		bodyAnimator.AnimationCompleted -= OnUnfreezingAnimationComplete;
	}
	
	/// <summary>
	/// The player's slow effect is drawn at full strength when the movement speed factor is below
	/// 0.6. If a Pix clone is in the scene, it mirrors the effect. While enabled, the Pix clone
	/// orbits the player around the Y axis at the distance given by its local x offset at that
	/// moment.
	/// </summary>
	public virtual void PlayPixSlowDownSequence(bool enabled)
	{
		PlaySlowDownAnimation(enabled, GetComponent<PlayerMovementBehavior>().speedFactor < 0.6f);
		var pix = GameObject.Find("pix(Clone)");
		if(pix != null)
		{
			PixAnimationController.instance.PlaySlowDownAnimation(enabled);
			var com = pix.GetComponent<RotateAroundTargetBehavior>();
			if(enabled)
			{
				com.target = transform;
				com.axis = RotateAroundTargetBehavior.Axis.Y;
				com.radius = pix.transform.localPosition.x;
				com.enabled = true;
			}
			else
			{
				com.enabled = false;
			}
		}
	}
	
	public virtual void PlaySlowDownAnimation(bool enabled, bool full = false)
	{
		// Acts only when the requested state differs from the smoke's current emission, so
		// repeated calls change nothing. The emission rate is 500 for a full slow and 250
		// otherwise.
		if(slowedSmoke.enableEmission != enabled)
		{
			slowedSmoke.emissionRate = full ? 500 : 250;
			slowedSmoke.enableEmission = enabled;
			if(enabled)
			{
				slowedEffectMesh.enabled = true;
				slowedEffectAnimator.PlayFromFrame("slowed_effect", 0);
			}
			else
			{
				// Switching off plays the dissipate clip, and the effect mesh is hidden only when
				// that clip completes.
				slowedEffectAnimator.PlayFromFrame("slowed_effect_dissipate", 0);
				slowedEffectAnimator.AnimationCompleted += OnSlowedEffectDissipateComplete;
			}
		}
	}
	
	protected virtual void OnSlowedEffectDissipateComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		slowedEffectAnimator.AnimationCompleted -= OnSlowedEffectDissipateComplete;
		slowedEffectMesh.enabled = false;
	}
	
	/// <summary>
	/// Stops the player for game over unless a stop clip is already playing. It cancels any grab,
	/// ends every status behaviour and shows only the stop_running body clip. The smoke emitters
	/// are switched off and moved back to fixed local positions.
	/// </summary>
	public virtual void PlayGameOverAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop")))
		{
			if(shoot.enabled || retract.enabled)
			{
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("stop_running", 0);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			doorTransform.gameObject.SetActive(false);
			if(smoke1 != null)
			{
				smoke1.enableEmission = false;
				smoke2.enableEmission = false;
				smoke1Transform.localPosition = new Vector3(-0.01424783f, 0.1808764f, 0f);
				smoke2Transform.localPosition = new Vector3(0.1022269f, 0.1809836f, 0f);
			}
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
		}
	}
	
	/// <summary>
	/// Body and legs start at the legs' current clip time so the walk picks up the running stride.
	/// Head and arms start at frame 0, and the door stays shown.
	/// </summary>
	public virtual void PlayVictoryRunAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_walk")))
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			headAnimator.PlayFromFrame("victory_walk_head", 0);
			bodyAnimator.PlayFrom("victory_walk_body", legsAnimator.ClipTimeSeconds);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("victory_walk_left_arm", 0);
			}
			rightArmAnimator.PlayFromFrame("victory_walk_right_arm", 0);
			legsAnimator.PlayFrom("victory_walk_legs", legsAnimator.ClipTimeSeconds);
			doorTransform.gameObject.SetActive(true);
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
		}
	}
	
	/// <summary>
	/// Skipped if any victory clip is already playing, so it won't interrupt the walk, stand or
	/// jump. It also sets noMoreRunning, so later PlayRunningAnimation calls without overrideWhimsy
	/// are ignored.
	/// </summary>
	public virtual void PlayVictoryPunchAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory")))
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_body", 0f);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0f);
			doorTransform.gameObject.SetActive(false);
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
		}
	}

	/// <summary>
	/// The standing body clip starts at the left arm's current clip time; running is blocked as in
	/// the punch.
	/// </summary>
	public virtual void PlayVictoryStandingAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_stand")))
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_stand_body", leftArmAnimator.ClipTimeSeconds);
			if(leftArmAnimator != null)
			{
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			}
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("stumble_blank", 0f);
			doorTransform.gameObject.SetActive(false);
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
		}
	}

	/// <summary>
	/// Besides setting the pose, this enables the VictoryJumpMovementBehavior on the player object.
	/// </summary>
	public virtual void PlayVictoryJumpAnimation()
	{
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_jump")))
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_jump", 0f);
            if (leftArmAnimator != null)
            {
                leftArmAnimator.PlayFromFrame("stumble_blank", 0);
            }
            rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("stumble_blank", 0f);
			doorTransform.gameObject.SetActive(false);
			isGrabbing = false;
			isPunching = false;
            isStuffing = false;
            GetComponent<VictoryJumpMovementBehavior>().enabled = true;
		}
	}
	
	/// <summary>
	/// Sets the head's facial expression; nothing happens while the body plays a cupcake clip.
	/// Normal is applied only while the legs run, syncing run_head to them. Other types need a
	/// priority above the current one or overridePriority. The expression state is stored even when
	/// the head clip is not changed, so PlayRunningAnims can replay it later with its remaining
	/// time.
	/// </summary>
	public virtual void PlayExpression(Enums.ExpressionType type, Enums.ExpressionPriority priority = Enums.ExpressionPriority.None, float time = 0, bool overridePriority = false)
	{
		if(!bodyAnimator.CurrentClip.name.Contains("cupcake"))
		{
			if(type == Enums.ExpressionType.Normal)
			{
				if(legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
				{
					headAnimator.PlayFrom("run_head", legsAnimator.ClipTimeSeconds);
					// Clears any x and y offset on the head while keeping its depth.
					head.localPosition = new Vector3(0, 0, head.localPosition.z);
					
					currentExpression = type;
					currentExpressionPriority = priority;
					expressionTime = time;
					currentExpressionTime = 0f;
				}
			}
			else if(priority > currentExpressionPriority || overridePriority)
			{
				string newType = string.Empty;
				switch(type)
				{
					case Enums.ExpressionType.Happy:
						newType = "happy";
						break;
					case Enums.ExpressionType.Hit:
						newType = "hit";
						break;
					case Enums.ExpressionType.Sad:
						// Sad uses the "miss" clip, giving head_expression_miss.
						newType = "miss";
						break;
					case Enums.ExpressionType.Panic:
						newType = "panic";
						break;
				}
				// The head clip only changes while the body runs, shows an expression or has no
				// clip, or when overridePriority is set.
				if(bodyAnimator.CurrentClip == null || bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("expression") || overridePriority)
				{
					headAnimator.Play(string.Format("head_expression_{0}", newType));
					PlaceHead();
				}
				currentExpression = type;
				currentExpressionPriority = priority;
				expressionTime = time;
				currentExpressionTime = 0f;
			}
		}
	}
	
	protected virtual void PlaceHead()
	{
		
	}
	
	/// <summary>
	/// Counts time for a timed non-normal expression and returns to Normal once it has lasted
	/// expressionTime. If the legs aren't running, the Normal request is ignored and the state is
	/// kept. The timer then stays past its limit, and the reset is tried again on each call.
	/// </summary>
	protected virtual void UpdateExpressionTimer()
	{
		if(currentExpression != Enums.ExpressionType.Normal && expressionTime > 0f)
		{
			currentExpressionTime += Time.deltaTime;
			if(currentExpressionTime >= expressionTime)
			{
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None);
			}
		}
	}
	
	/// <summary>
	/// Tints every sprite of the player, including the door, hook and chain.
	/// </summary>
	public virtual void SetColor(Color color)
	{
		headSprite.color = color;
		bodySprite.color = color;
		leftArmSprite.color = color;
		rightArmSprite.color = color;
		legsSprite.color = color;
		doorSprite.color = color;
		grabSprite.color = color;
		chainSprite.color = color;
	}

	/// <summary>
	/// Pauses or resumes the parts whose index is in the list: 0 head, 1 body, 2 left arm, 3 right
	/// arm, 4 legs, and 5 and 6 the two smoke systems. The smoke indexes are ignored when smoke1 is
	/// not set, and resuming the smoke calls Play.
	/// </summary>
	public virtual void PauseAnimations(List<int> animations, bool pause)
	{
		if(animations.Contains(0))
		{
			if(pause)
			{
				headAnimator.Pause();
			}
			else
			{
				headAnimator.Resume();
			}
		}
		if(animations.Contains(1))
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
		if(animations.Contains(2))
		{
			if(pause)
			{
				leftArmAnimator.Pause();
			}
			else
			{
				leftArmAnimator.Resume();
			}
		}
		if(animations.Contains(3))
		{
			if(pause)
			{
				rightArmAnimator.Pause();
			}
			else
			{
				rightArmAnimator.Resume();
			}
		}
		if(animations.Contains(4))
		{
			if(pause)
			{
				legsAnimator.Pause();
			}
			else
			{
				legsAnimator.Resume();
			}
		}
		if(smoke1 != null)
		{
			if(animations.Contains(5))
			{
				if(pause)
				{
					smoke1.Pause();
				}
				else
				{
					smoke1.Play();
				}
			}
			if(animations.Contains(6))
			{
				if(pause)
				{
					smoke2.Pause();
				}
				else
				{
					smoke2.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Pauses all seven indexes and records isPaused; ResumeAllAnimations below undoes both.
	/// </summary>
	public virtual void PauseAllAnimations()
	{
		PauseAnimations(new List<int>{
			0,
			1,
			2,
			3,
			4,
			5,
			6
		}, true);
		isPaused = true;
	}
	
	public virtual void ResumeAllAnimations()
	{
		PauseAnimations(new List<int>{
			0,
			1,
			2,
			3,
			4,
			5,
			6
		}, false);
		isPaused = false;
	}
	
	/// <summary>
	/// Starts blinking for time seconds, or for timeToBlinkWhenHit when time is 0. flashRunning
	/// also alternates the running forms during the second half. BlinkUpdate does the per-frame
	/// work.
	/// </summary>
	public virtual void PlayBlinkingAnimation(float time = 0, bool flashRunning = false)
	{
		currentTotalBlinkTime = 0f;
		currentBlinkStateTime = 0f;
		isBlinking = true;
		blinkTime = time == 0f ? timeToBlinkWhenHit : time;
		currentTimeBetweenBlinks = timeBetweenBlinkStates;
		flashRunningAnimation = flashRunning;
		showNormalState = false;
	}
	
	public virtual void StopBlinkingAnimation()
	{
		isBlinking = false;
		// Ending the blink makes the player hittable again through HealthManager and shows all
		// parts.
		HealthManager.instance.canBeHit = true;
		SetVisible(true);
	}
	
	/// <summary>
	/// Toggles every part's mesh whenever the current state has lasted currentTimeBetweenBlinks,
	/// until blinkTime has passed. For example, with blinkTime 2 and timeBetweenBlinkStates 0.15, a
	/// flashing blink toggles every 0.15 s for the first second and every 0.05 s after that.
	/// </summary>
	protected virtual void BlinkUpdate()
	{
		if(isBlinking)
		{
			currentTotalBlinkTime += Time.deltaTime;
			currentBlinkStateTime += Time.deltaTime;
			if(currentTotalBlinkTime < blinkTime)
			{
				if(currentBlinkStateTime >= currentTimeBetweenBlinks)
				{
					if(flashRunningAnimation && currentTotalBlinkTime >= blinkTime / 2f)
					{
						// The equality check makes the interval shrink to a third only once.
						if(currentTimeBetweenBlinks == timeBetweenBlinkStates)
						{
							currentTimeBetweenBlinks /= 3f;
						}
						// The form is swapped only while the meshes are hidden, just before they
						// are shown again. The body frame of the form being left is saved. The
						// other form, chosen with overrideWhimsy = showNormalState, is played from
						// its own saved frame: currentCupcakeRunFrame when showNormalState is
						// false, currentNormalRunFrame when it is true.
						if(!bodyMesh.enabled)
						{
							if(showNormalState)
							{
								currentCupcakeRunFrame = bodyAnimator.CurrentFrame;
							}
							else
							{
								currentNormalRunFrame = bodyAnimator.CurrentFrame;
							}
							if(stunned.enabled)
							{
								PlayStunnedAnimation(showNormalState);
							}
							else
							{
								PlayRunningAnimation(showNormalState, showNormalState ? currentNormalRunFrame : currentCupcakeRunFrame, false, 1f);
							}
							showNormalState = !showNormalState;
						}
					}
					// The visible state is read from the body mesh, so every part follows the
					// body's current state.
					SetVisible(!bodyMesh.enabled);
					currentBlinkStateTime = 0f;
				}
			}
			else
			{
				StopBlinkingAnimation();
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the five body-part meshes and the door. hideMisc also covers the shadow and
	/// the smoke, whose particles are cleared. disableBehaviors first ends every status behaviour
	/// and any blink.
	/// </summary>
	public virtual void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false)
	{
		if(disableBehaviors)
		{
			if(stunned.enabled)
			{
				stunned.enabled = false;
			}
			if(frozen.enabled)
			{
				frozen.enabled = false;
			}
			if(whimsy.enabled)
			{
				whimsy.enabled = false;
			}
			if(fire.enabled)
			{
				fire.enabled = false;
			}
			if(isBlinking)
			{
				// StopBlinkingAnimation calls SetVisible(true) itself, but the assignments below
				// run afterwards, so the requested visibility wins. The player is also made
				// hittable again.
				StopBlinkingAnimation();
			}
		}
		headMesh.enabled = visible;
		bodyMesh.enabled = visible;
		leftArmMesh.enabled = visible;
		rightArmMesh.enabled = visible;
		legsMesh.enabled = visible;
		doorMesh.enabled = visible;
		if(hideMisc)
		{
			shadow.GetComponent<MeshRenderer>().enabled = visible;
			if(smoke1 != null)
			{
				smoke1.enableEmission = visible;
				smoke2.enableEmission = visible;
				smoke1.Clear();
				smoke2.Clear();
			}
		}
		isVisible = visible;
	}
	
	/// <summary>
	/// Returns the shadow's height: local to its parent when getLocal is set, otherwise in world
	/// space.
	/// </summary>
	public virtual float ShadowY(bool getLocal = false)
	{
		if(getLocal)
		{
			return shadow.localPosition.y;
		}
		return shadow.position.y;
	}
}
