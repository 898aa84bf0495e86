using UnityEngine;
using System.Collections.Generic;

//	The game prefabs that PrefabManager pools, each by its name: the player, the poros, Baron Nashor, the background,
//	the title cards, and the pickups, coins, texts and effects of a run.
//	Sizes are in world units (the game camera sees 2 units high); the game screen's lanes are 0.15 apart (lanes[1] at
//	y 0.2 down to lanes[5] at y -0.4), so a hit box less than a lane high meets only what runs in its own lane.
public static partial class PrefabLibrary
{
	static GameObject BuildGamePrefab(string name)
	{
		switch (name)
		{
		case "blitzcrank":
			return Asset(name, Blitzcrank);
		case "poro":
			return Asset(name, Poro);
		case "gameScreenBackground":
			return Asset(name, GameScreenBackground);
		case "bossTitleCardNGUI":
		case "bossTitleCardNGUI-zh_CN":
			return Asset(name, BossTitleCard);
		case "levelTitleCard":
			return Asset(name, LevelTitleCard);
		case "hitFlash":
			return Asset(name, delegate { return Effect("hitFlash", "hit_flash", false); });
		case "poroGrabPoof":
			return Asset(name, delegate { return Effect("poroGrabPoof", "poof", true); });
		case "poroGrabCoin":
			return Asset(name, PoroGrabCoin);
		case "coinTrail":
			//	Its trail is gone before the sparkles are (0.3 s after the coins, PoroGrabCoin): the coins' magnet returns it between.
			return Asset(name, delegate
			{
				TrailRenderer trail = SceneBuilder.Make<TrailRenderer>("coinTrail", null);
				trail.time = 0.2f;
				return trail.gameObject;
			});
		case "plusGoldNGUI":
		case "bonusPointsNGUI":
			return Asset(name, delegate { return BonusText(name); });
		case "lifeLostIndicator":
		case "extraLife":
			return Asset(name, delegate { return RisingIndicator(name); });
		case "extraLifePickup":
			return Asset(name, delegate { return Pickup(name, typeof(ExtraLifePickupCollisionBehavior)); });
		case "powerup":
			return Asset(name, delegate { return Pickup(name, typeof(PowerupCollisionBehavior)); });
		case "poroSnaxPickup":
			return Asset(name, delegate { return Pickup(name, typeof(PoroSnaxPickupCollisionBehavior)); });
		case "standBehindBraumPickup":
			return Asset(name, delegate { return Pickup(name, typeof(StandBehindBraumPickupCollisionBehavior)); });
		case "tinyPoroSnax":
			return Asset(name, TinyPoroSnax);
		case "poroSnaxEffect":
			return Asset(name, delegate { return SceneBuilder.Make(name, null, typeof(tk2dSprite)); });
		case "standBehindBraum":
			return Asset(name, StandBehindBraum);
		case "powerupCollect":
			return Asset(name, delegate { return Effect(name, "powerup_collect", true); });
		case "poroTeleportBeam":
			return Asset(name, delegate { return Effect(name, "teleport_beam", true); });
		case "angelPoro":
			return Asset(name, AngelPoro);
		case "resultsScreenPoro":
			return Asset(name, ResultsScreenPoro);
		case "resultsScreenUrf":
			return Asset(name, ResultsScreenUrf);
		case "magePoroBeam":
			return Asset(name, MagePoroBeam);
		}
		return null;
	}

