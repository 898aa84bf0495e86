/*
 * Drives the sprite animation of the Annie boss, made of body, head, back arm, front arm and a
 * disintegrate-charge child, and mirrors most changes onto the Tibbers controller. Awake caches
 * every renderer, sprite, animator and blink component; OnEnable then registers SoftUpdate on the
 * late soft-update handler and OnDisable removes it. Each soft update places head and arms by hand
 * from the body's current frame, fires a pending Tibbers summon, and counts down blinking. The
 * Play methods switch clips, and multi-stage sequences (jump, charge, punched, incinerate,
 * disintegrate charge) advance through AnimationCompleted handlers, each of which unsubscribes
 * itself before acting so it runs once per subscription.
 */
using UnityEngine;

public class AnnieAnimationController : BossAnimationController
{
	/// <summary>
	/// Set in Awake and exposed through instance, so it holds the most recently awakened
	/// controller.
	/// </summary>
	private static AnnieAnimationController mInstance;

	/// <summary>
	/// True between PauseAllAnimations and ResumeAllAnimations; OnEnable clears it.
	/// </summary>
	public bool isPaused;

	/// <summary>
	/// While true, SoftUpdate counts currentBlinkTime down and ends blinking when it reaches zero.
	/// </summary>
	public bool isBlinking;

	private Transform myTransform;
	private Transform playerTransform;
	private Transform head;
	public Transform backArm;
	private Transform frontArm;
	/// <summary>
	/// Cached from TibbersAnimationController on every OnEnable. Where its parent is this transform
	/// and Tibbers is not grown, the small Tibbers copies Annie's animation changes.
	/// </summary>
	private Transform tibbers;
	
	private MeshRenderer bodyMesh;
	private MeshRenderer headMesh;
	private MeshRenderer backArmMesh;
	private MeshRenderer frontArmMesh;
	private MeshRenderer disintegrateChargeMesh;
	private MeshRenderer shadowMesh;
	
	private tk2dSprite bodySprite;
	private tk2dSprite headSprite;
	private tk2dSprite backArmSprite;
	private tk2dSprite frontArmSprite;
	private tk2dSprite disintegrateChargeSprite;
	
	public tk2dSpriteAnimator bodyAnimator;
	private tk2dSpriteAnimator headAnimator;
	public tk2dSpriteAnimator backArmAnimator;
	private tk2dSpriteAnimator frontArmAnimator;
	private tk2dSpriteAnimator disintegrateChargeAnimator;
	
	private BlinkBehavior bodyBlink;
	private BlinkBehavior headBlink;
	private BlinkBehavior backArmBlink;
	private BlinkBehavior frontArmBlink;
	private BlinkBehavior disintegrateChargeBlink;
	
	/// <summary>
	/// Speed seen on the previous soft update; starting at 0 makes the first update with a non-zero
	/// speed call UpdateFPS.
	/// </summary>
	private float lastGameSpeed;
	
	/// <summary>
	/// Remaining blink time, set by SetBlinkEnabled and reduced by scaled Time.deltaTime, so
	/// slowing timeScale makes blinking last longer in real time.
	/// </summary>
	private float currentBlinkTime;

	/// <summary>
	/// Back arm local position at Awake, put back in OnDisable because SoftUpdate keeps moving the
	/// arm.
	/// </summary>
	private Vector3 originalBackArmPosition;
	
	private AnnieTossedBodyMovementBehavior tossedMovement;
	private AnniePunchedBodyMovementBehavior punchedMovement;
	private AnnieMoveTowardsPlayerBehavior movement;
	private MoveToLaneBehavior moveToLane;

	private ShadowBehavior shadow;
	/// <summary>
	/// Shadow base Y taken from the pooled prefab, used both in Awake and when the punched sequence
	/// restores the shadow.
	/// </summary>
	private float originalShadowY;

	/// <summary>
	/// Set by PlaySummoningTibbersAnimation and consumed by SoftUpdate once the back arm reaches
	/// frame 1; together with isGrown it stops a second summon from starting.
	/// </summary>
	private bool isSummoningTibbers;
	/// <summary>
	/// Value handed to TibbersAnimationController.PlayGrowingAnimation when the summon fires, then
	/// reset to 0.
	/// </summary>
	private float tibbersRelativeX;

