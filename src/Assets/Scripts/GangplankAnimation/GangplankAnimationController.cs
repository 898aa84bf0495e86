using System;
using UnityEngine;

public class GangplankAnimationController : BossAnimationController
{
	private static GangplankAnimationController mInstance;

	public bool isPaused;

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

	private float lastGameSpeed;

	private float currentBlinkTime;

	private GangplankTossedBodyMovementBehavior tossedMovement;

	private GangplankPunchedBodyMovementBehavior punchedMovement;

	private GangplankMoveTowardsPlayerBehavior movement;

	private MoveToLaneBehavior moveToLane;

	private ShadowBehavior shadow;

	private float originalShadowY;

	private Vector3 startingHeadPosition;

	private Vector3 startingFrontArmPosition;

	private Vector3 startingBackArmPosition;

	private GameObjectPool parrleyPool;

	private float lane3Y;

	public static GangplankAnimationController instance
	{
		get
		{
			return mInstance;
		}
	}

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
		Transform transform2 = transform.Find("legs");
		legsMesh = transform2.GetComponent<MeshRenderer>();
		legsAnimator = transform2.GetComponent<tk2dSpriteAnimator>();
		frontArmTransform = transform.Find("front arm");
		frontArmMesh = frontArmTransform.GetComponent<MeshRenderer>();
		frontArmAnimator = frontArmTransform.GetComponent<tk2dSpriteAnimator>();
		backArmTransform = transform.Find("back arm");
		backArmMesh = backArmTransform.GetComponent<MeshRenderer>();
		backArmAnimator = backArmTransform.GetComponent<tk2dSpriteAnimator>();
		ropeTransform = transform.Find("rope");
		ropeMesh = ropeTransform.GetComponent<MeshRenderer>();
		ropeAnimator = ropeTransform.GetComponent<tk2dSpriteAnimator>();
		Transform transform3 = frontArmTransform.Find("parrley burst");
		parrleyBurstMesh = transform3.GetComponent<MeshRenderer>();
		parrleyBurstAnimator = transform3.GetComponent<tk2dSpriteAnimator>();
		tossedMovement = GetComponent<GangplankTossedBodyMovementBehavior>();
		punchedMovement = GetComponent<GangplankPunchedBodyMovementBehavior>();
		movement = GetComponent<GangplankMoveTowardsPlayerBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
		Transform transform4 = PrefabManager.instance.ObjectPool("gangplank").GetPrefab().transform.FindChildRecursive("shadow");
		originalShadowY = transform4.transform.localPosition.y;
		shadow = GetComponent<ShadowBehavior>();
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
		if (myTransform.name.Contains("Nasher"))
		{
			PlayRunningAnimation(true);
		}
		else
		{
			PlayEntranceAnimation();
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (SpeedManager.instance.currentSpeed != lastGameSpeed)
		{
			UpdateFPS();
		}
		lastGameSpeed = SpeedManager.instance.currentSpeed;
		float x = 0f;
		float y = 0f;
		float x2 = startingHeadPosition.x;
		float y2 = startingHeadPosition.y;
		float x3 = startingFrontArmPosition.x;
		float y3 = startingFrontArmPosition.y;
		float x4 = startingBackArmPosition.x;
		float y4 = startingBackArmPosition.y;
		if (bodyAnimator.CurrentClip.name.Contains("entrance_body_swing"))
		{
			float num = 0f;
			switch (bodyAnimator.CurrentFrame)
			{
			case 0:
				num = -1.425f;
				break;
			case 1:
				num = -1.3375f;
				break;
			case 2:
				num = -0.8875f;
				break;
			case 3:
				num = -0.1875f;
				break;
			case 4:
				num = 0.35f;
				break;
			case 5:
				num = 0.5625f;
				break;
			}
			myTransform.position = new Vector3(cameraTransform.position.x + num, 1.05f, -1f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_fall"))
		{
			float num2 = Mathf.Lerp(0.7f, 0.825f, (float)bodyAnimator.CurrentFrame / 5f);
			float y5 = 0.55f;
			float item = -0.57f;
			float num3 = 0.65f;
			myTransform.position = new Vector3(cameraTransform.position.x + num2, cameraTransform.position.y + y5, -1f);
			ropeTransform.localPosition = new Vector3(item, num3, 0f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("entrance_body_end_fall"))
		{
			float num4 = Mathf.Lerp(0.825f, 0.9f, (float)bodyAnimator.CurrentFrame / 5f);
			float y6 = 0f;
			float item2 = 0f;
			float item3 = 0f;
			switch (bodyAnimator.CurrentFrame)
			{
			case 0:
				item2 = -0.57f;
				item3 = 0.65f;
				break;
			case 1:
				item2 = -0.57f;
				item3 = 0.65f;
				break;
			case 2:
				item2 = -0.57f;
				item3 = 0.65f;
				break;
			}
			y6 = Mathf.Lerp(0.55f, lane3Y, (float)bodyAnimator.CurrentFrame / 4f);
			myTransform.position = new Vector3(cameraTransform.position.x + num4, cameraTransform.position.y + y6, -1f);
			ropeTransform.localPosition = new Vector3(item2, item3, 0f);
			shadow.baseY = Mathf.Lerp(-0.45f, originalShadowY, (float)bodyAnimator.CurrentFrame / 5f);
		}
		else if (bodyAnimator.CurrentClip.name.Contains("cannon_barrage"))
		{
			switch (legsAnimator.CurrentFrame)
			{
			case 0:
				x = 3.874302E-06f;
				y = 0.006254658f;
				break;
			case 1:
				x = 3.576279E-06f;
				y = -0.0312515f;
				break;
			case 2:
				x = 3.159046E-06f;
				y = 0.01250891f;
				break;
			case 3:
				x = -1.102686E-05f;
				y = 0.01875451f;
				break;
			case 4:
				x = 6.556511E-07f;
				y = 0.006250903f;
				break;
			case 5:
				x = 9.834766E-06f;
				y = -0.03124548f;
				break;
			case 6:
				x = -7.212162E-06f;
				y = 0.01249634f;
				break;
			case 7:
				x = 5.364418E-06f;
				y = 0.03124378f;
				break;
			case 8:
				x = 9.596348E-06f;
				y = 0.02499615f;
				break;
			}
		}
		else if (bodyAnimator.CurrentClip.name.Contains("run"))
		{
			if (legsAnimator.CurrentClip != null && legsAnimator.CurrentClip.name.Contains("run"))
			{
				legsAnimator.PlayFrom("run_legs", bodyAnimator.ClipTimeSeconds);
			}
			if (frontArmAnimator.CurrentClip != null && frontArmAnimator.CurrentClip.name.Contains("run"))
			{
				frontArmAnimator.PlayFrom("run_front_arm", bodyAnimator.ClipTimeSeconds);
			}
			switch (bodyAnimator.CurrentFrame)
			{
			case 1:
				x2 = 0.0562498f;
				y2 = 0.24374f;
				x3 = -0.0687446f;
				y3 = 0.1874975f;
				x4 = 0.09375454f;
				y4 = 0.2124983f;
				break;
			case 2:
				x2 = 0.05624616f;
				y2 = 0.2812343f;
				x3 = -0.06874478f;
				y3 = 0.250006f;
				x4 = 0.09375401f;
				y4 = 0.256248f;
				break;
			case 3:
				x2 = 0.05624557f;
				y2 = 0.2937677f;
				x3 = -0.06875235f;
				y3 = 0.25625f;
				x4 = 0.09375401f;
				y4 = 0.2631267f;
				break;
			case 4:
				x2 = 0.05624557f;
				y2 = 0.281259f;
				x3 = -0.06875664f;
				y3 = 0.2500048f;
				x4 = 0.09375077f;
				y4 = 0.2500009f;
				break;
			case 5:
				x2 = 0.05625767f;
				y2 = 0.2437494f;
				x3 = -0.068748f;
				y3 = 0.1875032f;
				x4 = 0.09375791f;
				y4 = 0.1999998f;
				break;
			case 6:
				x2 = 0.05624741f;
				y2 = 0.2812683f;
				x3 = -0.06875271f;
				y3 = 0.2500044f;
				x4 = 0.09374806f;
				y4 = 0.2562513f;
				break;
			case 7:
				x2 = 0.05621088f;
				y2 = 0.30625f;
				x3 = -0.06875831f;
				y3 = 0.268755f;
				x4 = 0.09374925f;
				y4 = 0.2750081f;
				break;
			case 8:
				x2 = 0.05623507f;
				y2 = 0.2999713f;
				x3 = -0.06875724f;
				y3 = 0.2625101f;
				x4 = 0.09375455f;
				y4 = 0.2687505f;
				break;
			}
		}
		bodyTransform.localPosition = new Vector3(x, y, bodyTransform.localPosition.z);
		headTransform.localPosition = new Vector3(x2, y2, headTransform.localPosition.z);
		frontArmTransform.localPosition = new Vector3(x3, y3, frontArmTransform.localPosition.z);
		backArmTransform.localPosition = new Vector3(x4, y4, backArmTransform.localPosition.z);
		if (isBlinking)
		{
			currentBlinkTime -= Time.deltaTime;
			if (currentBlinkTime <= 0f)
			{
				SetBlinkEnabled(false);
			}
		}
	}

	protected override void UpdateFPS(float desiredFPS = 20f)
	{
	}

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
		myTransform.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0f, 0f);
	}

	private void OnBodySwingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnBodySwingAnimationComplete;
		if (clip.name == "entrance_body_swing")
		{
			MoveToLaneBehavior component = GetComponent<MoveToLaneBehavior>();
			component.currentLane = 3;
			component.enabled = false;
			component.enabled = true;
			bodyAnimator.Play("entrance_body_fall");
			bodyAnimator.AnimationCompleted += OnBodyFallAnimationComplete;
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
			shadow.baseY = originalShadowY;
		}
		UpdateFPS();
	}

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
			frontArmAnimator.AnimationCompleted += OnFrontArmFiringAnimationComplete;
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

