/*
 * Drives the sprite rig of a player character whose body carries a chest door with a vortex. Awake
 * fills the base controller's fields from the child hierarchy and makes the main camera's relative
 * movement target this transform. OnEnable starts the run animation and registers SoftUpdate for
 * late soft updates. Each tick, SoftUpdate keeps body and arm in step with the legs, counts down
 * the door timer and refreshes animation speed when the game speed changes. During run and victory
 * walk clips it also uses per-frame offsets to reattach the head, arms, door and smoke to the body
 * and picks the door sprite. PlaceHead repeats the head offsets for expression clips.
 */
using UnityEngine;

public class RustyBlitzAnimationController : PlayerAnimationController {
	
	void Awake () {
		// This overwrites the shared instance, so the controller that woke last is the one other
		// code reaches.
		mInstance = this;

		Transform spritesTransform = transform.FindChild("sprites");
		
		#region Assignment
		
		head = spritesTransform.FindChild("head");
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headMesh = head.GetComponent<MeshRenderer>();
		
		bodyTransform = spritesTransform.FindChild("body");
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		
		leftArm = spritesTransform.FindChild("left arm");
		leftArmSprite = leftArm.GetComponent<tk2dSprite>();
		leftArmAnimator = leftArm.GetComponent<tk2dSpriteAnimator>();
		leftArmMesh = leftArm.GetComponent<MeshRenderer>();
		
		rightArm = spritesTransform.FindChild("right arm");
		rightArmSprite = rightArm.GetComponent<tk2dSprite>();
		rightArmAnimator = rightArm.GetComponent<tk2dSpriteAnimator>();
		rightArmMesh = rightArm.GetComponent<MeshRenderer>();
		
		Transform legs = spritesTransform.FindChild("legs");
		legsSprite = legs.GetComponent<tk2dSprite>();
		legsAnimator = legs.GetComponent<tk2dSpriteAnimator>();
		legsMesh = legs.GetComponent<MeshRenderer>();
		// The flash is looked up under the body rather than the sprites root, so it moves with the
		// body.
		flash = bodyTransform.FindChild("flash").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		
		doorTransform = bodyTransform.FindChild("door");
		doorSprite = doorTransform.GetComponent<tk2dSprite>();
		doorMesh = doorTransform.GetComponent<MeshRenderer>();

		/* Animation variables for dynamically determining the door's prefix. */
		doorPrefix = "rustyblitz-chest-";
		// These are starting values; SoftUpdate replaces doorFrameName on every run or victory
		// walk frame from 0 to 13.
		doorFrameName = "01or09-";
		doorFrame = 2; // default
		doorState = 0; // closed
		doorHasOpened = false;
		
		Transform vortex = doorTransform.Find("vortex");
		vortexMesh = vortex.GetComponent<MeshRenderer>();
		vortexAnimator = vortex.GetComponent<tk2dSpriteAnimator>();
		
		smoke1Transform = spritesTransform.FindChild("smoke 1");
		smoke1 = smoke1Transform.GetComponent<ParticleSystem>();
		
		smoke2Transform = spritesTransform.FindChild("smoke 2");
		smoke2 = smoke2Transform.GetComponent<ParticleSystem>();
		
		grab = transform.FindChild("grab");
		grabLocator = rightArm.FindChild("grab position");
		chain = spritesTransform.FindChild("chain");
		shoot = grab.GetComponent<GrabExpandBehavior>();
		retract = grab.GetComponent<GrabRetractBehavior>();
		
		grabSprite = grab.GetComponent<tk2dSprite>();
		chainSprite = chain.GetComponent<tk2dSprite>();
		
		shadow = spritesTransform.FindChild("shadow");
		
		stunned = GetComponent<StunnedBehavior>();
		frozen = GetComponent<FrozenBehavior>();
		whimsy = GetComponent<WhimsyTransformBehavior>();
		fire = GetComponent<FireBehavior>();
		
		slow = GetComponent<SlowPlayerBehavior>();
		fullSlow = GetComponent<FullSlowPlayerBehavior>();
		// FindChildRecursive searches the whole hierarchy below the root, so the slowed smoke and
		// effect can sit at any depth.
		slowedSmoke = ExtensionMethods.FindChildRecursive(transform, "slowed smoke").GetComponent<ParticleSystem>();
		Transform slowMesh = ExtensionMethods.FindChildRecursive(transform, "slowed effect");
		slowedEffectMesh = slowMesh.GetComponent<MeshRenderer>();
		slowedEffectAnimator = slowMesh.GetComponent<tk2dSpriteAnimator>();
		
		// Zero makes the first SoftUpdate with a nonzero game speed call UpdateFPS.
		lastGameSpeed = 0;
		lastSpriteFrame = -1;
		
		shock = spritesTransform.FindChild("shock").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		
		movement = GetComponent<PlayerMovementBehavior>();

		smallIceChunksLeft = bodyTransform.FindChild("smallIceChunksLeft").FindChild("chunks").GetComponent<ParticleSystem>();
		smallIceChunksRight = bodyTransform.FindChild("smallIceChunksRight").FindChild("chunks").GetComponent<ParticleSystem>();
		
		#endregion

		isBlinking = false;

		relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
		// Pointing the camera's relative movement at this transform makes the camera follow
		// whichever rig woke last.
		relativeMovement.target = transform;
	}