	public static AnnieAnimationController instance { get { return mInstance; } }

	void Awake()
	{
		mInstance = this;

		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;

		// Every FindChild and GetComponent below expects the named child or component to exist;
		// any missing one leaves a null field that later calls will dereference.
		Transform sprites = myTransform.FindChild("sprites");
		
		Transform body = sprites.FindChild("body");
		bodyMesh = body.GetComponent<MeshRenderer>();
		bodySprite = body.GetComponent<tk2dSprite>();
		bodyAnimator = body.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = body.GetComponent<BlinkBehavior>();
		
		head = sprites.FindChild("head");
		headMesh = head.GetComponent<MeshRenderer>();
		headSprite = head.GetComponent<tk2dSprite>();
		headAnimator = head.GetComponent<tk2dSpriteAnimator>();
		headBlink = head.GetComponent<BlinkBehavior>();
		
		backArm = sprites.FindChild("back arm");
		backArmMesh = backArm.GetComponent<MeshRenderer>();
		backArmSprite = backArm.GetComponent<tk2dSprite>();
		backArmAnimator = backArm.GetComponent<tk2dSpriteAnimator>();
		backArmBlink = backArm.GetComponent<BlinkBehavior>();
		
		frontArm = sprites.FindChild("front arm");
		frontArmMesh = frontArm.GetComponent<MeshRenderer>();
		frontArmSprite = frontArm.GetComponent<tk2dSprite>();
		frontArmAnimator = frontArm.GetComponent<tk2dSpriteAnimator>();
		frontArmBlink = frontArm.GetComponent<BlinkBehavior>();
		
		Transform disintegrateCharge = frontArm.FindChild("disintegrate charge");
		disintegrateChargeMesh = disintegrateCharge.GetComponent<MeshRenderer>();
		disintegrateChargeSprite = frontArm.GetComponent<tk2dSprite>();
		disintegrateChargeAnimator = disintegrateCharge.GetComponent<tk2dSpriteAnimator>();
		disintegrateChargeBlink = frontArm.GetComponent<BlinkBehavior>();
		
		tossedMovement = GetComponent<AnnieTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<AnniePunchedBodyMovementBehavior>();
		movement = GetComponent<AnnieMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();

		// Reads the shadow height from the pool's prefab rather than from this instance, so baseY
		// is the prefab value wherever this instance's shadow currently sits.
		Transform shadowTransform = PrefabManager.instance.ObjectPool("annie").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = shadowTransform.transform.localPosition.y;

		shadow = GetComponent<ShadowBehavior>();
		// Same shadow settings that OnPunchedBodyEndAnimationComplete restores after a knock-back.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;

		shadowMesh = transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();
		
		originalBackArmPosition = backArm.localPosition;
		
		lastGameSpeed = 0.0f;
	}

	void OnEnable()
	{
		isPaused = false;
		// Looked up here and not in Awake, so every enable picks up the current Tibbers instance.
		tibbers = TibbersAnimationController.instance.transform;

		// Undoes the transparent tint SetColor gets when she is defeated, and starts the run clips
		// so a reused object begins in a known state.
		SetColor(Color.white);
		PlayRunningAnimation();

		// Must match the RemoveFromHandler in OnDisable, or SoftUpdate would keep running against
		// a disabled object.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		
		if(backArm != null)
		{
			backArm.localPosition = originalBackArmPosition;
		}
	}
	
