using UnityEngine;
using System.Collections.Generic;

//	The game screen's scene, and the popups of a run (pause, game over, victory).
public static partial class Levels
{
	//	Lanes 0 to 6, top to bottom: 1 to 5 are played, 0 and 6 are the bins above and below them.
	public static readonly float[] LaneHeights = { 0.35f, 0.2f, 0.05f, -0.1f, -0.25f, -0.4f, -0.55f };

	//	How far right of the camera the lanes start their poros: just off the screen.
	const float LANE_START_X = 1.75f;

	//	The game over popup is not here but with the game screen (BuildGameOver): it must wake before it is shown.
	//	The victory popup, when the last boss is beaten: a gray overlay, the victory card whose two pieces fly in and meet
	//	in a flash (their tween's On Finished calls MakeFlash), and the continue button that then rises, which leads to the
	//	outro comic; the comic closes in on the champion and ends on the results.
	static void BuildGamePopups(PopupCollection popups, Transform camera)
	{
		popups.victoryPopup = Popup("victory popup", camera);
		Transform victory = popups.victoryPopup.transform;
		SceneBuilder.Make("sprite", SceneBuilder.Make("overlay panel", victory).transform, typeof(tk2dSprite)).GetComponent<MeshRenderer>().enabled = false;

		VictoryCardBehavior card = SceneBuilder.Make<VictoryCardBehavior>("victory card", SceneBuilder.Make("card panel", victory, typeof(UIPanel)).transform);
		card.piece1OffScreenPosition1 = new Vector3(-1200f, 0f, 0f);
		card.piece1CenterPosition = Vector3.zero;
		card.piece2OffScreenPosition1 = new Vector3(1200f, 0f, 0f);
		card.piece2CenterPosition = Vector3.zero;
		card.flavorOffScreenX1 = -1200f;
		card.timeToDelayEntrance = 0.5f;
		card.timeToArriveOnScreen = 0.3f;
		card.flavorTimeToArriveOnScreen = 0.3f;
		card.timeToStayInMiddle = 1f;
		TweenPosition piece1 = SceneBuilder.Make("piece 1", card.transform, typeof(tk2dSprite), typeof(TweenPosition)).GetComponent<TweenPosition>();
		piece1.enabled = false;
		piece1.onFinished.Add(new EventDelegate(card, "MakeFlash"));
		SceneBuilder.Make("piece 2", card.transform, typeof(tk2dSprite), typeof(TweenPosition)).GetComponent<TweenPosition>().enabled = false;
		Tween<TweenPosition>(SceneBuilder.Make("flavor", card.transform, typeof(UILabel), typeof(TweenPosition)));

		GameObject flourish = SceneBuilder.Make("flourish", card.transform, typeof(tk2dSprite), typeof(tk2dSpriteAnimation), typeof(tk2dSpriteAnimator));
		flourish.GetComponent<MeshRenderer>().enabled = false;
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = "victory_flourish";
		clip.frames = new tk2dSpriteAnimationFrame[8];
		for (int i = 0; i < clip.frames.Length; i++)
		{
			clip.frames[i] = new tk2dSpriteAnimationFrame();
		}
		clip.fps = 20f;
		clip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
		flourish.GetComponent<tk2dSpriteAnimation>().clips = new tk2dSpriteAnimationClip[] { clip };
		flourish.GetComponent<tk2dSpriteAnimator>().Library = flourish.GetComponent<tk2dSpriteAnimation>();
		FadeInOrOutSpriteBehavior flourishFade = flourish.AddComponent<FadeInOrOutSpriteBehavior>();
		flourishFade.alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		flourishFade.enabled = false;
		//	The flash where the victory card's pieces meet.
		PrefabLibrary.FlashSprite("flash", card.transform);

		GameObject continueButton = SceneBuilder.Button("continue button", victory, typeof(TweenPosition), typeof(VictoryContinueButtonBehavior));
		TweenPosition rise = Tween<TweenPosition>(continueButton);
		rise.from = new Vector3(0f, -600f, 0f);
		rise.to = new Vector3(0f, -200f, 0f);
		continueButton.transform.localPosition = rise.from;

		popups.outroComicPopup = Popup("outro comic popup", camera);
		OutroComicBehavior outro = popups.outroComicPopup.AddComponent<OutroComicBehavior>();
		outro.preCircleTime = 1f;
		outro.initialCircleScaleTime = 0.5f;
		outro.winkTime = 1f;
		outro.finalCircleScaleTime = 0.5f;
		outro.blackScreenTime = 0.5f;
		outro.enabled = false;
		SceneBuilder.Make<UISprite>("panel", popups.outroComicPopup.transform);
		Tween<TweenScale>(SceneBuilder.Make("circle", popups.outroComicPopup.transform, typeof(UISprite), typeof(TweenScale)));

		//	Over the results, the first time the total gold buys an item (OutroComicBehavior, EndGameBehavior).
		popups.resultsScreenCalloutPopup = Popup("results screen callout popup", camera);
	}

