/*
 * Poses and animates a player character assembled from separate tk2d sprite parts: head, body,
 * arms, legs and a chest door. Awake caches every child transform and component once. While the
 * object is enabled, SoftUpdate runs on the late soft-update handler. Each SoftUpdate keeps the
 * body and right arm clips time-aligned with the legs, and places the arms, door and head from
 * per-frame offset tables. It also advances the door's open/close state machine and plays a
 * footstep sound. SetDoorSprite turns doorState, doorHasOpened, timeUntilDoorClose and the current
 * expression into a sprite name.
 */
using UnityEngine;

public class ArcadeBlitzAnimationController : PlayerAnimationController {
	void Awake () {
		// Overwrites the static instance reference, so the most recently awakened controller is
		// the one it points to.
		ArcadeBlitzAnimationController.mInstance = this;
		
		//the sprites parent object
		Transform spritesParent = transform.FindChild("sprites");
		//all the various body parts
		head = spritesParent.FindChild ("head");
		// Each FindChild lookup assumes the named child exists; a missing child makes the
		// following GetComponent call throw.
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headMesh = head.GetComponent<MeshRenderer>();
		bodyTransform = spritesParent.FindChild ("body");
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		leftArm = spritesParent.FindChild ("left arm");
		leftArmSprite = leftArm.GetComponent<tk2dSprite>();
		leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
		leftArmMesh = leftArm.GetComponent<MeshRenderer>();
		rightArm = spritesParent.FindChild ("right arm");
		rightArmSprite = rightArm.GetComponent<tk2dSprite>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		Transform legs = spritesParent.FindChild ("legs");
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		legsMesh = legs.GetComponent<MeshRenderer>();
		
		//the flash
		flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		
		//the chest
		doorTransform = bodyTransform.FindChild("door");
		doorSprite = doorTransform.GetComponent<tk2dSprite>();
		doorMesh = doorTransform.GetComponent<MeshRenderer>();
		// The sprite name is prefix + pose name + frame number, so these defaults resolve to
		// "arcadeblitz-chest-normal-2", the closed frame that state 0 uses for a neutral
		// expression.
		doorPrefix = "arcadeblitz-chest-";
		doorFrameName = "normal-";
		doorFrame = 2;
		doorState = 0;
		doorHasOpened = false;
		
		//the chest vortex
		Transform vortexTransform = doorTransform.Find ("vortex");
		vortexMesh = vortexTransform.GetComponent<MeshRenderer>();
		vortexAnimator = vortexTransform.GetComponent<tk2dSpriteAnimator>();
		
		//the laser, grab locator, and chain
		grab = transform.FindChild("grab");
		grabLocator = rightArm.FindChild("grab position");
		chain = spritesParent.FindChild("chain");
		shoot = grab.GetComponent<GrabExpandBehavior>();
		retract = grab.GetComponent<GrabRetractBehavior>();
		grabSprite = grab.GetComponent<tk2dSprite>();
		chainSprite = chain.GetComponent<tk2dSprite>();
		
		//the shadow
		shadow = spritesParent.FindChild("shadow");
		
		//the status effect behaviors
		stunned = GetComponent<StunnedBehavior>();
		frozen = GetComponent<FrozenBehavior>();
		whimsy = GetComponent<WhimsyTransformBehavior>();
		fire = GetComponent<FireBehavior>();
		
		slow = GetComponent<SlowPlayerBehavior>();
		fullSlow = GetComponent<FullSlowPlayerBehavior>();
		slowedSmoke = ExtensionMethods.FindChildRecursive(transform, "slowed smoke").GetComponent<ParticleSystem>();
		
		//the slowed effect
		Transform slowedEffectTransform = ExtensionMethods.FindChildRecursive(transform, "slowed effect");
		slowedEffectMesh = slowedEffectTransform.GetComponent<MeshRenderer>();
		slowedEffectAnimator = slowedEffectTransform.GetComponent<tk2dSpriteAnimator>();
		
		//running FPS logic
		lastGameSpeed = 0;
		lastSpriteFrame = -1;
		
		//the component controlling the sideways motion
		movement = GetComponent<PlayerMovementBehavior>();
		
		//the ice chunks
		smallIceChunksLeft = bodyTransform.FindChild ("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
		smallIceChunksRight = bodyTransform.FindChild ("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();
		
		//blinking stuff
		isBlinking = false;

		
		// Needs a main camera carrying this follow component; it is pointed at this player so the
		// camera tracks it.
		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		relativeMovement.target = transform;
		
		//default running framerate
		defaultRunFramerate = 15;
	}
	
	void OnEnable() {
		isPaused = false;
		PlayRunningAnimation(false);
		isVisible = true;
		// Mirrored by the removal in OnDisable, so a disabled controller stops receiving soft
		// updates.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		//check if we're even still blinking
		if (isBlinking) {BlinkUpdate ();}
		
		//keep body and arm in sync with the legs during run
		if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) {
			// The legs clip acts as the master clock for the run cycle: the body and right arm are
			// restarted at the legs' clip time whenever they drift.
			if (bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
				bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds/1f);
			}
			if (rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name.Contains("run") && rightArmAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
				rightArmAnimator.PlayFrom(legsAnimator.ClipTimeSeconds/1f);
			}
		}
		
		// Door auto-close countdown. For example, 0.01 remaining with a 0.016 frame time drops to
		// -0.006 and requests closing (state 3), unless the door is already in state 0.
		if (timeUntilDoorClose > 0f) {
			timeUntilDoorClose -= Time.deltaTime;
			
			if (timeUntilDoorClose <= 0f && doorState != 0) { //don't close if we're not supposed to close
				doorState = 3;
			}
		}
		
		// The framerate is recomputed only on a speed change, because lastGameSpeed is refreshed
		// right after the comparison.
		if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS(20f);
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;

		//swap out door based on pose
		if (bodyAnimator.CurrentClip.name.Contains ("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
			// Offsets are looked up by body frame 0–7; any other frame leaves them at zero. The
			// left arm gets non-zero values only in victory_walk, so during a plain run it sits at
			// (0,0).
			float rightArmX = 0f;
			float rightArmY = 0f;
			float doorX = 0f;
			float doorY = 0f;
			float leftArmX = 0f;
			float leftArmY = 0f;
			if (bodyAnimator.CurrentClip.name.Contains ("run") || bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
				// Frames 3–5 are the compressed part of the stride, so the door switches to the
				// squish1/squish2 art to match.
				switch (bodyAnimator.CurrentFrame) {
				case 0:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2687518f;
						leftArmY = 0.1812505f;
					}
					rightArmX = 0.006253548f;
					rightArmY = -0.0125024f;
					doorX = 0.08749527f;
					doorY = 0.01876177f;
					doorFrameName = "normal-";
					break;
				case 1:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2625012f;
						leftArmY = 0.1749978f;
					}
					rightArmX = 0.000002546811f;
					rightArmY = -0.01875268f;
					doorX = 0.08124717f;
					doorY = 0.01876177f;
					doorFrameName = "normal-";
					break;
				case 2:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2437475f;
						leftArmY = 0.1812487f;
					}
					rightArmX = -0.02500121f;
					rightArmY = -0.02500111f;
					doorX = 0.06875116f;
					doorY = 0.01250149f;
					doorFrameName = "normal-";
					break;
				case 3:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2375007f;
						leftArmY = 0.1749957f;
					}
					rightArmX = -0.02500121f;
					rightArmY = -0.03750233f;
					doorX = 0.06873196f;
					doorY = 0.01251295f;
					doorFrameName = "squish1-";
					break;
				case 4:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2375007f;
						leftArmY = 0.1562455f;
					}
					rightArmX = -0.02500121f;
					rightArmY = -0.04999891f;
					doorX = 0.06875008f;
					doorY = 0.006249845f;
					doorFrameName = "squish2-";
					break;
				case 5:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2437583f;
						leftArmY = 0.1687455f;
					}
					rightArmX = -0.02500121f;
					rightArmY = -0.03750233f;
					doorX = 0.06873196f;
					doorY = 0.01251295f;
					doorFrameName = "squish1-";
					break;
				case 6:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2499985f;
						leftArmY = 0.1812487f;
					}
					rightArmX = -0.01249779f;
					rightArmY = -0.02500434f;
					doorX = 0.07501376f;
					doorY = 0.01250149f;
					doorFrameName = "normal-";
					break;
				case 7:
					if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
						PlaceHead();
						leftArmX = 0.2625012f;
						leftArmY = 0.1749978f;
					}
					rightArmX = 0.000002546811f;
					rightArmY = -0.01875268f;
					doorX = 0.08749365f;
					doorY = 0.01873547f;
					doorFrameName = "normal-";
					break;
				}
				// Only x and y come from the table; z is kept, which preserves the existing sprite
				// depth order.
				leftArm.localPosition = new Vector3(leftArmX, leftArmY, leftArm.localPosition.z);
				rightArm.localPosition = new Vector3(rightArmX, rightArmY, rightArm.localPosition.z);
				doorTransform.localPosition = new Vector3(doorX, doorY, doorTransform.localPosition.z);
				// The inner test repeats the outer one, so together with the check below
				// SetDoorSprite runs exactly once per update in these clips. As a result, the door
				// advances one frame per update.
				if (doorState > 1) {
					SetDoorSprite();
				}
			}

			if (doorState <= 1) {
				SetDoorSprite ();
			}
		}
		
		// Runs every update, independent of the pose logic above.
		UpdateExpressionTimer();
		
		//move the head with expressions
		if (headAnimator.CurrentClip.name.Contains ("expression")) {
			PlaceHead ();
		}
		
		//cupcake running leg sounds
		if (bodyAnimator.CurrentClip.name.Contains ("cupcake_run")) {
			// The sound fires once as the body enters frame 5, not on every update spent there.
			// The tracker resets to 0 when another clip plays.
			if (bodyAnimator.CurrentFrame != lastLegFrame) {
				if (bodyAnimator.CurrentFrame == 5) {
					BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND);
				}
				lastLegFrame = bodyAnimator.CurrentFrame;
			}
		} else {
			lastLegFrame = 0;
		}
	}
	
	//store door
	protected override void SetDoorSprite() {
		// Maps the requested state to an effective one. A close request (3) keeps opening (1)
		// until the door has opened and its timer has run out. An open request (1) on an already
		// opened door becomes "hold open at frame 1" (2).
		int computedState = doorState;
		if (doorState == 3) {
			if (!doorHasOpened || timeUntilDoorClose > 0f) {
				computedState = 1;
			} else {
				computedState = 3;
			}
		} else  if (doorState == 1) {
			if (!doorHasOpened) {
				computedState = 1;
			} else {
				computedState = 2;
			}
		}
		switch (computedState) {
		// Closed door: the frame follows the expression (Happy 7, Panic 8, Sad 9, Hit 10,
		// otherwise 2), and victory_walk forces 7. Clearing doorHasOpened lets the next open
		// request animate again.
		case 0:
			switch(currentExpression) {
				case Enums.ExpressionType.Happy:
					doorFrame = 7;
					break;
				case Enums.ExpressionType.Panic:
					doorFrame = 8;
					break;
				case Enums.ExpressionType.Sad:
					doorFrame = 9;
					break;
				case Enums.ExpressionType.Hit:
					doorFrame = 10;
					break;
				default:
					doorFrame = 2;
					break;
				}
				if(bodyAnimator.CurrentClip.name.Contains ("victory_walk")) {
					doorFrame = 7;
				}
				doorHasOpened = false;
				break;
			case 1: //open
				// Opening steps one frame per call. From frame 2 it goes 3, 4, 5, 6, then 7 wraps
				// to 1 and starts the close timer. From an expression frame (7–10), the first
				// increment already exceeds 6 and jumps straight to 1.
				if (!doorHasOpened) {
					doorFrame++;
					if (doorFrame > 6) {
						doorFrame = 1;
						timeUntilDoorClose = timeToCloseDoor;
						doorHasOpened = true;
					}
				} else {
					doorFrame = 1;
				}
				break;
			case 2: //open at 1
				doorFrame = 1;
				doorHasOpened = true;
				break;
			case 3:  //close
				// Closing runs the opening frames in reverse. For example, 1 becomes 6 and then 5,
				// followed by 4, 3 and 2; from 2 it drops to 1, is clamped back to 2, and the
				// state returns to 0.
				if (doorFrame == 1) {
					doorFrame = 6;
				}
				doorFrame--;
				if (doorFrame < 2) {
					doorFrame = 2;
					doorState = 0;
				}
				break;
		}

		// Each call sets exactly one sprite, combining the pose name chosen in SoftUpdate with the
		// frame chosen here.
		doorSprite.SetSprite (doorPrefix + doorFrameName + doorFrame);
	}
	
	/// <summary>
	/// Bobs the head to match body frames 0–7; frame 4 is the lowest point. Any other frame places
	/// the head at (0,0), and z is preserved.
	/// </summary>
	protected override void PlaceHead() {
		//set head position with head bobbing
		float x = 0f;
		float y = 0f;;
		switch (bodyAnimator.CurrentFrame) {
		case 0:
			x = 0.05624453f;
			y = 0.1875149f;
			break; //head up one
		case 1:
			x = 0.04998874f;
			y = 0.1812514f;
			break;
		case 2:
			x = 0.03124854f;
			y = 0.1750075f;
			break; //head down one
		case 3:
			x = 0.03749507f;
			y = 0.1687541f;
			break;
		case 4: 
			x = 0.03749507f;
			y = 0.1562575f;
			break; //head down two
		case 5:
			x = 0.03749507f;
			y = 0.1687541f;
			break;
		case 6:
			x = 0.04375385f;
			y = 0.1750107f;
			break; //head down one
		case 7:
			x = 0.04998874f;
			y = 0.1812514f;
			break;
		}
		head.localPosition = new Vector3(x, y, head.localPosition.z);
	}
}