	void SoftUpdate(GameObject dispatcher)
	{
		// UpdateFPS is overridden below with an empty body, so in this class this check has no
		// visible effect.
		if(SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		
		// Defaults for any body clip outside the table: head at (0, 0.1), arms at (0, 0), front
		// arm then at (0.004, -0.003) after the fixed offset.
		float headX = 0.0f;
		float headY = 0.1f;
		
		float backArmX = 0.0f;
		float backArmY = 0.0f;
		
		float frontArmX = 0.0f;
		float frontArmY = 0.0f;

		// Arm offsets per body frame for the run and jump_body clips, so arms stay attached as the
		// body bobs. A frame index above 10 matches no case and drops both arms to zero.
		if(bodyAnimator.CurrentClip.name.Contains("run") || bodyAnimator.CurrentClip.name.Contains("jump_body"))
		{
			switch(bodyAnimator.CurrentFrame)
			{
			case 0:
				backArmX = 0.02817148f;
				backArmY = 0.1155659f;
				frontArmX = -0.04685545f;
				frontArmY = 0.1154807f;
				break;
			case 1:
				backArmX = 0.02807611f;
				backArmY = 0.1406213f;
				frontArmX = -0.04689461f;
				frontArmY = 0.140604f;
				break;
			case 2:
				backArmX = 0.02807611f;
				backArmY = 0.1093524f;
				frontArmX = -0.04691207f;
				frontArmY = 0.1093338f;
				break;
			case 3:
				backArmX = 0.02810931f;
				backArmY = 0.09069601f;
				frontArmX = -0.04688448f;
				frontArmY = 0.09683792f;
				break;
			case 4:
				backArmX = 0.02810931f;
				backArmY = 0.07791768f;
				frontArmX = -0.04693753f;
				frontArmY = 0.08447178f;
				break;
			case 5:
				backArmX = 0.02810931f;
				backArmY = 0.0969975f;
				frontArmX = -0.0467428f;
				frontArmY = 0.1031621f;
				break;
			case 6:
				backArmX = 0.02824003f;
				backArmY = 0.1093005f;
				frontArmX = -0.04698485f;
				frontArmY = 0.1155066f;
				break;
			case 7:
				backArmX = 0.02180094f;
				backArmY = 0.1467185f;
				frontArmX = -0.04651821f;
				frontArmY = 0.1467753f;
				break;
			case 8:
				backArmX = 0.02813876f;
				backArmY = 0.1094907f;
				frontArmX = -0.04696488f;
				frontArmY = 0.1156527f;
				break;
			case 9:
				backArmX = 0.02814806f;
				backArmY = 0.09076258f;
				frontArmX = -0.04710788f;
				frontArmY = 0.09682258f;
				break;
			case 10:
				backArmX = 0.02814806f;
				backArmY = 0.07840641f;
				frontArmX = -0.04686171f;
				frontArmY = 0.08448167f;
				break;
			}
		}

		// The head uses the body's frame index even though the check is on the head clip, so the
		// turned head bobs in step with the body.
		if(headAnimator.CurrentClip.name.Contains("disintegrate"))
		{
			switch(bodyAnimator.CurrentFrame)
			{
			case 0:
				headX = -0.003131688f;
				headY = 0.1281855f;
				break;
			case 1:
				headX = -0.003131688f;
				headY = 0.153655f;
				break;
			case 2:
				headX = -0.003131688f;
				headY = 0.1214134f;
				break;
			case 3:
				headX = -0.003131688f;
				headY = 0.1092212f;
				break;
			case 4:
				headX = -0.003131688f;
				headY = 0.09663931f;
				break;
			case 5:
				headX = -0.003131688f;
				headY = 0.1155715f;
				break;
			case 6:
				headX = -0.003131688f;
				headY = 0.1283019f;
				break;
			case 7:
				headX = -0.003131688f;
				headY = 0.1593562f;
				break;
			case 8:
				headX = -0.003131688f;
				headY = 0.1279284f;
				break;
			case 9:
				headX = -0.003131688f;
				headY = 0.1087496f;
				break;
			case 10:
				headX = -0.003131688f;
				headY = 0.09692436f;
				break;
			}
		}

		head.localPosition = new Vector3(headX, headY, head.localPosition.z);
		
		backArm.localPosition = new Vector3(backArmX, backArmY, backArm.localPosition.z);
		// Fixed extra offset on top of the table. For run frame 3: x = -0.04688448 + 0.004 =
		// -0.04288448, y = 0.09683792 - 0.003 = 0.09383792.
		frontArm.localPosition = new Vector3(frontArmX + 0.004f, frontArmY - 0.003f, frontArm.localPosition.z);

		// Tibbers is about to be summoned.
		if(isSummoningTibbers && backArmAnimator.CurrentFrame == 1)
		{
			// Waits for frame 1 of the back arm clip before growing Tibbers. The sound check keeps
			// a second copy from starting at volume 0.75 while one is still audible.
			if(!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.ANNIE_TIBBERS_SOUND))
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_TIBBERS_SOUND, 0.75f);
			}

