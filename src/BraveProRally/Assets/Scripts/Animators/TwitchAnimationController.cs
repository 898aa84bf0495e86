/*
 * Drives the sprite animation of a boss built from separate body, head, front arm and back arm
 * sprites, plus a shot-charge effect and a muzzle-flash effect, each with its own tk2d animator.
 * Awake caches every part. OnEnable starts the run cycle and registers SoftUpdate, which on each
 * late soft update pins head and arms to per-frame offsets of the body's run clip and counts
 * blinking down. Public Play methods start an attack or reaction: most hide head and arms, then
 * advance through a chain of clips by subscribing a one-shot AnimationCompleted handler that plays
 * the next clip. At the end of a chain, control passes to movement behaviours or
 * TwitchBossManager. The isJumping flag, the shadow settings and the shot count are shared state
 * that these chains set and later restore, usually by returning to PlayRunningAnimation.
 */
using UnityEngine;

public class TwitchAnimationController : BossAnimationController {
	/// <summary>
	/// Single instance exposed through the static instance property. Awake overwrites it, so with
	/// several live controllers the last one to wake is the one returned.
	/// </summary>
	private static TwitchAnimationController mInstance;
	/// <summary>
	/// Set by PauseAllAnimations and cleared by ResumeAllAnimations and OnEnable; it only reports
	/// state, and nothing in this class reads it.
	/// </summary>
	public bool isPaused;
	/// <summary>
	/// While true, SoftUpdate counts currentBlinkTime down and ends the blink when it reaches zero.
	/// </summary>
	public bool isBlinking;

	private Transform myTransform;
	
	private Transform bodyTransform;
	private MeshRenderer bodyMesh;
	private tk2dSprite bodySprite;
	private tk2dSpriteAnimator bodyAnimator;
	private BlinkBehavior bodyBlink;
	
	private Transform backArmTransform;
	private MeshRenderer backArmMesh;
	private tk2dSprite backArmSprite;
	private tk2dSpriteAnimator backArmAnimator;
	
	private Transform frontArmTransform;
	private MeshRenderer frontArmMesh;
	private tk2dSprite frontArmSprite;
	private tk2dSpriteAnimator frontArmAnimator;
	
	private Transform headTransform;
	private MeshRenderer headMesh;
	private tk2dSprite headSprite;
	private tk2dSpriteAnimator headAnimator;
	
	private Transform shotChargeTransform;
	private MeshRenderer shotChargeMesh;
	private tk2dSpriteAnimator shotChargeAnimator;
	
	private Transform ratTaTatTatFlashTransform;
	private MeshRenderer ratTaTatTatFlashMesh;
	private tk2dSpriteAnimator ratTaTatTatFlashAnimator;
	
	private MeshRenderer shadowMesh;
	
	/// <summary>
	/// Speed seen on the previous SoftUpdate. It starts at 0, so the first update with a non-zero
	/// speed counts as a change.
	/// </summary>
	private float lastGameSpeed;
	private float currentBlinkTime;
	
	private TwitchTossedBodyMovementBehavior tossedMovement;
	private TwitchPunchedBodyMovementBehavior punchedMovement;
	private TwitchMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;
	private ShadowBehavior shadow;
	
	/// <summary>
	/// Shadow local y taken from the pooled prefab in Awake, used as the shadow baseline whenever
	/// the shadow follows this object again.
	/// </summary>
	private float originalShadowY;
	
	private Vector3 originalShieldPosition;
	
	/// <summary>
	/// Effect spawned by the deadly venom chain and parented under the sprites. It is handed to
	/// FinishBuff at the end, and SetColor tints it while this field holds a reference.
	/// </summary>
	private GameObject ratTaTatTatStink;
	
	/// <summary>
	/// Missiles launched in the current manhole attack; reset by PlayManholeShotAnimation and
	/// compared with the phase limit after each charge.
	/// </summary>
	private int numShotsFired;
	
#region init
	public static TwitchAnimationController instance {
		get {
			return mInstance;
		}
	}
	
