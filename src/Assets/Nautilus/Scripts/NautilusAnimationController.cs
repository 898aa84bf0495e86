/*
 * Drives the layered sprite animation of a player character made of head, body, right arm, legs
 * and bowl parts, plus a grab attachment and its chain. Awake caches each part by child name, and
 * OnEnable registers SoftUpdate on the late soft-update handler. Each tick, SoftUpdate keeps the
 * body in step with the legs, then places the arm, bowl, head and grab points from per-frame
 * offset tables. The Play overrides switch the part animators together to one state's clips, clear
 * the grabbing, punching and stuffing flags, and turn off status behaviours that conflict.
 * Multi-stage sequences continue through AnimationCompleted handlers, which unsubscribe themselves
 * before acting.
 */
using UnityEngine;
using System.Collections.Generic;

public class NautilusAnimationController : PlayerAnimationController {
	/// <summary>
	/// Cached root transform, used as the spawn origin for the game-over hole and the victory
	/// anchor, and as the anchor's follow target.
	/// </summary>
	private Transform myTransform;
	/// <summary>
	/// The bowl is a fifth sprite part alongside the base class's four. SoftUpdate moves it every
	/// tick, and the full-body state clips set its animator too.
	/// </summary>
	private Transform bowlTransform;
	private tk2dSprite bowlSprite;
	private tk2dSpriteAnimator bowlAnimator;
	private MeshRenderer bowlMesh;
	/// <summary>
	/// Rest position of the body, captured in Awake. PlayRunningAnimation restores it, which undoes
	/// the z shift from PlayFreezingAnimation and the toss offsets set in SoftUpdate.
	/// </summary>
	private Vector3 defaultBodyPosition;
	/// <summary>
	/// Rest position of the grab locator. SoftUpdate restores it whenever the right arm is not
	/// playing the pull clip.
	/// </summary>
	private Vector3 defaultGrabLocatorPosition;
	/// <summary>
	/// Child of the grab sprite whose y SoftUpdate switches between two values, depending on which
	/// grab sprite is showing.
	/// </summary>
	private Transform anchorPointTransform;
	/// <summary>
	/// Pooled object that exists only during the middle stage of the victory walk, and is null
	/// otherwise. Each place that returns it to the pool checks for null first and sets it back to
	/// null afterwards.
	/// </summary>
	private GameObject victoryAnchor;
	/// <summary>
	/// Fetched once in Awake by pool name and reused for every victory walk cycle.
	/// </summary>
	private GameObjectPool victoryAnchorPool;
	
	/// <summary>
	/// Looks up every part by exact child name, so the prefab hierarchy must contain each one. A
	/// missing child makes FindChild return null, and the GetComponent call that follows then
	/// throws. It also stores this controller as the shared static instance, so whichever
	/// controller wakes last replaces any earlier one.
	/// </summary>
	void Awake () {
        PlayerAnimationController.mInstance = this;
		myTransform = this.transform;
		Transform spritesTransform = myTransform.FindChild("sprites");
		
		//player
		head = spritesTransform.FindChild("head");
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headMesh = head.GetComponent<MeshRenderer>();
		
		bodyTransform = spritesTransform.FindChild("body");
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		
		rightArm = spritesTransform.FindChild("right arm");
		rightArmSprite = rightArm.GetComponent<tk2dSprite>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		
		Transform legs = spritesTransform.FindChild("legs");
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		legsMesh = legs.GetComponent<MeshRenderer>();
		
		bowlTransform = spritesTransform.FindChild("bowl");
		bowlSprite = bowlTransform.GetComponent<tk2dSprite>();
		bowlAnimator = bowlTransform.GetComponent<tk2dSpriteAnimator>();
		bowlMesh = bowlTransform.GetComponent<MeshRenderer>();
		
		flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		Transform vortex = bowlTransform.Find("vortex");
		vortexMesh = vortex.GetComponent<MeshRenderer>();
		vortexAnimator = vortex.GetComponent<tk2dSpriteAnimator>();
		
		//grab
		grab = base.transform.FindChild("grab");
		grabLocator = rightArm.FindChild("grab position");
		chain = spritesTransform.FindChild("chain");
		shoot = grab.GetComponent<GrabExpandBehavior>();
		retract = grab.GetComponent<GrabRetractBehavior>();
		grabSprite = grab.Find("sprite").GetComponent<tk2dSprite>();
		chainSprite = chain.GetComponent<tk2dSprite>();
		anchorPointTransform = grabSprite.transform.Find("anchor point");
		
		shadow = spritesTransform.FindChild("shadow");
		
		stunned = GetComponent<StunnedBehavior>();
		frozen = GetComponent<FrozenBehavior>();
		whimsy = GetComponent<WhimsyTransformBehavior>();
		fire = GetComponent<FireBehavior>();
		
		slow = GetComponent<SlowPlayerBehavior>();
		fullSlow = GetComponent<FullSlowPlayerBehavior>();
		slowedSmoke = ExtensionMethods.FindChildRecursive(base.transform, "slowed smoke").GetComponent<ParticleSystem>();
		
		Transform slowedEffectTransform = ExtensionMethods.FindChildRecursive(base.transform, "slowed effect");
		slowedEffectMesh = slowedEffectTransform.GetComponent<MeshRenderer>();
		slowedEffectAnimator = slowedEffectTransform.GetComponent<tk2dSpriteAnimator>();
		
		// Starting at zero means the first SoftUpdate counts any nonzero game speed as a change
		// and calls UpdateFPS(20).
		lastGameSpeed = 0.0f;
		lastSpriteFrame = -1;
		
		movement = GetComponent<PlayerMovementBehavior>();
		smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
		smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();
		
		isBlinking = false;
		
		// Points the main camera's follow component at this player, so the main camera must carry
		// that component.
		relativeMovement = UnityEngine.Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = transform;
		
		// Both rest positions are read in Awake, before OnEnable starts the running animation and
		// before SoftUpdate moves anything.
		defaultBodyPosition = bodyTransform.localPosition;
		defaultGrabLocatorPosition = grabLocator.localPosition;
		
		victoryAnchorPool = PrefabManager.instance.ObjectPool("nautilusVictoryAnchor");
	}