	//	A clip of blank frames; wrap Loop where the scripts treat it as a loop, else Once.
	static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, bool loop)
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = name;
		clip.fps = fps;
		clip.wrapMode = loop ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
		clip.frames = new tk2dSpriteAnimationFrame[frames];
		for (int i = 0; i < frames; i++)
		{
			clip.frames[i] = new tk2dSpriteAnimationFrame();
		}
		return clip;
	}

	//	An animation library (an asset the animators of every clone share).
	static tk2dSpriteAnimation Library(string name, List<tk2dSpriteAnimationClip> clips)
	{
		GameObject library = Asset("library " + name, delegate
		{
			GameObject obj = SceneBuilder.Make(name, null, typeof(tk2dSpriteAnimation));
			obj.GetComponent<tk2dSpriteAnimation>().clips = clips.ToArray();
			return obj;
		});
		return library.GetComponent<tk2dSpriteAnimation>();
	}

	//	A sprite (tk2dSprite and its MeshRenderer).
	static GameObject Sprite(string name, Transform parent)
	{
		return SceneBuilder.Make(name, parent, typeof(tk2dSprite));
	}

	//	A sprite played by an animator of the library.
	static tk2dSpriteAnimator Animated(string name, Transform parent, tk2dSpriteAnimation library)
	{
		tk2dSpriteAnimator animator = SceneBuilder.Make(name, parent, typeof(tk2dSprite), typeof(tk2dSpriteAnimator)).GetComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		return animator;
	}

	static T Add<T>(GameObject obj, bool enabled) where T : Behaviour
	{
		T behaviour = obj.AddComponent<T>();
		behaviour.enabled = enabled;
		return behaviour;
	}

	//	A trigger box in the plane of the screen.
	static BoxCollider Box(GameObject obj, Vector3 center, float width, float height)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = center;
		box.size = new Vector3(width, height, 1f);
		return box;
	}

	static ParticleSystem Particles(string name, Transform parent)
	{
		return SceneBuilder.Make(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
	}

	static void Position(GameObject obj, float x, float y, float z)
	{
		obj.transform.localPosition = new Vector3(x, y, z);
	}

	//	Blitzcrank: his animated body parts, the grab on its chain, the hit boxes poros and attacks meet, and the
	//	behaviours of his movement and of what can befall him (off until something turns them on).
	static GameObject Blitzcrank()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] parts = { "head", "body", "left_arm", "right_arm", "legs" };
		foreach (string part in parts)
		{
			//	Fourteen frames: the controller places the head, arms, door and smoke for each.
			clips.Add(Clip("run_" + part, 14, 20f, true));
			clips.Add(Clip("victory_walk_" + part, 14, 20f, true));
		}
		clips.Add(Clip("cupcake_run_body", 14, 30f, true));
		clips.Add(Clip("stumble_blank", 1, 20f, true));
		clips.Add(Clip("stumble_body", 8, 20f, true));
		clips.Add(Clip("cupcake_stumble_body", 8, 20f, true));
		clips.Add(Clip("grab_right_arm", 6, 30f, false));
		clips.Add(Clip("end_grab_right_arm", 4, 30f, false));
		clips.Add(Clip("cupcake_bump_body", 6, 20f, false));
		string[] tossed = { "minion", "boss" };
		foreach (string t in tossed)
		{
			clips.Add(Clip(t + "_toss", 6, 20f, false));
			clips.Add(Clip(t + "_uppercut", 6, 20f, false));
			clips.Add(Clip(t + "_uppercut_end", 8, 20f, false));
		}
		//	The boss uppercut's end names its sprites: PunchEffectBackgroundManager closes a beaten boss's background (and
		//	counts the boss beaten) once the seventh, "uppercut-07", shows.
		tk2dSpriteAnimationClip uppercutEnd = clips[clips.Count - 1];
		for (int i = 0; i < uppercutEnd.frames.Length; i++)
		{
			uppercutEnd.frames[i].spriteName = "blitz-boss-uppercut-0" + (i + 1);
		}
		clips.Add(Clip("freezing_body", 6, 20f, false));
		clips.Add(Clip("freezing_body_behind", 6, 20f, false));
		//	Frozen, each tap but the last (FrozenBehavior.numTapsToFree 5) shakes him: shakes 1 to 4.
		for (int i = 0; i <= 4; i++)
		{
			clips.Add(Clip("frozen_body_" + i, 1, 20f, true));
			clips.Add(Clip("frozen_shake_body_" + i, 4, 20f, false));
		}
		clips.Add(Clip("unfreeze_body", 6, 20f, false));
		clips.Add(Clip("stop_running", 6, 20f, false));
		clips.Add(Clip("victory_body", 8, 20f, false));
		clips.Add(Clip("victory_legs", 8, 20f, false));
		clips.Add(Clip("victory_stand_body", 8, 20f, true));
		clips.Add(Clip("victory_jump", 8, 20f, false));
		string[] expressions = { "happy", "hit", "miss", "panic" };
		foreach (string expression in expressions)
		{
			clips.Add(Clip("head_expression_" + expression, 4, 20f, true));
		}
		clips.Add(Clip("flash", 4, 30f, false));
		clips.Add(Clip("shock", 4, 30f, false));
		clips.Add(Clip("vortex", 6, 30f, false));
		clips.Add(Clip("slowed_effect", 6, 20f, true));
		clips.Add(Clip("slowed_effect_dissipate", 4, 20f, false));
		clips.Add(Clip("light_column_appear", 6, 20f, false));
		clips.Add(Clip("light_column_loop", 6, 20f, true));
		clips.Add(Clip("light_column_disappear", 6, 20f, false));
		tk2dSpriteAnimation library = Library("blitzcrank", clips);

		GameObject player = SceneBuilder.Make("blitzcrank", null);
		Position(player, 0f, -0.1f, 0f);

		Transform sprites = SceneBuilder.Make("sprites", player.transform).transform;
		Animated("head", sprites, library);
		tk2dSpriteAnimator body = Animated("body", sprites, library);
		Animated("left arm", sprites, library);
		tk2dSpriteAnimator rightArm = Animated("right arm", sprites, library);
		Animated("legs", sprites, library);

		//	Where the grab leaves and comes back to, on the right arm's fist.
		Position(SceneBuilder.Make("grab position", rightArm.transform), 0.12f, 0.06f, 0f);

		tk2dSpriteAnimator flash = Animated("flash", body.transform, library);
		Add<SetInvisibleAfterAnimationCompleteBehavior>(flash.gameObject, false).clip = "flash";
		Transform door = Sprite("door", body.transform).transform;
		tk2dSpriteAnimator vortex = Animated("vortex", door, library);
		vortex.GetComponent<MeshRenderer>().enabled = false;
		Particles("chunks", SceneBuilder.Make("smallIceChunksLeft", body.transform).transform);
		Particles("chunks", SceneBuilder.Make("smallIceChunksRight", body.transform).transform);

		Particles("smoke 1", sprites);
		Particles("smoke 2", sprites);

		GameObject chain = SceneBuilder.Make("chain", sprites, typeof(tk2dTiledSprite));
		chain.GetComponent<MeshRenderer>().enabled = false;
		Add<GrabChainScaleBehavior>(chain, false);

		Position(Sprite("shadow", sprites), 0f, -0.08f, 0.01f);
		tk2dSpriteAnimator shock = Animated("shock", sprites, library);
		Add<SetInvisibleAfterAnimationCompleteBehavior>(shock.gameObject, false).clip = "shock";
		Particles("slowed smoke", sprites).enableEmission = false;
		tk2dSpriteAnimator slowedEffect = Animated("slowed effect", sprites, library);
		slowedEffect.GetComponent<MeshRenderer>().enabled = false;

		//	The grab: it flies out in the player's lane, catches what it meets, and pulls it back.
		GameObject grab = SceneBuilder.Make("grab", player.transform, typeof(tk2dSprite));
		Position(grab, 0.1f, 0f, -0.01f);
		Box(grab, Vector3.zero, 0.08f, 0.06f);
		//	It holds still 0.4 s at the end of its flight: the squeeze of a poro it caught (0.2 s, from a quarter into the
		//	wait) ends while the poro is still in the grab, where its row's last poro is counted for the pickups.
		GrabExpandBehavior expand = Add<GrabExpandBehavior>(grab, false);
		expand.originalTimeToWaitAfterMiss = 0.4f;
		GrabRetractBehavior retract = Add<GrabRetractBehavior>(grab, false);
		retract.powerupSlowPoint = 1f;
		grab.AddComponent<GrabCollisionBehavior>();
		Sprite("sprite", grab.transform).GetComponent<MeshRenderer>().enabled = false;

		//	What a poro meets: his body (a caught poro goes in there), his chest (a poro running into it is bumped back),
		//	and the boxes that obstacles and projectiles hit.
		GameObject poroHitBox = SceneBuilder.Make("poro hit box", player.transform);
		Position(poroHitBox, 0.05f, 0f, 0f);
		Box(poroHitBox, Constants.instance.PORO_HIT_BOX_CENTER, Constants.instance.PORO_HIT_BOX_SIZE.x, Constants.instance.PORO_HIT_BOX_SIZE.y);
		poroHitBox.AddComponent<ResizeForUpgrade>();
		Box(SceneBuilder.Make("bump hit box", player.transform), new Vector3(0.12f, 0f, 0f), 0.06f, 0.08f);
		Box(SceneBuilder.Make("obstacle hit box", player.transform), new Vector3(0.05f, 0f, 0f), 0.12f, 0.08f);
		Box(SceneBuilder.Make("ground obstacle hit box", player.transform), new Vector3(0.05f, -0.05f, 0f), 0.12f, 0.04f);
		Box(SceneBuilder.Make("projectile hit box", player.transform), new Vector3(0f, 0.1f, 0f), 0.15f, 0.25f);
		//	What Singed's poison trail meets: his feet; what Lulu's stun shots meet while he is a cupcake; where Gangplank's
		//	cannonballs fall on him, and what runs into a cannonball's hole.
		Box(SceneBuilder.Make("poison trail hit box", player.transform), new Vector3(0.05f, 0f, 0f), 0.12f, 0.06f);
		Box(SceneBuilder.Make("cupcake projectile hit box", player.transform), new Vector3(0f, 0.08f, 0f), 0.1f, 0.12f);
		Box(SceneBuilder.Make("cannonball hit box", player.transform), new Vector3(0.05f, 0.05f, 0f), 0.1f, 0.1f);
		Box(SceneBuilder.Make("hole hit box", player.transform), new Vector3(0.05f, -0.02f, 0f), 0.06f, 0.03f);

		PunchEffectBackground(player.transform);
		PowerupWave(player.transform);
		tk2dSpriteAnimator lightColumn = Animated("light column", player.transform, library);
		lightColumn.GetComponent<MeshRenderer>().enabled = false;
		Add<PowerupLightColumnAnimationBehavior>(lightColumn.gameObject, false);

		BlitzcrankAnimationController controller = player.AddComponent<BlitzcrankAnimationController>();
		controller.timeToCloseDoor = 0.3f;
		controller.timeToBlinkWhenHit = 1.5f;
		controller.timeBetweenBlinkStates = 0.1f;

		//	He moves between the top lane and the bottom one.
		BoundedMovement bounds = player.AddComponent<BoundedMovement>();
		bounds.DEFAULT_TOP_BOUND = Levels.LaneHeights[1];
		bounds.DEFAULT_BOTTOM_BOUND = Levels.LaneHeights[Constants.instance.NUM_LANES];
		//	On frozen ground (Lissandra's) he speeds up and slows down over time instead of at once.
		PlayerMovementBehavior movement = player.AddComponent<PlayerMovementBehavior>();
		movement.frozenAcceleration = 3f;
		movement.frozenDeceleration = 3f;
		MoveToLaneBehavior moveToLane = Add<MoveToLaneBehavior>(player, false);
		moveToLane.currentLane = 3;
		moveToLane.isPlayer = true;
		moveToLane.timeToArriveAtDestinationLane = 0.3f;
		player.AddComponent<LocalTimeScale>();
		player.AddComponent<RunAlongTrackBehavior>();
		player.AddComponent<AdjustZPositionBasedOnYPosition>();
		ShadowBehavior shadow = player.AddComponent<ShadowBehavior>();
		shadow.baseY = -0.08f;

		Afflictions(player);
		return player;
	}

	//	The colours a poro comes in (PoroRunFramerateBehavior names its clips after them).
	static readonly string[] poroColors = { "white", "tan", "brown", "armor", "mage", "fire", "ghost", "pirate", "war_mage", "fat", "poison", "angel" };

	static tk2dSpriteAnimation PoroLibrary()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] graffitis = { string.Empty, "_graffiti" };
		string[] tongues = { "no", "small", "big" };
		string[] sleeps = { string.Empty, "_sleep" };
		string[] grabbers = { string.Empty, "_nautilus" };
		string[] stuffers = { string.Empty, "_thresh", "_nautilus" };
		foreach (string color in poroColors)
		{
			clips.Add(Clip(color + "_idle", 4, 10f, true));
			clips.Add(Clip(color + "_fling_hold", 4, 20f, true));
			clips.Add(Clip(color + "_fling_toss", 4, 20f, true));
			clips.Add(Clip(color + "_fling_land", 4, 20f, false));
			foreach (string graffiti in graffitis)
			{
				clips.Add(Clip(color + "_bump_run" + graffiti, 8, 15f, true));
				clips.Add(Clip(color + "_sleep" + graffiti, 4, 10f, true));
				clips.Add(Clip(color + "_bump_jump_not_shocked" + graffiti, 6, 30f, false));
				foreach (string tongue in tongues)
				{
					clips.Add(Clip(color + "_run_" + tongue + "_tongue" + graffiti, 8, 20f, true));
				}
				foreach (string sleep in sleeps)
				{
					foreach (string grabber in grabbers)
					{
						clips.Add(Clip(color + sleep + "_pre_squeeze" + grabber + graffiti, 4, 30f, false));
						clips.Add(Clip(color + sleep + "_squeeze" + grabber + graffiti, 6, 30f, false));
						clips.Add(Clip(color + sleep + "_pull" + grabber + graffiti, 4, 30f, false));
					}
					foreach (string stuffer in stuffers)
					{
						clips.Add(Clip(color + sleep + "_stuff" + stuffer + graffiti, 6, 20f, false));
					}
				}
			}
		}
		clips.Add(Clip("ghost_intro_bump_run", 8, 15f, true));
		//	What a special poro wears (armor, cape, mustache, trap, pirate bag, minion) reads the poro's frame from its
		//	sprite's name: the last two digits while it jumps when bumped or is squeezed, pulled and stuffed ("grab" in
		//	the name), the last digit (1 to 4) while it runs back bumped.
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			for (int i = 0; i < clip.frames.Length; i++)
			{
				if (clip.name.Contains("bump_jump"))
				{
					clip.frames[i].spriteName = string.Format("poro-bump-jump-{0:00}", i + 1);
				}
				else if (clip.name.Contains("bump_run"))
				{
					clip.frames[i].spriteName = string.Format("poro-bump-run-{0}", i % 4 + 1);
				}
				else if (clip.name.Contains("squeeze") || clip.name.Contains("pull") || clip.name.Contains("stuff"))
				{
					clip.frames[i].spriteName = string.Format("poro-grab-{0:00}", i + 1);
				}
			}
		}
		clips.Add(Clip("teleport_base", 6, 20f, false));
		//	The power-up's wave reads how far a poro's beam has come from its sprite's name (poro-teleportNN, the frame after its 13th letter).
		tk2dSpriteAnimationClip beam = Clip("teleport_beam_appear", 8, 20f, false);
		for (int i = 0; i < beam.frames.Length; i++)
		{
			beam.frames[i].spriteName = string.Format("poro-teleport{0:00}", i + 1);
		}
		clips.Add(beam);
		clips.Add(Clip("fire_run_flames", 8, 20f, true));
		clips.Add(Clip("poison_cloud_on", 6, 20f, false));
		clips.Add(Clip("poison_cloud_off", 6, 20f, false));
		return Library("poro", clips);
	}

	//	A poro: it runs along its lane towards the player (slower than he runs), is bumped back when it runs into him,
	//	caught by his grab, and costs a life if it gets past him. The special poros' behaviours are on every poro,
	//	off until PoroSpawn turns on those of its kind.
	static GameObject Poro()
	{
		tk2dSpriteAnimation library = PoroLibrary();
		GameObject poro = SceneBuilder.Make("poro", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		poro.tag = "poro";
		poro.layer = 8;
		poro.GetComponent<tk2dSpriteAnimator>().Library = library;
		Box(poro, Vector3.zero, 0.2f, 0.1f);

		Position(Sprite("shadow", poro.transform), 0f, -0.08f, 0.01f);
		tk2dSpriteAnimator flame = Animated("flame", poro.transform, library);
		flame.GetComponent<MeshRenderer>().enabled = false;
		GameObject barrier = SceneBuilder.Make("barrier", poro.transform);
		Sprite("front", barrier.transform).GetComponent<MeshRenderer>().enabled = false;
		Sprite("back", barrier.transform).GetComponent<MeshRenderer>().enabled = false;
		GameObject mustache = Sprite("mustache", poro.transform);
		mustache.GetComponent<MeshRenderer>().enabled = false;
		GameObject cape = Sprite("cape", poro.transform);
		cape.GetComponent<MeshRenderer>().enabled = false;
		GameObject mageCap = Sprite("mage cap", poro.transform);
		mageCap.GetComponent<MeshRenderer>().enabled = false;
		Sprite("mage bubble", poro.transform).GetComponent<MeshRenderer>().enabled = false;
		Sprite("shield bubble", poro.transform).GetComponent<MeshRenderer>().enabled = false;
		Animated("teleport base", poro.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("teleport beam", poro.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Sprite("pirate bag", poro.transform).GetComponent<MeshRenderer>().enabled = false;
		GameObject trap = Sprite("trap", poro.transform);
		trap.GetComponent<MeshRenderer>().enabled = false;
		Sprite("rope", trap.transform).GetComponent<MeshRenderer>().enabled = false;
		tk2dSpriteAnimator poisonCloud = Animated("poison cloud", poro.transform, library);
		poisonCloud.GetComponent<MeshRenderer>().enabled = false;
		Particles("ghost particles", poro.transform);

		FirePoroOnOffBehavior fire = Add<FirePoroOnOffBehavior>(flame.gameObject, false);
		fire.timeToStayOn = 1f;
		fire.timeToStayOff = 1f;
		barrier.AddComponent<BarrieredPoroBehavior>();
		Add<PoroMustacheBehavior>(mustache, false);
		Add<PoroCapeBehavior>(cape, false);
		Add<PoroMageCapBehavior>(mageCap, false);
		poisonCloud.gameObject.AddComponent<PoisonPoroCloudBehavior>();

		poro.AddComponent<IAmPoroBehavior>();
		poro.AddComponent<LocalTimeScale>();
		MoveToLaneBehavior moveToLane = poro.AddComponent<MoveToLaneBehavior>();
		moveToLane.timeToArriveAtDestinationLane = 0.3f;
		poro.AddComponent<RunAwayFromPlayerBehavior>();
		Add<RunBackToRightSideBehavior>(poro, false);
		Add<RunAlongTrackBehavior>(poro, false);
		poro.AddComponent<PoroRunFramerateBehavior>();
		poro.AddComponent<ShadowBehavior>().baseY = -0.08f;
		poro.AddComponent<AdjustZPositionBasedOnYPosition>();
		OscillatingMovementBehavior oscillation = Add<OscillatingMovementBehavior>(poro, false);
		oscillation.movementCurve = AnimationCurve.EaseInOut(0f, -1f, 1f, 1f);
		oscillation.timeToExecuteCurve = 1f;
		Add<IcePoroBehavior>(poro, false);
		Add<ArmoredPoroBehavior>(poro, false);
		PiratePoroBehavior pirate = Add<PiratePoroBehavior>(poro, false);
		pirate.numHits = 2;
		pirate.numCoinsPerHit = 2;
		Add<TrapPoroBehavior>(poro, false);
		FatPoroSpeedBehavior fat = Add<FatPoroSpeedBehavior>(poro, false);
		fat.timeToRun = 1f;
		fat.timeToStop = 0.5f;
		fat.startsRunning = true;
		PoisonPoroBehavior poison = Add<PoisonPoroBehavior>(poro, false);
		poison.timeToStayOn = 1f;
		poison.timeToStayOff = 1f;
		Add<MagePoroBehavior>(poro, false).beamTime = 0.3f;
		Add<ShieldedPoroBehavior>(poro, false).timeToReenableShieldability = 1f;
		PoroFlungMovementBehavior flung = Add<PoroFlungMovementBehavior>(poro, false);
		flung.airTime = 0.6f;
		flung.staticTime = 0.3f;
		flung.relativeLandXPos = 1f;
		flung.airCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 0f));
		Add<PoroSnaxBehavior>(poro, false).timeToLast = 5f;
		Add<FollowTargetScript>(poro, false);
		//	Urf's flip throws the poro he scooped back over his head.
		MoveAlongCurveBehavior flip = Add<MoveAlongCurveBehavior>(poro, false);
		flip.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, -0.3f));
		flip.timeToMoveFor = 0.5f;
		flip.xMovementFactor = -0.5f;
		flip.yMovementFactor = 1f;
		MoveToPositionRelativeToTargetBehavior moveToPosition = Add<MoveToPositionRelativeToTargetBehavior>(poro, false);
		moveToPosition.moveX = true;
		moveToPosition.timeToArriveAtDestination = 0.5f;
		FadeInOrOutSpriteBehavior fade = Add<FadeInOrOutSpriteBehavior>(poro, false);
		fade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		PoroCollisionBehavior collision = poro.AddComponent<PoroCollisionBehavior>();
		collision.fatSlowTime = 2f;
		collision.poisonSlowTime = 2f;
		poro.AddComponent<RemovePastBoundaryBehavior>();
		return poro;
	}

	//	An effect that plays its clip once and goes back to its pool (its UnspawnAfterAnimationCompleteBehavior is turned
	//	on by who spawns it); one that follows the camera (a FollowTargetScript its spawner aims) if it should.
	static GameObject Effect(string name, string clip, bool follow)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip(clip, 6, 30f, false));
		GameObject effect = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = Library(name, clips);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = clip;
		if (follow)
		{
			Add<FollowTargetScript>(effect, false);
		}
		return effect;
	}

	//	The gold a caught poro drops: coins that burst out, hang, then fly to the gold counter with trails.
	static GameObject PoroGrabCoin()
	{
		GameObject coins = SceneBuilder.Make("poroGrabCoin", null, typeof(ParticleSystem));
		Particles("sparkles", coins.transform).startLifetime = 0.3f;
		PoroGrabCoinMagnetManagerBehavior magnet = Add<PoroGrabCoinMagnetManagerBehavior>(coins, false);
		magnet.numCoins = 3;
		magnet.timeToComeToStop = 0.25f;
		magnet.timeToWaitBeforeMagnet = 0.15f;
		magnet.timeToArriveAtUI = 0.4f;
		magnet.slowDownSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		magnet.magnettingSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		magnet.initialPoints = new Vector3[7];
		for (int i = 0; i < magnet.initialPoints.Length; i++)
		{
			magnet.initialPoints[i] = new Vector3(0.04f * (i - 3), 0.05f * (i % 2), 0f);
		}
		magnet.startPositionRandomness = 0.02f;
		magnet.timeBetweenStaggers = 0.04f;
		magnet.initialSparkleEmissionRate = 20;
		magnet.trailSparkleEmissionRate = 40;
		return coins;
	}

	//	A text that rises over the game and fades out ("+5 gold"): NGUI, put under the Text Effect Panel by who spawns it.
	static GameObject BonusText(string name)
	{
		GameObject text = SceneBuilder.Make(name, null);
		SceneBuilder.Label("text", text.transform, string.Empty);
		BonusTextEffectBehavior effect = Add<BonusTextEffectBehavior>(text, false);
		effect.riseSpeed = 60f;
		effect.fadeDelay = 0.5f;
		effect.fadeTime = 0.5f;
		return text;
	}

	//	A heart that rises over the player and fades: a life lost, or won.
	static GameObject RisingIndicator(string name)
	{
		GameObject indicator = SceneBuilder.Make(name, null, typeof(tk2dSprite));
		ExtraLifeMovementBehavior movement = Add<ExtraLifeMovementBehavior>(indicator, false);
		movement.riseSpeed = 0.3f;
		movement.timeToLive = 1f;
		return indicator;
	}

	//	A pickup a caught row of poros leaves (an extra life, Braum, poro snax, the power-up): it falls into its lane and
	//	runs along it to be grabbed (it acts when it reaches the player) or bumped back.
	static GameObject Pickup(string name, System.Type collision)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip(name, 8, 20f, true));
		GameObject pickup = SceneBuilder.Make(name, null);
		pickup.layer = 8;
		Box(pickup, Vector3.zero, 0.15f, 0.1f);
		Animated("sprite", pickup.transform, Library(name, clips));
		Position(Sprite("shadow", pickup.transform), 0f, -0.08f, 0.01f);
		pickup.AddComponent<LocalTimeScale>();
		Add<MoveToLaneBehavior>(pickup, false).timeToArriveAtDestinationLane = 0.3f;
		Add<RunAwayFromPlayerBehavior>(pickup, false);
		Add<RunAlongTrackBehavior>(pickup, false);
		Add<FollowTargetScript>(pickup, false);
		FallToLaneBehavior fall = Add<FallToLaneBehavior>(pickup, false);
		fall.timeToReachEdge = 0.75f;
		fall.xPositionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		fall.yPositionCurve = new AnimationCurve(new Keyframe(0f, 0.3f), new Keyframe(0.5f, 0.4f), new Keyframe(1f, 0f));
		Add<ShadowBehavior>(pickup, false);
		Add<AdjustZPositionBasedOnYPosition>(pickup, false);
		Add<PowerupBumpBehavior>(pickup, false);
		pickup.AddComponent(collision);
		pickup.AddComponent<RemovePastBoundaryBehavior>();
		return pickup;
	}

	//	A poro snack that flies from the player to a poro, which then glitters (PoroSnaxBehavior).
	static GameObject TinyPoroSnax()
	{
		GameObject snax = SceneBuilder.Make("tinyPoroSnax", null, typeof(tk2dSprite));
		MoveToPositionRelativeToTargetBehavior move = Add<MoveToPositionRelativeToTargetBehavior>(snax, false);
		move.moveX = true;
		move.moveY = true;
		move.timeToArriveAtDestination = 0.4f;
		return snax;
	}

	//	Braum, who runs in and stands behind the player for a while: poros that reach him are bumped back.
	static GameObject StandBehindBraum()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("stand_behind_braum_entrance", 8, 20f, false));
		clips.Add(Clip("stand_behind_braum_idle", 8, 20f, true));
		clips.Add(Clip("stand_behind_braum_disappear", 8, 20f, false));
		GameObject braum = SceneBuilder.Make("standBehindBraum", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		braum.tag = "standBehindBraum";
		braum.GetComponent<tk2dSpriteAnimator>().Library = Library("standBehindBraum", clips);
		Box(braum, Vector3.zero, 0.2f, 0.1f);
		Sprite("shadow", braum.transform);
		braum.AddComponent<LocalTimeScale>();
		StayInPositionRelativeToTargetBehavior stay = Add<StayInPositionRelativeToTargetBehavior>(braum, false);
		stay.moveX = true;
		MoveToPositionRelativeToTargetBehavior move = Add<MoveToPositionRelativeToTargetBehavior>(braum, false);
		move.moveX = true;
		move.timeToArriveAtDestination = 0.25f;
		return braum;
	}

	//	The Guardian Angel's poro, that flies to the player and revives him.
	static GameObject AngelPoro()
	{
		GameObject angel = SceneBuilder.Make("angelPoro", null, typeof(tk2dSprite));
		Add<AngelPoroMovementBehavior>(angel, false).speed = 2f;
		return angel;
	}

	//	The ground the run goes over: BackgroundManager (each area's look) and the four chunks of ground it lays out and
	//	loops as the camera passes, each with the sprites, animations and weather it sets for its area.
	static GameObject GameScreenBackground()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] sides = { "left", "right" };
		foreach (Enums.BackgroundAreas area in System.Enum.GetValues(typeof(Enums.BackgroundAreas)))
		{
			string prefix = area.ToString().ToLower() + "_";
			foreach (string side in sides)
			{
				clips.Add(Clip(prefix + "bottom_extra_" + side, 8, 10f, true));
				clips.Add(Clip(prefix + "transition_bottom_extra_" + side, 8, 10f, true));
				clips.Add(Clip(prefix + "transition_fence_top_" + side, 8, 10f, true));
				clips.Add(Clip(prefix + "transition_fence_bottom_" + side, 8, 10f, true));
				for (int fence = 1; fence <= 2; fence++)
				{
					clips.Add(Clip(prefix + "fence_top_" + fence + "_" + side, 8, 10f, true));
					clips.Add(Clip(prefix + "fence_bottom_" + fence + "_" + side, 8, 10f, true));
				}
			}
		}
		clips.Add(Clip("ice_appear", 6, 20f, false));
		clips.Add(Clip("ice_disappear", 6, 20f, false));
		tk2dSpriteAnimation library = Library("gameScreenBackground", clips);

		GameObject backgrounds = SceneBuilder.Make("gameScreenBackground", null);
		BackgroundManager manager = backgrounds.AddComponent<BackgroundManager>();
		manager.backgroundChunkPrefab = BackgroundChunk(library);
		manager.backgroundAnims = library;
		manager.timeToSpawnPoros = 3.5f;
		manager.summonersInfo = AreaInfo(new Color(0.45f, 0.7f, 0.35f), Enums.WeatherEffects.None);
		manager.piltoverInfo = AreaInfo(new Color(0.75f, 0.65f, 0.5f), Enums.WeatherEffects.None);
		manager.gladeInfo = AreaInfo(new Color(0.3f, 0.5f, 0.3f), Enums.WeatherEffects.Motes);
		manager.freljordInfo = AreaInfo(new Color(0.8f, 0.9f, 1f), Enums.WeatherEffects.Snow);
		manager.bandleCityInfo = AreaInfo(new Color(0.6f, 0.8f, 0.4f), Enums.WeatherEffects.Glitter);
		manager.bilgewaterInfo = AreaInfo(new Color(0.4f, 0.5f, 0.6f), Enums.WeatherEffects.Rain);
		manager.zaunInfo = AreaInfo(new Color(0.4f, 0.5f, 0.3f), Enums.WeatherEffects.Fumes);
		manager.voidInfo = AreaInfo(new Color(0.35f, 0.2f, 0.45f), Enums.WeatherEffects.Motes);
		manager.twistedInfo = AreaInfo(new Color(0.25f, 0.3f, 0.35f), Enums.WeatherEffects.Fog);
		manager.noxusInfo = AreaInfo(new Color(0.45f, 0.3f, 0.3f), Enums.WeatherEffects.Ash);
		manager.shurimaInfo = AreaInfo(new Color(0.9f, 0.75f, 0.45f), Enums.WeatherEffects.Sandstorm);
		return backgrounds;
	}

	//	An area's colours and weather (two of each for the weathers of two particle systems).
	static BackgroundInfo AreaInfo(Color mid, Enums.WeatherEffects weather)
	{
		BackgroundInfo info = new BackgroundInfo();
		info.topColor = mid;
		info.midColor = mid;
		info.bottomColor = mid;
		info.weatherEffects = new Enums.WeatherEffects[] { weather };
		info.weatherColors = new Color[] { Color.white, Color.white };
		info.weatherParticleCounts = new float[] { 20f, 20f };
		return info;
	}

	static GameObject BackgroundChunk(tk2dSpriteAnimation library)
	{
		return Asset("backgroundChunk", delegate
		{
			GameObject chunk = SceneBuilder.Make("backgroundChunk", null);
			Transform background = SceneBuilder.Make("background", chunk.transform).transform;
			string[] sides = { "left", "right" };
			foreach (string side in sides)
			{
				Transform half = SceneBuilder.Make(side, background).transform;
				Position(half.gameObject, side == "left" ? -0.75f : 0.75f, 0f, 0f);
				Sprite("bottom", half);
				Animated("animation", Sprite("extra bottom", half).transform, library);
				Sprite("top", half);
				Sprite("flair", Sprite("mid", half).transform);
				Sprite("top color", half);
				Sprite("bottom color", half);
				Add<RunAlongTrackBehavior>(Sprite("extra top", half), false);
				Sprite("underConstructionSign", half).GetComponent<MeshRenderer>().enabled = false;
				//	Zaun's pipes, up in the background over the lanes (Twitch hides in them).
				Position(Sprite("zaunPipe1", half), -0.3f, 0.5f, 0f);
				Position(Sprite("zaunPipe2", half), 0.3f, 0.5f, 0f);
				Weather("rain", half, "drops", "patter");
				Weather("snow", half, "flakes");
				Weather("fog", half, "particles");
				Sprite("overlay", half.Find("fog"));
				Weather("ash", half, "particles");
				Weather("glitter", half, "particles");
				Weather("sandstorm", half, "fog", "grit");
				Sprite("overlay", half.Find("sandstorm"));
				Weather("motes", half, "particles");
				Weather("fumes", half, "particles");
				Sprite("overlay", half.Find("fumes"));
			}
			Animated("ice", background, library).GetComponent<MeshRenderer>().enabled = false;
			Sprite("transition", background).GetComponent<MeshRenderer>().enabled = false;
			Transform fence = SceneBuilder.Make("fence", chunk.transform).transform;
			foreach (string side in sides)
			{
				Transform half = SceneBuilder.Make(side, fence).transform;
				Animated("animation", Sprite("top", half).transform, library);
				Animated("animation", Sprite("bottom", half).transform, library);
			}
			chunk.AddComponent<SetBackgroundChunkBehavior>().enabled = false;
			chunk.AddComponent<BackgroundLoopBehavior>();
			return chunk;
		});
	}

	//	A weather effect: its particle systems, hidden until the area has that weather.
	static void Weather(string name, Transform parent, params string[] systems)
	{
		GameObject weather = SceneBuilder.Make(name, parent);
		foreach (string system in systems)
		{
			Particles(system, weather.transform);
		}
		weather.SetActive(false);
	}

	//	The card that announces a boss (its two pieces slide in, its flavour text follows, its flourish plays),
	//	and Gangplank's own; the boss's entrance turns it on.
	static GameObject BossTitleCard()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] bosses = { "singed", "jinx", "lulu", "lissandra", "veigar", "twitch", "velkoz", "annie", "katarina", "baronnasher", "gangplank" };
		foreach (string boss in bosses)
		{
			clips.Add(Clip(boss + "_title_card_flourish", 8, 20f, false));
			clips.Add(Clip(boss + "_title_card_exit", 8, 20f, false));
		}
		clips.Add(Clip("gangplank_flag_wave", 8, 20f, true));
		tk2dSpriteAnimation library = Library("bossTitleCard", clips);

		GameObject card = SceneBuilder.Make("bossTitleCardNGUI", null);
		Sprite("piece 1", card.transform).AddComponent<TweenPosition>().enabled = false;
		Sprite("piece 2", card.transform).AddComponent<TweenPosition>().enabled = false;
		GameObject flavor = SceneBuilder.Label("flavor", card.transform, string.Empty).gameObject;
		Position(flavor, 0f, -100f, 0f);
		flavor.AddComponent<TweenPosition>().enabled = false;
		tk2dSpriteAnimator flourish = Animated("flourish", card.transform, library);
		flourish.GetComponent<MeshRenderer>().enabled = false;
		FadeInOrOutSpriteBehavior flourishFade = Add<FadeInOrOutSpriteBehavior>(flourish.gameObject, false);
		flourishFade.endAlpha = 1f;
		flourishFade.timeToReachEndAlpha = 0.25f;
		flourishFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		FlashSprite("flash", card.transform);
		GameObject gangplankCard = Sprite("gangplankCard", card.transform);
		gangplankCard.AddComponent<TweenRotation>().enabled = false;
		Animated("flag", gangplankCard.transform, library);

		BossTitleCardBehavior title = Add<BossTitleCardBehavior>(card, false);
		title.piece1OffScreenPosition1 = new Vector3(-1200f, 0f, 0f);
		title.piece1CenterPosition = Vector3.zero;
		title.piece1OffScreenPosition2 = new Vector3(1200f, 0f, 0f);
		title.piece2OffScreenPosition1 = new Vector3(1200f, 0f, 0f);
		title.piece2CenterPosition = Vector3.zero;
		title.piece2OffScreenPosition2 = new Vector3(-1200f, 0f, 0f);
		title.flavorOffScreenX1 = -1200f;
		title.flavorOffScreenX2 = 1200f;
		title.timeToDelayEntrance = 0.5f;
		title.timeToArriveOnScreen = 0.3f;
		title.flavorTimeToArriveOnScreen = 0.3f;
		title.timeToStayInMiddle = 1.5f;
		title.timeToLeaveMiddle = 0.3f;
		//	NGUI's On Finished of the tweens that bring the pieces in and take them out: the flash when they meet, the fight
		//	when they have left (each method does its part only while its card is on, or only once it is off).
		TweenPosition pieceTween = card.transform.Find("piece 1").GetComponent<TweenPosition>();
		pieceTween.onFinished.Add(new EventDelegate(title, "MakeFlash"));
		pieceTween.onFinished.Add(new EventDelegate(title, "StartFight"));
		GangplankTitleCardBehavior gangplankTitle = Add<GangplankTitleCardBehavior>(card, false);
		gangplankTitle.flavorOffScreenX1 = -1200f;
		gangplankTitle.flavorOffScreenX2 = 1200f;
		gangplankTitle.timeToDelayEntrance = 0.5f;
		gangplankTitle.timeToArriveOnScreen = 0.3f;
		gangplankTitle.flavorTimeToArriveOnScreen = 0.3f;
		gangplankTitle.timeToStayInMiddle = 1.5f;
		gangplankTitle.timeToLeaveMiddle = 0.3f;
		TweenRotation cardTween = gangplankCard.GetComponent<TweenRotation>();
		cardTween.onFinished.Add(new EventDelegate(gangplankTitle, "MakeFlash"));
		cardTween.onFinished.Add(new EventDelegate(gangplankTitle, "StartFight"));
		return card;
	}

	//	A flash of light that turns, grows and fades (PunchEffectBackgroundFlashBehavior), hidden until it plays.
	public static GameObject FlashSprite(string name, Transform parent)
	{
		GameObject flash = Sprite(name, parent);
		flash.GetComponent<MeshRenderer>().enabled = false;
		Add<RotateObjectBehavior>(flash, false).rotateZ = true;
		FadeInOrOutSpriteBehavior fade = Add<FadeInOrOutSpriteBehavior>(flash, false);
		fade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		ScaleSpriteUpOrDownBehavior scale = Add<ScaleSpriteUpOrDownBehavior>(flash, false);
		scale.scaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		PunchEffectBackgroundFlashBehavior behaviour = Add<PunchEffectBackgroundFlashBehavior>(flash, false);
		behaviour.rotationPerSecond = 90f;
		behaviour.fadeInEndAlpha = 1f;
		behaviour.fadeInTime = 0.1f;
		behaviour.scaleUpStartScale = 0.5f;
		behaviour.scaleUpEndScale = 1f;
		behaviour.scaleUpTime = 0.1f;
		behaviour.timeToDelayFadeOut = 0.2f;
		behaviour.fadeOutStartAlpha = 1f;
		behaviour.fadeOutTime = 0.2f;
		behaviour.timeToDelayScaleDown = 0.2f;
		behaviour.scaleDownStartScale = 1f;
		behaviour.scaleDownEndScale = 0.5f;
		behaviour.scaleDownTime = 0.2f;
		return flash;
	}

	//	The card that names the area at the start of a level: it fades in with the area's name, then out.
	static GameObject LevelTitleCard()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (Enums.BackgroundAreas area in System.Enum.GetValues(typeof(Enums.BackgroundAreas)))
		{
			clips.Add(Clip(area.ToString().ToLower(), 1, 20f, true));
		}
		GameObject card = SceneBuilder.Make("levelTitleCard", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		card.GetComponent<tk2dSpriteAnimator>().Library = Library("levelTitleCard", clips);
		FadeInOrOutSpriteBehavior cardFade = Add<FadeInOrOutSpriteBehavior>(card, false);
		cardFade.endAlpha = 1f;
		cardFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		UILabel text = SceneBuilder.Label("text", card.transform, string.Empty);
		FadeInOrOutTextBehavior textFade = Add<FadeInOrOutTextBehavior>(text.gameObject, false);
		textFade.isUI = true;
		textFade.endAlpha = 1f;
		textFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		LevelTitleCardBehavior title = Add<LevelTitleCardBehavior>(card, false);
		title.timeToFadeCardIn = 0.5f;
		title.timeToDelayTextFadeIn = 0.25f;
		title.timeToFadeTextIn = 0.5f;
		title.timeToDisplayFullCard = 2.5f;
		title.timeToFadeOut = 0.5f;
		title.textColors = new Color[System.Enum.GetValues(typeof(Enums.BackgroundAreas)).Length];
		for (int i = 0; i < title.textColors.Length; i++)
		{
			title.textColors[i] = Color.white;
		}
		return card;
	}

	//	The background of a boss's final punch, behind the player: two halves slide in, streaks fall, a flash turns.
	static void PunchEffectBackground(Transform player)
	{
		GameObject background = SceneBuilder.Make("punch effect background", player);
		string[] halves = { "left", "right" };
		foreach (string half in halves)
		{
			GameObject obj = Sprite(half, background.transform);
			obj.GetComponent<MeshRenderer>().enabled = false;
			TweenPosition tween = obj.AddComponent<TweenPosition>();
			tween.from = new Vector3(half == "left" ? -4f : 4f, 0f, 0f);
			tween.to = Vector3.zero;
			tween.enabled = false;
		}
		Transform streaks = SceneBuilder.Make("streaks", background.transform).transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject streak = Sprite("streak " + (i + 1), streaks);
			streak.GetComponent<MeshRenderer>().enabled = false;
			PunchEffectBackgroundStreakBehavior behaviour = Add<PunchEffectBackgroundStreakBehavior>(streak, false);
			behaviour.timeToCrossScreen = 0.3f;
			behaviour.color = i;
			behaviour.relativeSize = 1f;
			behaviour.timeToDelayStart = 0.1f * i;
			behaviour.timeToDelayLoop = 0.2f;
		}
		FlashSprite("flash", background.transform);
		PunchEffectBackgroundManager manager = Add<PunchEffectBackgroundManager>(background, false);
		manager.timeToArriveAtMiddle = 0.2f;
		manager.timeToStayOnScreen = 1f;
		manager.relativeTimeToStartStreaks = 0.2f;
	}

	//	A poro of the pile on the results screen: it falls and tumbles (its clips are "<colour>_results").
	static GameObject ResultsScreenPoro()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		string[] colors = { "white", "tan", "brown", "white_graffiti", "tan_graffiti", "brown_graffiti", "armor", "fire", "mage", "poison", "fat", "pirate", "ghost", "war_mage", "angel" };
		foreach (string color in colors)
		{
			clips.Add(Clip(color + "_results", 48, 20f, true));
		}
		GameObject poro = SceneBuilder.Make("resultsScreenPoro", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody2D));
		poro.GetComponent<tk2dSpriteAnimator>().Library = Library("resultsScreenPoro", clips);
		poro.AddComponent<ResultsScreenPoroFreezeRotationBehavior>();
		return poro;
	}

	//	Urf, who lies on the results screen in the place of the pile when he played.
	static GameObject ResultsScreenUrf()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("results_screen_body", 48, 20f, true));
		GameObject urf = SceneBuilder.Make("resultsScreenUrf", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody2D));
		urf.GetComponent<tk2dSpriteAnimator>().Library = Library("resultsScreenUrf", clips);
		urf.AddComponent<ResultsScreenPoroFreezeRotationBehavior>();
		return urf;
	}

	//	The power-up's wave, that sweeps the screen from the player and teleports the poros it meets.
	static void PowerupWave(Transform player)
	{
		GameObject wave = SceneBuilder.Make("powerup wave", player, typeof(CapsuleCollider));
		CapsuleCollider box = wave.GetComponent<CapsuleCollider>();
		box.isTrigger = true;
		box.radius = 0.1f;
		box.height = 2f;
		box.enabled = false;
		MoveWaveAlongScreenBehavior move = Add<MoveWaveAlongScreenBehavior>(wave, false);
		move.timeToWaitBeforeActivating = 0.5f;
		move.timeToReachMaxSize = 0.5f;
		move.sizeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		move.endAlphaSpeed = 1f;
		move.timeToStaySlowFor = 0.5f;
		ActivatePowerupBehavior slowdown = Add<ActivatePowerupBehavior>(wave, false);
		slowdown.destinationTimeScale = 0.25f;
		slowdown.timeToReachDestinationScale = 0.5f;
		slowdown.timeScaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	}

	//	The beam a mage poro casts to the poros it shields: a tiled sprite stretched between them.
	static GameObject MagePoroBeam()
	{
		GameObject beam = SceneBuilder.Make("magePoroBeam", null, typeof(tk2dTiledSprite));
		Sprite("sputter 2", beam.transform);
		beam.AddComponent<MagePoroBeamBehavior>();
		return beam;
	}
}