	private void Awake() {
		mInstance = this;
		myTransform = transform;
		
		// Every part below is a child of "sprites" found by name. Transform.Find returns null for
		// a missing name, so a renamed child makes the following GetComponent call throw here at
		// startup.
		Transform spriteBase = myTransform.Find("sprites");
		
		bodyTransform = spriteBase.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		bodySprite = bodyTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		bodyBlink = bodyTransform.GetComponent<BlinkBehavior>() as BlinkBehavior;

		headTransform = spriteBase.Find("head");
		headMesh = headTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		headSprite = headTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		headAnimator = headTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		
		backArmTransform = spriteBase.Find("back arm");
		backArmMesh = backArmTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		backArmSprite = backArmTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;
		
		frontArmTransform = spriteBase.Find("front arm");
		frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		frontArmSprite = frontArmTransform.GetComponent<tk2dSprite>() as tk2dSprite;
		frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;

		shotChargeTransform = spriteBase.Find("shotCharge");
		shotChargeMesh = shotChargeTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		shotChargeAnimator = shotChargeTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;

		ratTaTatTatFlashTransform = spriteBase.Find("ratTaTatTatFlash");
		ratTaTatTatFlashMesh = ratTaTatTatFlashTransform.GetComponent<MeshRenderer>() as MeshRenderer;
		ratTaTatTatFlashAnimator = ratTaTatTatFlashTransform.GetComponent<tk2dSpriteAnimator>() as tk2dSpriteAnimator;

		tossedMovement = GetComponent<TwitchTossedBodyMovementBehavior>() as TwitchTossedBodyMovementBehavior;
		punchedMovement = GetComponent<TwitchPunchedBodyMovementBehavior>() as TwitchPunchedBodyMovementBehavior;
		movement = GetComponent<TwitchMoveTowardsPlayerBehavior>() as TwitchMoveTowardsPlayerBehavior;
		moveToLane = GetComponent<MoveToLaneBehavior>() as MoveToLaneBehavior;
		
		// The baseline comes from the pool's prefab rather than this instance, so it stays the
		// authored value even if this object's shadow was moved by an earlier attack.
		Transform shadowTransform = PrefabManager.instance.ObjectPool("twitch").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = shadowTransform.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>() as ShadowBehavior;
		// The shadow follows the parent at the prefab height, the same settings
		// PlayRunningAnimation restores.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>() as MeshRenderer;

		lastGameSpeed = 0;
	}
	
