/*
 * Plays a boss intro card in timed phases: two sprite halves slide in from off-screen, the card
 * waits for MakeFlash to mark their arrival, a localized sub-name label slides in, and after a
 * hold the card leaves either by an exit animation on the flourish sprite or by sliding the halves
 * out. OnEnable picks per-boss sprites, text, timings and clips from
 * BossManager.instance.currentBoss and registers SoftUpdate with SoftPauseScript, and OnDisable
 * removes it. SoftUpdate walks the phases with currentTime and three flags, then disables the
 * component, after which StartFight hands control to the boss's BossAttackManager.
 */
using UnityEngine;

public class BossTitleCardBehavior : MonoBehaviour
{
	/// <summary>
	/// Local positions of the halves: OffScreenPosition1 is where each starts and enters from,
	/// CenterPosition is where it rests, and OffScreenPosition2 is where it goes when the exit
	/// slides the halves out instead of animating.
	/// </summary>
	public Vector3 piece1OffScreenPosition1;
	public Vector3 piece1CenterPosition;
	public Vector3 piece1OffScreenPosition2;
	
	public Vector3 piece2OffScreenPosition1;
	public Vector3 piece2CenterPosition;
	public Vector3 piece2OffScreenPosition2;
	
	/// <summary>
	/// Local X of the flavor label before it enters (X1) and after it leaves (X2); its Y and Z come
	/// from the per-boss settings in OnEnable.
	/// </summary>
	public float flavorOffScreenX1;
	public float flavorOffScreenX2;
	
	/// <summary>
	/// Seconds to wait after enabling before the halves start moving, and the tween length of their
	/// entrance.
	/// </summary>
	public float timeToDelayEntrance;
	public float timeToArriveOnScreen;
	
	/// <summary>
	/// preAnimationTime is public but OnEnable overwrites it for every named boss; any value above
	/// zero makes the flourish clip play once the flavor phase is reached, and the value also
	/// lengthens the hold before exit.
	/// </summary>
	public float preAnimationTime;
	public float flavorTimeToArriveOnScreen;
	public float timeToStayInMiddle;
	public float timeToLeaveMiddle;
	
	private Transform piece1;
	private TweenPosition piece1Tween;
	private tk2dSprite piece1Sprite;
	private MeshRenderer piece1Mesh;
	
	private Transform piece2;
	private TweenPosition piece2Tween;
	private tk2dSprite piece2Sprite;
	private MeshRenderer piece2Mesh;
	
	private Transform flavor;
	private TweenPosition flavorTween;
	private UILabel flavorText;
	/// <summary>
	/// Flavor layout, overwritten per boss in OnEnable; flavorY and flavorZ are first seeded from
	/// the label's scene position in Awake.
	/// </summary>
	private float flavorCenterX;
	private float flavorY;
	private float flavorZ;
	private float flavorScale;
	
	private Transform flourish;
	private tk2dSprite flourishSprite;
	private MeshRenderer flourishMesh;
	private FadeInOrOutSpriteBehavior flourishFade;
	private tk2dSpriteAnimator flourishAnimation;
	/// <summary>
	/// flourishClip plays on the flourish during the hold and exitClip plays at exit; animateOut
	/// picks the exit path, true meaning exitClip plays instead of the halves sliding out.
	/// </summary>
	private string flourishClip;
	private string exitClip;
	private bool animateOut;
	
	private PunchEffectBackgroundFlashBehavior flash;
	
	/// <summary>
	/// Seconds since the last phase change; every phase transition sets it back to zero, so each
	/// wait is measured from the previous event.
	/// </summary>
	private float currentTime;
    private float timeBeforeFlavor;
	