	static void BuildGameScreen()
	{
		Camera camera = GameCamera();
		BuildLanes(camera.transform);

		GameObject managers = SceneBuilder.Make("Game Managers", null);
		BossManager bosses = managers.AddComponent<BossManager>();
		bosses.nextBoss = Enums.BossType.Singed;
		BuildSpeedManager(managers);
		managers.AddComponent<PoroManager>();
		//	The bob that graffiti poros share, and the armor bits' materials that armored poros throw off.
		GlobalOscillatingMovementBehavior oscillation = managers.AddComponent<GlobalOscillatingMovementBehavior>();
		oscillation.movementCurve = AnimationCurve.EaseInOut(0f, -1f, 1f, 1f);
		oscillation.timeToExecuteCurve = 1f;
		oscillation.yAmountToOscillate = 1f;
		MaterialManager materials = managers.AddComponent<MaterialManager>();
		materials.armorBits = new Material();
		materials.warMageArmorBits = new Material();
		managers.AddComponent<HealthManager>();
		managers.AddComponent<TimeManager>().enabled = false;
		//	Poros saved bring extra lives (Braum instead after two), row clears bring power-ups (poro snax the first two times).
		PowerupManager powerups = managers.AddComponent<PowerupManager>();
		powerups.numLivesToSpawnBeforeBraum = 2;
		powerups.numSnaxToSpawnBeforeTeleport = 2;
		powerups.enabled = false;
		managers.AddComponent<InfiniteModeDistanceManager>().enabled = false;

		EndGameBehavior endGame = managers.AddComponent<EndGameBehavior>();
		endGame.timeToComeToStop = 1.5f;
		endGame.timeToWaitAfterBeingEaten = 1.5f;
		endGame.enabled = false;

		//	The boss defeat's effects (a boss fight turns it on); till then it says the level has started.
		BossDefeatEffectManager bossDefeat = managers.AddComponent<BossDefeatEffectManager>();
		bossDefeat.timeToDelayYouHaveSlainText = 1f;
		bossDefeat.explosionPositions = new List<Vector3> { new Vector3(-0.2f, 0.1f, 0f), new Vector3(0.2f, -0.1f, 0f), new Vector3(0f, 0.2f, 0f) };
		bossDefeat.explosions = new List<GameObject>();
		bossDefeat.colors = new List<Color> { Color.yellow, Color.white, Color.red };
		bossDefeat.enabled = false;

		IntroSequenceBehavior intro = managers.AddComponent<IntroSequenceBehavior>();
		intro.timeToStayInPlace = 1f;
		intro.timeToRoarFor = 1.5f;
		intro.timeToMoveCameraBack = 2f;
		intro.enabled = false;
		managers.AddComponent<IntroSequencePoroBehavior>().enabled = false;

		BuildGameUI(camera);

		//	Last: its OnLevelWasLoaded starts the game, once the lanes and the controls have heard of the load.
		SceneBuilder.Make<GameManager>("Game Manager", null).gameTimeScale = 1f;
	}

