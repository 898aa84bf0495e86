using UnityEngine;
using System.Collections.Generic;

//	The prefabs of Veigar, Gangplank, Twitch and Vel'Koz, and of their attacks, each by the name their scripts pool it
//	under. A boss's prefabs come in its bundle (its blink-and-destroy clears them when it is beaten).
//	A boss is saved inactive: its pool wakes it where its spawn puts it, so that its entrance starts from there.
//	What a boss leaves on the track or shoots at Blitzcrank goes back to its pool once past the left of the screen.
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabII(string name)
	{
		switch (name)
		{
		case "veigar":
			Bundle("Veigar", "veigar", "veigarBalloons", "primordialBurst", "primordialBurstHit", "veigarFatPoroEffect", "eventHorizon");
			return Asset(name, delegate { return Veigar(name, false); });
		case "veigarBalloons":
			return Asset(name, VeigarBalloons);
		case "primordialBurst":
			return Asset(name, PrimordialBurst);
		case "primordialBurstHit":
			return Asset(name, delegate { return OneShotEffect(name, "primordial_burst_hit"); });
		case "veigarFatPoroEffect":
			return Asset(name, delegate { return OneShotEffect(name, "fat_poro_effect"); });
		case "eventHorizon":
			return Asset(name, EventHorizon);
		case "gangplank":
			Bundle("Gangplank", "gangplank", "parrley", "parrleyHit", "cannonballMarker", "cannonball", "cannonballExplosion", "cannonballSplash", "cannonballFish");
			return Asset(name, delegate { return Gangplank(name, false); });
		case "parrley":
			return Asset(name, Parrley);
		case "parrleyHit":
			return Asset(name, delegate { return OneShotEffect(name, "parrley_hit"); });
		case "cannonballMarker":
			return Asset(name, CannonballMarker);
		case "cannonball":
			return Asset(name, Cannonball);
		case "cannonballExplosion":
			return Asset(name, CannonballExplosion);
		case "cannonballSplash":
			return Asset(name, CannonballSplash);
		case "cannonballFish":
			return Asset(name, CannonballFish);
		case "twitch":
			Bundle("Twitch", "twitch", "twitchManholeLid", "twitchShot", "venomCask", "venomCaskGoop", "ratTaTatTatEffect", "deadlyVenomEffect");
			return Asset(name, delegate { return Twitch(name, false); });
		case "twitchManhole":
			return Asset(name, TwitchManhole);
		case "twitchManholeLid":
			return Asset(name, TwitchManholeLid);
		case "twitchShot":
			return Asset(name, TwitchShot);
		case "venomCask":
			return Asset(name, VenomCask);
		case "venomCaskGoop":
			return Asset(name, VenomCaskGoop);
		case "ratTaTatTatEffect":
			return Asset(name, RatTaTatTatEffect);
		case "deadlyVenomEffect":
			return Asset(name, delegate { return EndingEffect(name, "deadly_venom", "deadly_venom_end"); });
		case "velkoz":
			return Asset(name, VelKoz);
		case "plasmaFission":
			return Asset(name, PlasmaFission);
		case "plasmaFissionVertical":
			return Asset(name, PlasmaFissionVertical);
		case "plasmaFissionReticle":
			return Asset(name, PlasmaFissionReticle);
		case "voidRift":
			return Asset(name, VoidRift);
		case "lifeformDisintegrationRay":
			return Asset(name, LifeformDisintegrationRay);
		case "lifeformDisintegrationRayHitEffect":
			return Asset(name, delegate { return EndingEffect(name, "lifeform_disintegration_ray_hit", "lifeform_disintegration_ray_hit_end"); });
		case "veigarNasher":
			return Asset(name, delegate { return Veigar(name, true); });
		case "gangplankNasher":
			return Asset(name, delegate { return Gangplank(name, true); });
		case "twitchNasher":
			return Asset(name, delegate { return Twitch(name, true); });
		}
		return null;
	}

	//	The prefabs of a boss's bundle, named when its prefab is built (before anything can clear the bundle's pools).
	static void Bundle(string bundle, params string[] names)
	{
		bundles[bundle] = names;
	}

	//	A boss's root: a grabbable box in its lane (the grab and the player's "poro hit box" meet it), running along
	//	the track, moving between lanes with a jump, with its shadow and its z after its y.
	static GameObject BossRoot(string name, float boxWidth)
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

	//	A boss's body: the sprite its controller plays, which blinks when it is beaten.
	static tk2dSpriteAnimator BossBody(Transform sprites, tk2dSpriteAnimation library)
	{
		tk2dSpriteAnimator body = Animated("body", sprites, library);
		Add<BlinkBehavior>(body.gameObject, false).timeBetweenBlinks = 0.1f;
		return body;
	}

	//	Veigar: he floats in on his balloons and drops into the middle lane, then, phase by phase (one a hit), summons
	//	the poros, fattens a lane of them, walls lanes off with event horizons and fires primordial bursts at Blitzcrank.
	//	Each poro grabbed brings him closer; two a phase bring him within the grab's reach. Three hits beat him.
	//	Sent by Baron Nashor ("veigarNasher"), he comes in running, without balloons or title card, only fires primordial
	//	bursts, and is left behind when Baron Nashor is hit.
	static GameObject Veigar(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("entrance_body", 4, 10f, true));
		clips.Add(Clip("entrance_fall_body", 4, 20f, true));
		clips.Add(Clip("run_body", 8, 20f, true));
		//	Eight frames: the controller places the staff's spell effect for each.
		clips.Add(Clip("spell_body", 8, 20f, false));
		clips.Add(Clip("spell_staff", 8, 20f, false));
		clips.Add(Clip("charge_primordial_burst_body", 4, 20f, false));
		clips.Add(Clip("primordial_burst_charge", 4, 20f, true));
		clips.Add(Clip("fire_primordial_burst_body", 4, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		//	Twelve frames: the toss lasts as long as Blitzcrank's toss and uppercut.
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("veigar", clips);

		GameObject veigar = BossRoot(name, 0.3f);
		Transform sprites = SceneBuilder.Make("sprites", veigar.transform).transform;
		BossBody(sprites, library);
		Animated("primordialBurstCharge", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("spellCastEffect", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		VeigarBossManager manager = Add<VeigarBossManager>(veigar, false);
		manager.timeBeforeNewPhase = 1.5f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeFatPoro = 1.5f;
		manager.timeBeforeEventHorizon = 1.5f;
		manager.timeBeforePrimordialBurst = 1.5f;
		if (nasher)
		{
			SentByNashor(veigar, manager);
			//	Brought to his place beside Baron Nashor by the summon.
			Add<MoveToPositionRelativeToTargetBehavior>(veigar, false).moveX = true;
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new VeigarActionPhase[] { VeigarPhase(Enums.VeigarActions.PrimordialBurst) };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new VeigarActionPhase[]
			{
				VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.PrimordialBurst, Enums.VeigarActions.FatPoro),
				VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.EventHorizon, Enums.VeigarActions.PrimordialBurst),
				VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.FatPoro, Enums.VeigarActions.EventHorizon, Enums.VeigarActions.PrimordialBurst)
			};
		}

		Add<VeigarSummonPorosBehavior>(veigar, false);
		VeigarFatPoroBehavior fatPoro = Add<VeigarFatPoroBehavior>(veigar, false);
		fatPoro.timeToWaitBeforeCast = 0.5f;
		fatPoro.maxLanesWithFatPoros = 2;
		VeigarEventHorizonBehavior eventHorizon = Add<VeigarEventHorizonBehavior>(veigar, false);
		eventHorizon.numWalls = 2;
		eventHorizon.timeToDelay = 0.5f;
		eventHorizon.timeBetweenWalls = 1.5f;

		FollowPlayerBehavior follow = Add<FollowPlayerBehavior>(veigar, false);
		follow.followY = true;
		VeigarPrimordialBurstBehavior burst = Add<VeigarPrimordialBurstBehavior>(veigar, false);
		burst.numTimesToShoot = 2;
		burst.timeToTrack = 1f;
		burst.followSpeed = 0.5f;
		burst.timeToWaitAfterShots = 0.5f;
		Add<VeigarChargePrimordialBurstBehavior>(veigar, false).timeToCharge = 0.5f;
		Add<VeigarFirePrimordialBurstBehavior>(veigar, false);

		VeigarMoveTowardsPlayerBehavior movement = Add<VeigarMoveTowardsPlayerBehavior>(veigar, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		//	One sent by Baron Nashor has nothing to run into (its manager goes without).
		if (!nasher)
		{
			veigar.AddComponent<VeigarCollisionBehavior>();
		}

		if (!nasher)
		{
			VeigarEntranceBehavior entrance = veigar.AddComponent<VeigarEntranceBehavior>();
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.02f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.9f;
			entrance.timeToArriveAtDestination = 2f;
			entrance.fallingDestinationY = 0.35f;
			entrance.timeToStartFalling = 1f;
			entrance.fallingGravity = 0.01f;
		}

		VeigarTossedBodyMovementBehavior tossed = Add<VeigarTossedBodyMovementBehavior>(veigar, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		VeigarPunchedBodyMovementBehavior punched = Add<VeigarPunchedBodyMovementBehavior>(veigar, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<VeigarBlinkAndDestroyBehavior>(veigar, false).timeToBlinkFor = 1.5f;

		//	Off until the spawn has placed him: turning it on starts his entrance (and stops his lane movement).
		//	Sent by Baron Nashor, it is on from his spawn: he runs.
		Add<VeigarAnimationController>(veigar, nasher);
		veigar.SetActive(false);
		return veigar;
	}

	static VeigarActionPhase VeigarPhase(params Enums.VeigarActions[] actions)
	{
		VeigarActionPhase phase = new VeigarActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	The balloons Veigar lets go of when he drops: three rows of them float off, each at its own speed.
	static GameObject VeigarBalloons()
	{
		GameObject balloons = SceneBuilder.Make("veigarBalloons", null);
		string[] rows = { "top", "mid", "bottom" };
		for (int row = 0; row < rows.Length; row++)
		{
			for (int i = 1; i <= 2; i++)
			{
				GameObject balloon = Sprite(rows[row] + " balloon " + i, balloons.transform);
				Position(balloon, 0.05f * (i - 1) - 0.025f, 0.1f - 0.05f * row, 0f);
				balloon.AddComponent<Simple2DPhysicsScript>();
			}
		}
		VeigarBalloonsInitializationBehavior init = balloons.AddComponent<VeigarBalloonsInitializationBehavior>();
		init.minXValues = new float[] { -0.3f, 0.1f };
		init.maxXValues = new float[] { -0.1f, 0.3f };
		init.topLevelMinY = 0.4f;
		init.topLevelMaxY = 0.6f;
		init.midLevelMinY = 0.3f;
		init.midLevelMaxY = 0.5f;
		init.bottomLevelMinY = 0.2f;
		init.bottomLevelMaxY = 0.4f;
		init.acceleration = 0.2f;
		return balloons;
	}

	//	Veigar's primordial burst: it flies along his lane and stuns Blitzcrank if it meets his "projectile hit box"
	//	(whose middle is a tenth above his lane: the burst's box is there too, so it meets him only in its lane).
	static GameObject PrimordialBurst()
	{
		GameObject burst = SceneBuilder.Make("primordialBurst", null, typeof(tk2dSprite));
		Box(burst, new Vector3(0f, 0.1f, 0f), 0.15f, 0.04f);
		MissileMovementBehavior missile = burst.AddComponent<MissileMovementBehavior>();
		missile.speed = 2f;
		missile.flipOnNegative = true;
		burst.AddComponent<PrimordialBurstCollisionBehavior>();
		burst.AddComponent<RemovePastBoundaryBehavior>();
		return burst;
	}

	//	An event horizon: two pillars rise in neighbouring lanes ahead of Blitzcrank, then the wall between them forms;
	//	running into a pillar or the wall (his "ground obstacle hit box") stuns him.
	static GameObject EventHorizon()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("event_horizon_pillar", 8, 20f, false));
		clips.Add(Clip("event_horizon_pillar_disappear", 6, 20f, false));
		clips.Add(Clip("event_horizon_glow", 4, 20f, true));
		clips.Add(Clip("event_horizon_glow_dissipate", 4, 20f, false));
		tk2dSpriteAnimation library = Library("eventHorizon", clips);

		GameObject horizon = SceneBuilder.Make("eventHorizon", null);
		horizon.tag = "eventHorizon";
		Add<RunAlongTrackBehavior>(horizon, false);
		horizon.AddComponent<EventHorizonDrawWallBehavior>();
		horizon.AddComponent<RemovePastBoundaryBehavior>();

		tk2dSpriteAnimator top = Animated("top pillar", horizon.transform, library);
		Box(top.gameObject, new Vector3(0f, -0.05f, 0f), 0.08f, 0.06f);
		top.gameObject.AddComponent<EventHorizonCollisionBehavior>();
		Add<UnspawnAfterAnimationCompleteBehavior>(top.gameObject, false).clip = "event_horizon_pillar_disappear";
		GameObject wall = SceneBuilder.Make("wall", top.transform, typeof(tk2dTiledSprite));
		wall.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(0f, 16f);
		Box(wall, Vector3.zero, 0.15f, 0.06f);
		wall.AddComponent<EventHorizonCollisionBehavior>();
		Animated("glow", top.transform, library);

		tk2dSpriteAnimator bottom = Animated("bottom pillar", horizon.transform, library);
		Box(bottom.gameObject, new Vector3(0f, -0.05f, 0f), 0.08f, 0.06f);
		bottom.gameObject.AddComponent<EventHorizonCollisionBehavior>();
		return horizon;
	}

	//	Gangplank: he swings in on a rope and drops into the middle lane, then, phase by phase (one a hit), summons the
	//	poros, shoots his pistol (parrley) along Blitzcrank's lane, which slows him, and calls down a barrage of
	//	cannonballs on marked spots, which stun him or leave holes in the track. Two poros a phase bring him in reach.
	//	Sent by Baron Nashor ("gangplankNasher"), he comes in running, without rope or title card, only calls down his
	//	barrage (ahead of Blitzcrank), and is left behind when Baron Nashor is hit.
	static GameObject Gangplank(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	The controller places him for each frame of his entrance, and his head and arms for each frame of his run.
		clips.Add(Clip("entrance_body_swing", 6, 12f, false));
		clips.Add(Clip("entrance_body_fall", 6, 12f, false));
		clips.Add(Clip("entrance_body_end_fall", 5, 12f, false));
		clips.Add(Clip("entrance_rope", 12, 12f, false));
		clips.Add(Clip("run_body", 9, 20f, true));
		clips.Add(Clip("run_head", 9, 20f, true));
		clips.Add(Clip("run_legs", 9, 20f, true));
		clips.Add(Clip("run_front_arm", 9, 20f, true));
		clips.Add(Clip("run_back_arm", 9, 20f, true));
		clips.Add(Clip("parrley_head", 4, 20f, true));
		clips.Add(Clip("charge_parrley_front_arm", 4, 20f, true));
		clips.Add(Clip("fire_parrley_front_arm", 4, 20f, false));
		//	Its last frame names the shot: the pistol fires at the end of the first.
		clips.Add(Clip("parrley_shoot_1", 3, 20f, false));
		clips.Add(Clip("parrley_shoot_2", 3, 20f, false));
		clips.Add(Clip("cannon_barrage_body", 9, 20f, false));
		clips.Add(Clip("cannon_barrage_back_arm", 9, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("gangplank", clips);

		GameObject gangplank = BossRoot(name, 0.3f);
		Transform sprites = SceneBuilder.Make("sprites", gangplank.transform).transform;
		BossBody(sprites, library);
		Animated("head", sprites, library);
		Animated("legs", sprites, library);
		tk2dSpriteAnimator frontArm = Animated("front arm", sprites, library);
		Animated("parrley burst", frontArm.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("back arm", sprites, library);
		Animated("rope", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		GangplankBossManager manager = Add<GangplankBossManager>(gangplank, false);
		manager.timeBeforeNewPhase = 1.5f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeParrley = 1f;
		manager.timeBeforeCannonBarrage = 1f;
		if (nasher)
		{
			SentByNashor(gangplank, manager);
			//	Brought to his place beside Baron Nashor by the summon.
			Add<MoveToPositionRelativeToTargetBehavior>(gangplank, false).moveX = true;
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new GangplankActionPhase[] { GangplankPhase(Enums.GangplankActions.CannonBarrage) };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new GangplankActionPhase[]
			{
				GangplankPhase(Enums.GangplankActions.SummonPoros, Enums.GangplankActions.Parrley),
				GangplankPhase(Enums.GangplankActions.SummonPoros, Enums.GangplankActions.CannonBarrage),
				GangplankPhase(Enums.GangplankActions.SummonPoros, Enums.GangplankActions.CannonBarrage, Enums.GangplankActions.Parrley)
			};
		}
		Add<GangplankSummonPorosBehavior>(gangplank, false);

		FollowPlayerBehavior follow = Add<FollowPlayerBehavior>(gangplank, false);
		follow.followY = true;
		GangplankParrleyBehavior parrley = Add<GangplankParrleyBehavior>(gangplank, false);
		parrley.numTimesToShoot = 2;
		parrley.timeToTrack = 0.5f;
		parrley.followSpeed = 0.75f;
		parrley.timeToWaitAfterShots = 1f;
		Add<GangplankChargeParrleyBehavior>(gangplank, false).timeToCharge = 0.3f;
		Add<GangplankFireParrleyBehavior>(gangplank, false);
		GangplankCannonBarrageBehavior barrage = Add<GangplankCannonBarrageBehavior>(gangplank, false);
		barrage.numCannonballs = 3;
		barrage.timeBetweenCannonballs = 0.75f;
		barrage.numCannonballsToSpawnFish = 3;

		GangplankMoveTowardsPlayerBehavior movement = Add<GangplankMoveTowardsPlayerBehavior>(gangplank, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		//	One sent by Baron Nashor has nothing to run into (its manager goes without).
		if (!nasher)
		{
			gangplank.AddComponent<GangplankCollisionBehavior>();
		}

		if (!nasher)
		{
			GangplankEntranceBehavior entrance = gangplank.AddComponent<GangplankEntranceBehavior>();
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.02f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.9f;
			entrance.timeToArriveAtDestination = 1.5f;
		}

		GangplankTossedBodyMovementBehavior tossed = Add<GangplankTossedBodyMovementBehavior>(gangplank, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		GangplankPunchedBodyMovementBehavior punched = Add<GangplankPunchedBodyMovementBehavior>(gangplank, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<GangplankBlinkAndDestroyBehavior>(gangplank, false).timeToBlinkFor = 1.5f;

		//	Off until his entrance has waited its delay: turning it on starts his swing.
		//	Sent by Baron Nashor, it is on from his spawn: he runs.
		Add<GangplankAnimationController>(gangplank, nasher);
		gangplank.SetActive(false);
		return gangplank;
	}

	static GangplankActionPhase GangplankPhase(params Enums.GangplankActions[] actions)
	{
		GangplankActionPhase phase = new GangplankActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	Gangplank's parrley: the shot leaves his pistol a third of a unit above his feet and flies along his lane; it
	//	slows Blitzcrank if it meets his "projectile hit box" (whose middle is a tenth above his lane: the shot's box is
	//	there too, below the shot).
	static GameObject Parrley()
	{
		GameObject shot = SceneBuilder.Make("parrley", null, typeof(tk2dSprite));
		Box(shot, new Vector3(0f, -0.21f, 0f), 0.1f, 0.04f);
		MissileMovementBehavior missile = shot.AddComponent<MissileMovementBehavior>();
		missile.speed = 2.5f;
		missile.flipOnNegative = true;
		shot.AddComponent<ParrleyCollisionBehavior>().timeToSlowFor = 2f;
		shot.AddComponent<RemovePastBoundaryBehavior>();
		return shot;
	}

	//	A mark on the track where a cannonball will land: it fades in, drops its ball from above and goes.
	static GameObject CannonballMarker()
	{
		GameObject marker = SceneBuilder.Make("cannonballMarker", null, typeof(tk2dSprite));
		Add<FollowTargetScript>(marker, false);
		FadeInOrOutSpriteBehavior fade = Add<FadeInOrOutSpriteBehavior>(marker, false);
		fade.startAlpha = 0f;
		fade.endAlpha = 1f;
		fade.timeToReachEndAlpha = 0.5f;
		fade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		MarkerSpawnCannonballBehavior spawn = Add<MarkerSpawnCannonballBehavior>(marker, false);
		spawn.timeToSpawnCannonball = 0.5f;
		spawn.startingCannonballPosition = 1f;
		return marker;
	}

	//	A cannonball: its ball falls onto its lane (its "lane N trigger ground") or onto Blitzcrank ("cannonball hit
	//	box"), under the shadow that grows where it will land.
	static GameObject Cannonball()
	{
		GameObject cannonball = SceneBuilder.Make("cannonball", null);
		Add<FollowTargetScript>(cannonball, false);
		GameObject ball = Sprite("sprite", cannonball.transform);
		Box(ball, Vector3.zero, 0.06f, 0.06f);
		Simple2DPhysicsScript fall = Add<Simple2DPhysicsScript>(ball, false);
		fall.gravity = 4f;
		ball.AddComponent<CannonballCollisionBehavior>();
		Sprite("shadow", cannonball.transform).GetComponent<tk2dSprite>().scale = new Vector3(0.1f, 0.1f, 1f);
		return cannonball;
	}

	static GameObject CannonballExplosion()
	{
		GameObject explosion = OneShotEffect("cannonballExplosion", "cannonball_explosion");
		Particles("particles", explosion.transform).enableEmission = false;
		return explosion;
	}

	static GameObject CannonballSplash()
	{
		tk2dSpriteAnimation library = Library("cannonballSplash", new List<tk2dSpriteAnimationClip>
		{
			Clip("cannonball_splash", 6, 20f, false), Clip("cannonball_splash_shurima", 6, 20f, false)
		});
		GameObject splash = SceneBuilder.Make("cannonballSplash", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		splash.GetComponent<tk2dSpriteAnimator>().Library = library;
		Add<UnspawnAfterAnimationCompleteBehavior>(splash, false).clip = "cannonball_splash";
		return splash;
	}

	//	Now and then a fish leaps out of a hole and back in.
	static GameObject CannonballFish()
	{
		tk2dSpriteAnimation library = Library("cannonballFish", new List<tk2dSpriteAnimationClip> { Clip("fish_jump", 10, 20f, false) });
		GameObject fish = SceneBuilder.Make("cannonballFish", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		fish.GetComponent<tk2dSpriteAnimator>().Library = library;
		MoveAlongCurveBehavior leap = Add<MoveAlongCurveBehavior>(fish, false);
		leap.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		leap.timeToMoveFor = 0.5f;
		leap.xMovementFactor = 0.1f;
		leap.yMovementFactor = 0.15f;
		fish.AddComponent<UnspawnAfterAnimationCompleteBehavior>();
		return fish;
	}

	//	An effect that loops while it lasts, then plays its end and goes back to its pool (when told to, or after its
	//	target is gone); it follows its target.
	static GameObject EndingEffect(string name, string loop, string end)
	{
		tk2dSpriteAnimation library = Library(name, new List<tk2dSpriteAnimationClip> { Clip(loop, 6, 20f, true), Clip(end, 4, 20f, false) });
		GameObject effect = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = library;
		Add<FollowTargetScript>(effect, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = end;
		return effect;
	}

	//	Twitch: he comes along the track unseen, under a manhole in the middle lane that he shoots out of (his
	//	entrance), then fights while the run goes on, phase by phase (one a hit): he summons the poros, throws venom
	//	casks whose goop poisons Blitzcrank (deadly venom: slowed a while for each stack), hops about unseen (ambush),
	//	buffs his venom (rat-ta-tat-tat), and, from the second phase on, ducks into a pipe and shoots out of a manhole
	//	again (three times in the third). Each shot that hits adds deadly venom. Two poros a phase bring him in reach.
	//	Sent by Baron Nashor ("twitchNasher"), he comes in running, without manhole or title card, only throws venom casks
	//	(far ahead of Blitzcrank, in his lane), and is left behind when Baron Nashor is hit.
	static GameObject Twitch(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	Eight frames: the controller places his head and arms for each.
		clips.Add(Clip("run_body", 8, 20f, true));
		clips.Add(Clip("run_head", 8, 20f, true));
		clips.Add(Clip("run_front_arm", 8, 20f, true));
		clips.Add(Clip("run_back_arm", 8, 20f, true));
		clips.Add(Clip("run_back_body", 6, 20f, false));
		clips.Add(Clip("duck_into_pipe_body", 6, 20f, false));
		clips.Add(Clip("manhole_shot_body_prep", 4, 20f, false));
		clips.Add(Clip("manhole_shot_body_charge", 6, 20f, false));
		clips.Add(Clip("manhole_shot_body_reshoot", 4, 20f, false));
		clips.Add(Clip("manhole_shot_body", 4, 20f, false));
		clips.Add(Clip("shot_charge_fast", 6, 20f, false));
		clips.Add(Clip("hold_front_arm", 4, 20f, true));
		clips.Add(Clip("throw_front_arm", 4, 20f, false));
		clips.Add(Clip("hop_body_prep", 2, 20f, false));
		clips.Add(Clip("hop_body", 8, 20f, false));
		clips.Add(Clip("hop_body_end", 2, 20f, false));
		clips.Add(Clip("rat_ta_tat_tat_head_start", 4, 20f, false));
		clips.Add(Clip("rat_ta_tat_tat_head_hold", 4, 20f, true));
		clips.Add(Clip("rat_ta_tat_tat_head_end", 4, 20f, false));
		clips.Add(Clip("rat_ta_tat_tat_front_arm_start", 4, 20f, false));
		clips.Add(Clip("rat_ta_tat_tat_front_arm_hold", 4, 20f, true));
		clips.Add(Clip("rat_ta_tat_tat_front_arm_end", 4, 20f, false));
		clips.Add(Clip("rat_ta_tat_tat_flash", 10, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("twitch", clips);

		GameObject twitch = BossRoot(name, 0.3f);
		//	His manhole shot moves him along the track, as does Baron Nashor's summon.
		Add<MoveToPositionRelativeToTargetBehavior>(twitch, false).moveX = true;
		Transform sprites = SceneBuilder.Make("sprites", twitch.transform).transform;
		BossBody(sprites, library);
		Animated("head", sprites, library);
		Animated("back arm", sprites, library);
		Animated("front arm", sprites, library);
		//	Where his shot leaves, a tenth above his feet (as high as Blitzcrank's "projectile hit box").
		tk2dSpriteAnimator shotCharge = Animated("shotCharge", sprites, library);
		Position(shotCharge.gameObject, -0.15f, 0.1f, 0f);
		shotCharge.GetComponent<MeshRenderer>().enabled = false;
		Animated("ratTaTatTatFlash", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		TwitchBossManager manager = Add<TwitchBossManager>(twitch, false);
		manager.timeBeforeNewPhase = 1.5f;
		manager.timeBeforeManholeAttack = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeVenomCask = 1f;
		manager.timeBeforeAmbush = 1f;
		manager.timeBeforeRatTaTatTat = 1f;
		if (nasher)
		{
			SentByNashor(twitch, manager);
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new TwitchActionPhase[] { TwitchPhase(Enums.TwitchActions.VenomCask) };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new TwitchActionPhase[]
			{
				TwitchPhase(Enums.TwitchActions.ManholeAttack, Enums.TwitchActions.SummonPoros, Enums.TwitchActions.VenomCask),
				TwitchPhase(Enums.TwitchActions.ManholeAttack, Enums.TwitchActions.SummonPoros, Enums.TwitchActions.Ambush, Enums.TwitchActions.VenomCask),
				TwitchPhase(Enums.TwitchActions.ManholeAttackX3, Enums.TwitchActions.SummonPoros, Enums.TwitchActions.RatTaTatTat, Enums.TwitchActions.VenomCask, Enums.TwitchActions.Ambush)
			};
		}
		Add<TwitchSummonPorosBehavior>(twitch, false);
		Add<TwitchManholeAttackBehavior>(twitch, false);
		Add<TwitchSpawnManholeAndAttackBehavior>(twitch, false);
		Add<TwitchMoveToUpperPipeBehavior>(twitch, false);
		TwitchManholeJumpMovementBehavior jump = Add<TwitchManholeJumpMovementBehavior>(twitch, false);
		jump.verticalMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.12f), new Keyframe(0.8f, 0.12f), new Keyframe(1f, 0f));
		jump.verticalMovementDuration = 1.8f;
		Add<TwitchVenomCaskBehavior>(twitch, false).timeToWaitBeforeCast = 0.5f;
		TwitchAmbushBehavior ambush = Add<TwitchAmbushBehavior>(twitch, false);
		ambush.timeToWaitAfterHop = 0.5f;
		ambush.minBoundRelativeToCamera = 0.1f;
		ambush.maxBoundRelativeToCamera = 0.9f;
		ambush.minDistanceToMove = 0.2f;
		ambush.timeAfterInvisibilityToStart = 0.5f;
		TwitchInvisibilityBehavior invisibility = Add<TwitchInvisibilityBehavior>(twitch, false);
		invisibility.timeToLoopCycle = 1f;
		invisibility.invisibilityCurve = new AnimationCurve(new Keyframe(0f, 0.3f), new Keyframe(0.5f, 0.1f), new Keyframe(1f, 0.3f));
		Add<TwitchRatTaTatTatBehavior>(twitch, false).timeToWaitAfterBuff = 0.5f;

		TwitchMoveTowardsPlayerBehavior movement = Add<TwitchMoveTowardsPlayerBehavior>(twitch, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		movement.shouldMove = true;
		//	One sent by Baron Nashor has nothing to run into (its manager goes without).
		if (!nasher)
		{
			twitch.AddComponent<TwitchCollisionBehavior>();
		}
		if (!nasher)
		{
			Add<TwitchEntranceBehavior>(twitch, false).timeToDelayEntrance = 0.5f;
		}

		TwitchTossedBodyMovementBehavior tossed = Add<TwitchTossedBodyMovementBehavior>(twitch, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		TwitchPunchedBodyMovementBehavior punched = Add<TwitchPunchedBodyMovementBehavior>(twitch, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<TwitchBlinkAndDestroyBehavior>(twitch, false).timeToBlinkFor = 1.5f;

		//	Off until his spawn has placed him. Sent by Baron Nashor, it is on from his spawn: he runs.
		Add<TwitchAnimationController>(twitch, nasher);
		twitch.SetActive(false);
		return twitch;
	}

	static TwitchActionPhase TwitchPhase(params Enums.TwitchActions[] actions)
	{
		TwitchActionPhase phase = new TwitchActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	A manhole in a lane (Zaun's, and the one Twitch comes out of): it comes along the track like a poro that stands
	//	still; once open, running into it (Blitzcrank's "ground obstacle hit box") stuns him.
	static GameObject TwitchManhole()
	{
		tk2dSpriteAnimation library = Library("twitchManhole", new List<tk2dSpriteAnimationClip>
		{
			Clip("manhole_peek", 8, 10f, true), Clip("manhole_closed", 1, 20f, true), Clip("manhole_shot_manhole", 6, 20f, false), Clip("manhole_open", 1, 20f, true)
		});
		GameObject manhole = SceneBuilder.Make("twitchManhole", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		manhole.GetComponent<tk2dSpriteAnimator>().Library = library;
		Box(manhole, new Vector3(0f, -0.05f, 0f), 0.12f, 0.04f);
		manhole.AddComponent<LocalTimeScale>();
		MoveToLaneBehavior moveToLane = manhole.AddComponent<MoveToLaneBehavior>();
		moveToLane.isObstacle = true;
		moveToLane.timeToArriveAtDestinationLane = 0.01f;
		manhole.AddComponent<RunAwayFromPlayerBehavior>();
		manhole.AddComponent<AdjustZPositionBasedOnYPosition>();
		manhole.AddComponent<ManholeCollisionBehavior>();
		manhole.AddComponent<RemovePastBoundaryBehavior>();
		return manhole;
	}

	//	The lid Twitch's shot blows off a manhole: it flies up and lands ahead on the track.
	static GameObject TwitchManholeLid()
	{
		tk2dSpriteAnimation library = Library("twitchManholeLid", new List<tk2dSpriteAnimationClip> { Clip("manhole_lid", 8, 20f, false) });
		GameObject lid = SceneBuilder.Make("twitchManholeLid", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		lid.GetComponent<tk2dSpriteAnimator>().Library = library;
		TwitchManholeLidMovementBehavior flight = Add<TwitchManholeLidMovementBehavior>(lid, false);
		flight.speed = 0.5f;
		flight.verticalMovementCurve = new AnimationCurve(new Keyframe(0f, 0.14f), new Keyframe(0.4f, 0.4f), new Keyframe(1f, 0f));
		flight.verticalMovementDuration = 0.8f;
		Add<AdjustZPositionBasedOnYPosition>(lid, false);
		lid.AddComponent<RemovePastBoundaryBehavior>();
		return lid;
	}

	//	Twitch's shot: it flies along his lane; meeting Blitzcrank's "projectile hit box" it adds two stacks of deadly
	//	venom, plays its hit and goes.
	static GameObject TwitchShot()
	{
		tk2dSpriteAnimation library = Library("twitchShot", new List<tk2dSpriteAnimationClip>
		{
			Clip("shot_projectile_idle", 4, 20f, true), Clip("shot_projectile_hit", 4, 20f, false)
		});
		GameObject shot = SceneBuilder.Make("twitchShot", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		shot.GetComponent<tk2dSpriteAnimator>().Library = library;
		Box(shot, Vector3.zero, 0.1f, 0.06f);
		MissileMovementBehavior missile = Add<MissileMovementBehavior>(shot, false);
		missile.speed = 2.5f;
		Add<UnspawnAfterAnimationCompleteBehavior>(shot, false).clip = "shot_projectile_hit";
		shot.AddComponent<TwitchShotCollisionBehavior>();
		shot.AddComponent<RemovePastBoundaryBehavior>();
		return shot;
	}

	//	A venom cask: held, then thrown in an arc, it breaks where it lands and leaves its goop.
	static GameObject VenomCask()
	{
		tk2dSpriteAnimation library = Library("venomCask", new List<tk2dSpriteAnimationClip>
		{
			Clip("venom_cask_held", 4, 20f, true), Clip("venom_cask_thrown", 4, 20f, true), Clip("venom_cask_break", 6, 20f, false)
		});
		GameObject cask = SceneBuilder.Make("venomCask", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		cask.GetComponent<tk2dSpriteAnimator>().Library = library;
		Sprite("shadow", cask.transform).GetComponent<MeshRenderer>().enabled = false;
		Sprite("glow", cask.transform).GetComponent<MeshRenderer>().enabled = false;
		cask.AddComponent<LocalTimeScale>();
		Add<RunAlongTrackBehavior>(cask, false);
		ShadowBehavior shadow = cask.AddComponent<ShadowBehavior>();
		shadow.followParent = false;
		VenomCaskTossedMovementBehavior toss = Add<VenomCaskTossedMovementBehavior>(cask, false);
		toss.airTime = 0.6f;
		toss.airCurve = new AnimationCurve(new Keyframe(0f, 0.15f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 0f));
		Add<UnspawnAfterAnimationCompleteBehavior>(cask, false).clip = "venom_cask_break";
		return cask;
	}

	//	The goop a cask leaves on the track: running through it (Blitzcrank's "ground obstacle hit box") gives him two
	//	stacks of deadly venom.
	static GameObject VenomCaskGoop()
	{
		GameObject goop = SceneBuilder.Make("venomCaskGoop", null, typeof(tk2dSprite));
		Box(goop, new Vector3(0f, -0.02f, 0f), 0.15f, 0.04f);
		goop.AddComponent<VenomCaskGoopCollisionBehavior>();
		goop.AddComponent<RemovePastBoundaryBehavior>();
		return goop;
	}

	//	The stink of Twitch's rat-ta-tat-tat buff, with its flies.
	static GameObject RatTaTatTatEffect()
	{
		tk2dSpriteAnimation library = Library("ratTaTatTatEffect", new List<tk2dSpriteAnimationClip>
		{
			Clip("deadly_venom_stink_start", 6, 20f, true), Clip("deadly_venom_stink_end", 4, 20f, false)
		});
		GameObject stink = SceneBuilder.Make("ratTaTatTatEffect", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		stink.GetComponent<tk2dSpriteAnimator>().Library = library;
		Sprite("flies", stink.transform);
		Add<FollowTargetScript>(stink, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(stink, false).clip = "deadly_venom_stink_end";
		return stink;
	}

	//	Vel'Koz: he comes out of a rift in the middle lane, then, phase by phase (one a hit), summons the poros, fires
	//	plasma fission (a shot along Blitzcrank's lane that splits into two that fly up and down, slowing him), opens
	//	void rifts under him (slowing him) and burns a lane with his lifeform disintegration ray (stunning him while he
	//	stands in it). His body is wide: two poros a phase bring him within the grab's reach.
	static GameObject VelKoz()
	{
		Bundle("VelKoz", "velkoz", "plasmaFission", "plasmaFissionVertical", "plasmaFissionReticle", "voidRift", "lifeformDisintegrationRay", "lifeformDisintegrationRayHitEffect");
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("entrance_body_start", 10, 20f, false));
		clips.Add(Clip("entrance_body_end", 10, 20f, false));
		clips.Add(Clip("entrance_rift_end", 10, 20f, false));
		clips.Add(Clip("run_body", 8, 20f, true));
		clips.Add(Clip("run_tentacle", 8, 20f, true));
		clips.Add(Clip("plasma_fission_pre_fire_body", 4, 20f, false));
		clips.Add(Clip("plasma_fission_fire_body", 4, 20f, false));
		clips.Add(Clip("void_rift_body", 8, 20f, false));
		clips.Add(Clip("lifeform_disintegration_ray_body", 4, 20f, true));
		clips.Add(Clip("lifeform_disintegration_ray_body_end", 6, 20f, false));
		clips.Add(Clip("lifeform_disintegration_ray_charge", 8, 20f, false));
		clips.Add(Clip("lifeform_disintegration_ray_fire", 4, 20f, true));
		clips.Add(Clip("lifeform_disintegration_ray_end", 4, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("velkoz", clips);

		//	His box reaches a fifth of a unit ahead of him: he stops 1.45 from Blitzcrank, the grab reaches 1.1.
		GameObject velkoz = BossRoot("velkoz", 0.5f);
		velkoz.GetComponent<BoxCollider>().center = new Vector3(-0.2f, 0f, 0f);
		Transform sprites = SceneBuilder.Make("sprites", velkoz.transform).transform;
		BossBody(sprites, library);
		Animated("tentacle", sprites, library);
		Animated("rift", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("lifeform disintegration ray charge", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		VelKozBossManager manager = Add<VelKozBossManager>(velkoz, false);
		manager.maxHealth = 3;
		manager.timeBeforeNewPhase = 1.5f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforePlasmaFission = 1f;
		manager.timeBeforeVoidRift = 1f;
		manager.timeBeforeLifeformDisintegrationRay = 1f;
		manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
		manager.phases = new VelKozActionPhase[]
		{
			VelKozPhase(Enums.VelKozActions.SummonPoros, Enums.VelKozActions.PlasmaFission),
			VelKozPhase(Enums.VelKozActions.SummonPoros, Enums.VelKozActions.VoidRift, Enums.VelKozActions.PlasmaFission),
			VelKozPhase(Enums.VelKozActions.SummonPoros, Enums.VelKozActions.LifeformDisintegrationRay, Enums.VelKozActions.VoidRift, Enums.VelKozActions.PlasmaFission)
		};
		Add<VelKozSummonPorosBehavior>(velkoz, false);

		FollowPlayerBehavior follow = Add<FollowPlayerBehavior>(velkoz, false);
		follow.followY = true;
		VelKozPlasmaFissionBehavior plasmaFission = Add<VelKozPlasmaFissionBehavior>(velkoz, false);
		plasmaFission.numTimesToShoot = 2;
		plasmaFission.timeToTrack = 0.6f;
		plasmaFission.followSpeed = 0.75f;
		plasmaFission.timeToWaitAfterShots = 0.5f;
		Add<VelKozChargePlasmaFissionBehavior>(velkoz, false).timeToCharge = 0.4f;
		Add<VelKozFirePlasmaFissionBehavior>(velkoz, false);
		VelKozVoidRiftBehavior voidRift = Add<VelKozVoidRiftBehavior>(velkoz, false);
		voidRift.timeToWaitBeforeMovingToLane = 0.5f;
		voidRift.timeToWaitBeforeMakingRift = 0.3f;
		voidRift.timeToWaitBeforeOpeningRift = 0.5f;
		voidRift.timeToWaitBeforeClosingRift = 0.3f;
		voidRift.timeToWaitBeforeSettingNewAction = 0.5f;
		Add<VelKozLifeformDisintegrationRayBehavior>(velkoz, false).timeToFireLaserFor = 1.5f;

		//	Quicker than the others: a slowed Blitzcrank (plasma fission, void rift) stops him coming, and he runs on.
		VelKozMoveTowardsPlayerBehavior movement = Add<VelKozMoveTowardsPlayerBehavior>(velkoz, false);
		movement.towardsSpeed = 1.5f;
		movement.awaySpeed = 0.5f;
		movement.shouldMove = true;
		velkoz.AddComponent<VelKozCollisionBehavior>();

		VelKozEntranceBehavior entrance = velkoz.AddComponent<VelKozEntranceBehavior>();
		entrance.timeToDelayEntrance = 0.5f;
		entrance.cameraShakeSpeed = 0.02f;
		entrance.timeToShakeCamera = 1.5f;
		entrance.velkozAnims = library;

		VelKozTossedBodyMovementBehavior tossed = Add<VelKozTossedBodyMovementBehavior>(velkoz, false);
		tossed.verticalMovementCurve = BossArc(0.25f);
		VelKozPunchedBodyMovementBehavior punched = Add<VelKozPunchedBodyMovementBehavior>(velkoz, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<VelKozBlinkAndDestroyBehavior>(velkoz, false).timeToBlinkFor = 1.5f;

		//	Off until his spawn has placed him: turning it on hides him until his entrance.
		Add<VelKozAnimationController>(velkoz, false);
		velkoz.SetActive(false);
		return velkoz;
	}

	static VelKozActionPhase VelKozPhase(params Enums.VelKozActions[] actions)
	{
		VelKozActionPhase phase = new VelKozActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	Plasma fission: the shot leaves Vel'Koz a little above his feet and flies along his lane until half a unit
	//	behind the camera (0.4 ahead of Blitzcrank), where it splits into two that fly up and down a lane.
	//	Its box is a tenth above the lane, where Blitzcrank's "projectile hit box" is.
	static GameObject PlasmaFission()
	{
		tk2dSpriteAnimation library = Library("plasmaFission", new List<tk2dSpriteAnimationClip>
		{
			Clip("plasma_fission_projectile", 4, 20f, true), Clip("plasma_fission_projectile_hit", 4, 20f, false), Clip("plasma_fission_projectile_fade", 2, 20f, false)
		});
		GameObject shot = SceneBuilder.Make("plasmaFission", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		shot.GetComponent<tk2dSpriteAnimator>().Library = library;
		Box(shot, new Vector3(0f, -0.03f, 0f), 0.1f, 0.04f);
		MissileMovementBehavior missile = Add<MissileMovementBehavior>(shot, false);
		missile.speed = 2f;
		missile.shouldExecuteCodeAtPoint = true;
		missile.pointRelativeToCameraToExecuteCodeAt = -0.5f;
		Add<UnspawnAfterAnimationCompleteBehavior>(shot, false).clip = "plasma_fission_projectile_fade";
		PlasmaFissionSlow(shot.AddComponent<PlasmaFissionCollisionBehavior>());
		shot.AddComponent<RemovePastBoundaryBehavior>();
		return shot;
	}

	static void PlasmaFissionSlow(PlasmaFissionCollisionBehavior collision)
	{
		collision.timeToSlowFor = 1f;
		collision.verticalSlowFactor = 0.5f;
		collision.horizontalSlowFactor = 0.75f;
	}

	//	One of the two halves of a split plasma fission: it flies a lane up or down, then breaks.
	static GameObject PlasmaFissionVertical()
	{
		tk2dSpriteAnimation library = Library("plasmaFissionVertical", new List<tk2dSpriteAnimationClip>
		{
			Clip("plasma_fission_vertical_projectile", 4, 20f, true), Clip("plasma_fission_vertical_projectile_hit", 4, 20f, false)
		});
		GameObject shot = SceneBuilder.Make("plasmaFissionVertical", null);
		Box(shot, new Vector3(0f, -0.03f, 0f), 0.06f, 0.06f);
		VerticalMovementForDistanceBehavior move = Add<VerticalMovementForDistanceBehavior>(shot, false);
		move.distanceToTravel = 0.15f;
		move.speed = 0.5f;
		move.flipOnNegative = true;
		PlasmaFissionSlow(shot.AddComponent<PlasmaFissionCollisionBehavior>());
		shot.AddComponent<RemovePastBoundaryBehavior>();
		tk2dSpriteAnimator sprite = Animated("sprite", shot.transform, library);
		Add<UnspawnAfterAnimationCompleteBehavior>(sprite.gameObject, false).clip = "plasma_fission_vertical_projectile_hit";
		return shot;
	}

	//	The reticle of a plasma fission being charged: its line runs right to the first grabbable thing in its way.
	static GameObject PlasmaFissionReticle()
	{
		tk2dSpriteAnimation library = Library("plasmaFissionReticle", new List<tk2dSpriteAnimationClip>
		{
			Clip("plasma_fission_reticle", 4, 20f, true), Clip("plasma_fission_reticle_end", 4, 20f, false)
		});
		GameObject reticle = SceneBuilder.Make("plasmaFissionReticle", null, typeof(tk2dTiledSprite), typeof(tk2dSpriteAnimator));
		reticle.GetComponent<tk2dSpriteAnimator>().Library = library;
		reticle.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(0f, 8f);
		Box(reticle, Vector3.zero, 0.01f, 0.04f);
		Sprite("end", reticle.transform);
		reticle.AddComponent<AimingReticleCollisionBehavior>().defaultLength = 400f;
		Add<UnspawnAfterAnimationCompleteBehavior>(reticle, false).clip = "plasma_fission_reticle_end";
		return reticle;
	}

	//	A void rift opens in Vel'Koz's lane just ahead of Blitzcrank; while it strikes, running into it (his "bump hit
	//	box") slows him.
	static GameObject VoidRift()
	{
		tk2dSpriteAnimation library = Library("voidRift", new List<tk2dSpriteAnimationClip>
		{
			Clip("void_rift_open", 6, 20f, false), Clip("void_rift_loop", 4, 20f, true), Clip("void_rift_close", 6, 20f, false)
		});
		tk2dSpriteAnimation hitLibrary = Library("voidRiftHit", new List<tk2dSpriteAnimationClip> { Clip("void_rift_hit", 10, 20f, false) });
		GameObject rift = SceneBuilder.Make("voidRift", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		rift.GetComponent<tk2dSpriteAnimator>().Library = library;
		Add<UnspawnAfterAnimationCompleteBehavior>(rift, false).clip = "void_rift_close";
		tk2dSpriteAnimator hit = Animated("hit", rift.transform, hitLibrary);
		Box(hit.gameObject, Vector3.zero, 0.3f, 0.08f);
		VoidRiftCollisionBehavior collision = hit.gameObject.AddComponent<VoidRiftCollisionBehavior>();
		collision.timeToSlowFor = 1.5f;
		collision.verticalSlowFactor = 0.5f;
		collision.playerHorizontalSlowFactor = 0.75f;
		collision.poroSlowFactor = 0.5f;
		return rift;
	}

	//	The lifeform disintegration ray: a beam from Vel'Koz along his lane to the left of the screen, a seventh of a
	//	unit above the lane; it stuns Blitzcrank while his "laser beam hit box" is in it (its box is a tenth above the
	//	lane, where his is: it meets him only in its lane).
	static GameObject LifeformDisintegrationRay()
	{
		GameObject ray = SceneBuilder.Make("lifeformDisintegrationRay", null, typeof(tk2dSprite));
		Box(ray, new Vector3(0f, -0.047f, 0f), 2.1f, 0.04f);
		Add<FollowTargetScript>(ray, false);
		ray.AddComponent<LifeformDisintegrationRayCollisionBehavior>();
		return ray;
	}
}
