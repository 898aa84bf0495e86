using UnityEngine;
using System.Collections.Generic;

//	The playable champions and skins beside Blitzcrank, and their own effects, that PrefabManager pools, each by its name
//	(ChampionManager spawns the player from the pool named after the champion).
//	Each champion is built as Blitzcrank is (PrefabLibrary.Games.cs, whose Clip, Library, Animated, Sprite, Add, Box,
//	Particles, Position, PunchEffectBackground and PowerupWave it uses): the parts its animation controller finds, one
//	animation library with the clips the controller plays, the grab its grab behaviours find, the hit boxes and the
//	behaviours of his movement and of what can befall him. Urf flips poros with a spatula instead of grabbing them.
public static partial class PrefabLibrary
{
	static GameObject BuildChampionPrefab(string name)
	{
		switch (name)
		{
		case "piltoverblitz":
			return Asset(name, PiltoverBlitz);
		case "rustyblitz":
			return Asset(name, delegate { return BlitzSkin(name, typeof(RustyBlitzAnimationController), 14); });
		case "arcadeblitz":
			return Asset(name, delegate { return BlitzSkin(name, typeof(ArcadeBlitzAnimationController), 8); });
		case "goalkeeperblitz":
			return Asset(name, delegate { return BlitzSkin(name, typeof(GoalkeeperBlitzAnimationController), 14); });
		case "definitelynotblitz":
			return Asset(name, delegate { return BlitzSkin(name, typeof(DefinitelyNotBlitzAnimationController), 14); });
		case "thresh":
			return Asset(name, delegate { return Thresh(name, typeof(ThreshAnimationController)); });
		case "deepterrorthresh":
			return Asset(name, delegate { return Thresh(name, typeof(DeepTerrorThreshAnimationController)); });
		case "nautilus":
			return Asset(name, delegate { return Nautilus(name, typeof(NautilusAnimationController)); });
		case "astronautilus":
			return Asset(name, delegate { return Nautilus(name, typeof(AstroNautilusAnimationController)); });
		case "urf":
			return Asset(name, Urf);
		case "nautilusGameOverHole":
		case "astroNautilusGameOverHole":
			return Asset(name, delegate { return Sprite(name, null); });
		case "nautilusVictoryAnchor":
		case "astroNautilusVictoryAnchor":
			return Asset(name, delegate { return VictoryAnchor(name); });
		}
		return null;
	}