	//	The main camera runs along the track with the player; the intro moves it into place relative to him.
	static Camera GameCamera()
	{
		MainCamera();
		GameObject obj = GameObject.Find("Main Camera");
		Camera camera = obj.GetComponent<Camera>();
		camera.orthographicSize = 1f;
		//	Where it belongs, 0.9 ahead of the player (who starts at x 0): the intro starts it elsewhere and brings it back
		//	there; a game that starts with a boss (no intro) keeps it there.
		obj.transform.position = new Vector3(0.9f, 0f, -10f);

		CameraManager cameras = obj.AddComponent<CameraManager>();
		cameras.main = camera;
		cameras.cameraTarget = obj.transform;
		cameras.goldMagnetAnchor = SceneBuilder.Make("gold magnet anchor", obj.transform).transform;
		cameras.goldMagnetAnchor.localPosition = new Vector3(-1.2f, 0.85f, 10f);
		obj.AddComponent<LocalTimeScale>();
		obj.AddComponent<GameScreenCameraAspectRatioBehavior>();

		MoveToPositionRelativeToTargetBehavior moveToPlayer = obj.AddComponent<MoveToPositionRelativeToTargetBehavior>();
		moveToPlayer.moveX = true;
		moveToPlayer.enabled = false;

		RunAlongTrackBehavior run = obj.AddComponent<RunAlongTrackBehavior>();
		run.followCamera = true;
		return camera;
	}

