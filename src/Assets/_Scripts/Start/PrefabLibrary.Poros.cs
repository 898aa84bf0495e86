using UnityEngine;
using System.Collections.Generic;

//	The special poros' and the obstacles' prefabs that PrefabManager pools, each by its name: what a special poro
//	wears (armor, ice, Lulu's shields) and the bits they break into, the pirate's coins, the minions, the obstacles
//	ObstacleSpawn sends down a lane and the bits they break into, the under construction sign, and Gangplank's holes.
//	Sizes are in world units, as in PrefabLibrary.Games.cs (lanes 0.15 apart).
public static partial class PrefabLibrary
{
	static GameObject BuildPoroPrefab(string name)
	{
		switch (name)
		{
		case "poroArmor":
			return Asset(name, PoroArmor);
		case "poroIce":
			return Asset(name, PoroIce);
		case "poroShield":
			return Asset(name, PoroShield);
		case "poroArmorExplosion":
		case "poroIceExplosion":
		case "poroShieldExplosion":
			return Asset(name, delegate { return Bits(name); });
		case "luluShieldEffect":
			return Asset(name, delegate { return Effect(name, "shield_appear", true); });
		case "pirateCoin":
			return Asset(name, PirateCoin);
		case "slowEffect":
			return Asset(name, SlowEffect);
		case "minion":
			return Asset(name, Minion);
		case "minionInPoroSuit":
			return Asset(name, MinionInPoroSuit);
		case "yordleSnapTrap":
		case "mud":
		case "boulder":
		case "treeStump":
		case "icePillar":
			return Asset(name, delegate { return Obstacle(name); });
		case "underConstructionSign":
			return Asset(name, UnderConstructionSign);
		case "hole":
			return Asset(name, Hole);
		}
		//	The bits an obstacle breaks into, one pool a lane (treeStumpLane3Explosion, ...).
		if (name.EndsWith("Explosion") && (name.StartsWith("treeStumpLane") || name.StartsWith("icePillarLane") || name.StartsWith("poroSkeletonLane")))
		{
			return Asset(name, delegate { return ObstacleBits(name); });
		}
		return null;
	}

	//	A clip whose frames are named prefix01, prefix02, ...: the scripts read the frame from the sprite's name.
	static tk2dSpriteAnimationClip PoroPartClip(string name, string prefix, int frames, float fps, bool loop)
	{
		tk2dSpriteAnimationClip clip = Clip(name, frames, fps, loop);
		for (int i = 0; i < frames; i++)
		{
			clip.frames[i].spriteName = prefix + (i + 1).ToString("00");
		}
		return clip;
	}

	//	The armor a war mage poro wears (ArmoredPoroBehavior places it on each frame); it breaks when bumped or grabbed.
	static GameObject PoroArmor()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	While it breaks its sprite's name says so, and the poro stops placing it.
		clips.Add(PoroPartClip("armor_break", "poro-armor-break-", 6, 20f, false));
		clips.Add(PoroPartClip("war_mage_armor_break", "poro-warmage-armor-break-", 6, 20f, false));
		GameObject armor = SceneBuilder.Make("poroArmor", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		armor.GetComponent<tk2dSpriteAnimator>().Library = Library("poroArmor", clips);
		return armor;
	}

	//	The ice an armored poro comes in (IcePoroBehavior): it forms, shows the poro's frozen face, and breaks when bumped or grabbed.
	static GameObject PoroIce()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(PoroPartClip("ice_appear", "poro-frozen-appear-", 6, 20f, false));
		GameObject ice = SceneBuilder.Make("poroIce", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		ice.GetComponent<tk2dSpriteAnimator>().Library = Library("poroIce", clips);
		Sprite("face", ice.transform);
		return ice;
	}

