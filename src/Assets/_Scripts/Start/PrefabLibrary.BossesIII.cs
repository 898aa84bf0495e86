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
			return Asset(name, Annie);
		case "tibbers":
			return Asset(name, Tibbers);
		case "warning":
			return Asset(name, Warning);
		case "disintegrateShot":
			return Asset(name, DisintegrateShot);
		case "disintegrateShotHit":
			return Asset(name, delegate { return PooledEffect(name, "disintegrate_hit"); });
		}
		return null;
	}

	//	A boss of the lanes: a grabbable box in its lane (the grab and the player's "poro hit box" meet it), running
	//	along the track, moving between lanes with a jump, with its shadow on the ground and its z after its y.
	static GameObject LaneBoss(string name, float boxWidth)
	{
		GameObject boss = SceneBuilder.Make(name, null);
		boss.layer = 8;
		Box(boss, Vector3.zero, boxWidth, 0.1f);
		boss.AddComponent<LocalTimeScale>();
		Add<RunAlongTrackBehavior>(boss, false);
		MoveToLaneBehavior moveToLane = Add<MoveToLaneBehavior>(boss, false);
		moveToLane.isBoss = true;
		moveToLane.currentLane = 3;
		moveToLane.timeToArriveAtDestinationLane = 0.3f;
		boss.AddComponent<ShadowBehavior>().baseY = -0.08f;
		boss.AddComponent<AdjustZPositionBasedOnYPosition>();
		Position(Sprite("shadow", boss.transform), 0f, -0.08f, 0.01f);
		return boss;
	}

	//	An animated part of a boss, which blinks when the boss is hit or beaten.
	static tk2dSpriteAnimator BlinkingPart(string name, Transform parent, tk2dSpriteAnimation library)
	{
		tk2dSpriteAnimator part = Animated(name, parent, library);
		Add<BlinkBehavior>(part.gameObject, false).timeBetweenBlinks = 0.1f;
		return part;
	}

	//	A rise and fall of the given height over the curve's time (0 to 1).
	static AnimationCurve Arc(float height)
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, height), new Keyframe(1f, 0f));
	}

	//	The flight of a punched boss: up, down, and two bounces before it lies still.
	static AnimationCurve Bounces()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.35f, 0.3f), new Keyframe(0.7f, 0f), new Keyframe(0.85f, 0.08f),
			new Keyframe(1f, 0f), new Keyframe(1.12f, 0.03f), new Keyframe(1.25f, 0f), new Keyframe(2f, 0f));
	}

	//	An effect that plays its clip once where it was put (following its target when one is given), then goes back to its pool.
	static GameObject PooledEffect(string name, string clip)
	{
		GameObject effect = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = Library(name, new List<tk2dSpriteAnimationClip> { Clip(clip, 6, 20f, false) });
		Add<FollowTargetScript>(effect, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = clip;
		return effect;
	}

	//	Annie: she shoots disintegrate at the player's lane, sets a lane of poros on fire (incinerate), charges across
	//	the screen in her molten shield, hops behind the player, and summons Tibbers behind him or in front of her.
	//	Grabbing poros brings her within reach of the grab (numPorosToGrabPerPhase).
	static GameObject Annie()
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

		GameObject annie = LaneBoss("annie", 0.3f);
		Transform sprites = SceneBuilder.Make("sprites", annie.transform).transform;
		BlinkingPart("body", sprites, library);
		BlinkingPart("head", sprites, library);
		BlinkingPart("back arm", sprites, library);
		tk2dSpriteAnimator frontArm = BlinkingPart("front arm", sprites, library);
		Animated("disintegrate charge", frontArm.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Sprite("molten shield", sprites).GetComponent<MeshRenderer>().enabled = false;

		AnnieEntranceBehavior entrance = annie.AddComponent<AnnieEntranceBehavior>();
		entrance.timeToDelayEntrance = 0.5f;
		entrance.cameraShakeSpeed = 0.01f;
		entrance.timeToShakeCamera = 1f;
		entrance.destinationCameraOffset = 0.6f;
		entrance.timeToArriveAtDestination = 1.5f;

		Add<AnnieAnimationController>(annie, false);

		AnnieMoveTowardsPlayerBehavior movement = Add<AnnieMoveTowardsPlayerBehavior>(annie, false);
		movement.towardsSpeed = 1f;
		movement.moltenShieldSpeed = 2f;
		movement.awaySpeed = 1f;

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
		tossed.verticalMovementCurve = Arc(0.25f);
		AnniePunchedBodyMovementBehavior punched = Add<AnniePunchedBodyMovementBehavior>(annie, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = Bounces();
		punched.verticalMovementDuration = 0.6f;
		Add<AnnieBlinkAndDestroyBehavior>(annie, false).timeToBlinkFor = 1f;

		//	Phases: each hit on Annie (or Tibbers punched) moves on to the next; four hits beat her.
		AnnieBossManager manager = Add<AnnieBossManager>(annie, false);
		manager.maxHealth = 4;
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeDisintegrate = 1f;
		manager.timeBeforeTibbers = 1f;
		manager.timeBeforeShield = 1f;
		manager.timeBeforeHop = 1f;
		manager.timeBeforeIncinerate = 1.5f;
		manager.numPorosToGrabPerPhase = new int[] { 2, 2, 1, 2, 2 };
		manager.phases = new AnnieActionPhase[]
		{
			AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.Disintegrate, Enums.AnnieActions.Incinerate),
			AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.TibbersFront, Enums.AnnieActions.Disintegrate),
			AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.MoltenShield),
			AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.TibbersBack, Enums.AnnieActions.Disintegrate, Enums.AnnieActions.Incinerate),
			AnniePhase(Enums.AnnieActions.SummonPoros, Enums.AnnieActions.Hop, Enums.AnnieActions.Disintegrate)
		};
		manager.summon = annie.GetComponent<AnnieSummonPorosBehavior>();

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
		BlinkingPart("body", sprites, library);
		GameObject shadow = Sprite("shadow", tibbers.transform);
		Position(shadow, 0f, -0.08f, 0.01f);
		shadow.GetComponent<tk2dSprite>().scale = new Vector3(1.7f, 1f, 1f);
		//	His claws reach the ground in front of him.
		GameObject claw = SceneBuilder.Make("claw", tibbers.transform);
		Box(claw, new Vector3(-0.35f, -0.05f, 0f), 0.2f, 0.06f);
		claw.AddComponent<TibbersClawCollisionBehavior>();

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
		growing.verticalMovementCurve = Arc(0.4f);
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
		charge.verticalMovementCurve = Arc(0.15f);
		tibbers.AddComponent<TibbersCollisionBehavior>();
		TibbersTossedBodyMovementBehavior tossed = Add<TibbersTossedBodyMovementBehavior>(tibbers, false);
		tossed.verticalMovementCurve = Arc(0.25f);
		TibbersPunchedBodyMovementBehavior punched = Add<TibbersPunchedBodyMovementBehavior>(tibbers, false);
		punched.arcUpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		punched.arcDownCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		punched.upMovementDuration = 0.5f;
		punched.downMovementDuration = 0.5f;

		tibbers.SetActive(false);
		return tibbers;
	}

	//	The warning that flashes where Annie or Tibbers is about to charge, following them.
	static GameObject Warning()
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
}