	//	The lanes, with a spawn for each (Spawn0 to Spawn6) and what each area and boss fight sends down them.
	static void BuildLanes(Transform camera)
	{
		GameObject root = SceneBuilder.Make("Lanes", null);
		StayInPositionRelativeToTargetBehavior follow = root.AddComponent<StayInPositionRelativeToTargetBehavior>();
		follow.target = camera;
		follow.relativeDestination = new Vector3(LANE_START_X, 0f, 0f);
		follow.moveX = true;
		root.transform.position = new Vector3(LANE_START_X, 0f, 0f);

		LaneManager lanes = root.AddComponent<LaneManager>();
		lanes.lanes = new GameObject[LaneHeights.Length];
		lanes.spawns = new SpawnManager[LaneHeights.Length];
		for (int i = 0; i < LaneHeights.Length; i++)
		{
			lanes.lanes[i] = SceneBuilder.Make("lane " + i, root.transform);
			lanes.lanes[i].transform.localPosition = new Vector3(0f, LaneHeights[i], 0f);
			if (i >= 1 && i <= Constants.instance.NUM_LANES)
			{
				//	The ground of a played lane, across the screen: Gangplank's cannonballs land on it.
				GameObject ground = SceneBuilder.Make("lane " + i + " trigger ground", lanes.lanes[i].transform, typeof(BoxCollider));
				ground.transform.localPosition = new Vector3(-LANE_START_X, 0f, 0f);
				ground.GetComponent<BoxCollider>().isTrigger = true;
				ground.GetComponent<BoxCollider>().size = new Vector3(6f, 0.04f, 1f);
			}

			GameObject spawn = SceneBuilder.Make("Spawn" + i, root.transform,
				typeof(SpawnManager), typeof(PoroSpawn), typeof(ObstacleSpawn), typeof(MinionInPoroSuitSpawn),
				typeof(UnderConstructionSignSpawn), typeof(TwitchManholeSpawn),
				typeof(SingedSpawn), typeof(JinxSpawn), typeof(LuluSpawn), typeof(LissandraSpawn), typeof(VeigarSpawn),
				typeof(GangplankSpawn), typeof(TwitchSpawn), typeof(VelKozSpawn), typeof(AnnieSpawn), typeof(KatarinaSpawn),
				typeof(BaronNasherSpawn));
			//	A spawn sends its objects once it is enabled.
			foreach (SpawnBehavior s in spawn.GetComponents<SpawnBehavior>())
			{
				s.enabled = false;
			}
			//	As the Inspector gives them: empty, not missing (the lanes that send nothing are asked about combos too).
			lanes.spawns[i] = spawn.GetComponent<SpawnManager>();
			lanes.spawns[i].patterns = new List<Enums.PoroPattern>();
			lanes.spawns[i].currentTypes = new LaneTypeList();
		}

		lanes.patterns = new List<Enums.PoroPattern>
		{
			Enums.PoroPattern.One, Enums.PoroPattern.Two, Enums.PoroPattern.One, Enums.PoroPattern.TwoWithSpace,
			Enums.PoroPattern.Three, Enums.PoroPattern.Two, Enums.PoroPattern.ThreeWithAltSpaces, Enums.PoroPattern.TwoWithThreeSpaces
		};

		Enums.SpawnableObjects W = Enums.SpawnableObjects.WhitePoro;
		Enums.SpawnableObjects T = Enums.SpawnableObjects.TanPoro;
		Enums.SpawnableObjects B = Enums.SpawnableObjects.BrownPoro;
		Enums.SpawnableObjects[] plain = { W, T, B, T, W, B, W, T, B, W };

		lanes.summonersRiftInfo = Level(25, plain);
		lanes.piltoverInfo = Level(25, plain, Enums.SpawnableObjects.WhiteGraffitiPoro, Enums.SpawnableObjects.TanGraffitiPoro, Enums.SpawnableObjects.BrownGraffitiPoro, Enums.SpawnableObjects.ArmorPoro);
		lanes.gladeInfo = Level(25, plain, Enums.SpawnableObjects.MagePoro, Enums.SpawnableObjects.TreeStumpObstacle, Enums.SpawnableObjects.GhostPoro);
		//	The jungle's under-construction sign closes lane 1 from the second row cleared until the boss is beaten.
		lanes.gladeInfo.specialSpawns = new Enums.SpecialSpawnableObjects[] { Enums.SpecialSpawnableObjects.UnderConstructionSign };
		lanes.gladeInfo.specialSpawnLanes = new int[] { 1 };
		lanes.gladeInfo.specialSpawnStartRows = new int[] { 2 };
		lanes.gladeInfo.specialSpawnEndRows = new int[] { -1 };
		lanes.freljordInfo = Level(25, plain, Enums.SpawnableObjects.ArmorPoro, Enums.SpawnableObjects.IcePillarObstacle, Enums.SpawnableObjects.FatPoro);
		lanes.bandleCityInfo = Level(25, plain, Enums.SpawnableObjects.TrapPoro, Enums.SpawnableObjects.YordleSnapTrapObstacle, Enums.SpawnableObjects.MagePoro);
		lanes.bilgewaterInfo = Level(25, plain, Enums.SpawnableObjects.PiratePoro, Enums.SpawnableObjects.FirePoro, Enums.SpawnableObjects.BoulderObstacle);
		lanes.zaunInfo = Level(25, plain, Enums.SpawnableObjects.PoisonPoro, Enums.SpawnableObjects.MudObstacle, Enums.SpawnableObjects.FatPoro);
		lanes.voidInfo = Level(25, plain, Enums.SpawnableObjects.GhostPoro, Enums.SpawnableObjects.WarMagePoro, Enums.SpawnableObjects.FatPoro);
		lanes.twistedTreelineInfo = Level(25, plain, Enums.SpawnableObjects.GhostPoro, Enums.SpawnableObjects.TreeStumpObstacle, Enums.SpawnableObjects.FatPoro);
		lanes.noxusInfo = Level(25, plain, Enums.SpawnableObjects.FirePoro, Enums.SpawnableObjects.ArmorPoro, Enums.SpawnableObjects.WarMagePoro);
		lanes.shurimaInfo = Level(25, plain, Enums.SpawnableObjects.FatPoro, Enums.SpawnableObjects.BoulderObstacle, Enums.SpawnableObjects.PoisonPoro);

		//	A boss fight sends the slower poros (longest on the screen): the player has the boss to mind.
		Enums.SpawnableObjects[] slow = { B, T, B, B, T, B, B, T, B, B };
		lanes.singedInfo = Boss(slow);
		lanes.jinxInfo = Boss(slow);
		lanes.luluInfo = Boss(slow);
		lanes.lissandraInfo = Boss(slow);
		lanes.veigarInfo = Boss(slow);
		lanes.gangplankInfo = Boss(slow);
		lanes.twitchInfo = Boss(slow);
		lanes.velkozInfo = Boss(slow);
		lanes.annieInfo = Boss(slow);
		lanes.katarinaInfo = Boss(slow);
		//	The minions belong to Baron Nashor's fight: punched back into him, they hurt him.
		lanes.baronNashorInfo = Boss(new Enums.SpawnableObjects[] { W, Enums.SpawnableObjects.WhiteMinionPoro, T, Enums.SpawnableObjects.TanMinionPoro, B,
			Enums.SpawnableObjects.MinionInAPoroSuit, Enums.SpawnableObjects.BrownMinionPoro, W, T, B });
	}

	static LaneTypeList Types(Enums.SpawnableObjects[] types)
	{
		LaneTypeList list = new LaneTypeList();
		list.types = types;
		return list;
	}