	/// <summary>
	/// Each enable adds one SoftUpdate registration, and OnDisable removes that same delegate. The
	/// running animation starts again on every enable.
	/// </summary>
	void OnEnable () {
		isPaused = false;
		PlayRunningAnimation();
		isVisible = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Works through a fixed order each tick: blinking, the body-to-legs sync, the frame-rate
	/// refresh, the grab points, the body and bowl layout, the head, and finally the cupcake
	/// footstep sound.
	/// </summary>
	void SoftUpdate (GameObject dispatcher) {
		if (isBlinking) {
			BlinkUpdate();
		}
		
		//sync
		
		if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run") && bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
			bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
		}
		
		// UpdateFPS(20) runs only on the tick where the speed value changes. After that check, the
		// stored speed is refreshed.
		if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS(20);
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		if (rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name == "grab_right_arm_pull") {
			// Only the first two frames of the pull clip have offsets. On later frames the locator
			// keeps the last value set, and on any other arm clip it returns to its rest position.
			switch (rightArmAnimator.CurrentFrame) {
				case 0: grabLocator.localPosition = new Vector3(0.2218783f, -0.07474093f, defaultGrabLocatorPosition.z); break;
				case 1: grabLocator.localPosition = new Vector3(0.2126167f, -0.07738711f, defaultGrabLocatorPosition.z); break;
			}
		} else {
			grabLocator.localPosition = defaultGrabLocatorPosition;
		}
		
		// The y value depends only on the current grab sprite's name. The x and z values are kept
		// as they are.
		if (grabSprite.CurrentSprite.name == "naut-grab-anchor-in") {
			anchorPointTransform.localPosition = new Vector3(anchorPointTransform.localPosition.x, 0.115811f, anchorPointTransform.localPosition.z);
		} else {
			anchorPointTransform.localPosition = new Vector3(anchorPointTransform.localPosition.x, 0.1667176f, anchorPointTransform.localPosition.z);
		}
		
		// The body clip name picks one of three layouts. Matching uses Contains, so any name with
		// "run" in it, including names starting with stop_running, takes the first branch. Clips
		// that match none of the three leave the body and bowl where they were.
		if (bodyAnimator.CurrentClip.name.Contains("run")) {
			float xValue = 0;
			float yValue = 0;
			float xValueBowl = 0;
			float yValueBowl = 0;
			
			// The body run frame selects the arm and bowl offsets, and frames 8 and 9 share one
			// entry. Any frame past 11 leaves all four values at zero, which puts the arm and bowl
			// at the parent origin.
			switch (bodyAnimator.CurrentFrame) {
				case 0:
					xValue = -0.106254f;
					yValue = 0.06249727f;
					xValueBowl = -0.1437589f;
					yValueBowl = 0.137502f;
					break;
				case 1:
					xValue = -0.1062471f;
					yValue = 0.01249853f;
					xValueBowl = -0.1437161f;
					yValueBowl = 0.08753946f;
					break;
				case 2:
					xValue = -0.1062595f;
					yValue = -0.006255552f;
					xValueBowl = -0.1437519f;
					yValueBowl = 0.06874754f;
					break;
				case 3:
					xValue = -0.1062595f;
					yValue = -0.006255552f;
					xValueBowl = -0.1437581f;
					yValueBowl = 0.07499737f;
					break;
				case 4:
					xValue = -0.1062446f;
					yValue = 0.04374942f;
					xValueBowl = -0.1437601f;
					yValueBowl = 0.1312534f;
					break;
				case 5:
					xValue = -0.1062501f;
					yValue = 0.08125404f;
					xValueBowl = -0.1437503f;
					yValueBowl = 0.1562558f;
					break;
				case 6:
					xValue = -0.106256f;
					yValue = 0.0624993f;
					xValueBowl = -0.1437556f;
					yValueBowl = 0.1375031f;
					break;
				case 7:
					xValue = -0.1062599f;
					yValue = 0.01874326f;
					xValueBowl = -0.1437533f;
					yValueBowl = 0.1062309f;
					break;
				case 8:
				case 9:
					xValue = -0.1062447f;
					yValue = -0.00001415610f;
					xValueBowl = -0.1437441f;
					yValueBowl = 0.08124012f;
					break;
				case 10:
					xValue = -0.1062767f;
					yValue = 0.05625419f;
					xValueBowl = -0.1437581f;
					yValueBowl = 0.1312621f;
					break;
				case 11:
					xValue = -0.1062547f;
					yValue = 0.08124954f;
					xValueBowl = -0.1437554f;
					yValueBowl = 0.1499902f;
					break;
			}
			
			// Clears any body x and y offset left over from the toss layout, so the running body
			// sits at the origin.
			bodyTransform.localPosition = new Vector3(0, 0, bodyTransform.localPosition.z);
			rightArm.localPosition = new Vector3(xValue, yValue, rightArm.localPosition.z);
			bowlTransform.localPosition = new Vector3(xValueBowl, yValueBowl, bowlTransform.localPosition.z);
			
			// A bowl paused by the frozen branch resumes here, restarting at the body's clip time
			// so it rejoins the run in step.
			if (bowlAnimator.Paused) { bowlAnimator.PlayFrom(bodyAnimator.ClipTimeSeconds); }
		} else if (bodyAnimator.CurrentClip.name.Contains("freez") || bodyAnimator.CurrentClip.name.Contains("frozen")) {
			float xValue = -0.1062418f;
			float yValue = 0.118749f;
			
			// The bowl's x depends on whether the body sprite name contains right or left, falling
			// back to a middle value, while its y is fixed. Pausing the bowl keeps it still while
			// the body is frozen.
			if (bodySprite.CurrentSprite.name.Contains("right")) {
				xValue = -0.04996321f;
			} else if (bodySprite.CurrentSprite.name.Contains("left")) {
				xValue = -0.1499206f;
			}
			
			bowlTransform.localPosition = new Vector3(xValue, yValue, bowlTransform.localPosition.z);
			bowlAnimator.Pause();
		} else if (bodyAnimator.CurrentClip.name.Contains("toss") || bodyAnimator.CurrentClip.name.Contains("uppercut") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
			float xValueBody = 0;
			float yValueBody = 0;
			
			if (legsSprite.CurrentSprite.name.Contains("run")) {
				// The last two characters of the leg sprite name are read as a frame number, so
				// these names must end in two digits or int.Parse throws. For example, a name
				// ending in 06 gives 6, which lifts the body by 0.04377089. Numbers outside 1 to
				// 12 leave the body at zero.
				int number = int.Parse(legsSprite.CurrentSprite.name.Substring(legsSprite.CurrentSprite.name.Length - 2));
				switch (number) {
					case 1:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 2:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 3:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 4:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 5:
						xValueBody = 0f;
						yValueBody = 0.01875944f;
						break;
					case 6:
						xValueBody = 0f;
						yValueBody = 0.04377089f;
						break;
					case 7:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 8:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 9:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 10:
						xValueBody = 0f;
						yValueBody = 0f;
						break;
					case 11:
						xValueBody = 0f;
						yValueBody = 0.0437533f;
						break;
					case 12:
						xValueBody = 0f;
						yValueBody = 0.0437533f;
						break;
				}
			} else {
				// Any leg sprite that is not a run frame gets one fixed lift.
				xValueBody = 0f;
				yValueBody = 0.01251559f;
			}
			
			bodyTransform.localPosition = new Vector3(xValueBody, yValueBody, bodyTransform.localPosition.z);
			// The bowl keeps a fixed offset from the body. For example, a lift of 0.04377089 puts
			// the bowl's y at 0.18127289.
			bowlTransform.localPosition = new Vector3(xValueBody - 0.1437581f, yValueBody + 0.137502f, bowlTransform.localPosition.z);
		}

		// The expression timer advances on every tick. The head follows the body-frame table only
		// while an expression clip plays, and otherwise sits at the origin.
		UpdateExpressionTimer();
		if (headAnimator.CurrentClip.name.Contains("expression")) {
			PlaceHead();
		} else {
			head.localPosition = new Vector3(0, 0, head.localPosition.z);
		}
		
		// The cupcake run sound plays once each time the body reaches frame 5. Holding frame 5
		// across several ticks does not repeat it, because the last frame is stored.
		if (bodyAnimator.CurrentClip.name.Contains("cupcake_run")) {
			if (bodyAnimator.CurrentFrame != lastLegFrame) {
				if (bodyAnimator.CurrentFrame == 5) {
					BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
				}
				lastLegFrame = bodyAnimator.CurrentFrame;
			}
		} else {
			// Resetting the frame outside the cupcake run makes the next cupcake run count its
			// frames afresh.
			lastLegFrame = 0;
		}
	}
	