	private void OnParrleyShootAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (GangplankBossManager.instance.isBeingHit)
		{
			parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
			return;
		}
		int num = int.Parse(clip.name.Substring(clip.name.Length - 1));
		switch (num)
		{
		case 1:
			parrleyBurstAnimator.Play("parrley_shoot_2");
			GameObject gameObject = parrleyPool.Spawn(myTransform.position);
			gameObject.transform.eulerAngles = Vector3.zero;
			gameObject.transform.Translate(0.5f * ((!(myTransform.position.x >= playerTransform.position.x)) ? 1 : (-1)), 0.31f, 0f);
			MissileMovementBehavior component = gameObject.GetComponent<MissileMovementBehavior>();
			component.enabled = false;
			component.speed = Mathf.Abs(component.speed) * ((!(myTransform.position.x < playerTransform.position.x)) ? 1 : (-1));
			component.enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_PARRLEY_IMPACT_SOUND, 1.5f);
			break;
		case 2:
			parrleyBurstAnimator.AnimationCompleted -= OnParrleyShootAnimationComplete;
			parrleyBurstMesh.enabled = false;
			break;
		}
	}

	private void OnFrontArmFiringAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (clip.name == "fire_parrley_front_arm")
		{
			frontArmAnimator.AnimationCompleted -= OnFrontArmFiringAnimationComplete;
			PlayChargeParrleyAnimation();
		}
	}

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
			backArmAnimator.PlayFrom("run_back_arm", bodyAnimator.ClipTimeSeconds);
		}
	}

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
			bool flag = GangplankBossManager.instance.currentHealth <= 0;
			if (flag)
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

	private void OnPunchedBodyEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		bodyAnimator.AnimationCompleted -= OnPunchedBodyEndAnimationComplete;
		bool flag = GangplankBossManager.instance.currentHealth <= 0;
		if (flag)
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
			GetComponent<GangplankBlinkAndDestroyBehavior>().enabled = true;
		}
	}

	protected override void SetColor(Color color)
	{
		bodySprite.color = color;
	}

	public override void SetBlinkEnabled(bool enabled, float time = 0f)
	{
		bodyBlink.enabled = enabled;
		isBlinking = enabled;
		if (isBlinking)
		{
			currentBlinkTime = time;
		}
	}

	public override void SetVisible(bool visible)
	{
		bodyMesh.enabled = visible;
		headMesh.enabled = visible;
		legsMesh.enabled = visible;
		frontArmMesh.enabled = visible;
		backArmMesh.enabled = visible;
		shadowMesh.enabled = visible;
	}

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