	//	An area: the plain poros, then its own kinds among them; each lane starts at another place in the list.
	static LevelInfo Level(int rowsToClear, Enums.SpawnableObjects[] plain, params Enums.SpawnableObjects[] own)
	{
		List<Enums.SpawnableObjects> types = new List<Enums.SpawnableObjects>(plain);
		for (int i = 0; i < own.Length; i++)
		{
			types.Insert(3 + 2 * i, own[i]);
		}
		LevelInfo info = new LevelInfo();
		info.laneTypes = Types(types.ToArray());
		info.startIndices = new int[] { 0, 2, 4, 6, 8 };
		info.rowsToClear = rowsToClear;
		return info;
	}

	static BossInfo Boss(Enums.SpawnableObjects[] types)
	{
		BossInfo info = new BossInfo();
		info.laneTypes = Types(types);
		info.startIndices = new int[] { 0, 2, 4, 6, 8 };
		return info;
	}

	//	Every area speeds up from 1 to 1.5 units a second over its first 50 rows; a boss fight runs at the end speed.
	static void BuildSpeedManager(GameObject managers)
	{
		SpeedManager speed = managers.AddComponent<SpeedManager>();
		speed.fireMultipler = 1.5f;
		speed.summonersRiftSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.piltoverSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.gladeSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.freljordSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.bandleCitySpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.bilgewaterSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.zaunSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.voidSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.twistedTreelineSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.noxusSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.shurimaSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		speed.infiniteModeSpeedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

		speed.summonersRiftBaseSpeed = speed.piltoverBaseSpeed = speed.gladeBaseSpeed = speed.freljordBaseSpeed =
			speed.bandleCityBaseSpeed = speed.bilgewaterBaseSpeed = speed.zaunBaseSpeed = speed.voidBaseSpeed =
			speed.twistedTreelineBaseSpeed = speed.noxusBaseSpeed = speed.shurimaBaseSpeed = speed.infiniteModeBaseSpeed = 1f;
		speed.summonersRiftEndSpeed = speed.piltoverEndSpeed = speed.gladeEndSpeed = speed.freljordEndSpeed =
			speed.bandleCityEndSpeed = speed.bilgewaterEndSpeed = speed.zaunEndSpeed = speed.voidEndSpeed =
			speed.twistedTreelineEndSpeed = speed.noxusEndSpeed = speed.shurimaEndSpeed = speed.infiniteModeEndSpeed = 1.5f;
		speed.summonersRiftRowsToReachMaxSpeed = speed.piltoverRowsToReachMaxSpeed = speed.gladeRowsToReachMaxSpeed =
			speed.freljordRowsToReachMaxSpeed = speed.bandleCityRowsToReachMaxSpeed = speed.bilgewaterRowsToReachMaxSpeed =
			speed.zaunRowsToReachMaxSpeed = speed.voidRowsToReachMaxSpeed = speed.twistedTreelineRowsToReachMaxSpeed =
			speed.noxusRowsToReachMaxSpeed = speed.shurimaRowsToReachMaxSpeed = speed.infiniteRowsToReachMaxSpeed = 50;
	}

