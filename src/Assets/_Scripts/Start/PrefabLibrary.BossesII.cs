using UnityEngine;
using System.Collections.Generic;

//	The prefabs of Veigar, Gangplank, Twitch and Vel'Koz, and of their attacks, each by the name their scripts pool it
//	under. A boss's prefabs come in its bundle (its blink-and-destroy clears them when it is beaten).
//	A boss is saved inactive: its pool wakes it where its spawn puts it, so that its entrance starts from there.
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabII(string name)
	{
		switch (name)
		{
		case "veigar":
			return Asset(name, Veigar);
		case "veigarBalloons":
			return Asset(name, VeigarBalloons);
		case "primordialBurst":
			return Asset(name, PrimordialBurst);
		case "primordialBurstHit":
			return Asset(name, delegate { return FollowingEffect(name, "primordial_burst_hit"); });
		case "veigarFatPoroEffect":
			return Asset(name, delegate { return FollowingEffect(name, "fat_poro_effect"); });
		case "eventHorizon":
			return Asset(name, EventHorizon);
		}
		return null;
	}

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

	//	The hop a tossed boss makes while Blitzcrank winds up his uppercut, and the flight and bounces of the punch.
	static AnimationCurve TossCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.25f), new Keyframe(1f, 0f));
	}

	static AnimationCurve PunchCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.35f, 0.3f), new Keyframe(0.7f, 0f), new Keyframe(0.85f, 0.08f),
			new Keyframe(1f, 0f), new Keyframe(1.12f, 0.03f), new Keyframe(1.25f, 0f), new Keyframe(2f, 0f));
	}

	//	An effect that plays its clip once where it was put (following its target when one is given), then goes back to its pool.
	static GameObject FollowingEffect(string name, string clip)
	{
		tk2dSpriteAnimation library = Library(name, new List<tk2dSpriteAnimationClip> { Clip(clip, 6, 20f, false) });
		GameObject effect = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = library;
		Add<FollowTargetScript>(effect, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = clip;
		return effect;
	}

	//	Veigar: he floats in on his balloons and drops into the middle lane, then, phase by phase (one a hit), summons
	//	the poros, fattens a lane of them, walls lanes off with event horizons and fires primordial bursts at Blitzcrank.
	//	Each poro grabbed brings him closer; three a phase bring him within the grab's reach. Three hits beat him.
	static GameObject Veigar()
	{
		Bundle("Veigar", "veigar", "veigarBalloons", "primordialBurst", "primordialBurstHit", "veigarFatPoroEffect", "eventHorizon");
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

		GameObject veigar = BossRoot("veigar", 0.3f);
		Transform sprites = SceneBuilder.Make("sprites", veigar.transform).transform;
		BossBody(sprites, library);
		Animated("primordialBurstCharge", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("spellCastEffect", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		VeigarBossManager manager = Add<VeigarBossManager>(veigar, false);
		manager.maxHealth = 3;
		manager.timeBeforeNewPhase = 1.5f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeFatPoro = 1.5f;
		manager.timeBeforeEventHorizon = 1.5f;
		manager.timeBeforePrimordialBurst = 1.5f;
		manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
		manager.phases = new VeigarActionPhase[]
		{
			VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.PrimordialBurst, Enums.VeigarActions.FatPoro),
			VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.EventHorizon, Enums.VeigarActions.PrimordialBurst),
			VeigarPhase(Enums.VeigarActions.SummonPoros, Enums.VeigarActions.FatPoro, Enums.VeigarActions.EventHorizon, Enums.VeigarActions.PrimordialBurst)
		};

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
		veigar.AddComponent<VeigarCollisionBehavior>();

		VeigarEntranceBehavior entrance = veigar.AddComponent<VeigarEntranceBehavior>();
		entrance.timeToDelayEntrance = 0.5f;
		entrance.cameraShakeSpeed = 0.02f;
		entrance.timeToShakeCamera = 1f;
		entrance.destinationCameraOffset = 0.9f;
		entrance.timeToArriveAtDestination = 2f;
		entrance.fallingDestinationY = 0.35f;
		entrance.timeToStartFalling = 1f;
		entrance.fallingGravity = 0.01f;

		VeigarTossedBodyMovementBehavior tossed = Add<VeigarTossedBodyMovementBehavior>(veigar, false);
		tossed.verticalMovementCurve = TossCurve();
		VeigarPunchedBodyMovementBehavior punched = Add<VeigarPunchedBodyMovementBehavior>(veigar, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = PunchCurve();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<VeigarBlinkAndDestroyBehavior>(veigar, false).timeToBlinkFor = 1.5f;

		//	Off until the spawn has placed him: turning it on starts his entrance (and stops his lane movement).
		Add<VeigarAnimationController>(veigar, false);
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
}
