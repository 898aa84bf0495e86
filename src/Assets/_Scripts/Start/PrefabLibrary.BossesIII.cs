using UnityEngine;
using System.Collections.Generic;

//	The prefabs of Annie (with Tibbers), Katarina and Baron Nashor, and of their attacks, each by the name their scripts
//	pool it under. A boss's prefabs come in its bundle (its blink-and-destroy clears them when it is beaten).
//	A boss is saved inactive: its pool wakes it where its spawn puts it, so that its entrance starts from there.
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabIII(string name)
	{
		switch (name)
		{
		case "annie":
			bundles["Annie"] = new string[] { "annie", "tibbers", "warning", "disintegrateShot", "disintegrateShotHit" };
			return Asset(name, delegate { return AnnieBoss(name, false); });
		case "tibbers":
			return Asset(name, Tibbers);
		case "warning":
			return Asset(name, AnnieWarning);
		case "disintegrateShot":
			return Asset(name, DisintegrateShot);
		case "disintegrateShotHit":
			return Asset(name, delegate { return OneShotEffect(name, "disintegrate_hit"); });
		case "katarina":
			bundles["Katarina"] = new string[] { "katarina", "katarinaDagger", "deathLotusDagger", "katarinaJumpEffect", "shunpoSmoke" };
			return Asset(name, delegate { return KatarinaBoss(name, false); });
		case "katarinaDagger":
			return Asset(name, delegate { return KatarinaDagger(name, "dagger_projectile"); });
		case "deathLotusDagger":
			return Asset(name, delegate { return KatarinaDagger(name, "death_lotus_projectile"); });
		case "katarinaJumpEffect":
			return Asset(name, delegate { return OneShotEffect(name, "jump_effect"); });
		case "shunpoSmoke":
			return Asset(name, ShunpoSmoke);
		case "baronNasher":
			return Asset(name, BaronNasher);
		case "acid":
			return Asset(name, Acid);
		case "acidWarning":
			return Asset(name, AcidWarning);
		case "acidHit":
			return Asset(name, delegate { return OneShotEffect(name, "acid_hit"); });
		case "baronNasherSmallHeadExplosion":
			return Asset(name, delegate { return OneShotEffect(name, "small_head_explosion"); });
		case "annieNasher":
			return Asset(name, delegate { return AnnieBoss(name, true); });
		case "katarinaNasher":
			return Asset(name, delegate { return KatarinaBoss(name, true); });
		}
		return null;
	}

	//	An animated part of a boss, which blinks when the boss is hit or beaten.
	static tk2dSpriteAnimator BlinkingPart(string name, Transform parent, tk2dSpriteAnimation library)
	{
		tk2dSpriteAnimator part = Animated(name, parent, library);
		Add<BlinkBehavior>(part.gameObject, false).timeBetweenBlinks = 0.1f;
		return part;
	}

	//	A rise and fall of the given height over the curve's time (0 to 1): the hop of a tossed boss while Blitzcrank winds
	//	up his uppercut.
	static AnimationCurve BossArc(float height)
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, height), new Keyframe(1f, 0f));
	}

	//	A boss Baron Nashor sends (its pool "<boss>Nasher"): not grabbable, as he is the one to beat, with one health, and
	//	removed once it is left behind when he is hit.
	static void SentByNashor(GameObject boss, BossAttackManager manager)
	{
		boss.layer = 0;
		Add<RemovePastBoundaryBehavior>(boss, false);
		manager.maxHealth = 1;
	}

	//	The flight of a punched boss: up, down, and two bounces before it lies still.
	static AnimationCurve BossBounces()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.35f, 0.3f), new Keyframe(0.7f, 0f), new Keyframe(0.85f, 0.08f),
			new Keyframe(1f, 0f), new Keyframe(1.12f, 0.03f), new Keyframe(1.25f, 0f), new Keyframe(2f, 0f));
	}

	//	Annie: she shoots disintegrate at the player's lane, sets a lane of poros on fire (incinerate), charges across
	//	the screen in her molten shield, hops behind the player, and summons Tibbers behind him or in front of her.
	//	Grabbing poros brings her within reach of the grab (numPorosToGrabPerPhase).
	//	Summoned by Baron Nashor ("annieNasher"), she comes in without a title card, only shoots, and is left behind
	//	when he is hit.
	static GameObject AnnieBoss(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	Eleven frames of running: the controller places the arms and head for each.
		clips.Add(Clip("run_body", 11, 20f, true));
		clips.Add(Clip("run_head", 11, 20f, true));
		clips.Add(Clip("run_back_arm", 11, 20f, true));
		clips.Add(Clip("run_front_arm", 11, 20f, true));
		clips.Add(Clip("disintegrate_head", 11, 20f, true));
		clips.Add(Clip("disintegrate_front_arm", 4, 20f, true));
		clips.Add(Clip("disintegrate_charge_start", 4, 20f, false));
		clips.Add(Clip("disintegrate_charge_loop", 4, 20f, true));
		clips.Add(Clip("incinerate_arm", 7, 20f, false));
		clips.Add(Clip("catch_back_arm", 6, 20f, false));
		clips.Add(Clip("jump_body_prep", 4, 20f, false));
		clips.Add(Clip("jump_body", 11, 30f, false));
		clips.Add(Clip("jump_body_end", 4, 20f, false));
		clips.Add(Clip("pre_charge_body", 3, 10f, false));
		clips.Add(Clip("charge_body", 9, 20f, true));
		clips.Add(Clip("crash_body", 13, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 7, 20f, false));
		clips.Add(Clip("punched_body", 4, 20f, false));
		clips.Add(Clip("punched_body_end", 8, 20f, false));
		clips.Add(Clip("defeated_body", 12, 20f, false));
		tk2dSpriteAnimation library = Library("annie", clips);

		GameObject annie = BossRoot(name, 0.4f);
		Transform sprites = SceneBuilder.Make("sprites", annie.transform).transform;
		BlinkingPart("body", sprites, library);
		BlinkingPart("head", sprites, library);
		BlinkingPart("back arm", sprites, library);
		tk2dSpriteAnimator frontArm = BlinkingPart("front arm", sprites, library);
		Animated("disintegrate charge", frontArm.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Sprite("molten shield", sprites).GetComponent<MeshRenderer>().enabled = false;

		if (!nasher)
		{
			AnnieEntranceBehavior entrance = annie.AddComponent<AnnieEntranceBehavior>();
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.01f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.6f;
			entrance.timeToArriveAtDestination = 1.5f;
		}

		Add<AnnieAnimationController>(annie, false);

		//	Sent by Baron Nashor, she keeps to her place beside him (her manager goes without this).
		if (!nasher)
		{
			AnnieMoveTowardsPlayerBehavior movement = Add<AnnieMoveTowardsPlayerBehavior>(annie, false);
			movement.towardsSpeed = 1f;
			movement.moltenShieldSpeed = 2f;
			movement.awaySpeed = 1f;
		}

		Add<FollowPlayerBehavior>(annie, false).followY = true;
		MoveToPositionRelativeToTargetBehavior relative = Add<MoveToPositionRelativeToTargetBehavior>(annie, false);
		relative.moveX = true;
		relative.timeToArriveAtDestination = 0.5f;

		Add<AnnieSummonPorosBehavior>(annie, false);
		AnnieDisintegrateBehavior disintegrate = Add<AnnieDisintegrateBehavior>(annie, false);
		disintegrate.numTimesToShoot = 2;
		disintegrate.timeToTrack = 1f;
		disintegrate.followSpeed = 0.4f;
		disintegrate.timeToWaitAfterShots = 0.5f;
		Add<AnnieChargeDisintegrateBehavior>(annie, false).timeToCharge = 0.5f;
		Add<AnnieFireDisintegrateBehavior>(annie, false);
		Add<AnnieIncinerateBehavior>(annie, false).timeToWaitBeforeCast = 0.5f;
		Add<AnnieTibbersBehavior>(annie, false);
		AnnieMoltenShieldBehavior shield = Add<AnnieMoltenShieldBehavior>(annie, false);
		shield.timeToStayOn = 3f;
		shield.timeToStayOff = 2f;
		Add<AnnieMoltenShieldChargeBehavior>(annie, false);
		AnnieChargingBehavior charging = Add<AnnieChargingBehavior>(annie, false);
		charging.timeToTrack = 1f;
		charging.followSpeed = 0.5f;
		charging.timeToWaitAfterCharges = 0.5f;
		AnnieChargeBehavior charge = Add<AnnieChargeBehavior>(annie, false);
		charge.timeToWaitBeforeChargingLeft = 1f;
		charge.timeToCrossScreenLeft = 0.75f;
		charge.timeToWaitBeforeDisplayingWarning = 0.5f;
		charge.timeToWaitBeforeChargingRight = 1f;
		charge.timeToCrossScreenRight = 0.75f;
		charge.timeToStayStunnedFor = 2.5f;
		AnnieScreenHopBehavior hop = Add<AnnieScreenHopBehavior>(annie, false);
		hop.timeToGetBehindPlayer = 0.75f;
		hop.cameraXOffset = 0f;

		annie.AddComponent<AnnieCollisionBehavior>();
		AnnieTossedBodyMovementBehavior tossed = Add<AnnieTossedBodyMovementBehavior>(annie, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		AnniePunchedBodyMovementBehavior punched = Add<AnniePunchedBodyMovementBehavior>(annie, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		Add<AnnieBlinkAndDestroyBehavior>(annie, false).timeToBlinkFor = 1f;

		AnnieBossManager manager = Add<AnnieBossManager>(annie, false);
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeDisintegrate = 1f;
		manager.timeBeforeTibbers = 1f;
		manager.timeBeforeShield = 1f;
		manager.timeBeforeHop = 1f;
		manager.timeBeforeIncinerate = 1.5f;
		manager.summon = annie.GetComponent<AnnieSummonPorosBehavior>();
		if (nasher)
		{
			SentByNashor(annie, manager);
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new AnnieActionPhase[] { AnniePhase(Enums.AnnieActions.Disintegrate) };
		}
		else
		{
			//	Phases: each hit on Annie (or Tibbers punched) moves on to the next; three hits beat her.
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 1, 2, 1, 2 };
			manager.phases = new AnnieActionPhase[]
			{
				AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.Disintegrate, Enums.AnnieActions.Incinerate),
				AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.TibbersFront, Enums.AnnieActions.Disintegrate),
				AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.MoltenShield),
				AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.TibbersBack, Enums.AnnieActions.Hop, Enums.AnnieActions.Disintegrate)
			};
		}

		annie.SetActive(false);
		return annie;
	}

	static AnnieActionPhase AnniePhase(params Enums.AnnieActions[] actions)
	{
		AnnieActionPhase phase = new AnnieActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	Tibbers: small in Annie's arms until she summons him; grown, he tracks the player's lane and charges at him with
	//	a swipe of his claws. Grabbed and punched, he flies back to her, small again.
	static GameObject Tibbers()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] small = { "run_body_small", "grabbed_body_small", "pulled_body_small", "charge_body_small" };
		foreach (string clip in small)
		{
			clips.Add(Clip(clip, 11, 20f, true));
		}
		string[] smallOnce = { "incinerate_body_small", "tossed_body_small", "punched_body_small", "punched_body_end_small",
			"jump_body_prep_small", "jump_body_end_small", "pre_charge_body_small", "crash_body_small", "defeated_body_small" };
		foreach (string clip in smallOnce)
		{
			clips.Add(Clip(clip, 6, 20f, false));
		}
		clips.Add(Clip("run_body_big", 8, 20f, true));
		clips.Add(Clip("growing_body", 7, 20f, false));
		clips.Add(Clip("charge_body_launch_big", 4, 20f, true));
		clips.Add(Clip("charge_body_swipe_big", 6, 20f, false));
		string[] sides = { "front", "back" };
		foreach (string side in sides)
		{
			clips.Add(Clip("charge_body_prep_" + side + "_big", 6, 20f, false));
			clips.Add(Clip("charge_body_return_" + side + "_big", 6, 20f, false));
		}
		string[] states = { "run", "charge" };
		foreach (string state in states)
		{
			clips.Add(Clip("grabbed_body_big_" + state, 4, 20f, true));
			clips.Add(Clip("pulled_body_big_" + state, 4, 20f, true));
			clips.Add(Clip("tossed_body_big_" + state, 7, 20f, false));
			clips.Add(Clip("punched_body_big_" + state, 4, 20f, false));
			clips.Add(Clip("punched_body_end_big_" + state, 7, 20f, false));
		}
		tk2dSpriteAnimation library = Library("tibbers", clips);

		GameObject tibbers = SceneBuilder.Make("tibbers", null);
		tibbers.layer = 8;
		//	His box wakes once he has grown.
		Box(tibbers, Vector3.zero, 0.4f, 0.1f).enabled = false;
		Transform sprites = SceneBuilder.Make("sprites", tibbers.transform).transform;
		tk2dSpriteAnimator body = BlinkingPart("body", sprites, library);
		GameObject shadow = Sprite("shadow", tibbers.transform);
		Position(shadow, 0f, -0.08f, 0.01f);
		shadow.GetComponent<tk2dSprite>().scale = new Vector3(1.7f, 1f, 1f);
		//	His claws reach the ground in front of him in his swipe (TibbersChargeAttackBehavior plays it where his charge
		//	stops): only then do they hit, not while he is small in Annie's arms or held in the grab.
		GameObject claw = SceneBuilder.Make("claw", tibbers.transform);
		Box(claw, new Vector3(-0.35f, -0.05f, 0f), 0.2f, 0.06f).enabled = false;
		claw.AddComponent<TibbersClawCollisionBehavior>();
		HitBoxWhileClipPlaysBehavior swipe = claw.AddComponent<HitBoxWhileClipPlaysBehavior>();
		swipe.animator = body;
		swipe.clip = "charge_body_swipe_big";

		tibbers.AddComponent<LocalTimeScale>();
		tibbers.AddComponent<ShadowBehavior>().baseY = -0.08f;
		Add<AdjustZPositionBasedOnYPosition>(tibbers, false);
		Add<RunAlongTrackBehavior>(tibbers, false);
		FollowTargetScript follow = Add<FollowTargetScript>(tibbers, false);
		follow.followY = false;
		follow.followZ = false;
		Add<FollowPlayerBehavior>(tibbers, false).followY = true;
		MoveToPositionRelativeToTargetBehavior relative = Add<MoveToPositionRelativeToTargetBehavior>(tibbers, false);
		relative.moveX = true;
		relative.timeToArriveAtDestination = 0.5f;

		Add<TibbersAnimationController>(tibbers, false);
		TibbersGrowingMovementBehavior growing = Add<TibbersGrowingMovementBehavior>(tibbers, false);
		growing.speed = 1f;
		growing.verticalMovementCurve = BossArc(0.4f);
		growing.verticalMovementDuration = 0.75f;
		TibbersBehavior behaviour = Add<TibbersBehavior>(tibbers, false);
		behaviour.timeToTrack = 1f;
		behaviour.followSpeed = 0.5f;
		behaviour.timeToWaitBeforeStarting = 1f;
		behaviour.timeToWaitAfterAttacks = 1f;
		TibbersChargeAttackBehavior charge = Add<TibbersChargeAttackBehavior>(tibbers, false);
		charge.timeToWaitBeforeCharging = 0.75f;
		charge.chargeSpeed = 3f;
		charge.returnSpeed = 1.5f;
		charge.verticalMovementCurve = BossArc(0.15f);
		tibbers.AddComponent<TibbersCollisionBehavior>();
		TibbersTossedBodyMovementBehavior tossed = Add<TibbersTossedBodyMovementBehavior>(tibbers, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		TibbersPunchedBodyMovementBehavior punched = Add<TibbersPunchedBodyMovementBehavior>(tibbers, false);
		punched.arcUpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		punched.arcDownCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		punched.upMovementDuration = 0.5f;
		punched.downMovementDuration = 0.5f;

		tibbers.SetActive(false);
		return tibbers;
	}

	//	The warning that flashes where Annie or Tibbers is about to charge, following them.
	static GameObject AnnieWarning()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("warning", 4, 20f, true));
		clips.Add(Clip("warning_alt", 4, 20f, true));
		clips.Add(Clip("warning_alt_flash", 4, 20f, true));
		GameObject warning = SceneBuilder.Make("warning", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		warning.GetComponent<tk2dSpriteAnimator>().Library = Library("warning", clips);
		Add<FollowTargetScript>(warning, false);
		return warning;
	}

	//	Annie's disintegrate: a bolt of fire along her lane that stuns the player it meets.
	static GameObject DisintegrateShot()
	{
		GameObject shot = SceneBuilder.Make("disintegrateShot", null, typeof(tk2dSprite));
		//	Low on the bolt, so that it meets the player's projectile hit box in its own lane only.
		Box(shot, new Vector3(0f, -0.02f, 0f), 0.1f, 0.04f);
		MissileMovementBehavior missile = shot.AddComponent<MissileMovementBehavior>();
		missile.speed = 2.5f;
		missile.flipOnNegative = true;
		shot.AddComponent<DisintegrateCollisionBehavior>();
		return shot;
	}

	//	Katarina: she hops about and throws daggers along her lane, vanishes (shunpo) to strike the player from behind,
	//	and sweeps the lanes with the daggers of her death lotus.
	//	Summoned by Baron Nashor ("katarinaNasher"), she comes in without a title card, only throws daggers, and is
	//	left behind when he is hit.
	static GameObject KatarinaBoss(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("run_body", 8, 20f, true));
		clips.Add(Clip("dagger_toss_body_start", 4, 20f, false));
		//	As long as her hop (half a second).
		clips.Add(Clip("dagger_toss_body_jump", 10, 20f, false));
		clips.Add(Clip("dagger_toss_body_land", 4, 20f, false));
		clips.Add(Clip("dagger_toss_body_land_forward", 4, 20f, false));
		clips.Add(Clip("dagger_toss_body_end", 4, 20f, false));
		clips.Add(Clip("dagger_toss_body_end_forward", 4, 20f, false));
		clips.Add(Clip("shunpo_run_body", 8, 20f, true));
		clips.Add(Clip("shunpo_attack_body", 8, 20f, false));
		clips.Add(Clip("death_lotus_body", 6, 20f, true));
		clips.Add(Clip("jump_body_prep", 4, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 4, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 7, 20f, false));
		clips.Add(Clip("punched_body", 4, 20f, false));
		clips.Add(Clip("punched_body_end", 8, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("katarina", clips);

		GameObject katarina = BossRoot(name, 0.4f);
		Transform sprites = SceneBuilder.Make("sprites", katarina.transform).transform;
		BlinkingPart("body", sprites, library);
		//	Her blades, low and in front of her: they strike the player she lands behind (her shunpo).
		GameObject blades = SceneBuilder.Make("shunpo hit box", katarina.transform);
		Box(blades, new Vector3(0.35f, -0.05f, 0f), 0.1f, 0.04f);
		blades.AddComponent<KatarinaShunpoCollisionBehavior>();

		if (!nasher)
		{
			KatarinaEntranceBehavior entrance = katarina.AddComponent<KatarinaEntranceBehavior>();
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.01f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.6f;
			entrance.timeToArriveAtDestination = 1f;
		}

		Add<KatarinaAnimationController>(katarina, false);
		KatarinaMoveTowardsPlayerBehavior movement = Add<KatarinaMoveTowardsPlayerBehavior>(katarina, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 1f;
		movement.shouldMove = true;
		MoveToPositionRelativeToTargetBehavior relative = Add<MoveToPositionRelativeToTargetBehavior>(katarina, false);
		relative.moveX = true;
		relative.timeToArriveAtDestination = 0.5f;
		Simple2DPhysicsScript physics = Add<Simple2DPhysicsScript>(katarina, false);
		physics.gravity = 6f;
		physics.terminalVelocity = 4f;
		physics.ignoreX = true;

		Add<KatarinaSummonPorosBehavior>(katarina, false);
		KatarinaDaggerTossBehavior daggers = Add<KatarinaDaggerTossBehavior>(katarina, false);
		daggers.timeToWaitAfterHop = 0.5f;
		daggers.minBoundRelativeToCamera = 0f;
		daggers.maxBoundRelativeToCamera = 0.9f;
		daggers.minDistanceToMove = 0.3f;
		KatarinaShunpoBehavior shunpo = Add<KatarinaShunpoBehavior>(katarina, false);
		shunpo.timeToWaitBeforeMoving = 0.5f;
		shunpo.moveToDisappearPointSpeed = 2f;
		shunpo.timeToReappear = 0.75f;
		shunpo.timeToWaitAfterAttack = 0.5f;
		shunpo.relativeDissapearX = 1.6f;
		KatarinaShunpoMovementBehavior shunpoMovement = Add<KatarinaShunpoMovementBehavior>(katarina, false);
		shunpoMovement.distanceAboveToStart = 0.4f;
		shunpoMovement.distanceBehindToStart = 0.3f;
		shunpoMovement.horizontalSpeed = 1f;
		KatarinaDeathLotusBehavior deathLotus = Add<KatarinaDeathLotusBehavior>(katarina, false);
		deathLotus.timeBetweenDaggers = 0.15f;
		deathLotus.timeToMoveAcrossLanes = 1.2f;
		deathLotus.timeToWaitAfterAttack = 0.5f;

		//	One sent by Baron Nashor has nothing to run into (its manager goes without).
		if (!nasher)
		{
			katarina.AddComponent<KatarinaCollisionBehavior>();
		}
		KatarinaTossedBodyMovementBehavior tossed = Add<KatarinaTossedBodyMovementBehavior>(katarina, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		KatarinaPunchedBodyMovementBehavior punched = Add<KatarinaPunchedBodyMovementBehavior>(katarina, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.3f;
		Add<KatarinaBlinkAndDestroyBehavior>(katarina, false).timeToBlinkFor = 1f;

		KatarinaBossManager manager = Add<KatarinaBossManager>(katarina, false);
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeDaggers = 1f;
		manager.timeBeforeShunpo = 1f;
		manager.timeBeforeDeathLotus = 1f;
		if (nasher)
		{
			SentByNashor(katarina, manager);
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new KatarinaActionPhase[] { KatarinaPhase(Enums.KatarinaActions.Daggers) };
		}
		else
		{
			//	Phases: each hit on Katarina moves on to the next; three hits beat her.
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 1, 1, 1 };
			manager.phases = new KatarinaActionPhase[]
			{
				KatarinaPhase(Enums.KatarinaActions.SummonPoros, Enums.KatarinaActions.Daggers),
				KatarinaPhase(Enums.KatarinaActions.SummonPoros, Enums.KatarinaActions.Shunpo, Enums.KatarinaActions.Daggers),
				KatarinaPhase(Enums.KatarinaActions.SummonPoros, Enums.KatarinaActions.DeathLotus, Enums.KatarinaActions.Shunpo, Enums.KatarinaActions.Daggers)
			};
		}

		katarina.SetActive(false);
		return katarina;
	}

	static KatarinaActionPhase KatarinaPhase(params Enums.KatarinaActions[] actions)
	{
		KatarinaActionPhase phase = new KatarinaActionPhase();
		phase._actionCycle = actions;
		return phase;
	}

	//	A dagger of Katarina's (thrown or of her death lotus): it flies along its lane and stuns the player it meets,
	//	then breaks (its hit clip) and goes back to its pool.
	static GameObject KatarinaDagger(string name, string clip)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip(clip + "_idle", 4, 20f, true));
		clips.Add(Clip(clip + "_hit", 4, 20f, false));
		GameObject dagger = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		dagger.GetComponent<tk2dSpriteAnimator>().Library = Library(name, clips);
		//	Low on the dagger, so that it meets the player's projectile hit box in its own lane only.
		Box(dagger, new Vector3(0f, -0.04f, 0f), 0.1f, 0.04f);
		MissileMovementBehavior missile = Add<MissileMovementBehavior>(dagger, false);
		missile.speed = 2.5f;
		missile.flipOnNegative = true;
		Add<UnspawnAfterAnimationCompleteBehavior>(dagger, false).clip = clip + "_hit";
		dagger.AddComponent<KatarinaDaggerCollisionBehavior>();
		return dagger;
	}

	//	The smoke Katarina vanishes into and comes out of; its start plays first, then its end unspawns it.
	static GameObject ShunpoSmoke()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("shunpo_smoke_start", 6, 20f, false));
		clips.Add(Clip("shunpo_smoke_end", 6, 20f, false));
		GameObject smoke = SceneBuilder.Make("shunpoSmoke", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		smoke.GetComponent<tk2dSpriteAnimator>().Library = Library("shunpoSmoke", clips);
		Add<UnspawnAfterAnimationCompleteBehavior>(smoke, false).clip = "shunpo_smoke_end";
		return smoke;
	}

	//	Baron Nashor: he roars at the start, runs behind the player all the run, and at game over catches up and eats
	//	him; after a boss he chases the player into the next area. As the last boss he comes up beside the player,
	//	spits acid along the player's lane, sends the earlier bosses at him, and eats the poros that get past the
	//	player (his small head). The minions the player punches back fall on him: each few make a big hit. Beaten, he
	//	eats the player, who punches his way out (BreakOutOfNasherBehavior) and blows him up.
	static GameObject BaronNasher()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] parts = { "body", "head", "small_head", "legs", "butt" };
		foreach (string part in parts)
		{
			//	Sixteen frames: the controller places the head for each frame of the body.
			clips.Add(Clip("run_" + part, 16, 20f, true));
		}
		clips.Add(Clip("acid_charge", 6, 20f, false));
		clips.Add(Clip("hit_head", 6, 20f, false));
		clips.Add(Clip("hit_small_head", 6, 20f, false));
		clips.Add(Clip("hit_legs", 6, 20f, false));
		clips.Add(Clip("eat_body", 8, 20f, false));
		clips.Add(Clip("eat_head_start", 6, 20f, false));
		foreach (Enums.PlayableChampions champion in System.Enum.GetValues(typeof(Enums.PlayableChampions)))
		{
			clips.Add(Clip("eat_head_" + champion.ToString().ToLower(), 8, 20f, true));
		}
		clips.Add(Clip("internal_punch_body", 6, 20f, false));
		clips.Add(Clip("internal_punch_head", 6, 20f, false));
		clips.Add(Clip("explode_body", 8, 20f, false));
		clips.Add(Clip("explode_head", 8, 20f, false));
		clips.Add(Clip("explode_body_end", 4, 20f, true));
		clips.Add(Clip("explode_legs_end", 4, 20f, true));
		clips.Add(Clip("explode_butt_end", 4, 20f, true));
		clips.Add(Clip("stopped_legs", 1, 20f, true));
		tk2dSpriteAnimation library = Library("baronNasher", clips);

		GameObject nashor = SceneBuilder.Make("baronNasher", null);
		Position(nashor, -4f, -0.075f, 3f);
		Transform sprites = SceneBuilder.Make("sprites", nashor.transform).transform;
		string[] names = { "body", "head", "small head", "legs", "butt" };
		foreach (string part in names)
		{
			BlinkingPart(part, sprites, library);
		}
		//	His acid comes from low in his mouth.
		tk2dSpriteAnimator acidCharge = Animated("acid charge", sprites.Find("head"), library);
		Position(acidCharge.gameObject, 0.1f, -0.1f, 0f);
		acidCharge.GetComponent<MeshRenderer>().enabled = false;
		Particles("explosion bits", nashor.transform);
		Particles("poro stream", nashor.transform);

		//	The small head's two necks (one for the lanes above him, one for those below), each with the head that
		//	bites, hidden until they reach out for a poro that got past the player.
		Transform smallHead = sprites.Find("small head");
		BaronNashorSmallHeadEatPoroBehavior top = SmallHeadNeck("top neck", smallHead, false);
		BaronNashorSmallHeadEatPoroBehavior bottom = SmallHeadNeck("bottom neck", smallHead, true);
		SmallHeadReach("small head reach top", nashor.transform, 0.15f, top, bottom);
		SmallHeadReach("small head reach bottom", nashor.transform, -0.25f, bottom, top);

		//	Where the punched minions come down on him: behind the player, over his back.
		GameObject back = SceneBuilder.Make("minion hit box", nashor.transform);
		back.name = "back hit box";
		Box(back, new Vector3(-2.2f, -0.1f, 0f), 2.4f, 0.6f);
		back.AddComponent<BaronNasherCollisionBehavior>();

		BaronNasherAnimationController controller = nashor.AddComponent<BaronNasherAnimationController>();
		controller.timeToFlashRedOnSmallHit = 0.2f;
		controller.timeToFlashRedOnBigHit = 0.4f;
		controller.timeToBlinkOnBigHit = 1f;
		controller.timeBetweenBlinks = 0.1f;
		nashor.AddComponent<LocalTimeScale>();
		//	He keeps up with the player, and at game over runs on to him.
		nashor.AddComponent<RunAlongTrackBehavior>().keepRunningOnGameOver = true;
		MoveToPositionRelativeToTargetBehavior moveToPosition = Add<MoveToPositionRelativeToTargetBehavior>(nashor, false);
		moveToPosition.moveX = true;
		moveToPosition.timeToArriveAtDestination = 1f;
		MoveToLaneBehavior moveToLane = Add<MoveToLaneBehavior>(nashor, false);
		moveToLane.currentLane = 3;
		moveToLane.timeToArriveAtDestinationLane = 0.5f;
		moveToLane.overrideJump = true;
		Add<FollowTargetScript>(nashor, false);
		Add<BaronNashorGameOverEatPlayerBehavior>(nashor, false).movingToPlayerYSpeed = 1f;

		//	After a boss: he roars, the player speeds up and the camera swings back to show him, then he drops back.
		BaronNashorChasePlayerIntoNewLevelBehavior chase = Add<BaronNashorChasePlayerIntoNewLevelBehavior>(nashor, false);
		chase.timeToRoarFor = 1f;
		chase.speedMultiplier = 1.5f;
		chase.timeToSpeedBlitzUp = 0.5f;
		chase.timeToDelayCameraMovement = 0.5f;
		chase.timeToHaveNashorAppear = 0.5f;
		chase.timeForCameraToArriveInMiddle = 0.75f;
		chase.timeToStayInMiddle = 1f;
		chase.timeToHaveNashorDisappear = 1f;
		chase.timeForCameraToReturn = 1f;
		chase.cameraReturnDelay = 0.25f;
		chase.poroDelay = 0.5f;

		//	The fight (his spawn turns the entrance on; the title card, the fight).
		Add<BaronNasherEntranceBehavior>(nashor, false);
		Add<BaronNasherSummonPorosBehavior>(nashor, false);
		Add<FollowPlayerBehavior>(nashor, false).followY = true;
		BaronNasherAcidBehavior acid = Add<BaronNasherAcidBehavior>(nashor, false);
		acid.numTimesToShoot = 1;
		acid.timeToTrack = 0.75f;
		acid.followSpeed = 0.4f;
		acid.timeToWaitAfterShots = 2f;
		Add<BaronNasherPrepAcidBehavior>(nashor, false).timeToPrep = 0.5f;
		Add<BaronNasherFireAcidBehavior>(nashor, false);
		BaronNasherSummonBossBehavior summonBoss = Add<BaronNasherSummonBossBehavior>(nashor, false);
		summonBoss.timeToAppear = 1.5f;
		summonBoss.relativeDestination = new Vector3(1.3f, 0f, 0f);
		Add<BaronNasherEatPlayerBehavior>(nashor, false);
		//	The explosion: time slows, the run comes to a stop, he bursts, the player lands out of him, the poros stream
		//	out; it lasts until the poros have come (the player appears 0.725 s in).
		BaronNasherExplosionSequenceBehavior explosion = Add<BaronNasherExplosionSequenceBehavior>(nashor, false);
		explosion.timeToStaySlowed = 0.5f;
		explosion.slowedTimeScale = 0.1f;
		explosion.timeToReachSlowedTimeScale = 0.25f;
		explosion.slowedTimeScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		explosion.timeToSpeedUp = 1.5f;
		explosion.speedUpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		explosion.timeToComeToStop = 1.5f;
		explosion.timeToHavePlayerAppear = 0.725f;
		explosion.timeAfterExplosionBitsToShowPoros = 0.5f;
		Add<BaronNashorStunnedBehavior>(nashor, false).timeToShowNashor = 1f;

		//	Phases: each big hit (numSmallHitsForBigHit minions) moves on to the next; five beat him. After the first, each
		//	phase sends one of the earlier bosses, of a harder tier each time.
		BaronNasherBossManager manager = Add<BaronNasherBossManager>(nashor, false);
		manager.maxHealth = 5;
		manager.numSmallHitsForBigHit = 1;
		manager.timeBeforeNewPhase = 1.5f;
		manager.phases = new BaronNasherActionPhase[]
		{
			NashorPhase(Enums.BaronNasherActions.SummonPoros, Enums.BaronNasherActions.Acid),
			NashorPhase(Enums.BaronNasherActions.SummonPoros, Enums.BaronNasherActions.EasyTierBoss, Enums.BaronNasherActions.Acid),
			NashorPhase(Enums.BaronNasherActions.SummonPoros, Enums.BaronNasherActions.MediumTierBoss, Enums.BaronNasherActions.Acid),
			NashorPhase(Enums.BaronNasherActions.SummonPoros, Enums.BaronNasherActions.HardTierBoss, Enums.BaronNasherActions.Acid),
			NashorPhase(Enums.BaronNasherActions.SummonPoros, Enums.BaronNasherActions.IntenseTierBoss, Enums.BaronNasherActions.Acid)
		};
		return nashor;
	}

	static BaronNasherActionPhase NashorPhase(params Enums.BaronNasherActions[] actions)
	{
		BaronNasherActionPhase phase = new BaronNasherActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	A neck of Baron Nashor's small head: its body stretches out (a tiled sprite) to the head that bites the poro.
	static BaronNashorSmallHeadEatPoroBehavior SmallHeadNeck(string name, Transform smallHead, bool isBottomHead)
	{
		GameObject neck = SceneBuilder.Make(name, smallHead);
		SceneBuilder.Make("body", neck.transform, typeof(tk2dTiledSprite)).GetComponent<MeshRenderer>().enabled = false;
		Sprite("head", neck.transform).GetComponent<MeshRenderer>().enabled = false;
		BaronNashorSmallHeadEatPoroBehavior eat = Add<BaronNashorSmallHeadEatPoroBehavior>(neck, false);
		eat.isBottomHead = isBottomHead;
		eat.timeToArriveAtPoro = 0.2f;
		eat.timeToWaitAfterHit = 0.1f;
		eat.timeToArriveBackAtNashor = 0.2f;
		return eat;
	}

	//	Where the small head reaches: just behind the player, above or below Baron Nashor's middle.
	static void SmallHeadReach(string name, Transform nashor, float y, BaronNashorSmallHeadEatPoroBehavior neck, BaronNashorSmallHeadEatPoroBehavior other)
	{
		GameObject reach = SceneBuilder.Make(name, nashor);
		Box(reach, new Vector3(-1.2f, y, 0f), 1f, 0.4f);
		BaronNashorPoroHitBoxCollisionBehavior behaviour = reach.AddComponent<BaronNashorPoroHitBoxCollisionBehavior>();
		behaviour.behavior = neck;
		behaviour.otherBehavior = other;
	}

	//	Baron Nashor's acid: it flies along the player's lane and stuns him, then splashes (its hit clip).
	static GameObject Acid()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("acid_projectile", 4, 20f, true));
		clips.Add(Clip("acid_projectile_hit", 4, 20f, false));
		GameObject acid = SceneBuilder.Make("acid", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		acid.GetComponent<tk2dSpriteAnimator>().Library = Library("acid", clips);
		Box(acid, new Vector3(0f, -0.05f, 0f), 0.1f, 0.04f);
		MissileMovementBehavior missile = Add<MissileMovementBehavior>(acid, false);
		missile.speed = 2f;
		Add<UnspawnAfterAnimationCompleteBehavior>(acid, false).clip = "acid_projectile_hit";
		acid.AddComponent<AcidCollisionBehavior>();
		return acid;
	}

	//	The warning in Baron Nashor's mouth while he gathers his acid.
	static GameObject AcidWarning()
	{
		GameObject warning = SceneBuilder.Make("acidWarning", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		warning.GetComponent<tk2dSpriteAnimator>().Library = Library("acidWarning", new List<tk2dSpriteAnimationClip> { Clip("acid_warning", 4, 20f, true) });
		Add<FollowTargetScript>(warning, false);
		return warning;
	}
}