	//	The game screen's interface: title cards, texts, the controls, lives, gold, items, the multipliers, the game over.
	static void BuildGameUI(Camera camera)
	{
		Transform ui = SceneBuilder.Make("Game Screen UI", null, typeof(UIPanel)).transform;
		SceneBuilder.Make("Boss Title Card Panel", ui, typeof(UIPanel));
		SceneBuilder.Make("level title card unit", SceneBuilder.Make("Level Title Card Panel", ui, typeof(UIPanel)).transform);
		SceneBuilder.Make("Text Effect Panel", ui, typeof(UIPanel));

		UISprite flash = SceneBuilder.Make<UISprite>("screen flash", ui);
		flash.enabled = false;
		camera.GetComponent<CameraManager>().screenFlash = flash;

		SceneBuilder.Make("You Have Slain Panel", ui, typeof(UIPanel));
		SceneBuilder.Make<UISprite>("victory border", ui).enabled = false;
		BuildTapToEscape(ui);

		//	The rainbow explosions of the power-up wave; the wave turns it on.
		RainbowExplosionManager rainbow = SceneBuilder.Make<RainbowExplosionManager>("rainbow explosion container", ui);
		rainbow.timeToDestroyPoros = 0.5f;
		rainbow.timeToDisplayExplosions = 1f;
		rainbow.timeToReenableSpawns = 0.5f;
		rainbow.enabled = false;

		BuildControls(ui);

		Transform bar = SceneBuilder.Make("ui bar", ui, typeof(UIPanel), typeof(TweenPosition)).transform;
		TweenPosition barTween = bar.GetComponent<TweenPosition>();
		barTween.from = new Vector3(0f, 100f, 0f);
		barTween.to = Vector3.zero;
		barTween.duration = 0.5f;
		barTween.enabled = false;
		UIVisibilityManager visibility = ui.gameObject.AddComponent<UIVisibilityManager>();
		visibility.panels = new UIPanel[] { bar.GetComponent<UIPanel>() };
		visibility.uiBarTween = barTween;

		SceneBuilder.Button("pause button", bar, typeof(PauseButtonBehavior));
		SceneBuilder.Label("gold", bar, "0").gameObject.AddComponent<GoldTextManager>();
		for (int i = 1; i <= 2; i++)
		{
			Transform item = SceneBuilder.Make<SetUpgradeIconBehavior>("item " + i + " window", bar).transform;
			SceneBuilder.Make<UISprite>("icon", item);
		}

		LivesUIManager lives = SceneBuilder.Make<LivesUIManager>("lives", bar);
		lives.hearts = new UISprite[Constants.instance.MAX_LIVES];
		for (int i = 0; i < lives.hearts.Length; i++)
		{
			lives.hearts[i] = SceneBuilder.Make<UISprite>("heart " + (i + 1), lives.transform);
			lives.hearts[i].spriteName = "heart";
			lives.hearts[i].transform.localPosition = new Vector3(40f * i, 0f, 0f);
		}
		lives.guardianAngel = SceneBuilder.Make<UISprite>("guardian angel", lives.transform).gameObject;

		BuildMultiplier(ui);
		BuildPowerupCombo(ui);
		BuildGameOver(ui);
	}

	//	"Tap to escape" over the player when a web holds him (FrozenBehavior shows it): a space bar pressed over and over.
	static void BuildTapToEscape(Transform ui)
	{
		Transform tap = SceneBuilder.Make("tap to escape", ui).transform;
		GameObject sprite = SceneBuilder.Make("sprite", tap, typeof(tk2dSprite), typeof(MeshRenderer), typeof(tk2dSpriteAnimation), typeof(tk2dSpriteAnimator));
		sprite.GetComponent<MeshRenderer>().enabled = false;
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = "web_escape";
		clip.frames = new tk2dSpriteAnimationFrame[8];
		for (int i = 0; i < clip.frames.Length; i++)
		{
			clip.frames[i] = new tk2dSpriteAnimationFrame();
		}
		clip.fps = 12f;
		sprite.GetComponent<tk2dSpriteAnimation>().clips = new tk2dSpriteAnimationClip[] { clip };
		sprite.GetComponent<tk2dSpriteAnimator>().Library = sprite.GetComponent<tk2dSpriteAnimation>();
		UILabel label = SceneBuilder.Label("label", sprite.transform, "");
		label.enabled = false;
		label.gameObject.AddComponent<FrozenSpaceBarLabelBehavior>().enabled = false;
	}

