/*
 * Animates the victory card at the end of a game and records the win. OnEnable places two card
 * pieces and a flavor element off screen and hooks SoftUpdate into SoftPauseScript. SoftUpdate
 * waits, slides the pieces to their centre positions, then waits for MakeFlash before sliding the
 * flavor element in. After a hold it brings in the continue button and disables itself. MakeFlash
 * plays the flash, camera shake and flourish, and updates champion statistics, unlock
 * notifications, save data and the next run's starting settings.
 */
using UnityEngine;
using Enums;

public class VictoryCardBehavior : MonoBehaviour 
{
	public Vector3 piece1OffScreenPosition1;
	public Vector3 piece1CenterPosition;
	
	public Vector3 piece2OffScreenPosition1;
	public Vector3 piece2CenterPosition;
	
	public float flavorOffScreenX1;
	
	public float timeToDelayEntrance;
	
	public float timeToArriveOnScreen;
	public float preAnimationTime;
	public float flavorTimeToArriveOnScreen;
	public float timeToStayInMiddle;
	
	private Transform piece1;
	private TweenPosition piece1Tween;
	private MeshRenderer piece1Mesh;
	
	private Transform piece2;
	private TweenPosition piece2Tween;
	private MeshRenderer piece2Mesh;
	
	private Transform flavor;
	private TweenPosition flavorTween;
	
	private float flavorCenterX;
	private float flavorY;
	private float flavorZ;
	private float flavorScale;
	
	private Transform flourish;
	private tk2dSprite flourishSprite;
	private MeshRenderer flourishMesh;
	private FadeInOrOutSpriteBehavior flourishFade;
	private tk2dSpriteAnimator flourishAnimation;
	private string flourishClip;
	
	private PunchEffectBackgroundFlashBehavior flash;
	
	private float currentTime;
	
	private bool hasStartedTweens;
	private bool hasArrivedInMiddle;
	private bool hasFinishedAnimation;
	private bool hasStartedFlavorTween;
	
	private MeshRenderer grayOverlay;
	
	private TweenPosition continueTween;
	
