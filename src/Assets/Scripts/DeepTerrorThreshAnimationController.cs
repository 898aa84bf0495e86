/*
 * Drives a layered tk2d character whose head, body, arms, legs, lantern chain and lantern each
 * have their own animator, keeping the layers in step and swapping whole clip sets as the player
 * changes state. Awake caches every layer by child name, and OnEnable hooks SoftUpdate into the
 * soft-pause late update, which OnDisable unhooks. Each SoftUpdate keeps the body in phase with
 * the legs, moves the right arm, lantern, body and head by per-frame offset tables, and advances
 * the lantern's door state machine in SetDoorSprite. The Play* methods switch all layers together,
 * blank unused layers with "stumble_blank", and clear the shared grab, punch and stuff flags.
 * Setting hideLantern makes SetDoorSprite show a blank lantern instead of a door clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeepTerrorThreshAnimationController : PlayerAnimationController {
	/// <summary>
	/// Renderer, animator and sprite for the lantern chain layer. They are hidden with the other
	/// layers and blanked whenever the body plays a non-running clip.
	/// </summary>
	private tk2dSprite lanternChainSprite;
	private tk2dSpriteAnimator lanternChainAnimator;
	private MeshRenderer lanternChainMesh;
	
	/// <summary>
	/// The lantern moves with the run cycle. SoftUpdate writes its local x and y each tick while a
	/// run clip plays, and SetDoorSprite picks its clip.
	/// </summary>
	private Transform lanternTransform;
	private tk2dSprite lanternSprite;
	private tk2dSpriteAnimator lanternAnimator;
	private MeshRenderer lanternMesh;

	/// <summary>
	/// When true, SetDoorSprite plays "stumble_blank" on the lantern whatever the door state is.
	/// Every non-running Play* method sets it, and the normal branch of PlayRunningAnims clears it.
	/// </summary>
	private bool hideLantern;

	/// <summary>
	/// Looks up each layer by its child name under "sprites". Any missing child makes the chained
	/// GetComponent calls throw, so the hierarchy names must match exactly. The order is fixed:
	/// rightArm before grabLocator, lanternTransform before vortex, grab before its behaviours.
	/// </summary>
	void Awake() {
		mInstance = this;
		
		Transform spritesContainer = transform.FindChild("sprites");
		
		head = spritesContainer.FindChild("head");
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headMesh = head.GetComponent<MeshRenderer>();
		
		bodyTransform = spritesContainer.FindChild("body");
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		
		Transform leftArm = spritesContainer.FindChild("left arm");
		leftArmSprite = leftArm.GetComponent<tk2dSprite>();
		leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
		leftArmMesh = leftArm.GetComponent<MeshRenderer>();
		
		rightArm = spritesContainer.FindChild("right arm");
		rightArmSprite = rightArm.GetComponent<tk2dSprite>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		
		Transform legs = spritesContainer.FindChild("legs");
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		legsMesh = legs.GetComponent<MeshRenderer>();
		
		Transform lanternChain = spritesContainer.FindChild("lantern chain");
		lanternChainSprite = lanternChain.GetComponent<tk2dSprite>();
		lanternChainAnimator = lanternChain.GetComponent<tk2dSpriteAnimator>();
		lanternChainMesh = lanternChain.GetComponent<MeshRenderer>();

		flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		
		lanternTransform = spritesContainer.FindChild("lantern");
		lanternSprite = lanternTransform.GetComponent<tk2dSprite>();
		lanternAnimator = lanternTransform.GetComponent<tk2dSpriteAnimator>();
		lanternMesh = lanternTransform.GetComponent<MeshRenderer>();
		
		Transform vortex = lanternTransform.Find("vortex");
		vortexMesh = vortex.GetComponent<MeshRenderer>();
		vortexAnimator = vortex.GetComponent<tk2dSpriteAnimator>();
		
		grab = transform.FindChild("grab");
		grabLocator = rightArm.FindChild("grab position");

		chain = spritesContainer.FindChild("chain");
		
		shoot = grab.GetComponent<GrabExpandBehavior>();
		retract = grab.GetComponent<GrabRetractBehavior>();
		
		grabSprite = grab.GetComponent<tk2dSprite>();
		chainSprite = chain.GetComponent<tk2dSprite>();
		
		shadow = spritesContainer.FindChild("shadow");
		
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
		
		// Starts at 0 so the first SoftUpdate that sees a nonzero game speed also calls UpdateFPS.
		lastGameSpeed = 0;

		// -1 matches no real frame, so the first frame read after enabling counts as a change.
		lastSpriteFrame = -1;

		movement = GetComponent<PlayerMovementBehavior>();

		smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
		smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();

		isBlinking = false;

		// Points the main camera's follow behaviour at this character. Camera.main must exist when
		// Awake runs.
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = transform;
	}

	/// <summary>
	/// Unity runs this after Awake, so every cached layer is ready before the running clips start
	/// here. Registration pairs with the removal in OnDisable, so repeated enable and disable never
	/// registers SoftUpdate twice.
	/// </summary>
	void OnEnable() {
		isPaused = false;
		hideLantern = false;
		PlayRunningAnimation();
		
		isVisible = true;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Runs in the late soft update, after other soft updates have had a chance to change clips
	/// this tick. The offsets and door clip set here are the last word for the frame.
	/// </summary>
	void SoftUpdate(GameObject dispatcher) {
		if(isBlinking) {
			BlinkUpdate();
		}

		// Puts the body back at the legs' clip time whenever the two drift during any run clip.
		// This keeps the torso bob in step with the stride.
		if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run") && bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
			bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
		}
		
		// Counts down how long the door stays open once it has opened. When time runs out and the
		// door is not closed (state 0), it asks for the closing state 3.
		if(timeUntilDoorClose > 0) {
			timeUntilDoorClose -= Time.deltaTime;

			if(timeUntilDoorClose <= 0 && doorState != 0) {
				doorState = 3;
			}
		}

		// Calls UpdateFPS(20f) only on the tick the global speed value changes, not every frame.
		if(SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS(20f);
		}
		
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		// Arm and lantern offsets are keyed on the body frame, for frames 0 to 11 of the run
		// cycle. A frame outside that range leaves all four values at 0, so the arm and lantern
		// snap to the layer origin. For example, frame 4 gives the arm y 0.07499552 and the
		// lantern y -0.03123318.
		if(bodyAnimator.CurrentClip.name.Contains("run")) {
			float x = 0;
			float y = 0;
			float victoryX = 0;
			float victoryY = 0;
			
			switch(bodyAnimator.CurrentFrame) {
				case 0:
					x = -0.06875205f;
					y = 0.04374613f;
					victoryX = 0.2687492f;
					victoryY = -0.0625041f;
					break;
				case 1:
					x = -0.06875205f;
					y = 0.03728086f;
					victoryX = 0.2687365f;
					victoryY = -0.07499085f;
					break;
				case 2:
					x = -0.06875205f;
					y = 0.04376325f;
					victoryX = 0.2687528f;
					victoryY = -0.06249905f;
					break;
				case 3:
					x = -0.06875205f;
					y = 0.05623376f;
					victoryX = 0.2687309f;
					victoryY = -0.0500138f;
					break;
				case 4:
					x = -0.06875205f;
					y = 0.07499552f;
					victoryX = 0.2687583f;
					victoryY = -0.03123318f;
					break;
				case 5:
					x = -0.06875205f;
					y = 0.04999843f;
					victoryX = 0.2687576f;
					victoryY = -0.05623721f;
					break;
				case 6:
					x = -0.06875205f;
					y = 0.04374404f;
					victoryX = 0.268772f;
					victoryY = -0.06245831f;
					break;
				case 7:
					x = -0.06875205f;
					y = 0.0437185f;
					victoryX = 0.2687491f;
					victoryY = -0.06879368f;
					break;
				case 8:
					x = -0.06875205f;
					y = 0.04374404f;
					victoryX = 0.2687494f;
					victoryY = -0.0625048f;
					break;
				case 9:
					x = -0.06875205f;
					y = 0.05624084f;
					victoryX = 0.2687466f;
					victoryY = -0.05001971f;
					break;
				case 10:
					x = -0.06875205f;
					y = 0.07498473f;
					victoryX = 0.2687619f;
					victoryY = -0.03125876f;
					break;
				case 11:
					x = -0.06875205f;
					y = 0.04999216f;
					victoryX = 0.2687545f;
					victoryY = -0.05627762f;
					break;
			}
			
			// Clears any body bob left over from a toss or victory walk, because running uses
			// frame-matched art rather than moving the body transform.
			bodyTransform.localPosition = new Vector3(0, 0, bodyTransform.localPosition.z);
			rightArm.localPosition = new Vector3(x, y, rightArm.localPosition.z);
			lanternTransform.localPosition = new Vector3(victoryX, victoryY, lanternTransform.localPosition.z);
		} else if(bodyAnimator.CurrentClip.name.Contains("toss") || bodyAnimator.CurrentClip.name.Contains("uppercut") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
			float x = 0;
			float y = 0;
			
			switch(legsAnimator.CurrentFrame) {
				case 0:
					x = 0;
					y = 0;
					break;
				case 1:
					x = 0;
					y = -0.019f;
					break;
				case 2:
					x = 0;
					y = 0;
					break;
				case 3:
					x = 0;
					y = 0.006f;
					break;
				case 4:
					x = 0;
					y = 0.0185f;
					break;
				case 5:
					x = 0;
					y = 0;
					break;
				case 6:
					x = 0;
					y = -0.006278217f;
					break;
				case 7:
					x = 0;
					y = -0.013f;
					break;
				case 8:
					x = 0;
					y = 0;
					break;
				case 9:
					x = 0;
					y = 0.0063f;
					break;
				case 10:
					x = 0;
					y = 0.0188f;
					break;
				case 11:
					x = 0;
					y = 0;
					break;
			}
			
			bodyTransform.localPosition = new Vector3(x, y, bodyTransform.localPosition.z);
		}

		// Door update comes after the timer above, so a door whose timer just expired starts
		// closing in the same tick.
		SetDoorSprite();
		
		UpdateExpressionTimer();

		// Expression head clips get the per-frame bob from PlaceHead. Any other head clip sits at
		// the origin, so an expression ending never leaves the head offset.
		if(headAnimator.CurrentClip.name.Contains("expression")) {
			PlaceHead();
		} else {
			head.localPosition = new Vector3(0, 0, head.localPosition.z);
		}
		
		// Plays the footstep sound once each time the cupcake run reaches body frame 5. Because
		// lastLegFrame only changes when the frame changes, a frame held over several ticks does
		// not repeat the sound. Outside the cupcake run it resets to 0.
		if(bodyAnimator.CurrentClip.name.Contains("cupcake_run")) {
			if(bodyAnimator.CurrentFrame != lastLegFrame) {
				if(bodyAnimator.CurrentFrame == 5) {
					BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
				}
				
				lastLegFrame = bodyAnimator.CurrentFrame;
			}
		} else {
			lastLegFrame = 0;
		}
	}

	/// <summary>
	/// Maps the stored doorState onto the clip to show. 0 is closed, 1 is asked to open, 2 is open
	/// and 3 is asked to close. A close request (3) still shows opening while the door has not
	/// finished opening or its open timer is still running. An open request (1) shows the open clip
	/// once opening has finished.
	/// </summary>
	protected override void SetDoorSprite() {
		int setDoorState = doorState;
		if(doorState == 3) {
			if(!doorHasOpened || timeUntilDoorClose > 0) {
				setDoorState = 1;
			} else {
				setDoorState = 3;
			}
		} else if(doorState == 1) {
			if(!doorHasOpened) {
				setDoorState = 1;
			} else {
				setDoorState = 2;
			}
		}

		// Default clip in case setDoorState matches no case, so the lantern never keeps a stale
		// name.
		string doorAnimationName = "lantern_closed";
		float time = 0;

		switch(setDoorState) {
			case 0:
				doorAnimationName = "lantern_closed";
				// The closed lantern starts at the legs' clip time, so its idle motion stays in
				// phase with the stride.
				time = legsAnimator.ClipTimeSeconds;
				break;
			case 1:
				if(!doorHasOpened) {
					doorAnimationName = "lantern_opening";
					time = 0;

					// Detects that the opening clip has reached its end by comparing elapsed time
					// with frames × (1 / fps). For example, 6 frames at 12 fps is 0.5 s. Once
					// reached, it marks the door opened and starts the close timer. The next call
					// then maps state 1 to 2 and shows "lantern_open".
					if(lanternAnimator.CurrentClip.name == doorAnimationName && lanternAnimator.ClipTimeSeconds >= lanternAnimator.CurrentClip.frames.Length * (1 / lanternAnimator.CurrentClip.fps)) {
						doorFrame = 1;
						timeUntilDoorClose = timeToCloseDoor;
						doorHasOpened = true;
					}
				}
				break;
			case 2:
				doorAnimationName = "lantern_open";
				time = 0;
				doorHasOpened = true;
				break;
			case 3:
				doorAnimationName = "lantern_closing";
				time = 0;

				// Same end-of-clip check for closing. When closing finishes, the door returns to
				// state 0, which replays the closed clip from the legs' time on the next call.
				if(lanternAnimator.CurrentClip.name == doorAnimationName && lanternAnimator.ClipTimeSeconds >= lanternAnimator.CurrentClip.frames.Length * (1 / lanternAnimator.CurrentClip.fps)) {
					doorState = 0;
				}
				break;	
		}

		if(hideLantern) {
			doorAnimationName = "stumble_blank";
			time = 0;
		}
		
		// Restarts the lantern only when the wanted clip differs from the current one. Calling
		// this every tick therefore never resets a clip that is already playing.
		if(lanternAnimator.CurrentClip == null || lanternAnimator.CurrentClip.name != doorAnimationName) {
			lanternAnimator.PlayFrom(doorAnimationName, time);
		}
	}

	/// <summary>
	/// frame picks the start point. 0 follows the legs if they are already in a run clip, -1 always
	/// follows the legs, and any other value is a frame index into the head's "run_body" clip.
	/// noMoreRunning blocks this unless overrideWhimsy is set, and an active punch blocks it as
	/// well.
	/// </summary>
	public override void PlayRunningAnimation(bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1) {
		if(!noMoreRunning || overrideWhimsy) {
			if(!isPunching) {
				// Restarts the clips only if the body is not already on the expected run clip:
				// "cupcake_run_body" under whimsy, otherwise "run_body". The fps and flag reset
				// below still run either way.
				if(overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "run_body")) {
					tk2dSpriteAnimationClip headClip = headAnimator.GetClipByName("run_body");
					// Clip length is frames / fps, and actualTime is that length scaled by frame /
					// frames. For example, 12 frames at 20 fps gives 0.6 s, so frame 6 starts at
					// 0.3 s.
					float time = headClip.frames.Length / headClip.fps;
					float actualTime = time * ((float)frame / (float)headClip.frames.Length);
					
					if(frame == 0) {
						if(legsAnimator.CurrentClip != null) {
							if(legsAnimator.CurrentClip.name.Contains("run")) {
								actualTime = legsAnimator.ClipTimeSeconds;
							}
						}
					}

					if(frame == -1) {
						actualTime = legsAnimator.ClipTimeSeconds;
					}
					
					PlayRunningAnims(actualTime, overrideWhimsy);
				}
				
				if(!whimsy.enabled || overrideWhimsy) {
					rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
				}
				
				isGrabbing = false;
				isPunching = false;
				isStuffing = false;
				frozen.enabled = false;
				
				UpdateFPS(20f);

				// Cupcake run clips run at 30 fps and normal ones at 20, each multiplied by
				// framerateFactor. Writing fps onto CurrentClip changes that clip object itself,
				// so the rate stays until it is set again.
				float fps = bodyAnimator.CurrentClip.name.Contains("cupcake") ? 30 : 20;
				
				headAnimator.CurrentClip.fps = fps * framerateFactor;
				bodyAnimator.CurrentClip.fps = fps * framerateFactor;
				leftArmAnimator.CurrentClip.fps = fps * framerateFactor;
				rightArmAnimator.CurrentClip.fps = fps * framerateFactor;
				legsAnimator.CurrentClip.fps = fps * framerateFactor;
				
				// Replays every layer from the body's current time after the fps change. This
				// leaves all layers on one shared position at the new rate.
				PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
				
				if(!whimsy.enabled || overrideWhimsy) {
					rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
				}
				
				// Sets only the body's depth, leaving the x and y bob untouched, so it sorts in
				// its running order among the sibling sprites.
				bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -0.00001f);
			}
		}
	}

	/// <summary>
	/// Under whimsy, only the body shows the cupcake run. Every other layer and the lantern is
	/// blanked. The normal branch leaves the right arm to the caller, which plays "run_right_arm"
	/// from the head's time.
	/// </summary>
	protected override void PlayRunningAnims(float actualTime, bool overrideWhimsy) {
		if(!whimsy.enabled || overrideWhimsy) {
			headAnimator.PlayFrom("run_head", actualTime);
			bodyAnimator.PlayFrom("run_body", actualTime);
			leftArmAnimator.PlayFrom("run_left_arm", actualTime);
			legsAnimator.PlayFrom("run_legs", actualTime);
			lanternChainAnimator.PlayFrom("run_lantern_chain", actualTime);

			hideLantern = false;
		} else {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
		}
	}

	
	/// <summary>
	/// Skips the restart if the body already shows the matching stumble clip, so repeated stun
	/// calls do not rewind it. An active punch also blocks it.
	/// </summary>
	public override void PlayStunnedAnimation(bool overrideWhimsy = false) {
		if(!isPunching) {
			if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != (whimsy.enabled && !overrideWhimsy ? "cupcake_" : string.Empty) + "stumble_body")) {
				// Turns off the grab expand behaviour. Switching retract on and off in the same
				// call runs its enable and disable handlers once each without leaving it running.
				if(shoot.enabled || retract.enabled) {
					shoot.enabled = false;
					retract.enabled = true;
					retract.enabled = false;
				}
				
				// Any open or opening lantern is asked to close. The lantern itself is hidden by
				// hideLantern below, so the door state finishes while it is blank.
				if(doorState != 0) {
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
	}

	/// <summary>
	/// Plays a wind-up first and defers the inherited grab sequence until that clip completes.
	/// isGrabbing is set at once so other code sees the grab as started.
	/// </summary>
	protected override void StartGrabSequence() {
		isGrabbing = true;

		rightArmAnimator.StopAndResetFrame();
		rightArmAnimator.PlayFrom("grab_wind_up_right_arm", 0f);

		rightArmAnimator.AnimationCompleted += OnGrabAnimationStartComplete;
	}

	/// <summary>
	/// Unsubscribes before anything else so the handler fires only once. If some other right-arm
	/// clip completes first, the handler is still removed and the inherited grab sequence never
	/// starts for this wind-up.
	/// </summary>
	void OnGrabAnimationStartComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		rightArmAnimator.AnimationCompleted -= OnGrabAnimationStartComplete;

		if(clip.name == "grab_wind_up_right_arm") {
			base.StartGrabSequence();
		}
	}

	/// <summary>
	/// Only the whimsy form plays a bump clip, and not while stunned. In every case the punch and
	/// stuff flags are cleared, but isGrabbing is left as it was.
	/// </summary>
	public override void PlayChestBumpAnimation() {
		if(whimsy.enabled) {
			if(!stunned.enabled) {
				headAnimator.PlayFromFrame("stumble_blank", 0);
				bodyAnimator.PlayFromFrame("cupcake_bump_body", 0);
				leftArmAnimator.PlayFromFrame("stumble_blank", 0);
				rightArmAnimator.PlayFromFrame("stumble_blank", 0);
				legsAnimator.PlayFromFrame("stumble_blank", 0);
				lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

				hideLantern = true;
				
				bodyAnimator.AnimationCompleted += OnBumpAnimationComplete;
			}
		}

		isPunching = false;
		isStuffing = false;
	}

	/// <summary>
	/// objs, when given, must hold at least one element, because objs[0] is read to choose the
	/// clip. A first object whose name contains "minion" selects "minion_toss"; anything else,
	/// including a null list, selects "boss_toss".
	/// </summary>
	public override void PlayBossUppercutAnimation(List<GameObject> objs = null) {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("uppercut"))) {
			isGrabbing = false;
			isPunching = true;
			isStuffing = false;
			
			TurnOffBlitzEffectHitBoxes();

			// Clears every status behaviour before the toss. The slow effects also dissipate and
			// reset the expression to Normal.
			movement.ResetCurrentSpeed();
			objectsBeingPunched = objs;

			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}
			
			if(slow.enabled) {
				slow.enabled = false;
				slow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, true);
			}
			
			if(fullSlow.enabled) {
				fullSlow.enabled = false;
				fullSlow.DissipateEffect();
				PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f, true);
			}

			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame((objs != null && objs[0].name.Contains("minion") ? "minion" : "boss") + "_toss", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			// Legs keep running from their current frame while the upper body tosses, so the
			// stride does not jump. SoftUpdate adds the toss body bob.
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
		}
	}

	/// <summary>
	/// behind picks "freezing_body_behind" instead of "freezing_body". The guard matches any clip
	/// containing "freez", so it never restarts a freezing clip already in progress.
	/// </summary>
	public override void PlayFreezingAnimation(bool behind) {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez"))) {
			if(shoot.enabled || retract.enabled) {
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}

			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			// Pushes the body slightly further in depth than the running value set in
			// PlayRunningAnimation.
			bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -0.000025f);
			
			if(doorState != 0) {
				doorState = 3;
			}
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			bodyAnimator.PlayFromFrame("freezing_body" + (behind ? "_behind" : string.Empty), 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;

			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			
			BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND);
		}
	}
	
	/// <summary>
	/// Runs only while the body shows a clip whose name contains "frozen", or has no clip. index
	/// picks the clip by suffix; for example, 2 plays "frozen_shake_body_2". Taps are turned off
	/// until something re-enables them, and the same completion handler as freezing is used.
	/// </summary>
	public override void PlayFrozenShakeAnimation(int index) {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen"))) {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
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
	/// Has the same frozen-clip guard as the shake. It also spawns a pooled ice burst at the body's
	/// world position and fires 20 particles from it at once.
	/// </summary>
	public override void PlayUnfrozenAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen"))) {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("run_legs", legsAnimator.CurrentFrame);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			bodyAnimator.PlayFromFrame("unfreeze_body", 0);
			bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;
			
			GameObject iceExplode = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position);
			iceExplode.GetComponent<ParticleSystem>().Emit(20);
			iceExplode.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);
		}
	}
	
	/// <summary>
	/// Stops every layer on a single "stop_running" body clip, blanks the rest including the legs,
	/// and shuts off grab and status behaviours. The guard keeps repeated game-over calls from
	/// rewinding the stop clip.
	/// </summary>
	public override void PlayGameOverAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop"))) {
			if(shoot.enabled || retract.enabled) {
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}

			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}
			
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
	
	/// <summary>
	/// Body and legs both start from the legs' current time so the walk picks up the running
	/// stride's phase. SoftUpdate then applies the walk's body bob.
	/// </summary>
	public override void PlayVictoryRunAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_walk"))) {
			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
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
	
	/// <summary>
	/// The guard matches any clip with "victory" in its name, so this never replaces a victory
	/// walk, stand or jump already playing. Setting noMoreRunning stops later PlayRunningAnimation
	/// calls unless they override.
	/// </summary>
	public override void PlayVictoryPunchAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory"))) {
			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}

			noMoreRunning = true;
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_body", 0f);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0f);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}
	
	public override void PlayVictoryStandingAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_stand"))) {
			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}

			noMoreRunning = true;
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			// Reads the left arm's time before the next line blanks it, so the stand clip starts
			// from where the arm was. Swapping these two lines would always start it at 0.
			bodyAnimator.PlayFrom("victory_stand_body", leftArmAnimator.ClipTimeSeconds);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("stumble_blank", 0f);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}
	
	/// <summary>
	/// Sets noMoreRunning like the other victory endings. It also turns on the jump movement
	/// behaviour so the character moves while the clip plays.
	/// </summary>
	public override void PlayVictoryJumpAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_jump"))) {
			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}
			
			if(whimsy.enabled) {
				whimsy.enabled = false;
			}
			
			if(fire.enabled) {
				fire.enabled = false;
			}
			
			noMoreRunning = true;
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_jump", 0f);
			leftArmAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0f);
			lanternChainAnimator.PlayFromFrame("stumble_blank", 0);

			hideLantern = true;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			GetComponent<VictoryJumpMovementBehavior>().enabled = true;
		}
	}

	/// <summary>
	/// Head bob keyed on the body frame, for frames 0 to 11. Other frames leave the head at (0, 0).
	/// The y values rise to about 0.1 on frames 4 and 10, which match the highest arm offsets in
	/// the run table.
	/// </summary>
	protected override void PlaceHead() {
		float x = 0;
		float y = 0;
		
		switch(bodyAnimator.CurrentFrame) {
			case 0:
				x = 0;
				y = 0.06912735f;
				break;
			case 1:
				x = 0;
				y = 0.05649832f;
				break;
			case 2:
				x = 0;
				y = 0.06868234f;
				break;
			case 3:
				x = 0;
				y = 0.0812024f;
				break;
			case 4:
				x = 0;
				y = 0.1000424f;
				break;
			case 5:
				x = 0;
				y = 0.08130141f;
				break;
			case 6:
				x = 0;
				y = 0.06874439f;
				break;
			case 7:
				x = 0;
				y = 0.0625017f;
				break;
			case 8:
				x = 0;
				y = 0.0687457f;
				break;
			case 9:
				x = 0;
				y = 0.08124964f;
				break;
			case 10:
				x = 0;
				y = 0.09999944f;
				break;
			case 11:
				x = 0;
				y = 0.08125578f;
				break;
		}
		
		head.localPosition = new Vector3(x, y, head.localPosition.z);
	}
	
	/// <summary>
	/// Tints every character layer plus the grab hand and chain, but leaves the shadow and the
	/// lantern vortex untouched.
	/// </summary>
	public override void SetColor(Color color) {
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
	/// Each index in the list picks one animator: 0 head, 1 body, 2 left arm, 3 right arm, 4 legs,
	/// 5 lantern chain, 6 lantern. Other numbers are ignored, and duplicates act once. An empty
	/// list changes nothing.
	/// </summary>
	public override void PauseAnimations(List<int> animations, bool pause) {
		if(animations.Contains(0)) {
			if(pause) {
				headAnimator.Pause();
			} else {
				headAnimator.Resume();
			}
		}
		
		if(animations.Contains(1)) {
			if(pause) {
				bodyAnimator.Pause();
			} else {
				bodyAnimator.Resume();
			}
		}
		
		if(animations.Contains(2)) {
			if(pause) {
				leftArmAnimator.Pause();
			} else {
				leftArmAnimator.Resume();
			}
		}
		
		if(animations.Contains(3)) {
			if(pause) {
				rightArmAnimator.Pause();
			} else {
				rightArmAnimator.Resume();
			}
		}
		
		if(animations.Contains(4)) {
			if(pause) {
				legsAnimator.Pause();
			} else {
				legsAnimator.Resume();
			}
		}
		
		if(animations.Contains(5)) {
			if(pause) {
				lanternChainAnimator.Pause();
			} else {
				lanternChainAnimator.Resume();
			}
		}
		
		if(animations.Contains(6)) {
			if(pause) {
				lanternAnimator.Pause();
			} else {
				lanternAnimator.Resume();
			}
		}
	}
	
	/// <summary>
	/// Toggles the renderers of the seven character layers. The shadow changes only when hideMisc
	/// is set, and the grab, chain and vortex renderers are never touched. With disableBehaviors,
	/// status effects and blinking stop before the visibility change.
	/// </summary>
	public override void SetVisible(bool visible, bool hideMisc = false, bool disableBehaviors = false) {
		if(disableBehaviors) {
			if(stunned.enabled) {
				stunned.enabled = false;
			}
			
			if(frozen.enabled) {
				frozen.enabled = false;
			}

			if(whimsy.enabled) {
				whimsy.enabled = false;
			}

			if(fire.enabled) {
				fire.enabled = false;
			}
			
			if(isBlinking) {
				StopBlinkingAnimation();	
			}
		}

		headMesh.enabled = visible;
		bodyMesh.enabled = visible;
		leftArmMesh.enabled = visible;
		rightArmMesh.enabled = visible;
		legsMesh.enabled = visible;
		lanternMesh.enabled = visible;
		lanternChainMesh.enabled = visible;
		
		if(hideMisc) {
			shadow.GetComponent<MeshRenderer>().enabled = visible;
		}

		// Stored so other code can tell whether the character is shown. OnEnable sets it to true
		// without enabling any renderer.
		isVisible = visible;
	}
}