	//	The touch panels (pressing the upper or lower half moves the player), the keyboard, the arrows that show how
	//	to move, and the tutorial's labels (TutorialSequenceBehavior, with the universal managers, finds them).
	static void BuildControls(Transform ui)
	{
		Transform controls = SceneBuilder.Make("Touch Control Panel", ui, typeof(UIPanel), typeof(ControlsManager), typeof(KeyboardScript)).transform;

		Transform left = SceneBuilder.Make("control scheme pressing hemispheres: left panel", controls).transform;
		Transform web = SceneBuilder.Make("web panels", left).transform;
		Hemisphere("upper left", web, true, 0.5f);
		Hemisphere("lower left", web, false, -0.5f);
		//	On a phone: pressing above or below the player moves him that way.
		SceneBuilder.Make("touch area", SceneBuilder.Make("mobile panels", left).transform, typeof(BoxCollider), typeof(MoveOnPress));
		TutorialLabel(left);
		Hidden(SceneBuilder.Make("keys", left, typeof(UISprite), typeof(TweenAlpha)));

		TutorialLabel(SceneBuilder.Make("middle tutorial panel", controls).transform);

		Transform right = SceneBuilder.Make("right panel", controls).transform;
		SceneBuilder.Make("grab hemisphere", right, typeof(BoxCollider), typeof(GrabHemisphereClickScript));
		Hidden(SceneBuilder.Make("space bar", right, typeof(UISprite), typeof(TweenAlpha)));
		TutorialLabel(right);

		TutorialLabel(SceneBuilder.Make("end tutorial panel", controls).transform);

		GameObject ready = SceneBuilder.Make("ready go label", controls, typeof(UILabel), typeof(TweenScale), typeof(TweenAlpha), typeof(BlinkBehavior));
		Tween<TweenScale>(ready).from = new Vector3(2f, 2f, 1f);
		Tween<TweenAlpha>(ready).from = 0f;
		ready.GetComponent<BlinkBehavior>().timeBetweenBlinks = 0.15f;
		ready.GetComponent<BlinkBehavior>().enabled = false;

		ControlArrowManager arrows = SceneBuilder.Make<ControlArrowManager>("control arrows", controls);
		arrows.upArrow = SceneBuilder.Make<UISprite>("up arrow", arrows.transform);
		arrows.downArrow = SceneBuilder.Make<UISprite>("down arrow", arrows.transform);
		arrows.upArrow.spriteName = arrows.upSpriteName;
		arrows.downArrow.spriteName = arrows.downSpriteName;
		arrows.enabled = false;
	}

	//	A half of the screen that moves the player up or down while pressed. On in the scene: its OnLevelWasLoaded registers
	//	its update itself, so turning it on again (ControlsManager does) must not be a second OnEnable.
	static void Hemisphere(string name, Transform web, bool isUp, float y)
	{
		Transform panel = SceneBuilder.Make(name + " panel", web).transform;
		GameObject hemisphere = SceneBuilder.Make(name + " hemisphere", panel, typeof(BoxCollider), typeof(PressingHemisphereClickScript));
		hemisphere.transform.localPosition = new Vector3(-0.75f, y, 0f);
		hemisphere.GetComponent<PressingHemisphereClickScript>().isUp = isUp;
	}

	//	A tutorial label: it fades in and out (TweenAlpha), its text in "text".
	static void TutorialLabel(Transform panel)
	{
		GameObject label = SceneBuilder.Make("tutorial label", panel, typeof(UISprite), typeof(TweenAlpha));
		Hidden(label);
		SceneBuilder.Label("text", label.transform, "");
	}

	//	A picture of the tutorial, unseen until the tutorial fades it in (its TweenAlpha forward) and out (reverse).
	static void Hidden(GameObject obj)
	{
		Tween<TweenAlpha>(obj).from = 0f;
		obj.GetComponent<UISprite>().alpha = 0f;
	}

	//	A tween that waits to be played, going from its from to its to in half a second.
	static T Tween<T>(GameObject obj) where T : UITweener
	{
		T tween = obj.GetComponent<T>();
		tween.duration = 0.5f;
		tween.enabled = false;
		return tween;
	}

	//	The multiplier ("x3"), and the bonus points it gives when it ends.
	static void BuildMultiplier(Transform ui)
	{
		Transform holder = SceneBuilder.Make<MultiplierManager>("multiplier manager", ui).transform;
		holder.GetComponent<MultiplierManager>().timeToResetMultiplier = 4f;

		MultiplierScaleAndFadeBehavior multiplier = SceneBuilder.Label("multiplier", holder, "").gameObject.AddComponent<MultiplierScaleAndFadeBehavior>();
		multiplier.startScale = 1.5f;
		multiplier.endScale = 1f;
		multiplier.fadeTime = 0.5f;
		multiplier.enabled = false;

		MultiplierBonusPointsScaleAndFadeBehavior bonus = SceneBuilder.Label("bonus points", holder, "").gameObject.AddComponent<MultiplierBonusPointsScaleAndFadeBehavior>();
		bonus.scaleTime = 0.5f;
		bonus.fadeTime = 0.5f;
		bonus.startScale = 1.5f;
		bonus.endScale = 1f;
		bonus.fadeDelay = 1f;
		bonus.enabled = false;
	}