	void OnEnable () {
		isPaused = false;
		PlayRunningAnimation();
		
		isVisible = true;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		if (isBlinking) {
			BlinkUpdate();
		}

		// Syncing applies only while the body plays a run clip; other body animations keep their
		// own timing.
		if (bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) {
			/* This statement forces the body and arm to play the same frame of the animation as the leg because 'animationCompleted'
			 * is not always called at the right time due to variability in update times.
			*/
			if (bodyAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
				// The body jumps to the legs' clip time whenever the two differ, so body and legs
				// show the same run frame.
				bodyAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
			}
			
			// The right arm is resynced only while it is also on a run clip, which leaves other
			// arm animations untouched.
			if (rightArmAnimator.CurrentClip != null && rightArmAnimator.CurrentClip.name.Contains("run") && rightArmAnimator.ClipTimeSeconds != legsAnimator.ClipTimeSeconds) {
				rightArmAnimator.PlayFrom(legsAnimator.ClipTimeSeconds);
			}
		}
		
		// When the countdown crosses zero and the door is not in state 0, the state becomes 3. The
		// door sprite is then chosen later in this tick if a run or victory walk clip is playing.
		if (timeUntilDoorClose > 0) {
			timeUntilDoorClose -= Time.deltaTime;
			
			if (timeUntilDoorClose <= 0 && doorState != 0) { 
				doorState = 3;
			}
		}
		
		// UpdateFPS(20f) runs only on ticks where the speed differs from the previous tick's, for
		// example once when the speed goes from 5 to 6.
		if (SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS(20f);
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		// Shift movable pieces as extra insurance that everthing joins up correctly

		// These "correction" values were obtained through printing the local positions of all the relative sprites for valid corrections, and then
		// tweaking them by noting when a sprite begins to become unconnected			

		if (bodyAnimator.CurrentClip.name.Contains("run") 
			|| bodyAnimator.CurrentClip.name.Contains("victory_walk")
		) {
			// Every offset defaults to zero. On run clips only victory walk values are skipped, so
			// the head and left arm are placed at local (0, 0) on every run tick.
			float rightArmX = 0;
			float rightArmY = 0;
			float headEdit = 0;
			float doorX = 0;
			float doorY = 0;
			float smoke1X = 0;
			float smoke1Y = 0;
			float smoke2X = 0;
			float smoke2Y = 0;
			float headY = 0;
			float leftArmX = 0;
			float leftArmY = 0;
			
			if (bodyAnimator.CurrentClip.name.Contains("run") 
				|| bodyAnimator.CurrentClip.name.Contains("victory_walk")
			) {
				// The table is indexed by body frame 0 to 13. A frame outside that range leaves
				// every offset at zero and keeps the previous doorFrameName.
				switch(bodyAnimator.CurrentFrame) {
					case 0:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.01876307f;
							headY = 0.1624903f;
							leftArmX = 0.05945808f;	
							leftArmY = 0.09374321f;
						}
					
						rightArmX = -0.06862676f;
						rightArmY = -0.05955961f;
						
						doorX = 0.0376f;
						doorY = -0.003430411f;
						// Door frame names are shared between frames: 0 and 8 use this one, and 1
						// and 7, 2 and 6, 3 and 5, and 11 and 13 each share theirs.
						doorFrameName = "01or09-";
						
						smoke1X = -0.1342203f;
						smoke1Y = 0.2319621f;
						
						smoke2X = 0.007609785f;
						smoke2Y = 0.2541898f;
						break;
					case 1:	
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.006318092f;
							headY = 0.1500453f;
							leftArmX = 0.07199872f;	
							leftArmY = 0.08130893f;
						}
						
						rightArmX = -0.06236732f;
						rightArmY = -0.05955961f;
						
						doorX = 0.04025388f;
						doorY = -0.02178921f;
						doorFrameName = "02or08-";
						
						smoke1X = -0.1205156f;
						smoke1Y = 0.2260888f;
						
						smoke2X = 0.009567499f;
						smoke2Y = 0.2444009f;
						break;
					case 2:	
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = 0.006072938f;
							headY = 0.1373711f;
							leftArmX = 0.0843907f;	
							leftArmY = 0.0624163f;
						}
						
						rightArmX = -0.04984844f;
						rightArmY = -0.07207851f;
						
						doorX = 0.05321103f;
						doorY = -0.03474638f;
						doorFrameName = "03or07-";
						
						smoke1X = -0.1048535f;
						smoke1Y = 0.206511f;
						
						smoke2X = 0.02327204f;
						smoke2Y = 0.2228654f;
						break;
					case 3:	
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = 0.0125981f;
							headY = 0.1499195f;
							leftArmX = 0.09066999f;	
							leftArmY = 0.06869556f;
						}
	
						rightArmX = -0.04358906f;
						rightArmY = -0.05955964f;
						
						doorX = 0.05321103f;
						doorY = -0.02930002f;
						doorFrameName = "04or06-";
						
						smoke1X = -0.09506464f;
						smoke1Y = 0.2202155f;
						
						smoke2X = 0.0428499f;
						smoke2Y = 0.2189498f;
						break;
					case 4:	
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = 0.01879156f;
							headY = 0.1626113f;
							leftArmX = 0.09686613f;	
							leftArmY = 0.08748946f;
						}
						