	//	A shield Lulu puts on a poro (ShieldedPoroBehavior): the shields of a poro turn around it, a frame apart.
	static GameObject PoroShield()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("shield_loop", 12, 20f, true));
		GameObject shield = SceneBuilder.Make("poroShield", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		shield.GetComponent<tk2dSpriteAnimator>().Library = Library("poroShield", clips);
		return shield;
	}

	//	The bits of a broken armor, ice or shield: they fly off, run along with the poro they came from, and go back
	//	to their pool after a second (their DestroyAfterDelayBehavior is turned on by who spawns them).
	static GameObject Bits(string name)
	{
		GameObject bits = SceneBuilder.Make(name, null, typeof(ParticleSystem), typeof(MeshRenderer));
		bits.AddComponent<LocalTimeScale>();
		bits.AddComponent<RunAwayFromPlayerBehavior>();
		bits.AddComponent<RemovePastBoundaryBehavior>();
		Add<DestroyAfterDelayBehavior>(bits, false).delay = 1f;
		return bits;
	}

	//	The swirl over the player while a poison cloud (or a fat poro) slows him: it follows him, and plays its end
	//	and goes back to its pool when the slow dissipates (SlowPlayerBehavior turns its UnspawnAfterAnimationCompleteBehavior on).
	static GameObject SlowEffect()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("slow_effect_start", 6, 20f, true));
		clips.Add(Clip("slow_effect_end", 4, 20f, false));
		GameObject effect = SceneBuilder.Make("slowEffect", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = Library("slowEffect", clips);
		Add<FollowTargetScript>(effect, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = "slow_effect_end";
		return effect;
	}

	//	A coin a pirate poro drops when bumped: it flies ahead into a lane and waits there to be run into or grabbed (gold).
	static GameObject PirateCoin()
	{
		GameObject coin = SceneBuilder.Make("pirateCoin", null, typeof(tk2dSprite));
		coin.layer = 8;
		Box(coin, Vector3.zero, 0.08f, 0.08f);
		Position(Sprite("shadow", coin.transform), 0f, -0.08f, 0.01f);
		coin.AddComponent<LocalTimeScale>();
		coin.AddComponent<ShadowBehavior>();
		MoveToPositionRelativeToCameraBehavior move = Add<MoveToPositionRelativeToCameraBehavior>(coin, false);
		move.moveX = true;
		move.moveY = true;
		move.timeToArriveAtDestination = 0.5f;
		coin.AddComponent<PirateGoldIDBehavior>();
		coin.AddComponent<PirateCoinCollisionBehavior>();
		coin.AddComponent<RemovePastBoundaryBehavior>();
		return coin;
	}

	//	The minion a minion poro carries (PoroSpawn.SpawnMinion puts it on the poro): when the poro is caught the
	//	player tosses it up and punches it back at Baron Nashor, behind him.
	static GameObject Minion()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("grabbed", 4, 20f, true));
		clips.Add(Clip("tossed", 4, 20f, true));
		clips.Add(Clip("punched", 4, 20f, true));
		clips.Add(Clip("bounced", 4, 20f, false));
		GameObject minion = SceneBuilder.Make("minion", null);
		minion.tag = "nashorMinion";
		minion.AddComponent<LocalTimeScale>();
		tk2dSpriteAnimator sprite = Animated("sprite", minion.transform, Library("minion", clips));
		sprite.gameObject.AddComponent<MinionSpriteAnimationBehavior>();
		GameObject hitBox = SceneBuilder.Make("minion hit box", minion.transform);
		Box(hitBox, Vector3.zero, 0.1f, 0.1f).enabled = false;
		minion.AddComponent<RemovePastBoundaryBehavior>();
		Add<RunAlongTrackBehavior>(minion, false);
		MinionMovements(minion);
		return minion;
	}

	//	The toss (up over the player) and the punch (an arc back over him, then a bounce) of a minion.
	static void MinionMovements(GameObject minion)
	{
		TossedMinionMovementBehavior tossed = Add<TossedMinionMovementBehavior>(minion, false);
		tossed.speed = 0.05f;
		tossed.verticalMovementCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0.3f));
		tossed.verticalMovementDuration = 0.3f;
		PunchedMinionMovementBehavior punched = Add<PunchedMinionMovementBehavior>(minion, false);
		punched.speed = -3f;
		punched.arcUpCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		punched.arcDownCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
		punched.bounceCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
		punched.upMovementDuration = 0.4f;
		punched.downMovementDuration = 0.4f;
		punched.bounceDuration = 0.4f;
		punched.timeToStayPausedOnSlowDown = 0.3f;
	}

	//	A minion in a poro suit: it runs in its lane like a poro, stuns the player it runs into, and when grabbed
	//	is tossed and punched like the minions.
	static GameObject MinionInPoroSuit()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("idle", 8, 20f, true));
		clips.Add(Clip("attack", 6, 20f, false));
		clips.Add(Clip("grabbed", 4, 20f, true));
		clips.Add(Clip("squeezed", 4, 20f, false));
		clips.Add(Clip("pulled", 4, 20f, true));
		clips.Add(Clip("tossed", 4, 20f, true));
		clips.Add(Clip("punched_start", 4, 20f, false));
		clips.Add(Clip("punched", 4, 20f, true));
		clips.Add(Clip("bounced", 4, 20f, false));
		clips.Add(Clip("teleport_base", 6, 20f, false));
		clips.Add(Clip("teleport_beam_appear", 8, 20f, false));
		tk2dSpriteAnimation library = Library("minionInPoroSuit", clips);

		GameObject minion = SceneBuilder.Make("minionInPoroSuit", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		minion.layer = 8;
		minion.GetComponent<tk2dSpriteAnimator>().Library = library;
		Box(minion, Vector3.zero, 0.2f, 0.1f);
		Position(Sprite("shadow", minion.transform), 0f, -0.08f, 0.01f);
		GameObject hitBox = SceneBuilder.Make("minion hit box", minion.transform);
		Box(hitBox, Vector3.zero, 0.1f, 0.1f);
		Animated("teleport base", minion.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("teleport beam", minion.transform, library).GetComponent<MeshRenderer>().enabled = false;
		minion.AddComponent<LocalTimeScale>();
		minion.AddComponent<MoveToLaneBehavior>().timeToArriveAtDestinationLane = 0.3f;
		minion.AddComponent<RunAwayFromPlayerBehavior>();
		//	As a poro's: Gangplank's barrage, sent by Baron Nashor, reckons where each thing in a lane will be.
		Add<RunBackToRightSideBehavior>(minion, false);
		Add<FollowTargetScript>(minion, false);
		Add<RunAlongTrackBehavior>(minion, false);
		minion.AddComponent<ShadowBehavior>();
		minion.AddComponent<AdjustZPositionBasedOnYPosition>();
		MinionMovements(minion);
		minion.AddComponent<MinionInPoroSuitCollisionBehavior>();
		minion.AddComponent<RemovePastBoundaryBehavior>();
		return minion;
	}

	//	An obstacle ObstacleSpawn sends down a lane (a trap poro leaves a Yordle snap trap too): it stands on the
	//	track and stuns the player whose feet meet it; the tree stump and the ice pillar break then, and the wave
	//	of a power-up breaks them; the boulder rolls at the player.
	static GameObject Obstacle(string name)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("snap_trap_open", 1, 20f, true));
		clips.Add(Clip("snap_trap_closed", 4, 20f, false));
		clips.Add(Clip("stump_idle", 1, 20f, true));
		clips.Add(Clip("stump_break", 6, 20f, false));
		clips.Add(Clip("ice_idle", 1, 20f, true));
		clips.Add(Clip("ice_break", 6, 20f, false));
		clips.Add(Clip("boulder_roll", 8, 20f, true));
		GameObject obstacle = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		obstacle.GetComponent<tk2dSpriteAnimator>().Library = Library("obstacles", clips);
		//	Its box stands on the ground, where the player's feet ("ground obstacle hit box") meet it.
		Box(obstacle, new Vector3(0f, -0.04f, 0f), 0.12f, 0.06f);
		Position(Sprite("shadow", obstacle.transform), 0f, -0.06f, 0.01f);
		obstacle.AddComponent<LocalTimeScale>();
		MoveToLaneBehavior moveToLane = obstacle.AddComponent<MoveToLaneBehavior>();
		moveToLane.timeToArriveAtDestinationLane = 0.01f;
		moveToLane.isObstacle = true;
		//	Who sends it down a lane sets how it runs and turns this on (the boulder rolls on its own instead).
		Add<RunAwayFromPlayerBehavior>(obstacle, false);
		Add<FollowTargetScript>(obstacle, false);
		//	A trap poro's trap falls from where the poro was caught into its lane.
		FallToLaneBehavior fall = Add<FallToLaneBehavior>(obstacle, false);
		fall.timeToReachEdge = 0.5f;
		fall.xPositionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		fall.yPositionCurve = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 0.3f), new Keyframe(1f, 0f));
		obstacle.AddComponent<ShadowBehavior>();
		obstacle.AddComponent<AdjustZPositionBasedOnYPosition>();
		switch (name)
		{
		case "yordleSnapTrap":
			obstacle.AddComponent<YordleSnapTrapCollisionBehavior>();
			break;
		case "mud":
			obstacle.AddComponent<MudCollisionBehavior>();
			break;
		case "boulder":
			obstacle.AddComponent<BoulderCollisionBehavior>();
			//	It comes rolling from beyond the right of the screen; RemovePastBoundaryBehavior takes it at the left.
			MissileMovementBehavior roll = Add<MissileMovementBehavior>(obstacle, false);
			roll.speed = 1f;
			roll.preservePastRight = true;
			break;
		case "treeStump":
			Add<TreeStumpCollisionBehavior>(obstacle, false).timeToDelayExplosion = 0.2f;
			break;
		case "icePillar":
			Add<IcePillarCollisionBehavior>(obstacle, false).timeToDelayExplosion = 0.2f;
			break;
		}
		obstacle.AddComponent<RemovePastBoundaryBehavior>();
		return obstacle;
	}

	//	The bits a broken tree stump, ice pillar or poro skeleton bursts into (a pool a lane, for the drawing order):
	//	they go back to their pool after a second.
	static GameObject ObstacleBits(string name)
	{
		GameObject bits = SceneBuilder.Make(name, null, typeof(ParticleSystem));
		if (name.StartsWith("poroSkeletonLane"))
		{
			Particles("blood", bits.transform);
			Particles("bones", bits.transform);
		}
		bits.AddComponent<DestroyAfterDelayBehavior>().delay = 1f;
		return bits;
	}

	//	The sign that closes a lane (lane 1, where the level's LevelInfo sends it) while the road is under construction:
	//	it keeps its place on the screen (UnderConstructionSignBehavior) until its LevelInfo's last row, then is left behind.
	static GameObject UnderConstructionSign()
	{
		GameObject sign = SceneBuilder.Make("underConstructionSign", null, typeof(tk2dSprite));
		sign.tag = "underConstructionSign";
		sign.GetComponent<tk2dSprite>().SetSprite("under-construction-sign");
		MoveToLaneBehavior moveToLane = sign.AddComponent<MoveToLaneBehavior>();
		moveToLane.currentLane = 1;
		moveToLane.timeToArriveAtDestinationLane = 0.01f;
		moveToLane.isObstacle = true;
		sign.AddComponent<UnderConstructionSignBehavior>();
		sign.AddComponent<RemovePastBoundaryBehavior>();
		return sign;
	}

	//	A hole a cannonball of Gangplank's leaves in the track: the player who runs into it is stunned, and the poros
	//	and pickups that run into it fall in (off the Shurima sands).
	static GameObject Hole()
	{
		GameObject hole = SceneBuilder.Make("hole", null);
		Box(hole, Vector3.zero, 0.12f, 0.05f);
		Sprite("sprite", hole.transform);
		hole.AddComponent<HoleCollisionBehavior>();
		hole.AddComponent<RemovePastBoundaryBehavior>();
		return hole;
	}
}