			// Clearing the flag right after this call makes the growing animation fire once per
			// summon, even though the back arm stays on frame 1 for several updates.
			TibbersAnimationController.instance.PlayGrowingAnimation(tibbersRelativeX);

			isSummoningTibbers = false;
			tibbersRelativeX = 0.0f;
		}
		
		if(isBlinking)
		{
			// Time.deltaTime is scaled by timeScale. A blink started with time 0 ends on the next
			// soft update.
			currentBlinkTime -= Time.deltaTime;
			if(currentBlinkTime <= 0)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	/// <summary>
	/// Left empty on purpose: every UpdateFPS call in this class, whatever its argument, changes
	/// nothing here.
	/// </summary>
	protected override void UpdateFPS(float desiredFPS = 20.0f)
	{
		// No need to slow down at the start, Annie is slow!
	}

	public void PlayRunningAnimation(bool changeHead = true, bool overrideOtherChecks = false)
	{
		// Only restart the body animation if it is not already running.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run")))
		{
			// The body restarts from frame 0 only when it was on a non-run clip, and isJumping and
			// punched movement are cleared with it.
			int currentFrame = 0;

			bodyMesh.enabled = true;
			headMesh.enabled = true;
			backArmMesh.enabled = true;
			frontArmMesh.enabled = true;

			bodyAnimator.PlayFromFrame("run_body", currentFrame);

			isJumping = false;
			punchedMovement.enabled = false;
		}

		// Limbs start at the body's clip time so they stay in phase with it; overrideOtherChecks
		// restarts them even when they already play run clips, as the jump and incinerate endings
		// need.
		if(overrideOtherChecks || backArmAnimator.CurrentClip == null || (backArmAnimator.CurrentClip != null && !backArmAnimator.CurrentClip.name.Contains("run")))
		{
			backArmAnimator.PlayFrom("run_back_arm", bodyAnimator.ClipTimeSeconds);
		}

		if(changeHead)
		{
			if(overrideOtherChecks || headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("run")))
			{
				headAnimator.PlayFrom("run_head", bodyAnimator.ClipTimeSeconds);
			}
		}

		if(overrideOtherChecks || frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("run")))
		{
			frontArmAnimator.PlayFrom("run_front_arm", bodyAnimator.ClipTimeSeconds);
			// The charge glow belongs to the disintegrate front-arm pose, so it is hidden whenever
			// the front arm goes back to running.
			disintegrateChargeMesh.enabled = false;
		}

		// Only a small Tibbers carried as a child follows the run; a grown or unparented one is
		// left alone.
		if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
		{
			TibbersAnimationController.instance.PlayRunningSmallAnimation(false);
		}

		// Always reset the scale in case we were doing something else (like the incinerating animation) before.
		frontArm.localScale = Vector3.one;

		UpdateFPS();
	}

	public void PlayTurnHeadAnimation()
	{
		// Only starts when the head is not already on a disintegrate clip, so repeated calls do
		// not restart the turn.
		if(headAnimator.CurrentClip == null || (headAnimator.CurrentClip != null && !headAnimator.CurrentClip.name.Contains("disintegrate")))
		{
			int currentFrame = 0;
			
			disintegrateChargeMesh.enabled = false;
			headAnimator.PlayFromFrame("disintegrate_head", currentFrame);
			
			isJumping = false;
			punchedMovement.enabled = false;

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
	}

	public void PlayChargeDisintegrateAnimation()
	{
		// Starts the front-arm disintegrate pose and the glow's start clip.
		// OnDisintegrateChargeStartEnd then moves the glow to its looping clip.
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("disintegrate")))
		{
			int currentFrame = 0;

			disintegrateChargeMesh.enabled = true;
			frontArmAnimator.PlayFromFrame("disintegrate_front_arm", currentFrame);

			// Flip if we are targeting the right side of the screen
			if(myTransform.position.x < playerTransform.position.x)
			{
				// A negative x scale mirrors the arm toward the player when Annie is left of them.
				// Other Play methods reset the scale to one.
				frontArm.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
			}
			else
			{
				frontArm.localScale = Vector3.one;
			}

			// Subscribed once each time the guard passes; the handler unsubscribes itself, so the
			// start-to-loop hand-off happens once per charge.
			disintegrateChargeAnimator.AnimationCompleted += OnDisintegrateChargeStartEnd;
			disintegrateChargeAnimator.Play("disintegrate_charge_start");

			isJumping = false;
			punchedMovement.enabled = false;
		}
	}

	private void OnDisintegrateChargeStartEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		disintegrateChargeAnimator.AnimationCompleted -= OnDisintegrateChargeStartEnd;
		disintegrateChargeAnimator.Play("disintegrate_charge_loop");
	}

	/// <summary>
	/// Both arms play the same incinerate_arm clip. Only the front arm's completion is watched, and
	/// it returns every limb to running.
	/// </summary>
	public void PlayIncinerateAnimation()
	{
		if(frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("disintegrate")))
		{
			int currentFrame = 0;

			frontArmAnimator.PlayFromFrame("incinerate_arm", currentFrame);
			backArmAnimator.PlayFromFrame("incinerate_arm", currentFrame);

			frontArmAnimator.AnimationCompleted += OnIncinerateAnimationComplete;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayIncinerateSmallAnimation();
			}

			isJumping = false;
			punchedMovement.enabled = false;
		}
	}

	private void OnIncinerateAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		frontArmAnimator.AnimationCompleted -= OnIncinerateAnimationComplete;

		// Passing overrideOtherChecks forces head and back arm, which were not on run clips
		// anyway, back into step with the body.
		PlayRunningAnimation(true, true);
	}

	public void PlaySummoningTibbersAnimation(float l_x)
	{
		// Don't play the animation if she is already grown up or if she is already being summoned
		if(!TibbersAnimationController.instance.isGrown && !isSummoningTibbers)
		{
			// Only records the request; the grow is triggered later from SoftUpdate on the back
			// arm's frame 1, so summoning depends on the run clip reaching that frame.
			tibbersRelativeX = l_x;
			isSummoningTibbers = true;
			
			// Tell Annie to play her running animation
			PlayRunningAnimation(true);
		}
	}

	public void PlayCatchingTibbersAnimation()
	{
		// Restarts unconditionally, with no guard and no completion handler, so the back arm stays
		// on this clip until another Play call replaces it.
		backArmAnimator.PlayFromFrame("catch_back_arm", 0);
	}
	
	public override void PlayJumpingAnimation()
	{
		// Only start the jump if the animator is not already playing a jump animation.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
		{
			// During the prep stage only the body shows, then OnJumpPrepAnimationCompleted shows
			// the limbs for jump_body, and OnJumpMainAnimationCompleted hides them again for
			// jump_body_end.
			bodyMesh.enabled = true;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;
			
			bodyAnimator.PlayFromFrame("jump_body_prep", 0);
			// The guard on any clip containing jump keeps a second prep handler from being added
			// while a jump is under way.
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayJumpPrepSmallAnimation();
			}

			// isJumping is true only during the main jump_body stage, set and cleared by the
			// completion handlers below.
			isJumping = false;

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}

		UpdateFPS();
	}

	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;

		// The handler is removed before the name check, so if a different clip completes first the
		// jump sequence stops here.
		if(clip.name.Contains("jump_body_prep"))
		{
			bodyAnimator.Play("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			
			headMesh.enabled = true;
			backArmMesh.enabled = true;
			frontArmMesh.enabled = true;
			
			// Limbs restart from frame 0 rather than matching the body's time, as the new
			// jump_body clip also starts at zero.
			headAnimator.PlayFromFrame("run_head", 0);
			backArmAnimator.PlayFromFrame("run_back_arm", 0);
			frontArmAnimator.PlayFromFrame("run_front_arm", 0);
			
			isJumping = true;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayRunningSmallAnimation(false);
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
	}
	
	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;

		if(clip.name == "jump_body")
		{
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			
			// Stopping the hidden limb animators keeps them from running on behind jump_body_end
			// until PlayRunningAnimation restarts them.
			headAnimator.Stop();
			backArmAnimator.Stop();
			frontArmAnimator.Stop();
			
			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayJumpEndSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
	}

	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;

		if(clip.name.Contains("jump_body_end"))
		{
			// After the landing, all limbs return to running and the boss manager picks its next
			// action and clears its hit state.
			PlayRunningAnimation(true, true);

			AnnieBossManager.instance.SetNewAction();
			AnnieBossManager.instance.isBeingHit = false;
		}
	}
	
	public void PlayChargeAnimation()
	{
		// Only start the charge if the animator is not already playing a charge animation.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pre_charge")))
		{
			// Guarded on pre_charge only, so calling this during charge_body starts the pre-charge
			// again.
			bodyMesh.enabled = true;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;
			
			bodyAnimator.Play("pre_charge_body");
			bodyAnimator.AnimationCompleted += OnPreChargeAnimationCompleted;
			
			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayPrepChargeSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
	}
	
	private void OnPreChargeAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPreChargeAnimationCompleted;

		// Charge movement is gated on this: AnnieChargeBehavior.canCharge is set only after the
		// pre-charge clip has finished.
		bodyAnimator.PlayFrom("charge_body", 0.0f);

		if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
		{
			TibbersAnimationController.instance.PlayChargeSmallAnimation();
		}
	
		GetComponent<AnnieChargeBehavior>().canCharge = true;
	}

	public void PlayCrashAnimation()
	{
		// Only start the crash if the animator is not already playing a crash animation.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("crash")))
		{
			// The crash clip has no completion handler here, so it holds until another Play call
			// changes the body clip.
			bodyMesh.enabled = true;

			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;

			bodyAnimator.Play("crash_body");

			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayCrashSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
	}
	
	public override void PlayGrabbedAnimation()
	{
		// Only start the grabbed animation if the animator is not already playing it.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
		{
			bodyMesh.enabled = true;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;
			
			bodyAnimator.Play("grabbed_body");
			
			isJumping = false;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayGrabbedSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
		
		// The 20 argument goes to the empty override and has no effect here.
		UpdateFPS(20.0f);
	}
	
	public override void PlayPulledAnimation()
	{
		// Only start the pulled animation if the animator is not already playing it.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
		{
			bodyMesh.enabled = true;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;
			
			bodyAnimator.Play("pulled_body");
			
			isJumping = false;
			
			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayPulledSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
		
		UpdateFPS(20.0f);
	}
	
	public override void PlayTossedAnimation()
	{
		// Only start the tossed animation if the animator is not already playing it.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
		{
			bodyMesh.enabled = true;
			
			headMesh.enabled = false;
			backArmMesh.enabled = false;
			frontArmMesh.enabled = false;
			disintegrateChargeMesh.enabled = false;
			
			bodyAnimator.Play("tossed_body");
			
			isJumping = false;
			
			// Vertical toss time equals the clip's real length at normal speed, e.g. 12 frames at
			// 24 fps gives 12 × (1/24) = 0.5 s.
			tossedMovement.verticalMovementDuration = bodyAnimator.CurrentClip.frames.Length * (1.0f / bodyAnimator.CurrentClip.fps);
			tossedMovement.enabled = true;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayTossedSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
		
		UpdateFPS(20.0f);
	}
	
	public override void PlayPunchedAnimation()
	{
		// Only start the punched animation if the animator is not already playing it.
		if(bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
		{
			bodyMesh.enabled = true;
			
			// The limbs are not hidden here, unlike the other full-body clips.
			bodyAnimator.Play("punched_body");
			
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			
			isJumping = false;
			
			tossedMovement.enabled = false;
			
			// If she's defeated, it's her last punch so we can make the time scale a bit slower.
			bool isDefeated = AnnieBossManager.instance.currentHealth <= 0;
			// Health at or below zero marks the final punch. Time then runs at a fifth of the game
			// scale, e.g. 1.0 becomes 0.2, until other code changes timeScale.
			if(isDefeated)
			{
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayPunchedSmallAnimation();
			}

			// Always reset the scale in case we were doing something else (like the incinerating animation) before.
			frontArm.localScale = Vector3.one;
		}
		
		UpdateFPS(20.0f);
	}
	
	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		
		bool isDefeated = AnnieBossManager.instance.currentHealth <= 0;
		
		if(isDefeated)
		{
			// Makes every part and Tibbers fully transparent, then brings back only the body, so
			// the defeated clip shows the body alone.
			SetColor(new Color(1, 1, 1, 0));
	
			bodySprite.color = Color.white;
			bodyAnimator.Play("defeated_body");
	
			// When the defeated clip ends, OnDefeatedBodyEnd turns off knock-back and hands over
			// to AnnieBlinkAndDestroyBehavior.
			bodyAnimator.AnimationCompleted += OnDefeatedBodyEnd;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayDefeatedSmallAnimation();
			}
		}
		else
		{
			bodyAnimator.Play("punched_body_end");

			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;

			if(tibbers.parent == transform && !TibbersAnimationController.instance.isGrown)
			{
				TibbersAnimationController.instance.PlayPunchedEndSmallAnimation();
			}
		}
		
		// Knock-back movement runs during both the defeated and the punched_body_end clips.
		punchedMovement.enabled = true;
	}
	
	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		
		// Returns to the chase: resets its grab count, restores the shadow settings from Awake,
		// and sends her to lane 3 with forced movement.
		punchedMovement.enabled = false;
		
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;



		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		
		moveToLane.overrideInitialPlacement = true;
		moveToLane.overrideJump = false;
		moveToLane.currentLane = 3;
		moveToLane.forceMovement = true;
		moveToLane.overrideAdjustZ = false;
		
		moveToLane.enabled = true;
	}
	
	void OnDefeatedBodyEnd(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		punchedMovement.enabled = false;
		
		GetComponent<AnnieBlinkAndDestroyBehavior>().enabled = true;
	}
	
	protected override void SetColor(Color color)
	{
		// Each colour change also goes to Tibbers, so both fade or tint together.
		bodySprite.color = color;
		headSprite.color = color;
		backArmSprite.color = color;
		frontArmSprite.color = color;
		disintegrateChargeSprite.color = color;

		TibbersAnimationController.instance.SetColor(color);
	}
	
	public override void SetBlinkEnabled(bool enabled, float time = 0)
	{
		bodyBlink.enabled = enabled;
		headBlink.enabled = enabled;
		backArmBlink.enabled = enabled;
		frontArmBlink.enabled = enabled;
		disintegrateChargeBlink.enabled = enabled;
		
		// The timer is only armed when enabling. Turning blinking off clears isBlinking, so
		// SoftUpdate stops counting.
		isBlinking = enabled;

		if(isBlinking)
		{
			currentBlinkTime = time;
		}
		
		TibbersAnimationController.instance.SetBlinkEnabled(enabled, time);
	}
	
	public override void SetVisible(bool visible)
	{
		// Also hides the shadow and Tibbers, so the whole boss disappears together.
		bodyMesh.enabled = visible;
		headMesh.enabled = visible;
		backArmMesh.enabled = visible;
		frontArmMesh.enabled = visible;
		
		shadowMesh.enabled = visible;

		TibbersAnimationController.instance.SetVisible(visible);
	}
	
	public override void PauseAllAnimations()
	{
		// Pauses the body, every limb, the charge glow and Tibbers so that Resume restarts them
		// all in step.
		bodyAnimator.Pause();
		headAnimator.Pause();
		backArmAnimator.Pause();
		frontArmAnimator.Pause();
		disintegrateChargeAnimator.Pause();

		TibbersAnimationController.instance.PauseAllAnimations();

		isPaused = true;
	}
	
	public override void ResumeAllAnimations()
	{
		bodyAnimator.Resume();
		headAnimator.Resume();
		backArmAnimator.Resume();
		frontArmAnimator.Resume();
		disintegrateChargeAnimator.Resume();

		TibbersAnimationController.instance.ResumeAllAnimations();

		isPaused = false;
	}
}