	//	The clips every champion with a head, body, arms and legs plays (PlayerAnimationController and its subclasses):
	//	running (runFrames frames: the controllers place the parts for each), stumbling, the cupcake of Lulu's whimsy,
	//	the grab, the toss and uppercut of a punch, freezing, the game over's stop, the victory, the head's expressions,
	//	and the effects on the body (flash, shock, slowed, light column).
	static List<tk2dSpriteAnimationClip> ChampionClips(string[] parts, int runFrames, float runFps)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		foreach (string part in parts)
		{
			clips.Add(Clip("run_" + part, runFrames, runFps, true));
			clips.Add(Clip("victory_walk_" + part, runFrames, runFps, true));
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
			clips.Add(Clip(t + "_uppercut_end", 6, 20f, false));
		}
		clips.Add(Clip("freezing_body", 6, 20f, false));
		clips.Add(Clip("freezing_body_behind", 6, 20f, false));
		for (int i = 0; i < 4; i++)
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
		clips.Add(Clip("slowed_effect", 6, 20f, true));
		clips.Add(Clip("slowed_effect_dissipate", 4, 20f, false));
		clips.Add(Clip("light_column_appear", 6, 20f, false));
		clips.Add(Clip("light_column_loop", 6, 20f, true));
		clips.Add(Clip("light_column_disappear", 6, 20f, false));
		return clips;
	}

	//	The body parts under "sprites", each played by the champion's animator library, in the order of parts' names
	//	(a part's name has spaces where its clips have underscores).
	static Transform ChampionParts(GameObject player, string[] parts, tk2dSpriteAnimation library)
	{
		Transform sprites = SceneBuilder.Make("sprites", player.transform).transform;
		foreach (string part in parts)
		{
			Animated(part.Replace("_", " "), sprites, library);
		}
		Position(SceneBuilder.Make("grab position", sprites.Find("right arm")).gameObject, 0.12f, 0.06f, 0f);
		return sprites;
	}

	//	What the body carries: the flash of a punch and the ice chunks of a thaw.
	static void BodyEffects(Transform body, tk2dSpriteAnimation library)
	{
		tk2dSpriteAnimator flash = Animated("flash", body, library);
		Add<SetInvisibleAfterAnimationCompleteBehavior>(flash.gameObject, false).clip = "flash";
		Particles("chunks", SceneBuilder.Make("smallIceChunksLeft", body).transform);
		Particles("chunks", SceneBuilder.Make("smallIceChunksRight", body).transform);
	}

	//	The vortex a caught poro goes into (the chest's door, Thresh's lantern, Nautilus's bowl): hidden until it plays
	//	its only clip once.
	static void Vortex(Transform parent, string champion)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("vortex", 6, 30f, false));
		tk2dSpriteAnimator vortex = Animated("vortex", parent, Library(champion + " vortex", clips));
		vortex.GetComponent<MeshRenderer>().enabled = false;
	}

	//	What every champion but Urf has under "sprites" beside his parts: the grab's chain, the shadow, the shock of a hit
	//	and the smoke and sprite of being slowed.
	static void SpriteEffects(Transform sprites, tk2dSpriteAnimation library)
	{
		GameObject chain = SceneBuilder.Make("chain", sprites, typeof(tk2dTiledSprite));
		chain.GetComponent<MeshRenderer>().enabled = false;
		Add<GrabChainScaleBehavior>(chain, false);

		Position(Sprite("shadow", sprites), 0f, -0.08f, 0.01f);
		tk2dSpriteAnimator shock = Animated("shock", sprites, library);
		Add<SetInvisibleAfterAnimationCompleteBehavior>(shock.gameObject, false).clip = "shock";
		Particles("slowed smoke", sprites).enableEmission = false;
		tk2dSpriteAnimator slowedEffect = Animated("slowed effect", sprites, library);
		slowedEffect.GetComponent<MeshRenderer>().enabled = false;
	}

	//	The grab: it flies out in the player's lane, catches what it meets, and pulls it back (as Blitzcrank's; Nautilus's
	//	anchor catches with hit boxes of its own, so it has no box). The grab behaviours find its "sprite", or for Thresh and
	//	Arcade Blitzcrank the front and back of it.
	static GameObject Grab(GameObject player, bool frontAndBack, bool box)
	{
		GameObject grab = SceneBuilder.Make("grab", player.transform, typeof(tk2dSprite));
		Position(grab, 0.1f, 0f, -0.01f);
		if (box)
		{
			Box(grab, Vector3.zero, 0.08f, 0.06f);
		}
		GrabExpandBehavior expand = Add<GrabExpandBehavior>(grab, false);
		expand.originalTimeToWaitAfterMiss = 0.4f;
		GrabRetractBehavior retract = Add<GrabRetractBehavior>(grab, false);
		retract.powerupSlowPoint = 1f;
		GameObject sprite = Sprite("sprite", grab.transform);
		sprite.GetComponent<MeshRenderer>().enabled = false;
		if (frontAndBack)
		{
			Sprite("front", sprite.transform).GetComponent<MeshRenderer>().enabled = false;
			Sprite("back", sprite.transform).GetComponent<MeshRenderer>().enabled = false;
		}
		return grab;
	}

	//	What a poro meets on the player: his body (a caught poro goes in there), his chest (a poro running into it is
	//	bumped back), and the boxes that obstacles, projectiles and attacks hit; and his power-up's wave and light column.
	static void HitBoxes(GameObject player, tk2dSpriteAnimation library)
	{
		GameObject poroHitBox = SceneBuilder.Make("poro hit box", player.transform);
		Position(poroHitBox, 0.05f, 0f, 0f);
		Box(poroHitBox, Constants.instance.PORO_HIT_BOX_CENTER, Constants.instance.PORO_HIT_BOX_SIZE.x, Constants.instance.PORO_HIT_BOX_SIZE.y);
		poroHitBox.AddComponent<ResizeForUpgrade>();
		Box(SceneBuilder.Make("bump hit box", player.transform), new Vector3(0.12f, 0f, 0f), 0.06f, 0.08f);
		Box(SceneBuilder.Make("obstacle hit box", player.transform), new Vector3(0.05f, 0f, 0f), 0.12f, 0.08f);
		Box(SceneBuilder.Make("ground obstacle hit box", player.transform), new Vector3(0.05f, -0.05f, 0f), 0.12f, 0.04f);
		Box(SceneBuilder.Make("projectile hit box", player.transform), new Vector3(0f, 0.1f, 0f), 0.15f, 0.25f);
		//	And the boxes bosses' attacks look for by name: his feet for holes, mud and Singed's poison trail, his body for
		//	Vel'Koz's ray.
		Box(SceneBuilder.Make("hole hit box", player.transform), new Vector3(0.05f, -0.07f, 0f), 0.1f, 0.03f);
		Box(SceneBuilder.Make("poison trail hit box", player.transform), new Vector3(0.05f, -0.07f, 0f), 0.1f, 0.03f);
		Box(SceneBuilder.Make("laser beam hit box", player.transform), new Vector3(0f, 0.1f, 0f), 0.15f, 0.25f);

		PunchEffectBackground(player.transform);
		PowerupWave(player.transform);
		tk2dSpriteAnimator lightColumn = Animated("light column", player.transform, library);
		lightColumn.GetComponent<MeshRenderer>().enabled = false;
		Add<PowerupLightColumnAnimationBehavior>(lightColumn.gameObject, false);
	}

	//	How the player moves: between the top lane and the bottom one, along the track, to a lane when he is sent there.
	static void Movement(GameObject player)
	{
		Position(player, 0f, -0.1f, 0f);
		BoundedMovement bounds = player.AddComponent<BoundedMovement>();
		bounds.DEFAULT_TOP_BOUND = Levels.LaneHeights[1];
		bounds.DEFAULT_BOTTOM_BOUND = Levels.LaneHeights[Constants.instance.NUM_LANES];
		player.AddComponent<PlayerMovementBehavior>();
		MoveToLaneBehavior moveToLane = Add<MoveToLaneBehavior>(player, false);
		moveToLane.currentLane = 3;
		moveToLane.isPlayer = true;
		moveToLane.timeToArriveAtDestinationLane = 0.3f;
		player.AddComponent<LocalTimeScale>();
		player.AddComponent<RunAlongTrackBehavior>();
		player.AddComponent<AdjustZPositionBasedOnYPosition>();
		player.AddComponent<ShadowBehavior>().baseY = -0.08f;
	}

	//	The animation controller (its times), then what can befall the player and his victory (off until something
	//	turns them on).
	static void Behaviours(GameObject player, System.Type controllerType)
	{
		PlayerAnimationController controller = (PlayerAnimationController)player.AddComponent(controllerType);
		controller.timeToCloseDoor = 0.3f;
		controller.timeToBlinkWhenHit = 1.5f;
		controller.timeBetweenBlinkStates = 0.1f;

		Movement(player);

		Afflictions(player);
	}

	//	What can befall a player (Blitzcrank or a champion) and his victory, off until something turns them on.
	static void Afflictions(GameObject player)
	{
		Add<StunnedBehavior>(player, false).timeToBeStunned = 1f;
		Add<FrozenBehavior>(player, false).numTapsToFree = 5;
		Add<WhimsyTransformBehavior>(player, false).timeToWearOff = 3f;
		FireBehavior fire = Add<FireBehavior>(player, false);
		fire.timeToWearOff = 2f;
		fire.timeIntervalToChangeDirection = 0.25f;
		fire.movementMultiplier = 1f;
		SlowPlayerBehavior slow = Add<SlowPlayerBehavior>(player, false);
		slow.timeToSlowFor = 2f;
		slow.slowFactor = 0.5f;
		Add<DeadlyVenomBehavior>(player, false).timePerStack = 2f;
		FullSlowPlayerBehavior fullSlow = Add<FullSlowPlayerBehavior>(player, false);
		fullSlow.timeToSlowFor = 2f;
		fullSlow.verticalSlowFactor = 0.5f;
		fullSlow.horizontalSlowFactor = 0.5f;
		GuardianAngelBehavior angel = Add<GuardianAngelBehavior>(player, false);
		angel.timeToRevive = 2f;
		angel.flashTime = 0.5f;
		Add<BreakOutOfNasherBehavior>(player, false).numTapsToBreakOut = 10;
		PlayerVictoryMovementBehavior victory = Add<PlayerVictoryMovementBehavior>(player, false);
		victory.amountToMoveHorizontally = 1f;
		victory.horizontalMovementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		victory.verticalMovementCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
		victory.movementTime = 1f;
		victory.timeToWaitBeforeVictoryCard = 1f;
		VictoryJumpMovementBehavior jump = Add<VictoryJumpMovementBehavior>(player, false);
		jump.timeToComeToStop = 0.5f;
		jump.yMovementCurve = AnimationCurve.Linear(0f, 0f, 1f, 0f);
	}

	//	A Blitzcrank skin: Blitzcrank's parts, his chest's door, the smoke of his exhaust (Arcade Blitzcrank has none),
	//	and his grab (Arcade Blitzcrank's has a front and a back).
	static GameObject BlitzSkin(string name, System.Type controllerType, int runFrames)
	{
		string[] parts = { "head", "body", "left_arm", "right_arm", "legs" };
		tk2dSpriteAnimation library = Library(name, ChampionClips(parts, runFrames, 20f));
		bool arcade = name.Contains("arcade");

		GameObject player = SceneBuilder.Make(name, null);
		Transform sprites = ChampionParts(player, parts, library);
		Transform body = sprites.Find("body");
		BodyEffects(body, library);
		Vortex(Sprite("door", body).transform, name);
		if (!arcade)
		{
			Particles("smoke 1", sprites);
			Particles("smoke 2", sprites);
		}
		SpriteEffects(sprites, library);

		Grab(player, arcade, true).AddComponent<GrabCollisionBehavior>();
		HitBoxes(player, library);
		Behaviours(player, controllerType);
		return player;
	}

	//	Piltover Blitzcrank: Blitzcrank's parts with his front legs and backpack, and six smokes.
	static GameObject PiltoverBlitz()
	{
		string[] parts = { "head", "body", "left_arm", "right_arm", "legs", "legs_front", "backpack" };
		List<tk2dSpriteAnimationClip> clips = ChampionClips(parts, 8, 20f);
		clips.Add(Clip("victory_legs_front", 8, 20f, false));
		tk2dSpriteAnimation library = Library("piltoverblitz", clips);

		GameObject player = SceneBuilder.Make("piltoverblitz", null);
		Transform sprites = ChampionParts(player, parts, library);
		Transform body = sprites.Find("body");
		BodyEffects(body, library);
		Vortex(Sprite("door", body).transform, "piltoverblitz");
		for (int i = 1; i <= 6; i++)
		{
			Particles("smoke " + i, sprites);
		}
		SpriteEffects(sprites, library);

		Grab(player, false, true).AddComponent<GrabCollisionBehavior>();
		HitBoxes(player, library);
		Behaviours(player, typeof(PiltoverBlitzAnimationController));
		return player;
	}

	//	Thresh (and Deep Terror Thresh): his lantern on its chain, where caught poros go (it opens, stays open, and
	//	closes as Blitzcrank's door does), and his hook, which catches every poro along the lane
	//	(ThreshGrabCollisionBehavior) after a wind-up of his arm.
	static GameObject Thresh(string name, System.Type controllerType)
	{
		string[] parts = { "head", "body", "left_arm", "right_arm", "legs", "lantern_chain" };
		List<tk2dSpriteAnimationClip> clips = ChampionClips(parts, 12, 20f);
		clips.Add(Clip("grab_wind_up_right_arm", 4, 30f, false));
		clips.Add(Clip("lantern_closed", 12, 20f, true));
		clips.Add(Clip("lantern_opening", 4, 20f, false));
		clips.Add(Clip("lantern_open", 1, 20f, true));
		clips.Add(Clip("lantern_closing", 4, 20f, false));
		tk2dSpriteAnimation library = Library(name, clips);

		GameObject player = SceneBuilder.Make(name, null);
		Transform sprites = ChampionParts(player, parts, library);
		BodyEffects(sprites.Find("body"), library);
		Vortex(Animated("lantern", sprites, library).transform, name);
		SpriteEffects(sprites, library);

		Grab(player, true, true).AddComponent<ThreshGrabCollisionBehavior>();
		HitBoxes(player, library);
		Behaviours(player, controllerType);
		return player;
	}

	//	Nautilus (and Astro Nautilus): no left arm; his bowl, where caught poros go; his anchor, whose two hit boxes catch
	//	a poro each, in his lane and in the lane above (a lane is 0.15 high), and the point its chain hangs from; and the
	//	mud his game over sinks him into.
	static GameObject Nautilus(string name, System.Type controllerType)
	{
		string[] parts = { "head", "body", "right_arm", "legs", "bowl" };
		List<tk2dSpriteAnimationClip> clips = ChampionClips(parts, 12, 15f);
		clips.Add(Clip("grab_right_arm_pull", 2, 20f, true));
		clips.Add(Clip("grab_right_arm_end", 4, 20f, false));
		string[] muds = { "light", "purple", "blue", "dark" };
		foreach (string mud in muds)
		{
			clips.Add(Clip("stop_running_" + mud, 8, 20f, false));
		}
		clips.Add(Clip("stop_running_end", 4, 20f, true));
		clips.Add(Clip("victory_bowl", 8, 20f, true));
		clips.Add(Clip("victory_walk_body_start", 4, 20f, false));
		clips.Add(Clip("victory_walk_body_mid", 8, 20f, false));
		clips.Add(Clip("victory_walk_body_end", 4, 20f, false));
		clips.Add(Clip("victory_stand_legs", 8, 20f, true));
		tk2dSpriteAnimation library = Library(name, clips);

		GameObject player = SceneBuilder.Make(name, null);
		Transform sprites = ChampionParts(player, parts, library);
		BodyEffects(sprites.Find("body"), library);
		Vortex(sprites.Find("bowl"), name);
		SpriteEffects(sprites, library);

		GameObject grab = Grab(player, false, false);
		Position(SceneBuilder.Make("anchor point", grab.transform.Find("sprite")).gameObject, 0f, 0.1667176f, 0f);
		GameObject upper = SceneBuilder.Make("upper hit box", grab.transform);
		Position(upper, 0f, 0.15f, 0f);
		Box(upper, Vector3.zero, 0.08f, 0.06f);
		GameObject lower = SceneBuilder.Make("lower hit box", grab.transform);
		Box(lower, Vector3.zero, 0.08f, 0.06f);
		GrabCollisionBehavior upperCollision = upper.AddComponent<GrabCollisionBehavior>();
		GrabCollisionBehavior lowerCollision = lower.AddComponent<GrabCollisionBehavior>();
		upperCollision.otherGrab = lowerCollision;
		lowerCollision.otherGrab = upperCollision;

		HitBoxes(player, library);
		Behaviours(player, controllerType);
		return player;
	}

	//	Urf: a body and the arm with his spatula. Space swings it (flip_right_arm_start: its sprites end in the number of
	//	the pose, 1 low in front, 2 lifting, 3 up): a poro in his lane that is in the flip hit box while the spatula is low
	//	in front is scooped onto it and flipped away over his head. He has no grab, no chest and no status effects;
	//	the Guardian Angel item revives him as it does the others.
	static GameObject Urf()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("run_body", 6, 15f, true));
		clips.Add(Clip("run_right_arm", 6, 15f, true));
		tk2dSpriteAnimationClip flipStart = Clip("flip_right_arm_start", 5, 15f, false);
		string[] poses = { "01", "01", "01", "02", "03" };
		for (int i = 0; i < poses.Length; i++)
		{
			flipStart.frames[i].spriteName = "urf-spatula-flip-" + poses[i];
		}
		clips.Add(flipStart);
		clips.Add(Clip("flip_right_arm", 4, 15f, false));
		clips.Add(Clip("stumble_blank", 1, 20f, true));
		clips.Add(Clip("stop_running", 6, 20f, false));
		tk2dSpriteAnimation library = Library("urf", clips);

		GameObject player = SceneBuilder.Make("urf", null);
		Transform sprites = SceneBuilder.Make("sprites", player.transform).transform;
		Animated("body", sprites, library);
		Animated("right arm", sprites, library);
		Position(Sprite("shadow", sprites), 0f, -0.08f, 0.01f);

		//	The poro hit box only gives a poro the size of the player's front (Urf bumps nothing).
		GameObject poroHitBox = SceneBuilder.Make("poro hit box", player.transform);
		Box(poroHitBox, Constants.instance.PORO_HIT_BOX_CENTER, Constants.instance.PORO_HIT_BOX_SIZE.x, Constants.instance.PORO_HIT_BOX_SIZE.y).enabled = false;
		Box(SceneBuilder.Make("flip hit box", player.transform), new Vector3(0.15f, 0f, 0f), 0.25f, 0.08f).enabled = false;

		PlayerAnimationController controller = player.AddComponent<UrfAnimationController>();
		controller.timeToBlinkWhenHit = 1.5f;
		controller.timeBetweenBlinkStates = 0.1f;
		Movement(player);
		GuardianAngelBehavior angel = Add<GuardianAngelBehavior>(player, false);
		angel.timeToRevive = 2f;
		angel.flashTime = 0.5f;
		return player;
	}

	//	The anchor Nautilus throws up and catches as he walks to victory: it spins, keeps up with him, and rises and
	//	falls along its curve.
	static GameObject VictoryAnchor(string name)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("spin", 8, 20f, true));
		GameObject anchor = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		anchor.GetComponent<tk2dSpriteAnimator>().Library = Library(name, clips);
		FollowTargetScript follow = Add<FollowTargetScript>(anchor, false);
		follow.followY = false;
		MoveAlongCurveBehavior move = Add<MoveAlongCurveBehavior>(anchor, false);
		move.curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 0f));
		move.timeToMoveFor = 0.4f;
		move.yMovementFactor = 1f;
		move.ignoreX = true;
		return anchor;
	}
}