	// Called when this script is first created
	void Awake()
	{
		Transform thisTransform = transform;
		
		piece1 = thisTransform.FindChild("piece 1");
		piece1Tween = piece1.GetComponent<TweenPosition>();
		piece1Mesh = piece1.GetComponent<MeshRenderer>();
		
		piece2 = thisTransform.FindChild("piece 2");
		piece2Tween = piece2.GetComponent<TweenPosition>();
		piece2Mesh = piece2.GetComponent<MeshRenderer>();
		
		flavor = thisTransform.FindChild("flavor");
		flavorTween = flavor.GetComponent<TweenPosition>();
		
		flourish = thisTransform.FindChild("flourish");
		flourishSprite = flourish.GetComponent<tk2dSprite>();
		flourishMesh = flourish.GetComponent<MeshRenderer>();
		flourishFade = flourish.GetComponent<FadeInOrOutSpriteBehavior>();
		flourishAnimation = flourish.GetComponent<tk2dSpriteAnimator>();
		
		flash = thisTransform.FindChild("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
		
		flavorCenterX = 0;
		// flavorY and flavorZ keep the flavor element's authored height and depth, so only X
		// changes between its off-screen and centre positions.
		flavorY = flavor.localPosition.y;
		flavorZ = flavor.localPosition.z;
		
		// The overlay and continue button are found two levels up, so the card's grandparent must
		// hold an "overlay panel" child and a "continue button" descendant.
		grayOverlay = thisTransform.parent.parent.FindChild("overlay panel").FindChild("sprite").GetComponent<MeshRenderer>();
		
		continueTween = thisTransform.parent.parent.FindChildRecursive("continue button").GetComponent<TweenPosition>();
	}
	
	// Called when this script becomes active
	void OnEnable()
	{
		piece1.localPosition = piece1OffScreenPosition1;
		piece2.localPosition = piece2OffScreenPosition1;
		
		flavor.localPosition = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
		
		piece1Mesh.enabled = true;
		piece2Mesh.enabled = true;

		flourishMesh.enabled = false;
		flourishFade.enabled = false;
		// The flourish starts hidden and opaque white, with flourishFade off, so every showing
		// starts from the same look.
		flourishSprite.color = new Color(1,1,1,1);
		flourishClip = "victory_flourish";

		currentTime = 0;
		
		hasStartedTweens = false;
		hasArrivedInMiddle = false;
		hasStartedFlavorTween = false;

		// Registering under both SoftUpdate and SoftPause keeps the card's timer advancing
		// whichever of the two SoftPauseScript dispatches, including after MakeFlash sets
		// softPaused.
		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(UpdateType.SoftPause, SoftUpdate);
	}
	
	// Called when this script becomes inactive
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftPause, SoftUpdate);
	}
	
	// Called from the event handler in SoftPauseScript for SoftPause and SoftUpdate, updates time-dependent values
	void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if (!hasStartedTweens)
		{
			// With timeToDelayEntrance 0.5, the pieces start sliding on the first frame that
			// currentTime reaches 0.5, and currentTime restarts at zero.
			if (currentTime >= timeToDelayEntrance)
			{
				currentTime = 0;
				hasStartedTweens = true;
				
				// from, to and duration are set in code on each showing, so the public positions
				// and timeToArriveOnScreen override whatever the tweens were configured with.
				piece1Tween.@from = piece1OffScreenPosition1;
				piece1Tween.to = piece1CenterPosition;
				piece1Tween.duration = timeToArriveOnScreen;
				
				piece1Tween.ResetToBeginning();
				piece1Tween.PlayForward();
				
				piece2Tween.@from = piece2OffScreenPosition1;
				piece2Tween.to = piece2CenterPosition;
				piece2Tween.duration = timeToArriveOnScreen;
				
				piece2Tween.ResetToBeginning();
				piece2Tween.PlayForward();
				
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT);
			}
		}
		else
		{
			// Until MakeFlash sets hasArrivedInMiddle, neither branch matches and the pieces'
			// tweens simply play out.
			if (hasArrivedInMiddle && !hasStartedFlavorTween)
			{
				currentTime = 0;
				hasStartedFlavorTween = true;
				
				flavorTween.@from = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
				flavorTween.to = new Vector3(flavorCenterX, flavorY, flavorZ);
				flavorTween.duration = flavorTimeToArriveOnScreen;
				
				flavorTween.ResetToBeginning();
				flavorTween.PlayForward();
			}
			else if (hasArrivedInMiddle && hasStartedFlavorTween)
			{
				// The flavor start resets currentTime, so this counts from that moment. With
				// flavorTimeToArriveOnScreen 0.5 and timeToStayInMiddle 2, the continue button
				// moves in 2.5 s after the flavor starts sliding.
				if (currentTime >= flavorTimeToArriveOnScreen + timeToStayInMiddle)
				{
					continueTween.ResetToBeginning();
					continueTween.PlayForward();
					
					// Disabling unhooks SoftUpdate through OnDisable and makes later MakeFlash
					// calls do nothing.
					enabled = false;
				}
			}
		}
	}
	
	// Called when the Victory card music starts
	void PlayVictoryMusic()
	{
		// Volume is twice ProperMusicVolume; with 0.4 the stinger plays at 0.8.
		BPRSoundManager.instance.PlayMusic(Constants.instance.GAME_VICTORY_STINGER, BPRSoundManager.instance.ProperMusicVolume() * 2, 0);
	}
	
	// Called when the pieces fly on screen in the middle
	public void MakeFlash()
	{
		// Because of the enabled check, the win bookkeeping happens only while the card sequence
		// is running. Calls after the sequence disables the script are ignored.
		if (enabled)
		{
			grayOverlay.enabled = true;
			SoftPauseScript.softPaused = true;
			flash.enabled = true;
			
			currentTime = 0;
			
			hasArrivedInMiddle = true;
			
			float bump = 0.01f;
			
			CameraManager.instance.ShakeCameras(0, false, true, false, 0, bump, 0, 0.2f, bump, false, true, false);
			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND);
			
			flourishMesh.enabled = true;
			flourishAnimation.Play(flourishClip);
			
			// The current champion decides which win statistic is counted and which champion's
			// unlock notification is checked. Any champion other than Blitz or Thresh takes the
			// last branch.
			if (ChampionManager.instance.currentBaseChampion == BasePlayableChampions.Blitz)
			{
				// Purchase state and the old win count are read before the statistic is
				// incremented, so the checks below compare the state before and after this win.
				bool hadPurchasedThresh = ChampionManager.instance.CanBePurchased(PlayableChampions.Thresh);
				int oldTimesGameCompleted = StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey);
				
				StatisticsManager.IncrementStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey, false);
				EventManager.instance.QueueEvent(new VictoryEvent());
				
				if (!hadPurchasedThresh)
				{
					ChampionManager.instance.CheckForNotification(PlayableChampions.Thresh);
					ChampionManager.instance.CheckForNotification(PlayableChampions.ArcadeBlitz);
				}
				// True only for the first counted Blitz win: with an old count of 0, the
				// incremented count is 1 and the infinite mode notification is added.
				if (oldTimesGameCompleted <= 0 && StatisticsManager.GetStatistic(StatisticsManager.numTimesGameBeatenAsBlitzKey) >= 1)
				{
					NotificationsManager.instance.AddNewNotification("IconInfinite", Localization.Get("unlocked infinite mode description"), NotificationType.Infinite);
				}
			}
			else if (ChampionManager.instance.currentBaseChampion == BasePlayableChampions.Thresh)
			{
				bool hadPurchasedNautilus = ChampionManager.instance.CanBePurchased(PlayableChampions.Nautilus);
				StatisticsManager.IncrementStatistic(StatisticsManager.numTimesGameBeatenAsThreshKey, false);
				EventManager.instance.QueueEvent(new VictoryEvent());
				
				if (!hadPurchasedNautilus)
				{
					ChampionManager.instance.CheckForNotification(PlayableChampions.Nautilus);
				}
			}
			else
			{
				bool hadPurchasedUrf = ChampionManager.instance.CanBePurchased(PlayableChampions.Urf);
				StatisticsManager.IncrementStatistic(StatisticsManager.numTimesGameBeatenAsNautilusKey, false);
				EventManager.instance.QueueEvent(new VictoryEvent());
				
				if (!hadPurchasedUrf)
				{
					ChampionManager.instance.CheckForNotification(PlayableChampions.Urf);
				}
			}
			
			// The previous high score is copied before EndGameBehavior's save calls run.
			SetGameOverScreenInfoBehavior.instance.oldScore = PoroManager.instance.highScore;
			
			EndGameBehavior.instance.SetInitialSaveData();
			EndGameBehavior.instance.SetFinalSaveData(true);
			
			// The starting settings are reset to fixed values, so the next run does not continue
			// from this game's area, boss or mode.
			StartingGameInfoManager.startingBackground = BackgroundAreas.SummonersRift;
			StartingGameInfoManager.startingNextBoss = BossType.Jinx;
			StartingGameInfoManager.startingSummonBoss = false;
			StartingGameInfoManager.isInfiniteMode = false;
			
			PlayerAnimationController.instance.noMoreRunning = false;
		}
	}
}
