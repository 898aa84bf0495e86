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
		case "jinx":
			bundles["Jinx"] = new string[] { "jinx", "jinxEntranceRocket", "jinxEntranceRocketExplosion", "missile", "jinxStunGunHit", "jinxStunGunElectricity", "chomper" };
			return Asset(name, delegate { return Jinx(name, false); });
		case "jinxEntranceRocket":
			return Asset(name, JinxEntranceRocket);
		case "jinxEntranceRocketExplosion":
			return Asset(name, delegate { return OneShotEffect(name, "rocket_explosion"); });
		case "missile":
			return Asset(name, Missile);
		case "jinxStunGunHit":
			return Asset(name, delegate { return OneShotEffect(name, "stun_gun_hit"); });
		case "jinxStunGunElectricity":
			return Asset(name, delegate { return OneShotEffect(name, "stun_gun_electricity"); });
		case "chomper":
			return Asset(name, Chomper);
		case "lulu":
			bundles["Lulu"] = new string[] { "lulu", "pix", "whimsyShot", "luluStunProjectile", "whimsyShotHit", "whimsyShotTransformationEffect",
				"luluStunProjectileHit", "luluPetalHitBox" };
			return Asset(name, delegate { return Lulu(name, false); });
		case "pix":
			return Asset(name, Pix);
		case "whimsyShot":
			return Asset(name, delegate { return LuluShot(name, typeof(WhimsyShotCollisionBehavior)); });
		case "luluStunProjectile":
			return Asset(name, delegate { return LuluShot(name, typeof(LuluStunProjectileCollisionBehavior)); });
		case "whimsyShotHit":
			return Asset(name, delegate { return OneShotEffect(name, "whimsy_shot_hit"); });
		case "whimsyShotTransformationEffect":
			return Asset(name, delegate { return OneShotEffect(name, "whimsy_transformation"); });
		case "luluStunProjectileHit":
			return Asset(name, delegate { return OneShotEffect(name, "stun_shot_hit"); });
		case "luluPetalHitBox":
			return Asset(name, LuluPetalHitBox);
		case "lissandra":
			bundles["Lissandra"] = new string[] { "lissandra", "iceShot", "iceShotParticles", "iceShotHit", "iceClawNew", "iceClawWarning", "iceClawHitEffect" };
			return Asset(name, delegate { return Lissandra(name, false); });
		case "iceShot":
			return Asset(name, IceShot);
		case "iceShotParticles":
			return Asset(name, IceShotParticles);
		case "iceShotHit":
			return Asset(name, delegate { return OneShotEffect(name, "ice_shot_hit"); });
		case "frozenIceExplosion":
			return Asset(name, FrozenIceExplosion);
		case "iceClawNew":
			return Asset(name, IceClaw);
		case "iceClawWarning":
			return Asset(name, IceClawWarning);
		case "iceClawHitEffect":
			return Asset(name, delegate { return OneShotEffect(name, "ice_claw_hit"); });
		case "jinxNasher":
			return Asset(name, delegate { return Jinx(name, true); });
		case "luluNasher":
			return Asset(name, delegate { return Lulu(name, true); });
		case "lissandraNasher":
			return Asset(name, delegate { return Lissandra(name, true); });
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

	//	The root of a boss of this file (BossRoot), with its shadow among its "sprites".
	static GameObject BossOfLanes(string name, float boxWidth)
	{
		GameObject boss = BossRoot(name, boxWidth);
		boss.transform.Find("shadow").parent = SceneBuilder.Make("sprites", boss.transform).transform;
		return boss;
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
		tossed.verticalMovementCurve = BossArc(0.2f);
		SingedPunchedBodyMovementBehavior punched = Add<SingedPunchedBodyMovementBehavior>(singed, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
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

	//	An effect that plays its clip once where it is put (following its target once one is given), then goes back to
	//	its pool.
	static GameObject OneShotEffect(string name, string clip)
	{
		GameObject effect = SceneBuilder.Make(name, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		effect.GetComponent<tk2dSpriteAnimator>().Library = Library(name, new List<tk2dSpriteAnimationClip> { Clip(clip, 6, 20f, false) });
		Add<FollowTargetScript>(effect, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(effect, false).clip = clip;
		return effect;
	}

	//	A clip whose frames name their sprites "<prefix>01", "<prefix>02", ... (scripts that read the frame from the sprite).
	static tk2dSpriteAnimationClip SpriteNamedClip(string name, string prefix, int frames, float fps, bool loop)
	{
		tk2dSpriteAnimationClip clip = Clip(name, frames, fps, loop);
		for (int i = 0; i < frames; i++)
		{
			clip.frames[i].spriteName = prefix + (i + 1).ToString("00");
		}
		return clip;
	}

	//	Jinx: she rides a rocket in from behind Blitzcrank to her place ahead of him and, phase by phase (one a hit),
	//	whistles the poros in, fires her stun gun along the lane she has followed him into (the shot stuns him), tosses
	//	chompers into his lane (running into one stuns him), and comes within the grab's reach for a while. Each poro
	//	grabbed brings her closer too. Three hits beat her.
	//	Summoned by Baron Nashor ("jinxNasher"), she runs in without her rocket or title card, only fires her stun gun,
	//	and is left behind when he is hit.
	static GameObject Jinx(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("entrance_rocket_start", 4, 20f, false));
		clips.Add(Clip("entrance_body", 12, 20f, false));
		//	Nine frames of running: the controller places her head and arm for each.
		clips.Add(Clip("run_head", 9, 20f, true));
		clips.Add(Clip("run_body", 9, 20f, true));
		clips.Add(Clip("run_front_arm", 9, 20f, true));
		clips.Add(Clip("run_legs", 9, 20f, true));
		clips.Add(Clip("run_hair", 9, 20f, true));
		clips.Add(Clip("shoot_head", 9, 20f, true));
		clips.Add(Clip("charge_front_arm", 4, 20f, true));
		clips.Add(Clip("shoot_front_arm", 4, 20f, false));
		clips.Add(Clip("charge_shot", 4, 20f, false));
		clips.Add(Clip("charge_shot_burst", 4, 20f, false));
		//	Her whistle: the controller reads the frame from the sprite's name (its 18th character on).
		clips.Add(SpriteNamedClip("whistle_body", "jinx-whistle-body-", 11, 20f, false));
		clips.Add(Clip("whistle_bubble", 6, 20f, false));
		clips.Add(Clip("throw_prep", 4, 20f, false));
		clips.Add(Clip("throw_end", 4, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		clips.Add(Clip("jump_body", 6, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body_start", 6, 20f, false));
		clips.Add(Clip("defeated_body", 4, 20f, true));
		tk2dSpriteAnimation library = Library("jinx", clips);

		GameObject jinx = BossOfLanes(name, 0.3f);
		//	Her box is off while she rides in from behind Blitzcrank (running into him would toss her): her running turns
		//	it on.
		jinx.GetComponent<BoxCollider>().enabled = false;
		Transform sprites = jinx.transform.Find("sprites");
		Position(Animated("head", sprites, library).gameObject, -0.014f, 0.12f, -0.001f);
		Animated("body", sprites, library);
		tk2dSpriteAnimator rightArm = Animated("right arm", sprites, library);
		Position(rightArm.gameObject, 0.036f, 0.217f, -0.002f);
		Animated("charge beam", rightArm.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("charge burst", rightArm.transform, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("legs", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("hair", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		Animated("whistle", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		//	Off until her entrance turns it on (and with it her rocket ride). Sent by Baron Nashor, she runs from her spawn:
		//	it is on, and comes before her manager, which it would otherwise find awake but not yet fighting (no running).
		Add<JinxAnimationController>(jinx, nasher);
		JinxBossManager manager = Add<JinxBossManager>(jinx, false);
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeStunGun = 1f;
		manager.timeBeforeChompersSlow = 1.5f;
		manager.timeBeforeChompersFast = 1f;
		manager.timeBeforeMovement = 1f;
		if (nasher)
		{
			SentByNashor(jinx, manager);
			//	Brought to her place beside Baron Nashor by his summon.
			Add<MoveToPositionRelativeToTargetBehavior>(jinx, false).moveX = true;
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new JinxActionPhase[] { JinxPhase(Enums.JinxActions.ShootStunGun) };
			manager.stunGunSpeedModifiers = new float[] { 0f };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new JinxActionPhase[]
			{
				JinxPhase(Enums.JinxActions.SummonPoros, Enums.JinxActions.ShootStunGun, Enums.JinxActions.MoveIntoRange),
				JinxPhase(Enums.JinxActions.SummonPoros, Enums.JinxActions.MoveIntoRange, Enums.JinxActions.SummonChompers, Enums.JinxActions.ShootStunGun),
				JinxPhase(Enums.JinxActions.SummonPoros, Enums.JinxActions.MoveIntoRange, Enums.JinxActions.ShootStunGun, Enums.JinxActions.SummonChompers)
			};
			manager.stunGunSpeedModifiers = new float[] { 0f, 0.2f, 0.4f };
		}
		Add<JinxSummonPorosBehavior>(jinx, false);
		JinxShootingBehavior shooting = Add<JinxShootingBehavior>(jinx, false);
		shooting.numTimesToShoot = 1;
		shooting.timeToTrack = 1f;
		shooting.followSpeed = 0.5f;
		shooting.timeToWaitAfterShots = 0.5f;
		Add<FollowPlayerBehavior>(jinx, false).followY = true;
		Add<JinxChargeGunBehavior>(jinx, false).timeToCharge = 0.5f;
		Add<JinxFireMissileBehavior>(jinx, false);
		Add<JinxTossChomperBehavior>(jinx, false);
		JinxMoveIntoGrabbableRangeBehavior moveIn = Add<JinxMoveIntoGrabbableRangeBehavior>(jinx, false);
		moveIn.movementSpeed = 1f;
		JinxMoveBackToEdgeOfScreenBehavior moveBack = Add<JinxMoveBackToEdgeOfScreenBehavior>(jinx, false);
		moveBack.driftSpeed = 0.5f;
		moveBack.postHitSpeed = 1f;
		JinxMoveTowardsPlayerBehavior movement = Add<JinxMoveTowardsPlayerBehavior>(jinx, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		movement.shouldMoveBackOverTime = true;
		//	One sent by Baron Nashor has nothing to run into (its manager goes without).
		if (!nasher)
		{
			jinx.AddComponent<JinxCollisionBehavior>();
		}
		JinxTossedBodyMovementBehavior tossed = Add<JinxTossedBodyMovementBehavior>(jinx, false);
		tossed.verticalMovementCurve = BossArc(0.2f);
		JinxPunchedBodyMovementBehavior punched = Add<JinxPunchedBodyMovementBehavior>(jinx, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		JinxBlinkAndDestroyBehavior blink = Add<JinxBlinkAndDestroyBehavior>(jinx, false);
		blink.timeToBlinkFor = 1.5f;
		blink.timeBetweenStates = 0.1f;

		if (!nasher)
		{
			//	Her rocket ride in: she comes down from high over the lanes as the entrance brings her forward.
			MoveAlongCurveBehavior ride = Add<MoveAlongCurveBehavior>(jinx, false);
			ride.curve = AnimationCurve.Linear(0f, 0.4f, 1f, 0f);
			ride.timeToMoveFor = 0.6f;
			ride.yMovementFactor = 1f;
			ride.ignoreX = true;
			JinxEntranceBehavior entrance = Add<JinxEntranceBehavior>(jinx, false);
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.02f;
			entrance.timeToShakeCamera = 2f;
			entrance.destinationCameraOffset = 0.9f;
			entrance.timeToArriveAtDestination = 1.5f;
		}
		jinx.SetActive(false);
		return jinx;
	}

	static JinxActionPhase JinxPhase(params Enums.JinxActions[] actions)
	{
		JinxActionPhase phase = new JinxActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	The rocket Jinx leaves after her ride in: it flies off, then explodes.
	static GameObject JinxEntranceRocket()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("entrance_rocket_mid", 8, 20f, false));
		clips.Add(Clip("entrance_rocket_end", 4, 20f, false));
		GameObject rocket = SceneBuilder.Make("jinxEntranceRocket", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		rocket.GetComponent<tk2dSpriteAnimator>().Library = Library("jinxEntranceRocket", clips);
		Add<UnspawnAfterAnimationCompleteBehavior>(rocket, false).clip = "entrance_rocket_end";
		Simple2DPhysicsScript physics = Add<Simple2DPhysicsScript>(rocket, false);
		physics.gravity = 1f;
		physics.terminalVelocity = 3f;
		physics.xVelocityMin = 1f;
		physics.xVelocityMax = 1.5f;
		physics.yVelocityMin = 0.5f;
		physics.yVelocityMax = 1f;
		return rocket;
	}

	//	A shot of Jinx's stun gun (and of Pix's): it flies along its lane and stuns Blitzcrank if it meets his
	//	"projectile hit box" (it flies 0.24 over the lane, its box a little under it, so it meets him only in his lane);
	//	one that gets past him is gone.
	static GameObject Missile()
	{
		GameObject missile = SceneBuilder.Make("missile", null, typeof(tk2dSprite));
		Box(missile, new Vector3(0f, -0.1f, 0f), 0.1f, 0.06f);
		MissileMovementBehavior movement = missile.AddComponent<MissileMovementBehavior>();
		movement.speed = 2f;
		movement.flipOnNegative = true;
		missile.AddComponent<MissileCollisionBehavior>();
		missile.AddComponent<RemovePastBoundaryBehavior>();
		return missile;
	}

	//	A chomper: tossed into a lane just ahead of Blitzcrank, it sits there; running into it (his "ground obstacle hit
	//	box") makes it explode and stuns him.
	static GameObject Chomper()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("chomper_idle", 4, 10f, true));
		clips.Add(Clip("chomper_explode", 6, 20f, false));
		GameObject chomper = SceneBuilder.Make("chomper", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		chomper.tag = "chomper";
		chomper.GetComponent<tk2dSpriteAnimator>().Library = Library("chomper", clips);
		Box(chomper, new Vector3(0f, -0.03f, 0f), 0.08f, 0.06f);
		chomper.AddComponent<LocalTimeScale>();
		Add<RunAlongTrackBehavior>(chomper, false);
		chomper.AddComponent<AdjustZPositionBasedOnYPosition>();
		Add<TossedChomperMovementBehavior>(chomper, false).speed = 4f;
		chomper.AddComponent<ChomperCollisionBehavior>();
		Add<FollowTargetScript>(chomper, false);
		Add<UnspawnAfterAnimationCompleteBehavior>(chomper, false).clip = "chomper_explode";
		return chomper;
	}

	//	Lulu, with Pix on her shoulder: she runs in ahead of Blitzcrank and, phase by phase (one a hit), summons the poros,
	//	shoots Whimsy along the lane she has followed him into (the shot turns him into a cupcake; a cupcake gets her stun
	//	shot instead), shields poros, and from the second phase on sends Pix to slow him down (grabbing Pix and punching
	//	him away frees him). Each poro grabbed brings her closer; enough of them bring her within the grab's reach. Three
	//	hits beat her.
	//	Summoned by Baron Nashor ("luluNasher", Pix put on her shoulder by the summon), she runs in without a title card,
	//	only shoots Whimsy, and is left behind when he is hit.
	static GameObject Lulu(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("run_body", 8, 20f, true));
		clips.Add(Clip("face_left_body", 4, 20f, false));
		clips.Add(Clip("run_backwards_body", 8, 20f, true));
		clips.Add(Clip("face_right_body", 4, 20f, false));
		clips.Add(Clip("charge_whimsy_body", 4, 20f, true));
		clips.Add(Clip("charge_whimsy_body_left", 4, 20f, true));
		clips.Add(Clip("fire_whimsy_body", 4, 20f, false));
		clips.Add(Clip("whimsy_shot_charge", 4, 20f, true));
		clips.Add(Clip("stun_shot_charge", 4, 20f, true));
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
		tk2dSpriteAnimation library = Library("lulu", clips);

		GameObject lulu = BossOfLanes(name, 0.3f);
		Transform sprites = lulu.transform.Find("sprites");
		Add<BlinkBehavior>(Animated("body", sprites, library).gameObject, false).timeBetweenBlinks = 0.1f;
		Animated("whimsyCharge", sprites, library).GetComponent<MeshRenderer>().enabled = false;
		ParticleSystem petals = Particles("petals", sprites);
		petals.enableEmission = false;
		petals.startLifetime = 1f;
		Particles("petal burst", sprites).enableEmission = false;

		LuluBossManager manager = Add<LuluBossManager>(lulu, false);
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeWhimsy = 1f;
		manager.timeBeforeShield = 0.5f;
		if (nasher)
		{
			SentByNashor(lulu, manager);
			//	Brought to her place beside Baron Nashor by his summon.
			Add<MoveToPositionRelativeToTargetBehavior>(lulu, false).moveX = true;
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new LuluActionPhase[] { LuluPhase(Enums.LuluActions.Whimsy) };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new LuluActionPhase[]
			{
				LuluPhase(Enums.LuluActions.SummonPoros, Enums.LuluActions.Whimsy, Enums.LuluActions.ShieldPoros),
				LuluPhase(Enums.LuluActions.SummonPoros, Enums.LuluActions.ShieldPoros, Enums.LuluActions.Whimsy),
				LuluPhase(Enums.LuluActions.SummonPoros, Enums.LuluActions.Whimsy, Enums.LuluActions.ShieldPoros, Enums.LuluActions.Whimsy)
			};
			manager.shieldsPerPhase = new int[] { 1, 2, 2 };
		}
		Add<LuluSummonPorosBehavior>(lulu, false);
		LuluWhimsyShootingBehavior whimsy = Add<LuluWhimsyShootingBehavior>(lulu, false);
		whimsy.numTimesToShoot = 1;
		whimsy.timeToTrack = 1.5f;
		whimsy.followSpeed = 0.5f;
		whimsy.timeToWaitAfterShots = 0.5f;
		Add<FollowPlayerBehavior>(lulu, false).followY = true;
		Add<LuluChargeWhimsyShotBehavior>(lulu, false).timeToCharge = 0.75f;
		Add<LuluFireWhimsyShotBehavior>(lulu, false).timeToHavePixFire = 0.5f;
		LuluShieldPorosBehavior shield = Add<LuluShieldPorosBehavior>(lulu, false);
		shield.numPoros = 2;
		LuluSlowBlitzBehavior slow = Add<LuluSlowBlitzBehavior>(lulu, false);
		slow.timeToArrive = 0.5f;
		//	Pix circles Blitzcrank at his own height: the grab meets him there.
		slow.pixPositionOnArrival = new Vector3(0.2f, 0.02f, -0.05f);
		slow.timeToWaitAfterSending = 3f;
		LuluMoveTowardsPlayerBehavior movement = Add<LuluMoveTowardsPlayerBehavior>(lulu, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		lulu.AddComponent<LuluCollisionBehavior>();
		LuluTossedBodyMovementBehavior tossed = Add<LuluTossedBodyMovementBehavior>(lulu, false);
		tossed.verticalMovementCurve = BossArc(0.2f);
		LuluPunchedBodyMovementBehavior punched = Add<LuluPunchedBodyMovementBehavior>(lulu, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		punched.timeToReachZeroSpeed = 0.5f;
		Add<LuluBlinkAndDestroyBehavior>(lulu, false).timeToBlinkFor = 1.5f;

		if (!nasher)
		{
			//	On when she is spawned: she runs in to her place ahead of Blitzcrank, then her title card shows.
			LuluEntranceBehavior entrance = lulu.AddComponent<LuluEntranceBehavior>();
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.02f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.9f;
			entrance.timeToArriveAtDestination = 1.5f;
		}
		//	Off until the spawn has put Pix on her.
		Add<LuluAnimationController>(lulu, false);
		lulu.SetActive(false);
		return lulu;
	}

	static LuluActionPhase LuluPhase(params Enums.LuluActions[] actions)
	{
		LuluActionPhase phase = new LuluActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	Pix: he rides with Lulu; sent to Blitzcrank he circles him and slows him down until he is grabbed, tossed and
	//	punched away (his box is grabbable), then flies back to her.
	static GameObject Pix()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("idle_body", 6, 20f, true));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 10, 20f, false));
		clips.Add(Clip("slow_effect", 6, 20f, true));
		clips.Add(Clip("slow_effect_dissipate", 4, 20f, false));
		tk2dSpriteAnimation library = Library("pix", clips);

		GameObject pix = SceneBuilder.Make("pix", null);
		pix.layer = 8;
		Box(pix, Vector3.zero, 0.1f, 0.1f);
		Transform sprites = SceneBuilder.Make("sprites", pix.transform).transform;
		Add<BlinkBehavior>(Animated("body", sprites, library).gameObject, false).timeBetweenBlinks = 0.1f;
		Particles("slowing smoke", sprites).enableEmission = false;
		Animated("slowing effect", sprites, library).GetComponent<MeshRenderer>().enabled = false;

		pix.AddComponent<LocalTimeScale>();
		Add<RunAlongTrackBehavior>(pix, false);
		Add<MoveToObjectAndAttachAsChildBehavior>(pix, false);
		Add<RotateAroundTargetBehavior>(pix, false).timeToCompleteCircle = 1.5f;
		pix.AddComponent<PixCollisionBehavior>();
		PixTossedBodyMovementBehavior tossed = Add<PixTossedBodyMovementBehavior>(pix, false);
		tossed.verticalMovementCurve = BossArc(0.2f);
		PixPunchedBodyMovementBehavior punched = Add<PixPunchedBodyMovementBehavior>(pix, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.5f;
		PixShootingBehavior shooting = Add<PixShootingBehavior>(pix, false);
		shooting.numTimesToShoot = 2;
		shooting.timeBetweenShots = 0.5f;
		Add<PixFireShotBehavior>(pix, false);
		Add<PixAnimationController>(pix, false);
		pix.SetActive(false);
		return pix;
	}

	//	A shot of Lulu's (Whimsy, or her stun shot): it flies along its lane, 0.125 over it, and acts on Blitzcrank if it
	//	meets his "projectile hit box" (the stun shot: his "cupcake projectile hit box" while he is a cupcake).
	static GameObject LuluShot(string name, System.Type collision)
	{
		GameObject shot = SceneBuilder.Make(name, null, typeof(tk2dSprite));
		Box(shot, new Vector3(0f, -0.02f, 0f), 0.1f, 0.06f);
		MissileMovementBehavior movement = shot.AddComponent<MissileMovementBehavior>();
		movement.speed = 1f;
		movement.flipOnNegative = true;
		shot.AddComponent(collision);
		shot.AddComponent<RemovePastBoundaryBehavior>();
		return shot;
	}

	//	The petals a beaten Lulu scatters where she lands.
	static GameObject LuluPetalHitBox()
	{
		GameObject petals = SceneBuilder.Make("luluPetalHitBox", null);
		Box(petals, Vector3.zero, 0.3f, 0.1f);
		Add<FollowTargetScript>(petals, false);
		return petals;
	}

	//	Lissandra: she glides in ahead of Blitzcrank and, phase by phase (one a hit), summons the poros, shoots ice shots
	//	along the lane she has followed him into (a shot freezes him from behind), sends an ice claw along his lane (it
	//	freezes him where he stands), and in the last phase freezes the ground under him. Each poro grabbed brings her
	//	closer; enough of them bring her within the grab's reach. Three hits beat her.
	//	Summoned by Baron Nashor ("lissandraNasher"), she glides in without a title card, only shoots ice shots, and is
	//	left behind when he is hit.
	static GameObject Lissandra(string name, bool nasher)
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		//	Fifteen frames of running: the controller places her hair for each.
		clips.Add(Clip("run_body", 15, 20f, true));
		clips.Add(Clip("run_ice", 15, 20f, true));
		clips.Add(Clip("run_hair", 15, 20f, true));
		clips.Add(Clip("run_vapor", 15, 20f, true));
		clips.Add(Clip("rise_ice", 6, 20f, false));
		clips.Add(Clip("jump_body_prep", 2, 20f, false));
		//	Her jump names its frames: the ice rises under her at "lissandra-jump-11".
		clips.Add(SpriteNamedClip("jump_body", "lissandra-jump-", 12, 20f, false));
		clips.Add(Clip("jump_body_end", 2, 20f, false));
		clips.Add(Clip("charging_body", 4, 20f, true));
		clips.Add(Clip("charging_orb_start", 4, 20f, false));
		clips.Add(Clip("charging_orb_loop", 4, 20f, true));
		clips.Add(Clip("firing_body", 4, 20f, false));
		clips.Add(Clip("summon_ice_body", 15, 20f, false));
		clips.Add(Clip("summon_claw_body", 8, 20f, false));
		clips.Add(Clip("attack_effect", 6, 20f, false));
		clips.Add(Clip("grabbed_body", 4, 20f, true));
		clips.Add(Clip("pulled_body", 4, 20f, true));
		clips.Add(Clip("tossed_body", 12, 20f, false));
		clips.Add(Clip("punched_body", 6, 20f, false));
		clips.Add(Clip("punched_body_end", 20, 20f, false));
		clips.Add(Clip("defeated_body", 12, 20f, false));
		tk2dSpriteAnimation library = Library("lissandra", clips);

		GameObject lissandra = BossOfLanes(name, 0.3f);
		Transform sprites = lissandra.transform.Find("sprites");
		tk2dSpriteAnimator body = Animated("body", sprites, library);
		Animated("orb", body.transform, library).GetComponent<MeshRenderer>().enabled = false;
		tk2dSpriteAnimator ice = Animated("ice", sprites, library);
		Particles("shattering", ice.transform).enableEmission = false;
		Animated("vapor", ice.transform, library);
		Position(Animated("hair", sprites, library).gameObject, 0.0075f, 0.478f, -0.001f);
		tk2dSpriteAnimator flash = Animated("flash", sprites, library);
		flash.GetComponent<MeshRenderer>().enabled = false;

		LissandraBossManager manager = Add<LissandraBossManager>(lissandra, false);
		manager.timeBeforeNewPhase = 1f;
		manager.timeBeforeOldPhase = 1f;
		manager.timeBeforeSummon = 0.5f;
		manager.timeBeforeIceBlast = 1f;
		manager.timeBeforeIceClaw = 1f;
		manager.timeBeforeBump = 1f;
		manager.timeBeforeFreeze = 1f;
		manager.timeBeforeCircle = 1f;
		manager.timeBeforeFlashFreeze = 1f;
		manager.timeBeforeFreezeGround = 1f;
		if (nasher)
		{
			SentByNashor(lissandra, manager);
			manager.numPorosToGrabPerPhase = new int[] { 1 };
			manager.phases = new LissandraActionPhase[] { LissandraPhase(Enums.LissandraActions.ShootIceShot) };
			manager.iceShotSpeedModifiers = new float[] { 0f };
		}
		else
		{
			manager.maxHealth = 3;
			manager.numPorosToGrabPerPhase = new int[] { 2, 2, 2 };
			manager.phases = new LissandraActionPhase[]
			{
				LissandraPhase(Enums.LissandraActions.SummonPoros, Enums.LissandraActions.ShootIceShot, Enums.LissandraActions.FireIceClaw),
				LissandraPhase(Enums.LissandraActions.SummonPoros, Enums.LissandraActions.FireIceClaw, Enums.LissandraActions.ShootIceShot),
				LissandraPhase(Enums.LissandraActions.SummonPoros, Enums.LissandraActions.FreezeGround, Enums.LissandraActions.ShootIceShot, Enums.LissandraActions.FireIceClaw)
			};
			manager.iceShotSpeedModifiers = new float[] { 0f, 0.2f, 0.4f };
		}
		Add<LissandraSummonPorosBehavior>(lissandra, false);
		LissandraShootingBehavior shooting = Add<LissandraShootingBehavior>(lissandra, false);
		shooting.followSpeed = 0.5f;
		shooting.timeToWaitAfterShots = 0.5f;
		Add<FollowPlayerBehavior>(lissandra, false).followY = true;
		Add<LissandraChargeIceShotBehavior>(lissandra, false).timeToCharge = 0.5f;
		Add<LissandraFireIceShotBehavior>(lissandra, false);
		LissandraClawBehavior claw = Add<LissandraClawBehavior>(lissandra, false);
		claw.timeToCharge = 0.5f;
		claw.timeToWaitAfterShot = 1f;
		Add<LissandraFireClawBehavior>(lissandra, false).timeToFireAfterWarning = 0.75f;
		LissandraBumpPlayerToMiddleBehavior bump = Add<LissandraBumpPlayerToMiddleBehavior>(lissandra, false);
		bump.timeToDelayMovement = 0.5f;
		bump.timeToGetBehindPlayer = 1f;
		Add<MoveToPositionRelativeToTargetBehavior>(lissandra, false).moveX = true;
		LissandraMoveAroundPlayerBehavior circle = Add<LissandraMoveAroundPlayerBehavior>(lissandra, false);
		circle.speedToMatchPlayerY = 0.5f;
		circle.timeToReachBlitz = 1f;
		circle.timesToCircleBeforeShooting = 1;
		circle.timeToWaitAfterShooting = 0.5f;
		circle.timeToCircleAround = 2f;
		circle.startMajorRadius = 0.9f;
		circle.startMinorRadius = 0.3f;
		Add<LissandraFreezeGroundBehavior>(lissandra, false).timeToWaitAfterFreezing = 1f;
		LissandraMoveTowardsPlayerBehavior movement = Add<LissandraMoveTowardsPlayerBehavior>(lissandra, false);
		movement.towardsSpeed = 1f;
		movement.awaySpeed = 0.5f;
		lissandra.AddComponent<LissandraCollisionBehavior>();
		LissandraTossedBodyMovementBehavior tossed = Add<LissandraTossedBodyMovementBehavior>(lissandra, false);
		tossed.verticalMovementCurve = BossArc(0.2f);
		LissandraPunchedBodyMovementBehavior punched = Add<LissandraPunchedBodyMovementBehavior>(lissandra, false);
		punched.speed = 1f;
		punched.verticalMovementCurve = BossBounces();
		punched.verticalMovementDuration = 0.6f;
		LissandraBlinkAndDestroyBehavior blink = Add<LissandraBlinkAndDestroyBehavior>(lissandra, false);
		blink.timeToBlinkFor = 1.5f;
		blink.timeBetweenStates = 0.1f;
		blink.timeToShiftPerspectiveBack = 1.5f;

		if (!nasher)
		{
			LissandraEntranceBehavior entrance = Add<LissandraEntranceBehavior>(lissandra, false);
			entrance.timeToDelayEntrance = 0.5f;
			entrance.cameraShakeSpeed = 0.02f;
			entrance.timeToShakeCamera = 1f;
			entrance.destinationCameraOffset = 0.9f;
			entrance.timeToArriveAtDestination = 1.5f;
		}
		//	On from her spawn (nothing else turns it on).
		lissandra.AddComponent<LissandraAnimationController>();
		lissandra.SetActive(false);
		return lissandra;
	}

	static LissandraActionPhase LissandraPhase(params Enums.LissandraActions[] actions)
	{
		LissandraActionPhase phase = new LissandraActionPhase();
		phase.actions = actions;
		return phase;
	}

	//	An ice shot: it flies along its lane, 0.34 over it (its box under it), and freezes Blitzcrank if it meets his
	//	"projectile hit box"; one that gets past him is gone.
	static GameObject IceShot()
	{
		GameObject shot = SceneBuilder.Make("iceShot", null, typeof(tk2dSprite));
		Box(shot, new Vector3(0f, -0.24f, 0f), 0.1f, 0.06f);
		MissileMovementBehavior movement = shot.AddComponent<MissileMovementBehavior>();
		movement.speed = 1.5f;
		movement.flipOnNegative = true;
		shot.AddComponent<IceShotCollisionBehavior>();
		shot.AddComponent<RemovePastBoundaryBehavior>();
		return shot;
	}

	//	The frost an ice shot trails: it follows the shot, then is gone a while after the shot is.
	static GameObject IceShotParticles()
	{
		GameObject particles = SceneBuilder.Make("iceShotParticles", null, typeof(ParticleSystem));
		Add<FollowTargetScript>(particles, false);
		Add<DestroyAfterDelayBehavior>(particles, false).delay = 1f;
		return particles;
	}

	//	The ice a frozen player breaks out of bursts into chunks; his animation controller emits them and turns on their
	//	going back to the pool a second later.
	static GameObject FrozenIceExplosion()
	{
		GameObject chunks = SceneBuilder.Make("frozenIceExplosion", null, typeof(ParticleSystem));
		Add<DestroyAfterDelayBehavior>(chunks, false).delay = 1f;
		return chunks;
	}

	//	An ice claw: it runs along Blitzcrank's lane from Lissandra and freezes him if it meets his "ground obstacle hit
	//	box" ("playerHitBox"); one that gets past him is gone.
	static GameObject IceClaw()
	{
		List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
		clips.Add(Clip("claw_idle", 4, 20f, true));
		clips.Add(Clip("claw_hit", 4, 20f, false));
		GameObject claw = SceneBuilder.Make("iceClawNew", null);
		MissileMovementBehavior movement = claw.AddComponent<MissileMovementBehavior>();
		movement.speed = 1f;
		claw.AddComponent<RemovePastBoundaryBehavior>();
		Animated("claw", claw.transform, Library("iceClawNew", clips));
		GameObject hitBox = SceneBuilder.Make("playerHitBox", claw.transform);
		Box(hitBox, Vector3.zero, 0.1f, 0.06f);
		Add<IceClawCollisionBehavior>(hitBox, false).timeToStayPausedOnHit = 0.3f;
		return claw;
	}

	//	The warning in Blitzcrank's lane before the claw comes: it flashes there, moving with the camera.
	static GameObject IceClawWarning()
	{
		GameObject warning = SceneBuilder.Make("iceClawWarning", null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		warning.GetComponent<tk2dSpriteAnimator>().Library = Library("iceClawWarning", new List<tk2dSpriteAnimationClip> { Clip("claw_warning_flash", 4, 20f, true) });
		Add<FollowTargetScript>(warning, false);
		return warning;
	}
}