	/// <summary>
	/// Phase flags checked in order by SoftUpdate; OnEnable clears the three that drive the phases.
	/// </summary>
	private bool hasStartedTweens;
	private bool hasArrivedInMiddle;
	private bool hasFinishedAnimation;
	private bool hasStartedFlavorTween;
	// Use this for initialization
	void Awake ()
	{
		// Each child is found by name; if one is missing, Find returns null and the GetComponent
		// call that follows throws.
		Transform myTransform = transform;
		
		piece1 = myTransform.Find("piece 1");
		piece1Tween = piece1.GetComponent<TweenPosition>();
		piece1Sprite = piece1.GetComponent<tk2dSprite>();
		piece1Mesh = piece1.GetComponent<MeshRenderer>();
		
		piece2 = myTransform.Find("piece 2");
		piece2Tween = piece2.GetComponent<TweenPosition>();
		piece2Sprite = piece2.GetComponent<tk2dSprite>();
		piece2Mesh = piece2.GetComponent<MeshRenderer>();
		
		flavor = myTransform.Find("flavor");
		flavorTween = flavor.GetComponent<TweenPosition>();
		flavorText = flavor.GetComponent<UILabel>();
		
		flourish = myTransform.Find("flourish");
		flourishSprite = flourish.GetComponent<tk2dSprite>();
		flourishMesh = flourish.GetComponent<MeshRenderer>();
		flourishFade = flourish.GetComponent<FadeInOrOutSpriteBehavior>();
		flourishAnimation = flourish.GetComponent<tk2dSpriteAnimator>();
		
		flash = myTransform.Find("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
		flavorCenterX = 0f;
		flavorY = flavor.localPosition.y;
		flavorZ = flavor.localPosition.z;
	}
	
	void OnEnable()
	{
		// Every enable puts the halves and label back at their starting points and hides the
		// flourish, so the card can be shown again for another boss.
		piece1.localPosition = piece1OffScreenPosition1;
		piece2.localPosition = piece2OffScreenPosition1;
		flavor.localPosition = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
		
		piece1Mesh.enabled = true;
		piece2Mesh.enabled = true;
		
		flourishMesh.enabled = false;
		flourishFade.enabled = false;
		// Restores opaque white on the flourish and keeps its fade component off until the exit
		// phase enables it.
		flourishSprite.color = new Color(1f, 1f, 1f, 1f);
		
		// With no current boss, the sprites, text, clips and per-boss timings keep whatever they
		// held before.
		if (BossManager.instance.currentBoss != Enums.BossType.None)
		{
			// set the sprites
			piece1Sprite.SetSprite(BossManager.instance.currentBoss.ToString().ToLower().Replace("nashor", "nasher")+"-title-card-1");
			piece2Sprite.SetSprite(BossManager.instance.currentBoss.ToString().ToLower().Replace("nashor", "nasher")+"-title-card-2");
			
			// set flavor text
			// initialize properties
			Enums.BossType currentBoss = BossManager.instance.currentBoss;
			// Each case sets the label text, preAnimationTime, timeBeforeFlavor, animateOut, the
			// flavor layout and a clip: bosses with animateOut false get a flourishClip for the
			// hold, those with animateOut true get an exitClip, and Singed gets both.
			switch (currentBoss)
			{
                case Enums.BossType.Singed:
					flavorText.text = Localization.Get("singedtitlecard sub-name");
					preAnimationTime = .01f;
					timeBeforeFlavor = 0.5f;
			
					// what animation clip to start here
					flourishClip = "singed_title_card_flourish";
					
					// what animation clip to start at exit time
					exitClip = "singed_title_card_exit";
			
					// is the animation at exit playing normal or reversed?
					animateOut = true;
			
					// set flavor positions
					flavorCenterX = 0f;
					flavorY = -.275f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				// Jinx's tiny positive preAnimationTime still counts as above zero in SoftUpdate,
				// so its flourish clip plays; SoftUpdate also adds a further 0.5 s to its hold.
				case Enums.BossType.Jinx:
					flavorText.text = Localization.Get("jinxtitlecard sub-name");
					preAnimationTime = .00001f;
					
					// what animation clip to start here
					flourishClip = "jinx_title_card_flourish";
                    timeBeforeFlavor = 0.375f;
					// is the animation at exit playing normal or reversed?
					animateOut = false;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.33f;
					flavorZ = -.25f;
					flavorScale = .7f;
					break;
				case Enums.BossType.Lulu:
					flavorText.text = Localization.Get("lulutitlecard sub-name");
					preAnimationTime = .75f;
					
					// what animation clip to start here
					flourishClip = "lulu_title_card_flourish";
                    timeBeforeFlavor = 0.5f;
					// is the animation at exit playing normal or reversed?
					animateOut = false;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.345f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
                // Lissandra's label rests 20 units left of centre and is drawn smaller, since 0.3
                // gives a local scale of 0.6.
                case Enums.BossType.Lissandra:
					flavorText.text = Localization.Get("lissandratitlecard sub-name");
					preAnimationTime = .75f;
					
					// what animation clip to start here
					flourishClip = "lissandra_title_card_flourish";
                    timeBeforeFlavor = 0.375f;
					// is the animation at exit playing normal or reversed?
					animateOut = false;
					
					// set flavor positions
					flavorCenterX = -20f;
					flavorY =  -.3f;
					flavorZ = -.25f;
					flavorScale = .3f;
					break;
				case Enums.BossType.Veigar:
					flavorText.text = Localization.Get("veigartitlecard sub-name");
					preAnimationTime = .75f;
					
					// what animation clip to start here
					flourishClip = "veigar_title_card_flourish";
                    timeBeforeFlavor = 0.375f;
					// is the animation at exit playing normal or reversed?
					animateOut = false;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.33f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				case Enums.BossType.Twitch:
					flavorText.text = Localization.Get("twitchtitlecard sub-name");
					preAnimationTime = .75f;
					
					// what animation clip to start here
					flourishClip = "twitch_title_card_flourish";
                    timeBeforeFlavor = 0.5f;
					// is the animation at exit playing normal or reversed?
					animateOut = false;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.33f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				// From VelKoz on, preAnimationTime is zero, so no clip plays during the hold and
				// the flourish first appears at exit; VelKoz and Katarina use their flourish clip
				// as exitClip and OnEndAnimationComplete chains their separate exit clip after it.
				case Enums.BossType.VelKoz:
					flavorText.text = Localization.Get("velkoztitlecard sub-name");
					preAnimationTime = 0f;
					
					// what animation clip to start at exit time
					exitClip = "velkoz_title_card_flourish";
                    timeBeforeFlavor = 0.375f;

					// is the animation at exit playing normal or reversed?
					animateOut = true;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.33f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				case Enums.BossType.Annie:
					flavorText.text = Localization.Get("annietitlecard sub-name");
					preAnimationTime = 0f;
					
					// what animation clip to start at exit time
					exitClip = "annie_title_card_flourish";
                    timeBeforeFlavor = 0.375f;

					// is the animation at exit playing normal or reversed?
					animateOut = true;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.345f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				case Enums.BossType.Katarina:
					flavorText.text = Localization.Get("katarinatitlecard sub-name");
					preAnimationTime = 0f;
					
					// what animation clip to start at exit time
					exitClip = "katarina_title_card_flourish";
                    timeBeforeFlavor = 0.375f;

					// is the animation at exit playing normal or reversed?
					animateOut = true;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.33f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
				case Enums.BossType.BaronNashor:
					// Baron has no sub-name, so the label is emptied rather than localized.
					flavorText.text = string.Empty;
					preAnimationTime = 0f;
					
					// what animation clip to start at exit time
					exitClip = "baronnasher_title_card_flourish";
                    timeBeforeFlavor = 0.375f;

					// is the animation at exit playing normal or reversed?
					animateOut = true;
					
					// set flavor positions
					flavorCenterX = 0f;
					flavorY =  -.345f;
					flavorZ = -.75f;
					flavorScale = .7f;
					break;
			}
			// Label scale is twice flavorScale on X and Y, e.g. 0.7 gives 1.4.
			flavorText.transform.localScale = new Vector3(2f*flavorScale, 2f*flavorScale, 1f);
		}
		
		currentTime = 0f;
		hasStartedTweens = false;
		hasArrivedInMiddle = false;
		hasStartedFlavorTween = false;
		
		// The conversion runs after the switch, so the per-boss flavorY is what gets passed
		// through PixelPerfect.ToPixels with the main camera; SoftUpdate uses the converted value
		// for both flavor tweens.
		flavorY = PixelPerfect.ToPixels(flavorY, Camera.main);
		
		// SoftUpdate is driven by SoftPauseScript rather than Unity's Update, and only while the
		// component stays enabled.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	// Update is called once per frame
	private void SoftUpdate(GameObject dispatcher)
	{
		// Only the first unfinished phase below runs on each tick, and its wait is compared
		// against the accumulated currentTime.
		currentTime += Time.deltaTime;
		
		if (!hasStartedTweens)
		{
			// Entrance: both halves tween from OffScreenPosition1 to CenterPosition over
			// timeToArriveOnScreen; from and to are set here because the exit path reuses the same
			// tweens with other endpoints.
			if (currentTime >= timeToDelayEntrance)
			{
				currentTime = 0f;
				hasStartedTweens = true;
				
				piece1Tween.from = piece1OffScreenPosition1;
				piece1Tween.to = piece1CenterPosition;
				piece1Tween.duration = timeToArriveOnScreen;
				
				// ResetToBeginning before PlayForward makes the tween restart from its from value
				// even if it has already run.
				piece1Tween.ResetToBeginning();
				piece1Tween.PlayForward();
				
				piece2Tween.from = piece2OffScreenPosition1;
				piece2Tween.to = piece2CenterPosition;
				piece2Tween.duration = timeToArriveOnScreen;
				
				piece2Tween.ResetToBeginning();
				piece2Tween.PlayForward();
				
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1f, null);
			}
		}
		else if (!hasArrivedInMiddle)
		{
			// do nothing and wait for MakeFlash to be called
		}
		else if (!hasStartedFlavorTween)
		{
			// Once MakeFlash has zeroed the timer, the label waits timeBeforeFlavor, e.g. 0.375 s
			// for Jinx, then slides from flavorOffScreenX1 to flavorCenterX.
			if (currentTime >= timeBeforeFlavor)
			{
				currentTime = 0f;
				hasStartedFlavorTween = true;
				
				flavorTween.from = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
				flavorTween.to = new Vector3(flavorCenterX, flavorY, flavorZ);
				flavorTween.duration = flavorTimeToArriveOnScreen;
				
				flavorTween.ResetToBeginning();
				flavorTween.PlayForward();
			}
		}
		else
		{
			// The flourish clip starts on the first tick of this phase; the hidden-mesh check
			// stops it restarting, and bosses with preAnimationTime of zero skip it.
			if (preAnimationTime > 0f && !flourishMesh.enabled)
			{
				flourishMesh.enabled = true;
				flourishAnimation.Play(flourishClip);

                switch (BossManager.instance.currentBoss)
                {
                    case Enums.BossType.Lulu:
                        BPRSoundManager.instance.PlaySound(Constants.instance.LULU_TITLE_CARD_ENTRANCE_SOUND, 1f, null);
                        break;
                    case Enums.BossType.Lissandra:
                        BPRSoundManager.instance.PlaySound(Constants.instance.LISSANDRA_FREEZE_SOUND, 0.5f, null);
                        break;
                }
			}
			// The hold is measured from when the label started entering: e.g. with
			// flavorTimeToArriveOnScreen 0.5 and timeToStayInMiddle 1.5, Lulu leaves at 0.5 + 1.5
			// + 0.75 = 2.75 s and Jinx at 0.5 + 1.5 + 0.00001 + 0.5, about 2.5 s.
			float totalTime = flavorTimeToArriveOnScreen + timeToStayInMiddle + preAnimationTime;
			if (BossManager.instance.currentBoss == Enums.BossType.Jinx)
			{
				totalTime += 0.5f;
			}
			if (currentTime >= totalTime)
			{
				if (animateOut)
				{
					// VelKoz and Katarina keep their halves visible while their flourish plays;
					// OnEndAnimationComplete hides them before their exit clip.
					if (BossManager.instance.currentBoss != Enums.BossType.VelKoz && BossManager.instance.currentBoss != Enums.BossType.Katarina)
					{
						piece1Mesh.enabled = false;
						piece2Mesh.enabled = false;
					}
					
					flourishMesh.enabled = true;
					flourishAnimation.Play(exitClip);
					// OnEndAnimationComplete unsubscribes itself on entry, so each subscription
					// fires once.
					flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
                    switch (BossManager.instance.currentBoss)
                    {
                        case Enums.BossType.Annie:
                            BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_TITLE_CARD_BURN_SOUND, 1f, null);
                            break;
                        case Enums.BossType.BaronNashor:
                            BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ACID_MELTING_TITLE_CARD_SOUND, 1f, null);
                            break;
                    }
				}
				else
				{
					// Slide exit: the halves tween from centre to OffScreenPosition2 and the
					// flourish fade starts; this path does not subscribe OnEndAnimationComplete.
					piece1Tween.from = piece1CenterPosition;
					piece1Tween.to = piece1OffScreenPosition2;
					piece1Tween.duration = timeToLeaveMiddle;
					
					piece1Tween.ResetToBeginning();
					piece1Tween.PlayForward();
					
					piece2Tween.from = piece2CenterPosition;
					piece2Tween.to = piece2OffScreenPosition2;
					piece2Tween.duration = timeToLeaveMiddle;
					
					piece2Tween.ResetToBeginning();
					piece2Tween.PlayForward();
					
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1f, null);
					
					flourishFade.enabled = true;
				}
				// The label leaves on both paths, over timeToLeaveMiddle.
				flavorTween.from = new Vector3(flavorCenterX, flavorY, flavorZ);
				flavorTween.to = new Vector3(flavorOffScreenX2, flavorY, flavorZ);
				flavorTween.duration = timeToLeaveMiddle;
				
				flavorTween.ResetToBeginning();
				flavorTween.PlayForward();
				
				// Disabling runs OnDisable, which unregisters SoftUpdate; tweens and animations
				// already started keep running, and StartFight's guard now passes.
				enabled = false;
			}
		}
	}
	
	public void MakeFlash()
	{
		// Only acts while the card is running; once the exit has begun the call does nothing.
		if (enabled)
		{
			flash.enabled = true;
			
			currentTime = 0f;
			// Marks the halves as arrived and zeroes the timer, which starts the wait before the
			// flavor label in SoftUpdate.
			hasArrivedInMiddle = true;
            float initialDuration = 0.025f; 
			
            CameraManager.instance.ShakeCameras(0f, false, true, false,
                0, initialDuration,
                0, 0.2f, initialDuration,
                false, false, false
           );
			
			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND, 1f, null);
			
			// Each boss here adds its own intro sound on top of the sheen; Lulu and Lissandra have
			// none in this chain, their sounds play with the flourish in SoftUpdate.
			if (BossManager.instance.currentBoss == Enums.BossType.Singed)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_INTRO_SOUND, 2f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.Jinx)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.JINX_TITLE_CARD_ENTRANCE, 1f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.Veigar)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_INTRO_SOUND, 0.5f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.Twitch)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_INTRO_SOUND, 0.5f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.VelKoz)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_INTRO_SOUND, 1f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.Annie)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_THIS_IS_FUN_SOUND, 1f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.Katarina)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_INTRO_SOUND, 1f, null);
			}
			else if (BossManager.instance.currentBoss == Enums.BossType.BaronNashor)
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ROAR_SOUND, 1f, null);
			}
		}
	}
	
	private void OnEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Unsubscribing first keeps the handler from firing again for later clips unless it is
		// added back below.
		flourishAnimation.AnimationCompleted -= OnEndAnimationComplete;
		
		// allow summoning to complete until Velkoz exit afterward
		if (BossManager.instance.currentBoss == Enums.BossType.VelKoz && clip.name.Contains("flourish"))
		{
			// The first completion is the flourish clip, whose name contains "flourish"; hiding
			// the halves, playing the exit clip from its start and subscribing again makes the
			// second completion, whose name lacks "flourish", fall through to StartFight.
			piece1Mesh.enabled = false;
			piece2Mesh.enabled = false;
			flourishAnimation.PlayFrom("velkoz_title_card_exit", 0f);
			flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
		}
		// allow summoning to complete until Katarina exit afterward
		else if (BossManager.instance.currentBoss == Enums.BossType.Katarina && clip.name.Contains("flourish"))
		{
			piece1Mesh.enabled = false;
			piece2Mesh.enabled = false;
			flourishAnimation.PlayFrom("katarina_title_card_exit", 0f);
			flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
		}
		else
		{
			// Every other boss that exits through an animation starts the fight when its exit clip
			// ends.
			StartFight();
		}
	}
	
	public void StartFight()
	{
		// Passes only after SoftUpdate has disabled the component at the start of the exit.
		if (!enabled)
		{
			flourishMesh.enabled = false;
			
			BossAttackManager bam = BossManager.instance.currentManager;
			// Without a current manager nothing changes, and isSummoningBoss keeps its value.
			if (bam != null)
			{
				GameManager.instance.isSummoningBoss = false;
				// A manager that is already enabled is asked for a new action instead of being
				// enabled again.
				if (!bam.enabled)
					bam.enabled = true;
				else
					bam.SetNewAction();
			}
		}
	}
}
