/*
 * Drives a multi-part sprite boss (body, head, legs, two arms, rope and muzzle burst) built from
 * tk2d animators, switching which meshes render and which clips play for each action. Public Play
 * methods start a state, and chained AnimationCompleted handlers advance multi-clip sequences such
 * as the entrance, jump, punch and defeat; each handler unsubscribes itself before starting the
 * next clip. A late soft-update callback, registered in OnEnable, repositions the parts every tick
 * from the current body clip and frame, drives the entrance path relative to the camera, and
 * counts down blinking. Shared state includes the cached transforms, the limbs' starting local
 * positions and the inherited isJumping flag.
 */
using System;
using UnityEngine;

public class GangplankAnimationController : BossAnimationController
{
	/// <summary>
	/// Set in Awake, so the most recently awakened instance wins; it is not cleared on disable.
	/// </summary>
	private static GangplankAnimationController mInstance;

	public bool isPaused;

	/// <summary>
	/// True while the body blink runs; SoftUpdate counts currentBlinkTime down only while this is
	/// set.
	/// </summary>
	public bool isBlinking;

	private Transform myTransform;

	private Transform playerTransform;

	private Transform cameraTransform;

	private Transform bodyTransform;

	private Transform headTransform;

	private Transform frontArmTransform;

	private Transform backArmTransform;

	private Transform ropeTransform;

	private MeshRenderer bodyMesh;

	private MeshRenderer headMesh;

	private MeshRenderer legsMesh;

	private MeshRenderer frontArmMesh;

	private MeshRenderer backArmMesh;

	private MeshRenderer parrleyBurstMesh;

	private MeshRenderer ropeMesh;

	private MeshRenderer shadowMesh;

	private tk2dSprite bodySprite;

	private tk2dSpriteAnimator bodyAnimator;

	private tk2dSpriteAnimator headAnimator;

	private tk2dSpriteAnimator legsAnimator;

	private tk2dSpriteAnimator frontArmAnimator;

	private tk2dSpriteAnimator backArmAnimator;

	private tk2dSpriteAnimator ropeAnimator;

	private tk2dSpriteAnimator parrleyBurstAnimator;

	private BlinkBehavior bodyBlink;

	/// <summary>
	/// Starts at 0, so the first SoftUpdate sees a speed change and calls UpdateFPS.
	/// </summary>
	private float lastGameSpeed;

	/// <summary>
	/// Seconds of blinking left, set by SetBlinkEnabled and reduced by Time.deltaTime on each soft
	/// update.
	/// </summary>
	private float currentBlinkTime;

	private GangplankTossedBodyMovementBehavior tossedMovement;

	private GangplankPunchedBodyMovementBehavior punchedMovement;

	private GangplankMoveTowardsPlayerBehavior movement;

	private MoveToLaneBehavior moveToLane;

	private ShadowBehavior shadow;

	/// <summary>
	/// Read from the pooled prefab rather than from this instance, so it stays the resting value
	/// even after the entrance has moved shadow.baseY to -0.45.
	/// </summary>
	private float originalShadowY;

	/// <summary>
	/// Limb rest positions captured in Awake; SoftUpdate falls back to them whenever no branch
	/// supplies a per-frame offset.
	/// </summary>
	private Vector3 startingHeadPosition;

	private Vector3 startingFrontArmPosition;

	private Vector3 startingBackArmPosition;

	private GameObjectPool parrleyPool;

	/// <summary>
	/// World Y of lanes[3], the lane the entrance lands on; at least four lanes must exist when
	/// Awake runs.
	/// </summary>
	private float lane3Y;