	/// <summary>
	/// Maps the door state to a sprite index, and state 0 exits at once. State 3 gives 1 until the
	/// door has opened and its close timer has run out, then 3. State 1 gives 1 until the door has
	/// opened, then 2. Any other state keeps its own value.
	/// </summary>
	protected override void SetDoorSprite () {
		if (doorState == 0) return;
		
		int sprite = doorState;
		if (doorState == 3) {
			if (!doorHasOpened || timeUntilDoorClose > 0) {
				sprite = 1;
			} else {
				sprite = 3;
			}
		} else if (doorState == 1) {
			if (!doorHasOpened) {
				sprite = 1;
			} else {
				sprite = 2;
			}
		}
	}
	
	/// <summary>
	/// Does nothing after a victory sets noMoreRunning, unless overrideWhimsy is set, and does
	/// nothing at all while punching. The frame argument picks the start point: 0 syncs to the legs
	/// if they are already running, and -1 always takes the legs' time.
	/// </summary>
	public override void PlayRunningAnimation (bool overrideWhimsy = false, int frame = 0, bool overrideCheck = false, float framerateFactor = 1) {
		if (noMoreRunning && !overrideWhimsy) { return; }
		
		if (isPunching) { return; }
		
		// The clip restarts only when forced, when there is no body clip, or when the body clip
		// differs from the expected one. The expected name is run_body, or cupcake_run_body while
		// whimsy is on and not overridden.
		if (overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != ((!whimsy.enabled || overrideWhimsy) ? "" : "cupcake_") + "run_body")) {
			tk2dSpriteAnimationClip clip = headAnimator.GetClipByName("run_body");
			// The clip length is the frame count divided by fps. For example, 12 frames at 15 fps
			// gives 0.8 seconds, and a frame argument of 6 starts at 0.8 × 6/12 = 0.4 seconds.
			float originalTime = clip.frames.Length / clip.fps;
			float actualTime = originalTime * ((float)frame / clip.frames.Length);
			if (frame == 0 && legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run")) {
				actualTime = legsAnimator.ClipTimeSeconds;
			}
			if (frame == -1) {
				actualTime = legsAnimator.ClipTimeSeconds;
			}
			PlayRunningAnims(actualTime, overrideWhimsy);
		}
		
