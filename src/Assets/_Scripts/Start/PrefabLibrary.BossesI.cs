using UnityEngine;
using System.Collections.Generic;

//	The prefabs of the boss machinery (the texts and coins of a boss's defeat) and of Singed, Jinx, Lulu (with Pix) and
//	Lissandra with their attacks, each by the name their scripts pool it under. A boss's prefabs come in its bundle (its
//	blink-and-destroy clears them when it is beaten). A boss is saved inactive: its pool wakes it where its spawn puts
//	it, so that its entrance starts from there.
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabI(string name)
	{
		switch (name)
		{
		case "youHaveSlain":
			return Asset(name, YouHaveSlain);
		case "bossPlusGoldNGUI":
			return Asset(name, BossPlusGold);
		case "bossPunchCoins":
			return Asset(name, BossPunchCoins);
		case "singed":
			return Asset(name, Singed);
		case "singedPoisonTrailHitBox":
			return Asset(name, SingedPoisonTrailHitBox);
		case "reticle":
			return Asset(name, Reticle);
		}
		return null;
	}

	//	"You have slain <boss>" with the two portraits: it springs in (TweenScale) and its text fades in, then out.
	static GameObject YouHaveSlain()
	{
		GameObject card = SceneBuilder.Make("youHaveSlain", null, typeof(TweenScale));
		TweenScale scale = card.GetComponent<TweenScale>();
		scale.from = new Vector3(0.01f, 0.01f, 1f);
		scale.to = Vector3.one;
		scale.duration = 0.1f;
		scale.enabled = false;
		Position(SceneBuilder.Make<UISprite>("champion portrait", card.transform).gameObject, -150f, 0f, 0f);
		Position(SceneBuilder.Make<UISprite>("boss portrait", card.transform).gameObject, 150f, 0f, 0f);
		FadedText("text", card.transform);
		return card;
	}

	//	A label whose alpha a FadeInOrOutTextBehavior moves (off until the defeat's effects play it).
	static UILabel FadedText(string name, Transform parent)
	{
		UILabel label = SceneBuilder.Label(name, parent, string.Empty);
		FadeInOrOutTextBehavior fade = Add<FadeInOrOutTextBehavior>(label.gameObject, false);
		fade.isUI = true;
		fade.startAlpha = 0f;
		fade.endAlpha = 1f;
		fade.timeToReachEndAlpha = 0.25f;
		fade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		return label;
	}

	//	The boss's gold: "+<gold> gold" tallied up as it lands, with the breakthrough and streak bonuses under it; it
	//	falls off the screen (TweenPosition) when the defeat is over.
	static GameObject BossPlusGold()
	{
		GameObject gold = SceneBuilder.Make("bossPlusGoldNGUI", null, typeof(TweenScale), typeof(TweenPosition));
		TweenScale scale = gold.GetComponent<TweenScale>();
		scale.duration = 0.15f;
		scale.enabled = false;
		TweenPosition fall = gold.GetComponent<TweenPosition>();
		fall.duration = 0.5f;
		fall.enabled = false;
		UILabel text = FadedText("text", gold.transform);
		TallyTextBehavior tally = Add<TallyTextBehavior>(text.gameObject, false);
		tally.minTicksPerFrame = 1;
		Position(SceneBuilder.Label("breakthrough text", gold.transform, string.Empty).gameObject, 0f, -65f, 0f);
		Position(SceneBuilder.Label("streak text", gold.transform, string.Empty).gameObject, 0f, -65f, 0f);
		return gold;
	}

	//	A plume of coins from the beaten boss that flies to the gold counter.
	static GameObject BossPunchCoins()
	{
		GameObject coins = SceneBuilder.Make("bossPunchCoins", null);
		Particles("coins", coins.transform).enableEmission = false;
		Add<BossPunchCoinMagnetManagerBehavior>(coins, false).timeToReachMagnet = 0.75f;
		return coins;
	}

	//	The root of a boss of this file: its grabbable box in its lane (the grab and the player's "poro hit box" meet it),
	//	running along the track, moving between lanes with a jump, with its shadow (among its "sprites") and its z after
	//	its y.
	static GameObject BossOfLanes(string name, float boxWidth)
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
		Position(Sprite("shadow", SceneBuilder.Make("sprites", boss.transform).transform), 0f, -0.08f, 0.01f);
		return boss;
	}

	//	The hop of a tossed boss while Blitzcrank winds up his uppercut, and the flight and bounces of the punch.
	static AnimationCurve BossTossCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.2f), new Keyframe(1f, 0f));
	}

	static AnimationCurve BossPunchCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.35f, 0.3f), new Keyframe(0.7f, 0f), new Keyframe(0.85f, 0.08f),
			new Keyframe(1f, 0f), new Keyframe(1.12f, 0.03f), new Keyframe(1.25f, 0f), new Keyframe(2f, 0f));
	}

	//	Singed: he runs in ahead of Blitzcrank and, phase by phase (one a hit), summons the poros, lays poison trails
	//	across the lanes, picks poros up and flings them at Blitzcrank, and drinks his insanity potion for a shield that
	//	takes three grabs to break. Each poro grabbed brings him closer; enough of them bring him within the grab's
	//	reach. Three hits beat him.
	static GameObject Singed()
	{
		bundles["Singed"] = new string[] { "singed", "singedPoisonTrailHitBox", "reticle" };
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	Nine frames of running: the controller places the shield and the arms for each.
		clips.Add(Clip("run_body", 9, 20f, true));
		clips.Add(Clip("run_legs", 9, 20f, true));
		clips.Add(Clip("run_front_arm", 9, 20f, true));
		clips.Add(Clip("run_back_arm", 9, 20f, true));
		clips.Add(Clip("fling_pickup_body", 6, 20f, false));
		clips.Add(Clip("fling_hold_arms", 9, 20f, true));
		clips.Add(Clip("fling_body", 6, 20f, false));
		clips.Add(Clip("insanity_potion_body", 8, 20f, false));
		clips.Add(Clip("flip_shield_body", 6, 20f, false));
		string[] shields = { string.Empty, "_no_shield" };
		foreach (string shield in shields)
		{
			clips.Add(Clip("jump_body_prep" + shield, 2, 20f, false));
			clips.Add(Clip("jump_body" + shield, 6, 20f, false));
			clips.Add(Clip("jump_body_end" + shield, 2, 20f, false));
			clips.Add(Clip("grabbed_body" + shield, 4, 20f, true));
			clips.Add(Clip("pulled_body" + shield, 4, 20f, true));
			//	Twelve frames: the toss lasts as long as Blitzcrank's toss and uppercut.
			clips.Add(Clip("tossed_body" + shield, 12, 20f, false));
			clips.Add(Clip("punched_body" + shield, 6, 20f, false));
			clips.Add(Clip("punched_body_end" + shield, 20, 20f, false));
		}
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("singed", clips);

		GameObject singed = BossOfLanes("singed", 0.35f);
		Transform sprites = singed.transform.Find("sprites");
		Add<BlinkBehavior>(Animated("body", sprites, library).gameObject, false).timeBetweenBlinks = 0.1f;
		Animated("legs", sprites, library);
		Animated("back arm", sprites, library);
		Animated("front arm", sprites, library);
		//	The shield he holds before him (his potion's): it takes the grabs that meet it, until it breaks.
		GameObject shieldObject = Sprite("shield", sprites);
		shieldObject.layer = 8;
		Position(shieldObject, -0.12f, 0.12f, 0f);
		Box(shieldObject, Vector3.zero, 0.08f, 0.2f).enabled = false;
		Particles("particles", shieldObject.transform).enableEmission = false;
		SingedShieldCollisionBehavior shieldHits = Add<SingedShieldCollisionBehavior>(shieldObject, false);
		shieldHits.numHitsToDestroy = 3;
		//	The poison trail he leaves behind him as he crosses the lanes.
		ParticleSystem trail = Particles("poison trail", sprites);
		trail.loop = false;
		trail.duration = 1.5f;
		trail.startLifetime = 3f;
		trail.emissionRate = 30f;
		trail.startSize = 0.1f;

		SingedBossManager manager = Add<SingedBossManager>(singed, false);
		manager.maxHealth = 3;
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforePoisonTrail = 1f;
		manager.timeBeforeFling = 1f;
		manager.timeBeforeInsanityPotion = 1f;
		manager.numPorosToGrabPerPhase = new int[] { 2, 2, 3 };
		manager.phases = new SingedActionPhase[]
		{
			SingedPhase(Enums.SingedActions.SummonPoros, Enums.SingedActions.PoisonTrail, Enums.SingedActions.Fling),
			SingedPhase(Enums.SingedActions.SummonPoros, Enums.SingedActions.InsanityPotion, Enums.SingedActions.Fling, Enums.SingedActions.PoisonTrail),
			SingedPhase(Enums.SingedActions.SummonPoros, Enums.SingedActions.InsanityPotion, Enums.SingedActions.PoisonTrail, Enums.SingedActions.Fling)
		};
		Add<SingedSummonPorosBehavior>(singed, false);
		SingedPoisonTrailBehavior poison = Add<SingedPoisonTrailBehavior>(singed, false);
		poison.numHitBoxes = 4;
		poison.timeToWaitAfterTrailDisable = 0.5f;
		SingedFlingBehavior fling = Add<SingedFlingBehavior>(singed, false);
		fling.numPorosToFling = 2;
		fling.timeToTrack = 1f;
		fling.runSpeed = 0.5f;
		fling.timeToWaitAfterFlings = 1f;
		Add<SingedChargeFlingBehavior>(singed, false).timeToCharge = 0.75f;
		Add<SingedFireFlingBehavior>(singed, false);
		MoveAwayFromPlayerBehavior moveAway = Add<MoveAwayFromPlayerBehavior>(singed, false);
		moveAway.timeToCheckDestination = 0.5f;
		moveAway.randomThreshold = 0.05f;
		MoveToPositionRelativeToTargetBehavior moveToPoro = Add<MoveToPositionRelativeToTargetBehavior>(singed, false);
		moveToPoro.moveX = true;
		moveToPoro.moveY = true;
		Add<SingedInsanityPotionBehavior>(singed, false).timeToWaitWhenFinished = 1f;
		SingedMoveTowardsPlayerBehavior movement = Add<SingedMoveTowardsPlayerBehavior>(singed, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		singed.AddComponent<SingedCollisionBehavior>();

		SingedTossedBodyMovementBehavior tossed = Add<SingedTossedBodyMovementBehavior>(singed, false);
		tossed.verticalMovementCurve = BossTossCurve();
		SingedPunchedBodyMovementBehavior punched = Add<SingedPunchedBodyMovementBehavior>(singed, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossPunchCurve();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<SingedBlinkAndDestroyBehavior>(singed, false).timeToBlinkFor = 1.5f;

		//	On when he is spawned: he runs in to his place ahead of Blitzcrank, then his title card shows.
		SingedEntranceBehavior entrance = singed.AddComponent<SingedEntranceBehavior>();
		entrance.timeToDelayEntrance = 0.5f;
		entrance.cameraShakeSpeed = 0.02f;
		entrance.timeToShakeCamera = 1f;
		entrance.destinationCameraOffset = 0.9f;
		entrance.timeToArriveAtDestination = 1.5f;

		//	Off until the spawn has placed him.
		Add<SingedAnimationController>(singed, false);
		singed.SetActive(false);
		return singed;
	}

	static SingedActionPhase SingedPhase(params Enums.SingedActions[] actions)
	{
		SingedActionPhase phase = new SingedActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	A piece of Singed's poison trail: it stays where the trail was laid, as high as the trail's puffs around it,
	//	and slows Blitzcrank when his "poison trail hit box" meets it (and poisons the poros that cross it).
	static GameObject SingedPoisonTrailHitBox()
	{
		GameObject hitBox = SceneBuilder.Make("singedPoisonTrailHitBox", null, typeof(Rigidbody));
		Box(hitBox, Vector3.zero, 0.1f, 0.1f);
		Add<UnspawnAfterTimeBehavior>(hitBox, false);
		SingedPoisonTrailHitBoxExpansionBehavior expansion = Add<SingedPoisonTrailHitBoxExpansionBehavior>(hitBox, false);
		expansion.timeBetweenChecks = 0.1f;
		expansion.hitBoxHeightPercentage = 1f;
		expansion.originalYSize = 0.1f;
		hitBox.AddComponent<PoisonTrailHitBoxCollisionBehavior>().timeToSlowFor = 2f;
		return hitBox;
	}

	//	The mark where Singed's flung poro will land: it blinks while he winds up, then holds steady.
	static GameObject Reticle()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("reticle_steady", 1, 20f, true));
		clips.Add(Clip("reticle_blink", 2, 10f, true));
		GameObject reticle = SceneBuilder.Make("reticle", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		reticle.GetComponent<tk2dSpriteAnimator>().Library = Library("reticle", clips);
		Add<FollowTargetScript>(reticle, false);
		return reticle;
	}
}