						rightArmX = -0.03116983f;
						rightArmY = -0.04661599f;
						
						doorX = 0.0562104f;
						doorY = -0.003649175f;
						doorFrameName = "05-";
						
						smoke1X = -0.09114915f;
						smoke1Y = 0.2358777f;
						
						smoke2X = 0.04872322f;
						smoke2Y = 0.234612f;
						break;
					case 5:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = 0.01249069f;
							headY = 0.1687469f;
							leftArmX = 0.09062093f;	
							leftArmY = 0.09375858f;
						}
						
						rightArmX = -0.03792959f;
						rightArmY = -0.0408219f;
						
						doorX = 0.05321103f;
						doorY = -0.00278537f;
						doorFrameName = "04or06-";
						
						smoke1X = -0.0950647f;
						smoke1Y = 0.2456666f;
						
						smoke2X = 0.03501868f;
						smoke2Y = 0.2444008f;
						break;
					case 6:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = 0;
							headY = 0.1750109f;
							leftArmX = 0.07813042f;	
							leftArmY = 0.1000081f;
						}
						
						rightArmX = -0.04951793f;
						rightArmY = -0.03406212f;
						
						doorX = 0.04716438f;
						doorY = 0.003261298f;
						doorFrameName = "03or07-";
						
						smoke1X = -0.1126848f;
						smoke1Y = 0.2476245f;
						
						smoke2X = 0.01348311f;
						smoke2Y = 0.2541898f;
						break;
					case 7:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.006331444f;
							headY = 0.1750109f;
							leftArmX = 0.07185698f;	
							leftArmY = 0.1062566f;
						}
						
						rightArmX = -0.05627352f;
						rightArmY = -0.04055455f;
						
						doorX = 0.04025394f;
						doorY = 0.003261298f;
						doorFrameName = "02or08-";
						
						smoke1X = -0.1185582f;
						smoke1Y = 0.2378355f;
						
						smoke2X = 0.007609725f;
						smoke2Y = 0.2502742f;
						break;
					case 8:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.0187521f;
							headY = 0.1686628f;
							leftArmX = 0.05939806f;	
							leftArmY = 0.09998706f;
						}
						
						rightArmX = -0.06212229f;
						rightArmY = -0.05927081f;
						
						doorX = 0.03779781f;
						doorY = 0.002990738f;
						doorFrameName = "01or09-";
						
						smoke1X = -0.1303049f;
						smoke1Y = 0.2280466f;
						
						smoke2X = -0.008052588f;
						smoke2Y = 0.2444009f;
						break;
					case 9:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.02495646f;
							headY = 0.1561038f;
							leftArmX = 0.05943692f;	
							leftArmY = 0.09373561f;
						}
						
						rightArmX = -0.0688315f;
						rightArmY = -0.06496394f;
						
						doorX = 0.04038137f;
						doorY = -0.009568363f;
						doorFrameName = "10-";
						
						smoke1X = -0.1361783f;
						smoke1Y = 0.2162999f;
						
						smoke2X = -0.01392591f;
						smoke2Y = 0.2326542f;
						break;
					case 10:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.03737926f;
							headY = 0.1437359f;
							leftArmX = 0.04686993f;	
							leftArmY = 0.08123073f;
						}	
						
						rightArmX = -0.08138531f;
						rightArmY = -0.09103736f;
						
						doorX = 0.02786404f;
						doorY = -0.02208573f;
						doorFrameName = "11-";
						
						smoke1X = -0.1459672f;
						smoke1Y = 0.196722f;
						
						smoke2X = -0.02958816f;
						smoke2Y = 0.226781f;	
						break;
					case 11:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.03737926f;
							headY = 0.1565315f;
							leftArmX = 0.04684365f;	
							leftArmY = 0.1000207f;
						}
						
						rightArmX = -0.08114564f;
						rightArmY = -0.07833795f;
						
						doorX = 0.02786404f;
						doorY = -0.002941519f;
						doorFrameName = "12or14-";
						
						smoke1X = -0.1440094f;
						smoke1Y = 0.2006376f;
						
						smoke2X = -0.03350377f;
						smoke2Y = 0.2365699f;
						break;
					case 12:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.04990047f;
							headY = 0.15623f;
							leftArmX = 0.03437269f;	
							leftArmY = 0.1000011f;
						}
						
						rightArmX = -0.09455866f;
						rightArmY = -0.08459736f;
						
						doorX = 0.01245946f;
						doorY = 0.003017098f;
						doorFrameName = "13-";
						
						smoke1X = -0.1675027f;
						smoke1Y = 0.2065109f;
						
						smoke2X = -0.05112386f;
						smoke2Y = 0.2385277f;	
						break;
					case 13:
						if (bodyAnimator.CurrentClip.name.Contains("victory_walk")) {
							headEdit = -0.04995126f;
							headY = 0.1750121f;
							leftArmX = 0.04062235f;	
							leftArmY = 0.1187519f;
						}
						
						rightArmX = -0.08740503f;
						rightArmY = -0.05955961f;
						
						doorX = 0.02123719f;
						doorY = 0.01546636f;
						doorFrameName = "12or14-";
						
						smoke1X = -0.1537983f;
						smoke1Y = 0.2221732f;
						
						smoke2X = -0.03546172f;
						smoke2Y = 0.2483166f;
						break;
				}

				// Only x and y come from the table; each piece keeps its current z, so its draw
				// depth is unchanged.
				head.localPosition = new Vector3(headEdit, headY, head.localPosition.z);
				leftArm.localPosition = new Vector3(leftArmX, leftArmY, leftArm.localPosition.z);
				rightArm.localPosition = new Vector3(rightArmX, rightArmY, rightArm.localPosition.z);
				doorTransform.localPosition = new Vector3(doorX, doorY, doorTransform.localPosition.z);
				smoke1Transform.localPosition = new Vector3(smoke1X, smoke1Y, smoke1Transform.localPosition.z);
				smoke2Transform.localPosition = new Vector3(smoke2X, smoke2Y, smoke2Transform.localPosition.z);

				// Together with the check after this block, SetDoorSprite runs once per tick on
				// these clips whatever the door state, using the doorFrameName chosen above.
				if (doorState != 1) {
					SetDoorSprite();
				}
			}
			
			if (doorState == 1) {
				SetDoorSprite();
			}
		}
		
		// Expression heads are placed after the table, so PlaceHead's offsets replace the head
		// position written above.
		UpdateExpressionTimer();
		
		if (headAnimator.CurrentClip.name.Contains("expression")) {
			PlaceHead();
		}

		if (bodyAnimator.CurrentClip.name.Contains("cupcake_run")) {
			// The sound fires only on the tick the body first reaches frame 5, not on every tick
			// it stays there. Outside the cupcake run, lastLegFrame is reset to 0.
			if (bodyAnimator.CurrentFrame != lastLegFrame) {
				if (bodyAnimator.CurrentFrame == 5) {
					BPRSoundManager.instance.PlaySound(Constants.instance.CUPCAKE_RUN_SOUND, 1);
				}
				lastLegFrame = bodyAnimator.CurrentFrame;
			}
		} else {
			lastLegFrame = 0;
		}
	}
	
	/// <summary>
	/// Uses the same per-frame head offsets as the victory walk table, picked by the body's current
	/// frame. For example, frame 6 gives (0, 0.1750109), and frames outside 0 to 13 put the head at
	/// (0, 0).
	/// </summary>
	protected override void PlaceHead () {
		float xPos = 0;
		float yPos = 0;
		
		switch (bodyAnimator.CurrentFrame) {
			case 0: 
				xPos = -0.01876307f;
				yPos = 0.1624903f;
				break;
			case 1: 
				xPos = -0.006318092f;
				yPos = 0.1500453f;
				break;
			case 2: 
				xPos = 0.006072938f;
				yPos = 0.1373711f;
				break;
			case 3: 
				xPos = 0.0125981f;
				yPos = 0.1499195f;
				break;
			case 4: 
				xPos = 0.01879156f;
				yPos = 0.1626113f;
				break;
			case 5: 
				xPos = 0.01249069f;
				yPos = 0.1687469f;
				break;
			case 6: 
				xPos = 0f;
				yPos = 0.1750109f;
				break;
			case 7: 
				xPos = -0.006331444f;
				yPos = 0.1750109f;
				break;
			case 8: 
				xPos = -0.0187521f;
				yPos = 0.1686628f;
				break;
			case 9: 
				xPos = -0.02495646f;
				yPos = 0.1561038f;
				break;
			case 10: 
				xPos = -0.03737926f;
				yPos = 0.1437359f;
				break;
			case 11: 
				xPos = -0.03737926f;
				yPos = 0.1565315f;
				break;
			case 12: 
				xPos = -0.04990047f;
				yPos = 0.15623f;
				break;
			case 13: 
				xPos = -0.04995126f;
				yPos = 0.1750121f;
				break;
		}

		head.localPosition = new Vector3(xPos, yPos, head.localPosition.z);
	}

}