	private void OnEnable() {
		// Resetting to opaque white clears any ambush alpha or hidden state left from an earlier
		// use of this pooled object before the run cycle restarts.
		isPaused = false;
		SetColor (Color.white);
		PlayRunningAnimation();
		// SoftUpdate is driven by the SoftPauseScript dispatcher instead of Update. OnDisable
		// removes it with a new delegate, which still matches because delegate equality compares
		// target and method.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
	
	private void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}
#endregion
#region soft update
	private void SoftUpdate(GameObject dispatcher) {
		if(SpeedManager.instance.currentSpeed != lastGameSpeed) {
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		// Offsets default to zero, so whenever the body is not on a run clip, head and arms snap
		// back to the sprite root.
		float frontArmX = 0;
		float frontArmY = 0;
		
		float backArmX = 0;
		float backArmY = 0;
		
		float headX = 0;
		float headY = 0;
		
		//increment head and arms based on body frame since animations are slightly different
		if(headAnimator.CurrentClip != null && headAnimator.CurrentClip.name.Contains("run") && bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) {
			// The head is restarted at the body's clip time on every update so the two run clips
			// stay in step. For example, a body at 0.35 s puts the head at 0.35 s.
			headAnimator.PlayFrom("run_head", bodyAnimator.ClipTimeSeconds);
		}
		
		if(bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run")) {
			// Each case gives the offsets for one of the eight body run frames; frames 4–7 are a
			// second pass with values close to frames 0–3. A frame outside 0–7 leaves all offsets
			// at zero.
			switch(bodyAnimator.CurrentFrame) {
			//1st loop
			case 0:
				// The head only gets an offset while it plays a non-run clip, such as the deadly
				// venom head clips. A running head moves with its own clip and stays at zero, and
				// a null head clip also leaves it at zero.
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687318f;
					headY = 0.1624780f;
				}
				frontArmX = 0.04374894f;
				frontArmY = 0.1624966f;
				backArmX = 0.1312575f;
				backArmY = 0.1062495f;
				break;
			case 1:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687129f;
					headY = 0.1437694f;
				}
				frontArmX = 0.04374894f;
				frontArmY = 0.1437452f;
				backArmX = 0.1312286f;
				backArmY = 0.08751725f;
				break;
			case 2:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687318f;
					headY = 0.1624780f;
				}
				frontArmX = 0.04999253f; 
				frontArmY = 0.1687526f;
				backArmX = 0.1312359f;
				backArmY = 0.1125066f;
				break;
			case 3:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687623f;
					headY = 0.1812510f;
				}
				frontArmX = 0.05000892f;
				frontArmY = 0.1875012f;
				backArmX = 0.1312479f;
				backArmY = 0.1312426f;
				break;
			//2nd loop
			case 4:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687643f;
					headY = 0.1562549f;
				}
				frontArmX = 0.04374894f;
				frontArmY = 0.1624966f;
				backArmX = 0.1312575f;
				backArmY = 0.1062495f;
				break;
			case 5:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687552f;
					headY = 0.1375095f;
				}
				frontArmX = 0.04375383f;
				frontArmY = 0.137499f;
				backArmX = 0.131244f;
				backArmY = 0.08124643f;
				break;
			case 6:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687643f;
					headY = 0.1562549f;
				}
				frontArmX = 0.04999309f;  
				frontArmY = 0.1624978f;
				backArmX = 0.1312402f;
				backArmY = 0.1062312f;
				break;
			case 7:
				if(headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")){
					headX = 0.1687623f;
					headY = 0.1812510f;
				}
				frontArmX = 0.04999675f;  
				frontArmY = 0.1874975f;
				backArmX = 0.1312623f;
				backArmY = 0.1312473f;
				break;
			}
		}
		//move head
		headTransform.localPosition = new Vector3(headX, headY, headTransform.localPosition.z);
		//move arms
		frontArmTransform.localPosition = new Vector3(frontArmX, frontArmY, frontArmTransform.localPosition.z);
		backArmTransform.localPosition = new Vector3(backArmX, backArmY, backArmTransform.localPosition.z);
		
		if(isBlinking) {
			// For example, SetBlinkEnabled(true, 1.5f) blinks for about 1.5 seconds of frames;
			// with the default time of 0 the blink ends on the next soft update.
			currentBlinkTime -= Time.deltaTime;
			
			if(currentBlinkTime <= 0) {
				SetBlinkEnabled(false);
			}
		}
	}