	//	The power-up combo ("x3"), and the points and gold it gives when it ends.
	static void BuildPowerupCombo(Transform ui)
	{
		Transform holder = SceneBuilder.Make<PowerupComboManager>("powerup combo manager", ui).transform;
		holder.GetComponent<PowerupComboManager>().timeToEndCombo = 2f;

		PowerupComboScaleAndFadeBehavior combo = SceneBuilder.Label("multiplier", holder, "").gameObject.AddComponent<PowerupComboScaleAndFadeBehavior>();
		combo.startScale = 1.5f;
		combo.endScale = 1f;
		combo.fadeTime = 0.5f;
		combo.enabled = false;

		PowerupComboPointsScaleAndFadeBehavior points = SceneBuilder.Label("bonus points", holder, "").gameObject.AddComponent<PowerupComboPointsScaleAndFadeBehavior>();
		points.scaleTime = 0.5f;
		points.fadeTime = 0.5f;
		points.startScale = 1.5f;
		points.endScale = 1f;
		points.fadeDelay = 1f;
		points.enabled = false;
	}

	//	The game over popup (the results screen): the gold of the run tallied into the total, the poros saved, and the
	//	pile of saved poros falling beside them. It lives with the game screen: EndGameBehavior tells its
	//	SetGameOverScreenInfoBehavior the results before PopupManager shows it, so it wakes with the screen (shown, as
	//	the current popup) and the screen's start hides it (ScreenManager sets the current popup to none).
	static void BuildGameOver(Transform ui)
	{
		GameObject popup = SceneBuilder.Make("game over popup", ui, typeof(UIPanel));
		SetGameOverScreenInfoBehavior info = popup.AddComponent<SetGameOverScreenInfoBehavior>();
		info.timeToArriveAtEndValue = 1.5f;
		info.minTicksPerFrame = 1;
		info.enabled = false;

		Transform results = SceneBuilder.Make("results panel", popup.transform).transform;

		Transform score = SceneBuilder.Make("score area", results).transform;
		Tally(SceneBuilder.Make("gold collected", score).transform, "number");
		Tally(SceneBuilder.Make("breakthrough bonuses", score).transform, "number");
		Tally(SceneBuilder.Make("boss streak bonuses", score).transform, "number");
		Tally(SceneBuilder.Make("current gold", score).transform, "label");
		Tally(SceneBuilder.Make("total gold", SceneBuilder.Make("top bar", results).transform).transform, "label");
		Tally(SceneBuilder.Make("poros saved area", results).transform, "poros");

		Transform buttons = SceneBuilder.Make("buttons", results).transform;
		GameObject achievements = SceneBuilder.Button("achievements button", buttons, typeof(UISprite), typeof(AchievementsButtonBehavior));
		SceneBuilder.Make("shop alert", achievements.transform).SetActive(false);
		GameObject leaderboards = SceneBuilder.Button("leaderboards button", buttons, typeof(UISprite), typeof(LeaderboardsButtonBehavior));
		SceneBuilder.Make("shop alert", leaderboards.transform).SetActive(false);
		ChangeScreenButton("main menu button", buttons, Constants.instance.TITLE_SCREEN_INDEX);
		ChangeScreenButton("play again button", buttons, Constants.instance.GAME_SCREEN_INDEX);
		SceneBuilder.Button("shop button", buttons, typeof(UISprite), typeof(ResultsScreenShopButtonBehavior));

		Transform pile = SceneBuilder.Make("poro panel", popup.transform).transform;
		pile.gameObject.AddComponent<ResultsScreenFallingPoroAnimationBehavior>().maxNumberOfPoros = 50;
		SceneBuilder.Make("pileShadow", pile, typeof(tk2dSprite), typeof(MeshRenderer), typeof(ResultsScreenPoroPileShadowBehavior));
		SceneBuilder.Make("urf", pile, typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
		SceneBuilder.Make("ground", pile, typeof(BoxCollider)).transform.localPosition = new Vector3(0f, -150f, 0f);

		PopupCollection.instance.gameOverPopup = popup;
		PopupManager.instance.currentPopup = Enums.PopupType.GameOver;
	}

	//	A row of the results (its name says what it counts): the label whose number SetGameOverScreenInfoBehavior tallies.
	static void Tally(Transform row, string labelName)
	{
		UILabel label = SceneBuilder.Label(labelName, row, "0");
		label.gameObject.AddComponent<TallyTextBehavior>().enabled = false;
	}
}