		//arm
		if (!whimsy.enabled || overrideWhimsy) {
			// The arm takes the head's clip time. While whimsy is on, the arm is left on its blank
			// clip.
			rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
		}
		
		
		//clear
		isGrabbing = false;
		isPunching = false;
		isStuffing = false;
		frozen.enabled = false;
		
		UpdateFPS(20);
		
		// Cupcake clips run at 30 fps and the others at 15, both scaled by framerateFactor. For
		// example, a factor of 2 gives the normal run 30 fps. The rate is written onto each part's
		// current clip.
		float newFPS = ((bodyAnimator.CurrentClip.name.Contains("cupcake")) ? 30 : 15);
		headAnimator.CurrentClip.fps = newFPS * framerateFactor;
		bodyAnimator.CurrentClip.fps = newFPS * framerateFactor;
		rightArmAnimator.CurrentClip.fps = newFPS * framerateFactor;
		legsAnimator.CurrentClip.fps = newFPS * framerateFactor;
		bowlAnimator.CurrentClip.fps = newFPS * framerateFactor;
		
		// Replays every part at the body's current clip time, so all five parts restart aligned
		// under the new rates.
		PlayRunningAnims(bodyAnimator.ClipTimeSeconds, overrideWhimsy);
		
		//arm
		if (!whimsy.enabled || overrideWhimsy) {
			rightArmAnimator.PlayFrom("run_right_arm", headAnimator.ClipTimeSeconds);
		}
		
		// Restores the rest position captured in Awake, including the z value changed by
		// PlayFreezingAnimation.
		bodyTransform.localPosition = defaultBodyPosition;
		