#endregion
#region animation
	protected override void UpdateFPS(float desiredFPS = 20) {
	}
	
	public void PlayRunningAnimation() {
		// The cycle restarts only when the front arm is hidden or not on a run clip, so calling
		// this repeatedly while running leaves the cycle untouched.
		if(!frontArmMesh.enabled || frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("run"))) {
			// If the body was already running, its clip time carries over so all four parts
			// restart in phase with it; otherwise they start at 0.
			float time = bodyAnimator.CurrentClip != null && bodyAnimator.CurrentClip.name.Contains("run") ? bodyAnimator.ClipTimeSeconds : 0;
			
			bodyMesh.enabled = true;
			headMesh.enabled = true;
			backArmMesh.enabled = true;
			frontArmMesh.enabled = true;
			
			bodyAnimator.PlayFrom("run_body", time);
			headAnimator.PlayFrom("run_head", time);
			frontArmAnimator.PlayFrom("run_front_arm", time);
			backArmAnimator.PlayFrom("run_back_arm", time);
			isJumping = false;
			
			// Stops punched knockback motion and puts the shadow back under the character at its
			// prefab height, undoing what the attack and punch chains changed.
			if(punchedMovement != null)
				punchedMovement.enabled = false;
			
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
		}
		
		UpdateFPS(20); 
	}

	public void PlayRunBackIntoPipeAnimation() {
		// As in the other Play methods, the guard matches a substring of the current body clip
		// name, so calling again while a matching clip plays does nothing.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run_back"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("run_back_body");
			bodyAnimator.AnimationCompleted += OnManholeShotAnimationComplete;
			isJumping = false;
		}
		UpdateFPS(20); 
	}
	
	public void PlayDuckIntoPipeAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("duck_into_pipe"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("duck_into_pipe_body");
			// Handlers in this class unsubscribe themselves first, so each subscription fires once
			// per start.
			bodyAnimator.AnimationCompleted += OnDuckIntoPipeAnimationComplete;
			isJumping = false;
		}
		UpdateFPS(20); 
	}

	private void OnDuckIntoPipeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Removing itself before checking the name keeps the handler to one firing. If a different
		// clip finishes first, that completion uses up the subscription without reaching
		// MoveToNextPart.
		bodyAnimator.AnimationCompleted -= OnDuckIntoPipeAnimationComplete;
		if(clip.name == "duck_into_pipe_body") {
			GetComponent<TwitchMoveToUpperPipeBehavior>().MoveToNextPart();
		}
	}
	
	#region manhole shot attack
	/// <summary>
	/// Starts the manhole attack. The body plays prep, then charges and fires one or more times.
	/// Meanwhile MoveToPositionRelativeToTargetBehavior slides the character, in x only, to 0.9
	/// units right of the main camera over 1 second.
	/// </summary>
	public void PlayManholeShotAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("manhole_shot"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("manhole_shot_body_prep", 0);
			bodyAnimator.AnimationCompleted += OnManholeShotPrepAnimationComplete;

			//MOVE OFFSCREEN RIGHT
			gameObject.GetComponent<TwitchManholeJumpMovementBehavior>().enabled = true;
			// Z adjustment stays off during the attack and is turned back on by
			// OnManholeShotAnimationComplete.
			gameObject.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
			MoveToPositionRelativeToTargetBehavior moveToPosition = gameObject.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			moveToPosition.relativeDestination = new Vector3(0.9f,0,0);
			moveToPosition.target = Camera.main.transform;
			// The arrival handler removes itself and then enables TwitchMoveTowardsPlayerBehavior.
			moveToPosition.OnArrival += OnFinishedMovingHorizontally;
			moveToPosition.moveX = true;
			moveToPosition.moveY = moveToPosition.moveZ = false;
			moveToPosition.timeToArriveAtDestination = 1.0f;
			moveToPosition.enabled = true;
			
			// The shadow is detached and pinned to the current world y plus the prefab offset, so
			// it stays on the ground while the body moves. For example, y = -0.4 with offset -0.2
			// gives a baseY of -0.6.
			shadow.followParent = false;
			shadow.followBlitz = false;
			shadow.baseY = myTransform.position.y + originalShadowY;
			shadow.enabled = true;
			isJumping = false;
			// Resetting the count lets the check in OnManholeShotChargeAnimationComplete start
			// fresh for this attack.
			numShotsFired = 0;
		}
		
		UpdateFPS(20); 
	}

	private void OnFinishedMovingHorizontally(GameObject e) {
		e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnFinishedMovingHorizontally;
		gameObject.GetComponent<TwitchMoveTowardsPlayerBehavior>().enabled = true;
	}
	
	private void OnManholeShotPrepAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnManholeShotPrepAnimationComplete;
		if(clip.name == "manhole_shot_body_prep") {
			SetUpManholeShotChargeAnimation();
		}
	}

	private void SetUpManholeShotChargeAnimation() {
		// The charge effect and the body charge clip start together, each with its own one-shot
		// handler. The effect hides itself when its clip ends, and the body handler fires the
		// missile.
		shotChargeMesh.enabled = true;
		
		shotChargeAnimator.PlayFrom("shot_charge_fast", 0);
		shotChargeAnimator.AnimationCompleted += OnShotChargeAnimationComplete;
		
		bodyAnimator.PlayFromFrame("manhole_shot_body_charge", 0);
		bodyAnimator.AnimationCompleted += OnManholeShotChargeAnimationComplete;
	}

	private void OnShotChargeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		shotChargeAnimator.AnimationCompleted -= OnShotChargeAnimationComplete;
		if(clip.name.Contains("shot_charge")) {
			shotChargeMesh.enabled = false;
		}
	}
	
	private void OnManholeShotChargeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnManholeShotChargeAnimationComplete;
		if(clip.name == "manhole_shot_body_charge") {
			// The missile spawns at the charge effect's position. Its auto-unspawn is turned off
			// and its movement enabled, so it flies instead of vanishing after its animation.
			GameObject missile = PrefabManager.instance.ObjectPool("twitchShot").Spawn(shotChargeTransform.position);
			missile.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			missile.GetComponent<MissileMovementBehavior>().enabled = true;
			missile.GetComponent<tk2dSpriteAnimator>().Play("shot_projectile_idle");
			numShotsFired++;
			
			// Trace for a phase with ManholeAttackX3: shots 1 and 2 lead to the reshoot clip,
			// which returns to SetUpManholeShotChargeAnimation. After shot 3, manhole_shot_body
			// plays with no follow-up handler. Other phases stop after one shot.
			int maxNumShots = TwitchBossManager.instance.CurrentPhaseContains(Enums.TwitchActions.ManholeAttackX3) ? 3 : 1;
			
			if(numShotsFired >= maxNumShots) {
				bodyAnimator.PlayFromFrame("manhole_shot_body", 0);
			}
			else {
				bodyAnimator.PlayFromFrame("manhole_shot_body_reshoot", 0);
				bodyAnimator.AnimationCompleted += OnManholeShotReshootAnimationComplete;
			}
			
			BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_MANHOLE_ATTACK_SHOT_SOUND);
		}
	}
	
	private void OnManholeShotReshootAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnManholeShotReshootAnimationComplete;
		if(clip.name == "manhole_shot_body_reshoot") {
			SetUpManholeShotChargeAnimation();
		}
	}
	
	/// <summary>
	/// Landing is started by other code, and the end of its clip runs
	/// OnManholeShotAnimationComplete.
	/// </summary>
	public void PlayManholeShotLandingAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump_body_end"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnManholeShotAnimationComplete;
			isJumping = false;
		}
		UpdateFPS(20); 
	}
	
	private void OnManholeShotAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnManholeShotAnimationComplete;
		if(clip.name == "jump_body_end") {
			// Undoes the attack setup: Z adjustment comes back on and the shadow follows this
			// object again at the prefab height.
			gameObject.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
			
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;
			
			gameObject.GetComponent<TwitchManholeAttackBehavior>().isDone = true;
			
			TwitchMoveTowardsPlayerBehavior twitchMoveTowardsPlayerBehavior = gameObject.GetComponent<TwitchMoveTowardsPlayerBehavior>();
			if(twitchMoveTowardsPlayerBehavior != null) {
				// Toggling the behaviour off and on makes Unity run its OnDisable and OnEnable
				// again, where defined, with shouldMove set in between.
				twitchMoveTowardsPlayerBehavior.enabled = false;
				twitchMoveTowardsPlayerBehavior.shouldMove = true;
				twitchMoveTowardsPlayerBehavior.enabled = true;
			}
			
			PlayRunningAnimation();
			
			if(GameManager.instance.isSummoningBoss) {
				ControlsManager.forcedLane = 3;
			}
		}
	}
	#endregion
	
	#region venom cask animation
	public void PlayHoldVenomCaskAnimation() {
		// Only the front arm changes. Body, head and back arm keep running, and SoftUpdate keeps
		// placing the arm by body frame.
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("hold"))) {
			frontArmAnimator.PlayFromFrame("hold_front_arm", 0);
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}
	
	public void PlayThrowVenomCaskAnimation() {
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("throw"))) {
			frontArmAnimator.PlayFromFrame("throw_front_arm", 0);
			frontArmAnimator.AnimationCompleted += OnThrowAnimationCompleted;
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}

	private void OnThrowAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		frontArmAnimator.AnimationCompleted -= OnThrowAnimationCompleted;
		if(clip.name.Contains("throw_front_arm")) {
			// The arm returns to its run clip through Play, without the body's clip time that
			// PlayRunningAnimation passes.
			frontArmAnimator.Play("run_front_arm");
		}		
	}
	#endregion
	
	#region hiding attack
	public void PlayHopAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("hop_body"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			// Hop chain: prep, then hop_body while TwitchAmbushBehavior.ExecuteHop moves the
			// character, then hop_body_end, then the run cycle.
			bodyAnimator.Play("hop_body_prep");
			bodyAnimator.AnimationCompleted += OnHopPrepAnimationCompleted;
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}
	
	private void OnHopPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnHopPrepAnimationCompleted;
		if(clip.name == "hop_body_prep") {
			bodyAnimator.Play("hop_body");
			bodyAnimator.AnimationCompleted += OnHopAnimationCompleted;
			
			// The hop motion starts only after the prep clip has finished, so the crouch plays
			// before the character moves.
			GetComponent<TwitchAmbushBehavior>().ExecuteHop();
		}
	}
	
	private void OnHopAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnHopAnimationCompleted;
		if(clip.name == "hop_body") {
			bodyAnimator.Play("hop_body_end");
			bodyAnimator.AnimationCompleted += OnHopEndAnimationCompleted;
		}
	}
	
	private void OnHopEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnHopEndAnimationCompleted;
		if(clip.name == "hop_body_end") {
			PlayRunningAnimation();
		}
	}
	#endregion
	
	#region deadly venom animation
	public void PlayRatTaTatTatAnimation() {
		// Only head and front arm change. The body keeps running, and SoftUpdate gives the head
		// frame offsets because its clip is no longer a run clip.
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("rat_ta_tat_tat"))) {
			headAnimator.PlayFromFrame("rat_ta_tat_tat_head_start", 0);
			frontArmAnimator.PlayFromFrame("rat_ta_tat_tat_front_arm_start", 0);
			
			frontArmAnimator.AnimationCompleted += OnRatTaTatTatStartAnimationComplete;
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}
	
	private void OnRatTaTatTatStartAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		frontArmAnimator.AnimationCompleted -= OnRatTaTatTatStartAnimationComplete;
		if(clip.name == "rat_ta_tat_tat_front_arm_start") {
			headAnimator.PlayFromFrame("rat_ta_tat_tat_head_hold", 0);
			frontArmAnimator.PlayFromFrame("rat_ta_tat_tat_front_arm_hold", 0);

			ratTaTatTatFlashMesh.enabled = true;
			ratTaTatTatFlashAnimator.PlayFrom("rat_ta_tat_tat_flash", 0);
			ratTaTatTatFlashAnimator.AnimationCompleted += OnRatTaTatTatFlashAnimationComplete;
			
			// The stink effect is parented under sprites at a fixed local offset so it moves with
			// the character. Its follow script and auto-unspawn are disabled, leaving its end to
			// FinishBuff.
			ratTaTatTatStink = PrefabManager.instance.ObjectPool("ratTaTatTatEffect").Spawn(Vector3.zero);
			ratTaTatTatStink.GetComponent<FollowTargetScript>().enabled = false;
			ratTaTatTatStink.transform.parent = myTransform.Find ("sprites");
			ratTaTatTatStink.transform.localPosition = new Vector3(0.05f, 0.1f, -0.03f);
			ratTaTatTatStink.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
			ratTaTatTatStink.GetComponent<tk2dSpriteAnimator>().Play("deadly_venom_stink_start");
		}
	}
	
	private void OnRatTaTatTatFlashAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		ratTaTatTatFlashAnimator.AnimationCompleted -= OnRatTaTatTatFlashAnimationComplete;
		// The hold lasts exactly as long as the flash clip. When the flash ends it is hidden, and
		// head and arm play their end clips.
		if(clip.name == "rat_ta_tat_tat_flash") {
			ratTaTatTatFlashMesh.enabled = false;
			
			headAnimator.PlayFromFrame("rat_ta_tat_tat_head_end", 0);
			frontArmAnimator.PlayFromFrame("rat_ta_tat_tat_front_arm_end", 0);
			frontArmAnimator.AnimationCompleted += OnRatTaTatTatEndAnimationComplete;
		}
	}
	
	private void OnRatTaTatTatEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		frontArmAnimator.AnimationCompleted -= OnRatTaTatTatEndAnimationComplete;
		if(clip.name == "rat_ta_tat_tat_front_arm_end") {
			// Hands the stink effect to TwitchRatTaTatTatBehavior before the run cycle restarts.
			gameObject.GetComponent<TwitchRatTaTatTatBehavior>().FinishBuff(ratTaTatTatStink);
			PlayRunningAnimation();
		}
	}
	#endregion

	public override void PlayJumpingAnimation() {
		// Contains("jump") also matches the prep and end clips, so no part of the jump chain can
		// be restarted midway.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("jump_body_prep", 0);
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
			
			// isJumping stays false through prep and landing and is true only while jump_body
			// plays.
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}

	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		if(clip.name.Contains("jump_body_prep")) {
			bodyAnimator.Play("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			isJumping = true;
		}
	}
	
	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		// Contains("jump_body") would also match jump_body_prep and jump_body_end. This handler is
		// only subscribed once jump_body starts, so it normally sees that clip.
		if(clip.name.Contains("jump_body")) {
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			isJumping = false;
		}
	}
	
	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if(clip.name.Contains("jump_body_end")) {
			PlayRunningAnimation();
			//since jump attack is called inside the initial hit, have this combined (only way to have time to hear the spark sound for jump, which only plays for twitch but not port)
			TwitchBossManager.instance.SetNewAction();
			// Clearing isBeingHit after the next action is chosen ends the hit state only once the
			// landing clip has finished.
			TwitchBossManager.instance.isBeingHit = false;
		}
	}

	public override void PlayGrabbedAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("grabbed_body");
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}

	public override void PlayPulledAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("pulled_body");
			isJumping = false;
		}
		
		UpdateFPS(20); 
	}

	public override void PlayTossedAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed"))) {
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			bodyAnimator.Play("tossed_body");
			isJumping = false;

			if(tossedMovement!=null) {
				// Vertical motion lasts exactly as long as the clip: frame count times seconds per
				// frame. For example, 12 frames at 20 fps gives 12 × 0.05 = 0.6 s.
				tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1.0f / (float)bodyAnimator.CurrentClip.fps);
				tossedMovement.enabled = true;
			}
		}
		
		UpdateFPS(20); 
	}
	public override void PlayPunchedAnimation() {
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched"))) {
			// Unlike the other reactions, this does not touch the head or arm meshes.
			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			isJumping = false;

			if(tossedMovement!=null) {
				tossedMovement.enabled = false;
			}

			// When this punch takes health to zero or below, time slows to a fifth of the game
			// time scale; for example, gameTimeScale 1 gives 0.2.
			// OnPunchedBodyEndAnimationComplete restores it.
			bool isFinalPunch = TwitchBossManager.instance.currentHealth <= 0;
			if(isFinalPunch) {
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
		
		UpdateFPS(20); 
	}

	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		// Tossed motion was stopped at the punch; punched motion starts only with the
		// follow-through clip.
		if(clip.name.Contains("punched_body")) {
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
			if(punchedMovement != null) {
				punchedMovement.enabled = true;
			}
			
		}
	}

	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// This handler does not check the clip name, so whichever body clip completes next decides
		// between defeat and recovery.
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;

		// Health is read again here, so the branch follows the health at the end of the clip
		// rather than at the punch.
		bool isFinalPunch = TwitchBossManager.instance.currentHealth <= 0;
		if(isFinalPunch) {
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;
			// Defeat re-enables PowerupManager and restores the normal time scale before the
			// defeated clips play.
			PowerupManager.instance.enabled = true;
			Time.timeScale = GameManager.instance.gameTimeScale;
		}
		else {
			if(punchedMovement != null) {
				punchedMovement.enabled = false;
			}
			movement.ResetNumPorosGrabbed();
			movement.enabled = true;
			
			shadow.followParent = true;
			shadow.followBlitz = false;
			shadow.baseY = originalShadowY;
			shadow.enabled = true;
			
			// Recovery sends the character back toward lane 3 in 0.5 s with forced movement, old
			// lane listeners cleared, and jump and Z overrides off.
			moveToLane.forceMovement = true;
			moveToLane.ClearEventListener();
			moveToLane.overrideJump = false;
			moveToLane.overrideInitialPlacement = true;
			moveToLane.currentLane = 3;
			moveToLane.timeToArriveAtDestinationLane = 0.5f;
			moveToLane.overrideAdjustZ = false;
			if(!moveToLane.enabled) {
				moveToLane.enabled = true;	
			}
		}
	}
	
	private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;

		if(clip.name == "defeated_body_start") {
			bodyAnimator.Play("defeated_body");
			
			// TwitchBlinkAndDestroyBehavior takes over once the defeated loop starts.
			gameObject.GetComponent<TwitchBlinkAndDestroyBehavior>().enabled = true;
		}
	}

	protected override void SetColor(Color color) {
		// The color replaces alpha as well, so this also clears any ambush transparency.
		bodySprite.color = color;
		headSprite.color = color;
		backArmSprite.color = color;
		frontArmSprite.color = color;
		if(ratTaTatTatStink != null) {
			ratTaTatTatStink.GetComponent<tk2dSprite>().color = color;
			// The stink's child "flies" is tinted too, so the effect needs that child while it is
			// referenced.
			ratTaTatTatStink.transform.Find("flies").GetComponent<tk2dSprite>().color = color;
		}
	}
	
	/// <summary>
	/// Only alpha changes, and each sprite keeps its current tint. For example, 0.3 leaves a red
	/// tint red but 30% opaque.
	/// </summary>
	public void SetAmbushInvisibility(float alpha) {
		bodySprite.color = new Color(bodySprite.color.r, bodySprite.color.g, bodySprite.color.b, alpha);
		headSprite.color = new Color(headSprite.color.r, headSprite.color.g, headSprite.color.b, alpha);
		backArmSprite.color = new Color(backArmSprite.color.r, backArmSprite.color.g, backArmSprite.color.b, alpha);
		frontArmSprite.color = new Color(frontArmSprite.color.r, frontArmSprite.color.g, frontArmSprite.color.b, alpha);
	}
#endregion

#region blinking and stuff
	public override void SetBlinkEnabled(bool enabled, float time = 0) {
		// Only the body has a BlinkBehavior, so head and arms do not blink. Disabling leaves
		// currentBlinkTime as it is; the next enable sets it fresh.
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if(isBlinking) {
			currentBlinkTime = time;
		}
	}
	
	public override void SetVisible(bool visible) {
		SetVisible(visible, true);
	}

	public void SetVisible(bool visible, bool changeShadow) {
		//so hacky
		SetColor(visible ? Color.white : new Color(0,0,0,0));
		if(changeShadow) {
			shadowMesh.enabled = visible;
		}
	}

#endregion
	
#region paused
	public override void PauseAllAnimations() {
		// Only the four body-part animators are paused; the shot-charge and flash effect animators
		// keep playing.
		bodyAnimator.Pause();
		
		headAnimator.Pause();
		
		backArmAnimator.Pause();
		
		frontArmAnimator.Pause();
		
		isPaused = true;
	}
	
	public override void ResumeAllAnimations() {
		bodyAnimator.Resume();
		
		headAnimator.Resume();
		
		backArmAnimator.Resume();
		
		frontArmAnimator.Resume();
		
		isPaused = false;
	}
#endregion
}