	public static GangplankAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}

	/// <summary>
	/// Needs the child objects "sprites/body", "head", "legs", "front arm", "back arm", "rope" and
	/// "front arm/parrley burst", plus a "shadow" descendant. ChampionManager, Camera.main, the
	/// PrefabManager pools "gangplank" and "parrley", and LaneManager must already exist, or the
	/// lookups here throw.
	/// </summary>
	private void Awake()
	{
		mInstance = this;
		myTransform = base.transform;
		playerTransform = ChampionManager.instance.playerTransform;
		cameraTransform = Camera.main.transform;
		Transform transform = myTransform.Find("sprites");
		bodyTransform = transform.Find("body");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		bodySprite = bodyTransform.GetComponent<tk2dSprite>();
		bodyAnimator = bodyTransform.GetComponent<tk2dSpriteAnimator>();
		bodyBlink = bodyTransform.GetComponent<BlinkBehavior>();
		headTransform = transform.Find("head");
		headMesh = headTransform.GetComponent<MeshRenderer>();
		headAnimator = headTransform.GetComponent<tk2dSpriteAnimator>();
		Transform legsTransform = transform.Find("legs");
		legsMesh = legsTransform.GetComponent<MeshRenderer>();
		legsAnimator = legsTransform.GetComponent<tk2dSpriteAnimator>();
		frontArmTransform = transform.Find("front arm");
		frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>();
		frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>();
		backArmTransform = transform.Find("back arm");
		backArmMesh = backArmTransform.GetComponent<MeshRenderer>();
		backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>();
		ropeTransform = transform.Find("rope");
		ropeMesh = ropeTransform.GetComponent<MeshRenderer>();
		ropeAnimator = ropeTransform.GetComponent<tk2dSpriteAnimator>();
		Transform parrleyBurstTransform = frontArmTransform.Find("parrley burst");
		parrleyBurstMesh = parrleyBurstTransform.GetComponent<MeshRenderer>();
		parrleyBurstAnimator = parrleyBurstTransform.GetComponent<tk2dSpriteAnimator>();
		tossedMovement = GetComponent<GangplankTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<GangplankPunchedBodyMovementBehavior>();
		movement = GetComponent<GangplankMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
		Transform prefabShadowTransform = PrefabManager.instance.ObjectPool("gangplank").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = prefabShadowTransform.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>();
		// The shadow follows this object at the prefab's rest height until the entrance overrides
		// it.
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		shadowMesh = base.transform.FindChildRecursive("shadow").GetComponent<MeshRenderer>();
		lastGameSpeed = 0f;
		startingHeadPosition = headTransform.localPosition;
		startingFrontArmPosition = frontArmTransform.localPosition;
		startingBackArmPosition = backArmTransform.localPosition;
		parrleyPool = PrefabManager.instance.ObjectPool("parrley");
		lane3Y = LaneManager.instance.lanes[3].transform.position.y;
	}

	private void OnEnable()
	{
		isPaused = false;
		SetColor(Color.white);
		// An object whose name contains "Nasher" skips the rope entrance and starts running at
		// once; overrideCheck forces the restart even if a run clip is current.
		if (myTransform.name.Contains("Nasher"))
		{
			PlayRunningAnimation(true);
		}
		else
		{
			PlayEntranceAnimation();
		}
		// Paired with the removal in OnDisable, so a pooled object that is re-enabled is not
		// registered twice.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Recomputes every limb offset from scratch each tick. Positions start at the rest pose, and
	/// only the branch matching the current body clip overrides them, so leaving a clip snaps the
	/// parts back. Matching is by substring, so branch order matters: cannon_barrage is tested
	/// before run.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		if (SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		float bodyX = 0f;
		float bodyY = 0f;
		float headX = startingHeadPosition.x;
		float headY = startingHeadPosition.y;
		float frontArmX = startingFrontArmPosition.x;
		float frontArmY = startingFrontArmPosition.y;
		float backArmX = startingBackArmPosition.x;
		float backArmY = startingBackArmPosition.y;
		// During the entrance swing, the root is placed at a per-frame X offset from the camera,
		// at a fixed Y of 1.05 and Z of -1; frames outside 0 to 5 use an offset of 0.
		if (bodyAnimator.CurrentClip.name.Contains("entrance_body_swing"))
		{
			float swingX = 0f;
			switch (bodyAnimator.CurrentFrame)
			{
			case 0:
				swingX = -1.425f;
				break;
			case 1:
				swingX = -1.3375f;
				break;
			case 2:
				swingX = -0.8875f;
				break;
			case 3:
				swingX = -0.1875f;
				break;
			case 4:
				swingX = 0.35f;
				break;
			case 5:
				swingX = 0.5625f;
				break;
			}
			myTransform.position = new Vector3(cameraTransform.position.x + swingX, 1.05f, -1f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_fall"))
		{
			// X eases from 0.7 to 0.825 across frames 0 to 5; frame 2 gives 0.7 + 0.125 * 0.4 =
			// 0.75 to the right of the camera.
			float fallX = Mathf.Lerp(0.7f, 0.825f, bodyAnimator.CurrentFrame / 5f);
			float fallY = 0.55f;
			float ropeX = -0.57f;
			float ropeY = 0.65f;
			myTransform.position = new Vector3(cameraTransform.position.x + fallX, cameraTransform.position.y + fallY, -1f);
			ropeTransform.localPosition = new Vector3(ropeX, ropeY, 0f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_end_fall"))
		{
			float endFallX = Mathf.Lerp(0.825f, 0.9f, bodyAnimator.CurrentFrame / 5f);
			float endFallY = 0f;
			float ropeX = 0f;
			float ropeY = 0f;
			switch (bodyAnimator.CurrentFrame)
			{
			case 0:
				ropeX = -0.57f;
				ropeY = 0.65f;
				break;
			case 1:
				ropeX = -0.57f;
				ropeY = 0.65f;
				break;
			case 2:
				ropeX = -0.57f;
				ropeY = 0.65f;
				break;
			}
			// Y eases from 0.55 toward lane3Y over frames 0 to 4, reaching the halfway point at
			// frame 2, and Lerp clamps at frame 5; the result is added to the camera's Y.
			endFallY = Mathf.Lerp(0.55f, lane3Y, bodyAnimator.CurrentFrame / 4f);
			myTransform.position = new Vector3(cameraTransform.position.x + endFallX, cameraTransform.position.y + endFallY, -1f);
			ropeTransform.localPosition = new Vector3(ropeX, ropeY, 0f);
			// Shadow height eases from the entrance value of -0.45 back to the prefab rest height
			// over five frames.
			shadow.baseY = Mathf.Lerp(-0.45f, originalShadowY, (float)bodyAnimator.CurrentFrame / 5f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("cannon_barrage"))
		{
			// Barrage offsets are keyed on the legs frame, not the body frame, giving the body a
			// small per-frame bob; unlisted frames leave the body at 0.
			switch (legsAnimator.CurrentFrame)
			{
			case 0:
				bodyX = 3.874302E-06f;
				bodyY = 0.006254658f;
				break;
			case 1:
				bodyX = 3.576279E-06f;
				bodyY = -0.0312515f;
				break;
			case 2:
				bodyX = 3.159046E-06f;
				bodyY = 0.01250891f;
				break;
			case 3:
				bodyX = -1.102686E-05f;
				bodyY = 0.01875451f;
				break;
			case 4:
				bodyX = 6.556511E-07f;
				bodyY = 0.006250903f;
				break;
			case 5:
				bodyX = 9.834766E-06f;
				bodyY = -0.03124548f;
				break;
			case 6:
				bodyX = -7.212162E-06f;
				bodyY = 0.01249634f;
				break;
			case 7:
				bodyX = 5.364418E-06f;
				bodyY = 0.03124378f;
				break;
			case 8:
				bodyX = 9.596348E-06f;
				bodyY = 0.02499615f;
				break;
			}
		}
		else if (bodyAnimator.CurrentClip.name.Contains("run"))
		{
			// Every tick while running, the legs and front arm are restarted at the body's clip
			// time so the three parts stay in phase. The name checks leave them alone while they
			// play a non-run clip such as a parrley.
			if (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
			{
				legsAnimator.PlayFrom("run_legs", bodyAnimator.ClipTimeSeconds);
			}
			if (frontArmAnimator.CurrentClip != null && frontArmAnimator.CurrentClip.name.Contains("run"))
			{
				frontArmAnimator.PlayFrom("run_front_arm", bodyAnimator.ClipTimeSeconds);
			}
			// Frame 0 and any unlisted frame keep the rest positions captured in Awake.
			switch (bodyAnimator.CurrentFrame)
			{
			case 1:
				headX = 0.0562498f;
				headY = 0.24374f;
				frontArmX = -0.0687446f;
				frontArmY = 0.1874975f;
				backArmX = 0.09375454f;
				backArmY = 0.2124983f;
				break;
			case 2:
				headX = 0.05624616f;
				headY = 0.2812343f;
				frontArmX = -0.06874478f;
				frontArmY = 0.250006f;
				backArmX = 0.09375401f;
				backArmY = 0.256248f;
				break;
			case 3:
				headX = 0.05624557f;
				headY = 0.2937677f;
				frontArmX = -0.06875235f;
				frontArmY = 0.25625f;
				backArmX = 0.09375401f;
				backArmY = 0.2631267f;
				break;
			case 4:
				headX = 0.05624557f;
				headY = 0.281259f;
				frontArmX = -0.06875664f;
				frontArmY = 0.2500048f;
				backArmX = 0.09375077f;
				backArmY = 0.2500009f;
				break;
			case 5:
				headX = 0.05625767f;
				headY = 0.2437494f;
				frontArmX = -0.068748f;
				frontArmY = 0.1875032f;
				backArmX = 0.09375791f;
				backArmY = 0.1999998f;
				break;
			case 6:
				headX = 0.05624741f;
				headY = 0.2812683f;
				frontArmX = -0.06875271f;
				frontArmY = 0.2500044f;
				backArmX = 0.09374806f;
				backArmY = 0.2562513f;
				break;
			case 7:
				headX = 0.05621088f;
				headY = 0.30625f;
				frontArmX = -0.06875831f;
				frontArmY = 0.268755f;
				backArmX = 0.09374925f;
				backArmY = 0.2750081f;
				break;
			case 8:
				headX = 0.05623507f;
				headY = 0.2999713f;
				frontArmX = -0.06875724f;
				frontArmY = 0.2625101f;
				backArmX = 0.09375455f;
				backArmY = 0.2687505f;
				break;
			}
		}
		// Z components are kept as they are, so depth set elsewhere is not overwritten.
		bodyTransform.localPosition = new Vector3(bodyX, bodyY, bodyTransform.localPosition.z);
		headTransform.localPosition = new Vector3(headX, headY, headTransform.localPosition.z);
		frontArmTransform.localPosition = new Vector3(frontArmX, frontArmY, frontArmTransform.localPosition.z);
		backArmTransform.localPosition = new Vector3(backArmX, backArmY, backArmTransform.localPosition.z);
		if (isBlinking)
		{
			currentBlinkTime -= Time.deltaTime;
			// Blinking ends on the first tick where the remaining time is at or below zero, so a
			// time of 0 stops it on the next tick.
			if (currentBlinkTime <= 0f)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	protected override void UpdateFPS(float desiredFPS = 20f)
	{
	}

	/// <summary>
	/// Starts the rope entrance with only the body visible. Z adjustment by Y is turned off and the
	/// shadow is fixed at -0.45 until the fall finishes.
	/// </summary>
	public override void PlayEntranceAnimation()
	{
		bodyMesh.enabled = true;
		headMesh.enabled = false;
		legsMesh.enabled = false;
		frontArmMesh.enabled = false;
		backArmMesh.enabled = false;
		ropeMesh.enabled = false;
		bodyAnimator.Play("entrance_body_swing");
		bodyAnimator.AnimationCompleted += OnBodySwingAnimationComplete;
		GetComponent<AdjustZPositionBasedOnYPosition>().enabled = false;
		shadow.followParent = false;
		shadow.followBlitz = false;
		shadow.baseY = -0.45f;
		// Shifts the root by the aspect-ratio offset; Translate with no Space argument moves in
		// the object's local space.
		myTransform.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 0f);
	}

	/// <summary>
	/// Each entrance handler removes itself first and continues only on the expected clip name, so
	/// if another clip interrupts and then completes, the chain stops instead of advancing.
	/// </summary>
	private void OnBodySwingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnBodySwingAnimationComplete;
		if (clip.name == "entrance_body_swing")
		{
			MoveToLaneBehavior laneMovement = GetComponent<MoveToLaneBehavior>();
			// Lane 3 is set before the disable and re-enable, so anything the component does when
			// enabled sees the new lane.
			laneMovement.currentLane = 3;
			laneMovement.enabled = false;
			laneMovement.enabled = true;
			bodyAnimator.Play("entrance_body_fall");
			bodyAnimator.AnimationCompleted += OnBodyFallAnimationComplete;
			// The rope runs on its own animator in parallel with the body fall and hides itself
			// when its clip ends.
			ropeMesh.enabled = true;
			ropeAnimator.Play("entrance_rope");
			ropeAnimator.AnimationCompleted += OnRopeSwingAnimationComplete;
		}
	}

	private void OnBodyFallAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnBodyFallAnimationComplete;
		if (clip.name == "entrance_body_fall")
		{
			bodyAnimator.Play("entrance_body_end_fall");
			bodyAnimator.AnimationCompleted += OnBodyEndFallAnimationComplete;
		}
	}

	private void OnBodyEndFallAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnBodyEndFallAnimationComplete;
		if (clip.name == "entrance_body_end_fall")
		{
			// Z adjustment by Y resumes only once the body has landed.
			base.gameObject.GetComponent<AdjustZPositionBasedOnYPosition>().enabled = true;
			PlayRunningAnimation();
		}
	}

	private void OnRopeSwingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		ropeAnimator.AnimationCompleted -= OnRopeSwingAnimationComplete;
		if (clip.name == "entrance_rope")
		{
			ropeMesh.enabled = false;
		}
	}

	/// <summary>
	/// Restarts all five run clips in sync unless a run clip is already playing; overrideCheck
	/// forces the restart. The start time comes from the legs' current run time when there is one,
	/// so re-entering the run does not jump the gait.
	/// </summary>
	public void PlayRunningAnimation(bool overrideCheck = false)
	{
		if (overrideCheck || bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("run")))
		{
			float clipStartTime = (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name == "run_legs") ? legsAnimator.ClipTimeSeconds : 0f;
			bodyMesh.enabled = true;
			headMesh.enabled = true;
			legsMesh.enabled = true;
			frontArmMesh.enabled = true;
			backArmMesh.enabled = true;
			bodyAnimator.PlayFrom("run_body", clipStartTime);
			headAnimator.PlayFrom("run_head", clipStartTime);
			legsAnimator.PlayFrom("run_legs", clipStartTime);
			frontArmAnimator.PlayFrom("run_front_arm", clipStartTime);
			// A back arm still playing the barrage overlay keeps it; its completion handler later
			// resumes the run in phase with the body.
			if (backArmAnimator.CurrentClip == null || !backArmAnimator.CurrentClip.name.Contains("cannon_barrage"))
			{
				backArmAnimator.PlayFrom("run_back_arm", clipStartTime);
			}
			isJumping = false;
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
			shadow.followParent = true;
			shadow.followBlitz = false;
			// Restores the shadow so it follows at the prefab rest height after the entrance, jump
			// or hit states.
			shadow.baseY = originalShadowY;
		}
		UpdateFPS();
	}

	/// <summary>
	/// Only the head and front arm switch while the body and legs keep their clips, so the parrley
	/// plays over a run. Nothing restarts if a charge clip is already playing.
	/// </summary>
	public void PlayChargeParrleyAnimation()
	{
		if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("charge_parrley")))
		{
			int frame = 0;
			headAnimator.PlayFromFrame("parrley_head", frame);
			frontArmAnimator.PlayFromFrame("charge_parrley_front_arm", frame);
			isJumping = false;
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
		}
		UpdateFPS();
	}

	public void PlayFireParrleyAnimation()
	{
		if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("fire_parrley")))
		{
			isJumping = false;
			frontArmAnimator.Play("fire_parrley_front_arm");
			// Subscribed only when a fire clip is not already playing, and removed when that clip
			// completes, so one handler is attached per shot.
			frontArmAnimator.AnimationCompleted += OnFrontArmFiringAnimationComplete;
			// The burst starts only if it is not already showing, so repeated fires do not restart
			// it.
			if (!parrleyBurstMesh.enabled)
			{
				parrleyBurstMesh.enabled = true;
				parrleyBurstAnimator.Play("parrley_shoot_1");
				parrleyBurstAnimator.AnimationCompleted += OnParrleyShootAnimationComplete;
			}
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
		}
		UpdateFPS();
	}

	/// <summary>
	/// Runs a two-step muzzle burst keyed on the last character of the clip name. Shot 1 spawns the
	/// projectile and plays shot 2; shot 2 unsubscribes and hides the burst. If the boss is being
	/// hit, the chain stops before anything spawns.
	/// </summary>
	private void OnParrleyShootAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (GangplankBossManager.instance.isBeingHit)
		{
			parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
			return;
		}
		int shotNumber = int.Parse(clip.name.Substring(clip.name.Length - 1));
		switch (shotNumber)
		{
		case 1:
			parrleyBurstAnimator.Play("parrley_shoot_2");
			GameObject gameObject = parrleyPool.Spawn(myTransform.position);
			gameObject.transform.eulerAngles = Vector3.zero;
			// Offsets the spawn 0.5 toward the player and 0.31 up. With this object at x 5 and the
			// player at x 2, x >= player x, so the offset is -0.5.
			gameObject.transform.Translate(0.5f * ((!(myTransform.position.x >= playerTransform.position.x)) ? 1 : (-1)), 0.31f, 0f);
			MissileMovementBehavior parrleyMovement = gameObject.GetComponent<MissileMovementBehavior>();
			parrleyMovement.enabled = false;
			// Sets the speed's sign from the relative positions. In the same example, 5 is not
			// less than 2, so the speed keeps its positive magnitude. The component is disabled
			// around the change and re-enabled with the new speed.
			parrleyMovement.speed = Mathf.Abs(parrleyMovement.speed) * ((!(myTransform.position.x < playerTransform.position.x)) ? 1 : (-1));
			parrleyMovement.enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_PARRLEY_IMPACT_SOUND, 1.5f);
			break;
		case 2:
			parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
			parrleyBurstMesh.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Stays subscribed until the fire clip itself completes, then returns the arm to charging;
	/// each further shot needs another PlayFireParrleyAnimation call.
	/// </summary>
	private void OnFrontArmFiringAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (clip.name == "fire_parrley_front_arm")
		{
			frontArmAnimator.AnimationCompleted -= OnFrontArmFiringAnimationComplete;
			PlayChargeParrleyAnimation();
		}
	}

	/// <summary>
	/// Has two forms. Without a parrley on the front arm, the whole figure switches to the barrage
	/// body and legs and runs again on completion. With a parrley active, only the back arm plays
	/// the barrage, so the parrley is not interrupted.
	/// </summary>
	public void PlayCannonBarrageAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("cannon_barrage")))
		{
			int frame = 0;
			if (frontArmAnimator.CurrentClip == null || (frontArmAnimator.CurrentClip != null && !frontArmAnimator.CurrentClip.name.Contains("parrley")))
			{
				bodyMesh.enabled = true;
				headMesh.enabled = false;
				legsMesh.enabled = true;
				frontArmMesh.enabled = false;
				backArmMesh.enabled = false;
				bodyAnimator.PlayFromFrame("cannon_barrage_body", frame);
				bodyAnimator.AnimationCompleted += OnCannonBarrageAnimationComplete;
			}
			else
			{
				backArmAnimator.PlayFromFrame("cannon_barrage_back_arm", frame);
				backArmAnimator.AnimationCompleted += OnCannonBarrageBackArmAnimationComplete;
			}
			isJumping = false;
			if (punchedMovement != null)
			{
				punchedMovement.enabled = false;
			}
		}
		UpdateFPS();
	}

	private void OnCannonBarrageAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnCannonBarrageAnimationComplete;
		if (clip.name == "cannon_barrage_body")
		{
			PlayRunningAnimation();
		}
	}

	private void OnCannonBarrageBackArmAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		backArmAnimator.AnimationCompleted -= OnCannonBarrageBackArmAnimationComplete;
		if (clip.name == "cannon_barrage_back_arm")
		{
			// Rejoins the run at the body's clip time to stay in phase.
			backArmAnimator.PlayFrom("run_back_arm", bodyAnimator.ClipTimeSeconds);
		}
	}

	/// <summary>
	/// Plays a three-phase jump (prep, main, end), where each clip's completion starts the next.
	/// isJumping is true only during the main phase.
	/// </summary>
	public override void PlayJumpingAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("jump")))
		{
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			legsMesh.enabled = false;
			frontArmMesh.enabled = false;
			backArmMesh.enabled = false;
			bodyAnimator.PlayFromFrame("jump_body_prep", 0);
			bodyAnimator.AnimationCompleted += OnJumpPrepAnimationCompleted;
			isJumping = false;
		}
		UpdateFPS();
	}

	private void OnJumpPrepAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpPrepAnimationCompleted;
		if (clip.name.Contains("jump_body_prep"))
		{
			bodyAnimator.Play("jump_body");
			bodyAnimator.AnimationCompleted += OnJumpMainAnimationCompleted;
			isJumping = true;
		}
	}

	private void OnJumpMainAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpMainAnimationCompleted;
		if (clip.name == "jump_body")
		{
			bodyAnimator.Play("jump_body_end");
			bodyAnimator.AnimationCompleted += OnJumpEndAnimationCompleted;
			isJumping = false;
		}
	}

	private void OnJumpEndAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnJumpEndAnimationCompleted;
		if (clip.name.Contains("jump_body_end"))
		{
			PlayRunningAnimation();
			// After landing, the manager picks the next action and the hit flag is cleared, which
			// lets parrley bursts chain again.
			GangplankBossManager.instance.SetNewAction();
			GangplankBossManager.instance.isBeingHit = false;
		}
	}

	public override void PlayGrabbedAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("grabbed")))
		{
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			legsMesh.enabled = false;
			frontArmMesh.enabled = false;
			backArmMesh.enabled = false;
			parrleyBurstMesh.enabled = false;
			bodyAnimator.Play("grabbed_body");
			isJumping = false;
		}
		UpdateFPS();
	}

	public override void PlayPulledAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("pulled")))
		{
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			legsMesh.enabled = false;
			frontArmMesh.enabled = false;
			backArmMesh.enabled = false;
			bodyAnimator.Play("pulled_body");
			isJumping = false;
		}
		UpdateFPS();
	}

	public override void PlayTossedAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("tossed")))
		{
			bodyMesh.enabled = true;
			headMesh.enabled = false;
			legsMesh.enabled = false;
			frontArmMesh.enabled = false;
			backArmMesh.enabled = false;
			bodyAnimator.Play("tossed_body");
			isJumping = false;
			if (tossedMovement != null)
			{
				// Vertical movement lasts exactly as long as the tossed clip; for example, 10
				// frames at 20 fps give 10 * 0.05 = 0.5 seconds.
				tossedMovement.verticalMovementDuration = (float)bodyAnimator.CurrentClip.frames.Length * (1f / bodyAnimator.CurrentClip.fps);
				tossedMovement.enabled = true;
			}
		}
		UpdateFPS();
	}

	public override void PlayPunchedAnimation()
	{
		if (bodyAnimator.CurrentClip == null || (bodyAnimator.CurrentClip != null && !bodyAnimator.CurrentClip.name.Contains("punched")))
		{
			bodyAnimator.Play("punched_body");
			bodyAnimator.AnimationCompleted += OnPunchedAnimationComplete;
			isJumping = false;
			if (tossedMovement != null)
			{
				tossedMovement.enabled = false;
			}
			// A punch that leaves health at zero or below slows time to a fifth of the game's
			// scale; the punched end handler restores it.
			bool isDefeated = GangplankBossManager.instance.currentHealth <= 0;
			if (isDefeated)
			{
				Time.timeScale = GameManager.instance.gameTimeScale * 0.2f;
			}
		}
		UpdateFPS();
	}

	private void OnPunchedAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedAnimationComplete;
		if (clip.name == "punched_body")
		{
			bodyAnimator.Play("punched_body_end");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndAnimationComplete;
			if (punchedMovement != null)
			{
				punchedMovement.enabled = true;
			}
		}
	}

	/// <summary>
	/// Runs for whichever body clip completes next, without checking its name. At zero health it
	/// plays the defeat start and restores the time scale; otherwise it hands control back to the
	/// chase and lane movement and restores the shadow.
	/// </summary>
	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		bool isDefeated = GangplankBossManager.instance.currentHealth <= 0;
		if (isDefeated)
		{
			bodyAnimator.Play("defeated_body_start");
			bodyAnimator.AnimationCompleted += OnPunchedBodyEndBounceAnimationCompleted;
			PowerupManager.instance.enabled = true;
			Time.timeScale = GameManager.instance.gameTimeScale;
			return;
		}
		if (punchedMovement != null)
		{
			punchedMovement.enabled = false;
		}
		movement.ResetNumPorosGrabbed();
		movement.enabled = true;
		shadow.followParent = true;
		shadow.followBlitz = false;
		shadow.baseY = originalShadowY;
		shadow.enabled = true;
		// forceMovement is set on every recovery; overrideInitialPlacement is set only when the
		// lane component was off and is being switched on.
		moveToLane.forceMovement = true;
		if (!moveToLane.enabled)
		{
			moveToLane.overrideInitialPlacement = true;
			moveToLane.enabled = true;
		}
	}

	private void OnPunchedBodyEndBounceAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndBounceAnimationCompleted;
		if (clip.name == "defeated_body_start")
		{
			bodyAnimator.Play("defeated_body");
			// The blink-and-destroy component takes over once the defeat loop starts.
			GetComponent<GangplankBlinkAndDestroyBehavior>().enabled = true;
		}
	}

	/// <summary>
	/// Tints only the body sprite; the other parts keep their colors.
	/// </summary>
	protected override void SetColor(Color color)
	{
		bodySprite.color = color;
	}

	/// <summary>
	/// The time is stored only when enabling; on disable the old remainder stays but is ignored
	/// while isBlinking is false.
	/// </summary>
	public override void SetBlinkEnabled(bool enabled, float time = 0f)
	{
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if (isBlinking)
		{
			currentBlinkTime = time;
		}
	}

	/// <summary>
	/// The rope and parrley burst meshes are not included.
	/// </summary>
	public override void SetVisible(bool visible)
	{
		bodyMesh.enabled = visible;
		headMesh.enabled = visible;
		legsMesh.enabled = visible;
		frontArmMesh.enabled = visible;
		backArmMesh.enabled = visible;
		shadowMesh.enabled = visible;
	}

	/// <summary>
	/// Pauses and resumes the body animator alone, and records the state in isPaused, which
	/// OnEnable resets to false.
	/// </summary>
	public override void PauseAllAnimations()
	{
		bodyAnimator.Pause();
		isPaused = true;
	}

	public override void ResumeAllAnimations()
	{
		bodyAnimator.Resume();
		isPaused = false;
	}
}