		// Returns any victory anchor still out, so resuming the run never leaves it following the
		// player.
		if (victoryAnchor != null) {
			victoryAnchorPool.Unspawn(victoryAnchor);
			victoryAnchor = null;
		}
	}
	
	/// <summary>
	/// Without whimsy, all five parts play their run clips from the same time. With whimsy, only
	/// the body plays the cupcake run from frame 0, and the other parts go blank.
	/// </summary>
	protected override void PlayRunningAnims (float actualTime, bool overrideWhimsy) {
		if (!whimsy.enabled || overrideWhimsy) {
			headAnimator.PlayFrom("run_head", actualTime);
			bodyAnimator.PlayFrom("run_body", actualTime);
			rightArmAnimator.PlayFrom("run_right_arm", actualTime);
			legsAnimator.PlayFrom("run_legs", actualTime);
			bowlAnimator.PlayFrom("run_bowl", actualTime);
		} else {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame("cupcake_run_body", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			bowlAnimator.PlayFromFrame("stumble_blank", 0);
		}
	}
	
	/// <summary>
	/// Does nothing while punching, or when the matching stumble clip is already on the body.
	/// Otherwise it cancels any grab, closes an active door and blanks every part except the body.
	/// </summary>
	public override void PlayStunnedAnimation (bool overrideWhimsy = false) {
		if (isPunching) { return; }
		
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name != ((!whimsy.enabled || overrideWhimsy) ? "" : "cupcake_") + "stumble_body")) {
			//grab
			if (shoot.enabled || retract.enabled) {
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			
			//door
			if (doorState != 0) {
				doorState = 3;
			}
			
			//animate
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFromFrame((whimsy.enabled && !overrideWhimsy ? "cupcake_" : "") + "stumble_body", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFromFrame("stumble_blank", 0);
			bowlAnimator.PlayFromFrame("stumble_blank", 0);
			
			//clear
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}
	
	/// <summary>
	/// Resets both grab hit boxes before the grab sequence starts, and is skipped while punching.
	/// </summary>
	public override void PlayGrabAnimation () {
		if (isPunching) { return; }
		
		// The hit boxes are looked up by name on every grab, so both children must exist under the
		// grab object.
		GrabCollisionBehavior upper = grab.Find("upper hit box").GetComponent<GrabCollisionBehavior>();
		upper.Init();
		GrabCollisionBehavior lower = grab.Find("lower hit box").GetComponent<GrabCollisionBehavior>();
		lower.Init();
		
		StartGrabSequence();
	}
	
	public override void PlayPullAnimation () {
		rightArmAnimator.PlayFromFrame("grab_right_arm_pull", 0);
	}
	
	/// <summary>
	/// Plays the grab end clip and waits for it to finish before returning to the run.
	/// </summary>
	public override void PlayEndGrabAnimation () {
		rightArmAnimator.PlayFromFrame("grab_right_arm_end", 0);
		rightArmAnimator.AnimationCompleted += OnGrabAnimationEndComplete;
	}
	
	/// <summary>
	/// Unsubscribes first, so the handler runs once. If a different arm clip finishes first, the
	/// handler is still removed and running does not resume.
	/// </summary>
	private void OnGrabAnimationEndComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		rightArmAnimator.AnimationCompleted -= OnGrabAnimationEndComplete;
		
		if (clip.name == "grab_right_arm_end") {
			PlayRunningAnimation();
		}
	}
	
	/// <summary>
	/// The cupcake bump plays only while whimsy is on and the player is not stunned. The punching
	/// and stuffing flags are cleared either way.
	/// </summary>
	public override void PlayChestBumpAnimation () {
		if (whimsy.enabled && !stunned.enabled) {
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
	/// Runs once per uppercut: it is skipped while an uppercut clip is already on the body. It
	/// resets speed and clears every status effect. Slow effects are dissipated, and the expression
	/// is forced back to normal.
	/// </summary>
	public override void PlayBossUppercutAnimation (List<GameObject> objs = null) {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("uppercut"))) {
			isGrabbing = false;
			isPunching = true;
			isStuffing = false;
			TurnOffBlitzEffectHitBoxes();
			movement.ResetCurrentSpeed();
			objectsBeingPunched = objs;
			
			if (stunned.enabled) { stunned.enabled = false; }
			if (frozen.enabled) { frozen.enabled = false; }
			if (whimsy.enabled) { whimsy.enabled = false; }
			if (fire.enabled) { fire.enabled = false; }
			
			if (slow.enabled) { slow.enabled = false; slow.DissipateEffect(); PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true); }
			if (fullSlow.enabled) { fullSlow.enabled = false; fullSlow.DissipateEffect(); PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0, true); }

			headAnimator.PlayFromFrame("stumble_blank", 0);
			// A list whose first object's name contains minion plays minion_toss, and a null list
			// plays boss_toss. A non-null list must hold at least one object, or indexing it
			// throws.
			bodyAnimator.PlayFromFrame(((objs != null && objs[0].name.Contains("minion")) ? "minion" : "boss") + "_toss", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			// The legs keep running from their current time while the body tosses, which is what
			// the toss layout in SoftUpdate bobs against.
			legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
			bowlAnimator.PlayFromFrame("stumble_blank", 0);
			
			isGrabbing = false;
			isPunching = true;
			isStuffing = false;
			bodyAnimator.AnimationCompleted += OnTossAnimationComplete;
		}
	}
	
	public override void PlayFreezingAnimation (bool behind) {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("freez"))) {
			//grab
			if (shoot.enabled || retract.enabled) {
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			TurnOffBlitzEffectHitBoxes();
			
			// Only the body's z changes here, and PlayRunningAnimation restores it later.
			bodyTransform.localPosition = new Vector3(bodyTransform.localPosition.x, bodyTransform.localPosition.y, -0.025f);
			if (doorState != 0) {
				doorState = 3;
			}

			headAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
			bodyAnimator.PlayFromFrame("freezing_body" + (behind ? "_behind" : ""), 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			
			BPRSoundManager.instance.PlaySound(Constants.instance.FROZEN_SOUND);
		}
	}
	
	public override void PlayFrozenShakeAnimation (int index) {
		// Unlike the other guards, this one acts only while a frozen clip is already on the body,
		// or when there is no body clip.
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen"))) {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
			frozen.isReadyForTaps = false;
			// The index picks the clip; for example, 2 plays frozen_shake_body_2. It reuses the
			// freezing completion handler, and taps stay blocked until that handler runs.
			bodyAnimator.PlayFromFrame("frozen_shake_body_" + index, 0);
			bodyAnimator.AnimationCompleted += OnFreezingAnimationComplete;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_SMALL);
		}
	}
	
	/// <summary>
	/// Acts only while the body shows a frozen clip. It plays the unfreeze clip and bursts 20 ice
	/// particles at the body's position.
	/// </summary>
	public override void PlayUnfrozenAnimation () {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("frozen"))) {
			headAnimator.PlayFromFrame("stumble_blank", 0);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("run_legs", legsAnimator.ClipTimeSeconds);
			bodyAnimator.PlayFromFrame("unfreeze_body", 0);
			bodyAnimator.AnimationCompleted += OnUnfreezingAnimationComplete;
			
			GameObject iceExplosion = PrefabManager.instance.ObjectPool("frozenIceExplosion").Spawn(bodyTransform.position, Quaternion.identity);
			iceExplosion.GetComponent<ParticleSystem>().Emit(20);
			iceExplosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
			
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);
		}
	}
	
	/// <summary>
	/// Clears the grab and every status behaviour, then plays a stop_running clip whose suffix
	/// comes from the background's mud colour. It chains to the end clip and the hole sprite.
	/// </summary>
	public override void PlayGameOverAnimation () {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("stop_running"))) {
			//grab
			if (shoot.enabled || retract.enabled) {
				shoot.enabled = false;
				retract.enabled = true;
				retract.enabled = false;
			}
			
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			//frozen
			if (frozen.enabled) { frozen.enabled = false; }
			
			//whimsy
			if (whimsy.enabled) { whimsy.enabled = false; }
			
			//fire
			if (fire.enabled) { fire.enabled = false; }
			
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
	
	private void OnStopRunningStartAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnStopRunningStartAnimationComplete;
		
		// Skips the follow-up if the finished clip was not a stop_running clip, although the
		// handler is already removed.
		if (clip.name.Contains("stop_running_")) {
			bodyAnimator.PlayFromFrame("stop_running_end", 0);
			
			// Drops the 13-character prefix stop_running_, so a clip named stop_running_blue
			// yields blue. That value is replaced with wood.
			string hole = clip.name.Substring(13).Replace("blue", "wood");
			GameObject gameOverHole = PrefabManager.instance.ObjectPool("nautilusGameOverHole").Spawn(
				new Vector3(myTransform.position.x + 0.3375f, myTransform.position.y - 0.08994996f, 0.001f)
			);
			// The sprite name ends in 01 when the player is visible and 02 when hidden, for
			// example nautilus-gameover-hole-wood-01.
			gameOverHole.GetComponent<tk2dSprite>().SetSprite(string.Format("nautilus-gameover-hole-{0}-0{1}", hole, isVisible ? "1" : "2"));
		}
	}
	
	/// <summary>
	/// Starts a three-stage body loop, start then mid then end then start again. The legs walk and
	/// the bowl plays its victory clip alongside it.
	/// </summary>
	public override void PlayVictoryRunAnimation () {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_walk"))) {
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			//frozen
			if (frozen.enabled) { frozen.enabled = false; }
			
			//whimsy
			if (whimsy.enabled) { whimsy.enabled = false; }
			
			//fire
			if (fire.enabled) { fire.enabled = false; }
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_walk_body_start", 0f);
			bodyAnimator.AnimationCompleted += OnVictoryWalkBodyStartAnimationComplete;
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_walk_legs", legsAnimator.ClipTimeSeconds);
			bowlAnimator.PlayFromFrame("victory_bowl", 0);
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}
	
	/// <summary>
	/// Each stage handler checks the finished clip's name, so any other body clip that completes
	/// breaks the loop.
	/// </summary>
	void OnVictoryWalkBodyStartAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyStartAnimationComplete;
		
		if (clip.name == "victory_walk_body_start") {
			bodyAnimator.PlayFrom("victory_walk_body_mid", 0f);
			bodyAnimator.AnimationCompleted += OnVictoryWalkBodyMidAnimationComplete;

			victoryAnchor = victoryAnchorPool.Spawn(myTransform.position);
			// Translate moves the spawned anchor along its own axes from the player's position.
			victoryAnchor.transform.Translate(-0.1f, 0.5f, -0.1f);

			tk2dSpriteAnimator animator3 = victoryAnchor.GetComponent<tk2dSpriteAnimator>();
			animator3.StopAndResetFrame();
			animator3.Play();
			
			// Each component is disabled before its fields change and enabled afterwards, so its
			// enable handler runs again with the new values.
			FollowTargetScript follow = victoryAnchor.GetComponent<FollowTargetScript>();
			follow.enabled = false;
			follow.target = myTransform;
			follow.enabled = true;
			
			MoveAlongCurveBehavior move = victoryAnchor.GetComponent<MoveAlongCurveBehavior>();
			move.enabled = false;
			// The anchor moves for exactly the length of the mid clip. For example, 10 frames at
			// 20 fps gives 0.5 seconds.
			move.timeToMoveFor = bodyAnimator.CurrentClip.frames.Length / bodyAnimator.CurrentClip.fps;
			move.enabled = true;
		}
	}
	
	/// <summary>
	/// The anchor goes back to the pool when the mid stage ends, so it exists only during that
	/// stage.
	/// </summary>
	void OnVictoryWalkBodyMidAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyMidAnimationComplete;
		
		if (clip.name == "victory_walk_body_mid") {
			bodyAnimator.PlayFrom("victory_walk_body_end", 0f);
			bodyAnimator.AnimationCompleted += OnVictoryWalkBodyEndAnimationComplete;

			if (victoryAnchor != null) {
				victoryAnchorPool.Unspawn(victoryAnchor);
				victoryAnchor = null;
			}
		}
	}
	
	void OnVictoryWalkBodyEndAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnVictoryWalkBodyEndAnimationComplete;
		
		if (clip.name == "victory_walk_body_end") {
			bodyAnimator.PlayFrom("victory_walk_body_start", 0f);
			bodyAnimator.AnimationCompleted += OnVictoryWalkBodyStartAnimationComplete;
		}
	}
	
	/// <summary>
	/// Skipped while any clip with "victory" in its name is on the body, which includes the victory
	/// walk. Setting noMoreRunning blocks later running animations unless they pass overrideWhimsy.
	/// </summary>
	public override void PlayVictoryPunchAnimation () {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory"))) {
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			//frozen
			if (frozen.enabled) { frozen.enabled = false; }
			
			//whimsy
			if (whimsy.enabled) { whimsy.enabled = false; }
			
			//fire
			if (fire.enabled) { fire.enabled = false; }
			
			noMoreRunning = true;
			
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_body", 0f);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0f);
			bowlAnimator.PlayFromFrame("stumble_blank", 0);
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}
	
	/// <summary>
	/// Changes only the legs, leaving the body, head, arm and bowl on whatever they were playing.
	/// </summary>
	public override void PlayVictoryStandingAnimation () {
		if (legsAnimator.CurrentClip == null || (legsAnimator.CurrentClip != null && !legsAnimator.CurrentClip.name.Contains("victory_stand_legs"))) {
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			//frozen
			if (frozen.enabled) { frozen.enabled = false; }
			
			//whimsy
			if (whimsy.enabled) { whimsy.enabled = false; }
			
			//fire
			if (fire.enabled) { fire.enabled = false; }
			
			noMoreRunning = true;
			legsAnimator.PlayFrom("victory_stand_legs", 0f);
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;
		}
	}

	/// <summary>
	/// Also turns on the jump movement behaviour and returns any victory anchor, since the walk
	/// loop no longer runs.
	/// </summary>
	public override void PlayVictoryJumpAnimation () {
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("victory_jump"))) {
			//stunned
			if (stunned.enabled) { stunned.enabled = false; }
			
			//frozen
			if (frozen.enabled) { frozen.enabled = false; }
			
			//whimsy
			if (whimsy.enabled) { whimsy.enabled = false; }
			
			//fire
			if (fire.enabled) { fire.enabled = false; }
			
			noMoreRunning = true;
			headAnimator.PlayFromFrame("stumble_blank", 0);
			bodyAnimator.PlayFrom("victory_jump", 0f);
			rightArmAnimator.PlayFromFrame("stumble_blank", 0);
			legsAnimator.PlayFrom("victory_legs", 0f);
			bowlAnimator.PlayFromFrame("stumble_blank", 0);
			
			isGrabbing = false;
			isPunching = false;
			isStuffing = false;

			GetComponent<VictoryJumpMovementBehavior>().enabled = true;

			if (victoryAnchor != null) {
				victoryAnchorPool.Unspawn(victoryAnchor);
				victoryAnchor = null;
			}
		}
	}
	
	/// <summary>
	/// Places the head from the body's frame index. Frames outside 0 to 11 leave it at x 0 and y 0,
	/// and z is always kept.
	/// </summary>
	protected override void PlaceHead () {
		float xValue = 0;
		float yValue = 0;
		
		switch (bodyAnimator.CurrentFrame) {
			case 0: xValue = 0; yValue = 0.06912735f; break;
			case 1: xValue = 0; yValue = 0.03747189f; break;
			case 2: xValue = 0; yValue = 0.02500582f; break;
			case 3: xValue = 0; yValue = 0.03751077f; break;
			case 4: xValue = 0; yValue = 0.08752626f; break;
			case 5: xValue = 0; yValue = 0.1125377f; break;
			case 6: xValue = 0; yValue = 0.06878154f; break;
			case 7: xValue = 0; yValue = 0.03755638f; break;
			case 8: xValue = 0; yValue = 0.02498221f; break;
			case 9: xValue = 0; yValue = 0.03747773f; break;
			case 10: xValue = 0; yValue = 0.08747089f; break;
			case 11: xValue = 0; yValue = 0.1125064f; break;
		}
		
		head.localPosition = new Vector3(xValue, yValue, head.localPosition.z);
	}

	/// <summary>
	/// Tints all seven sprites, including the grab and the chain, which SetVisible does not hide.
	/// </summary>
	public override void SetColor (Color color) {
		headSprite.color = color;
		bodySprite.color = color;
		rightArmSprite.color = color;
		legsSprite.color = color;
		grabSprite.color = color;
		chainSprite.color = color;
		bowlSprite.color = color;
	}
	
	/// <summary>
	/// Indices 0 to 4 select the head, body, right arm, legs and bowl. Other values are ignored,
	/// and an empty list changes nothing.
	/// </summary>
	public override void PauseAnimations (List<int> animations, bool pause) {
		if (animations.Contains(0)) {
			if (pause) {
				headAnimator.Pause();
			} else {
				headAnimator.Resume();
			}
		}
		if (animations.Contains(1)) {
			if (pause) {
				bodyAnimator.Pause();
			} else {
				bodyAnimator.Resume();
			}
		}
		if (animations.Contains(2)) {
			if (pause) {
				rightArmAnimator.Pause();
			} else {
				rightArmAnimator.Resume();
			}
		}
		if (animations.Contains(3)) {
			if (pause) {
				legsAnimator.Pause();
			} else {
				legsAnimator.Resume();
			}
		}
		if (animations.Contains(4)) {
			if (pause) {
				bowlAnimator.Pause();
			} else {
				bowlAnimator.Resume();
			}
		}
	}
	
	/// <summary>
	/// Toggles only the five part renderers, and the shadow when hideMisc is set. With
	/// disableBehaviors, it first clears every status behaviour and stops blinking. The stored
	/// visibility later picks the game-over hole sprite.
	/// </summary>
	public override void SetVisible (bool visible, bool hideMisc = false, bool disableBehaviors = false) {
		if (disableBehaviors) {
			if (stunned.enabled) { stunned.enabled = false; }
			if (frozen.enabled) { frozen.enabled = false; }
			if (whimsy.enabled) { whimsy.enabled = false; }
			if (fire.enabled) { fire.enabled = false; }
			if (isBlinking) {
				StopBlinkingAnimation();
			}
		}
		
		headMesh.enabled = visible;
		bodyMesh.enabled = visible;
		rightArmMesh.enabled = visible;
		legsMesh.enabled = visible;
		bowlMesh.enabled = visible;
		
		if (hideMisc) {
			shadow.GetComponent<MeshRenderer>().enabled = visible;
		}
		
		isVisible = visible;
	}
}
