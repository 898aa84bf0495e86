/*
 * Chooses and plays a poro's sprite animation from the state of its sibling behaviours and a set
 * of public stage flags, and spawns the grab rewards (poof, coins, trap or powerup, gold text)
 * once it is squeezed. SoftUpdate, registered with SoftPauseScript while enabled, checks running,
 * then bouncing back, then squeeze start, squeeze finish, pull and stuff, taking the first that
 * applies. The "WasEnabled" guards make each stage's clip start once instead of every tick.
 * Animator completion callbacks continue the sequence: a bump jump rolls into a bump run, the
 * squeeze clip hands out rewards, and the stuff clip destroys the poro. explosionWasBig is set
 * while rewards are handed out and read by CreateCoins; CreateTextEffects clears it.
 */
using UnityEngine;

public class PoroRunFramerateBehavior : MonoBehaviour
{
	/// <summary>
	/// Stage flags read by SoftUpdate; startSqueeze is cleared once its clip starts, and OnEnable
	/// resets all four.
	/// </summary>
	public bool startSqueeze;
	public bool finishSqueeze;
	public bool startPull;
	public bool startStuff;
	/// <summary>
	/// color begins every clip name, tongue fills the run clip's tongue slot, and isGraffiti
	/// appends "_graffiti".
	/// </summary>
	public string color = "white";
	public string tongue = "big";
	public bool isGraffiti = true;
	
	private Transform myTransform;
	private tk2dSpriteAnimator animator;
	private RunAwayFromPlayerBehavior run;
	private RunBackToRightSideBehavior bounce;
	private IcePoroBehavior ice;
	private Enums.PoroSpeed speedType;
	
	/// <summary>
	/// Once-per-stage guards: a branch plays its clip only while its guard is false, then sets it.
	/// </summary>
	private bool squeezeWasEnabled;
	private bool pullWasEnabled;
	private bool stuffWasEnabled;
	public bool runWasEnabled;
	private bool bounceWasEnabled;
	private bool explosionWasBig;
	private MoveToLaneBehavior lane;
	private IAmPoroBehavior iAmPoro;
	private PoroCollisionBehavior collision;
	/// <summary>
	/// Set once the squeeze rewards are given, so the stuff stage can give them itself if they have
	/// not been given yet.
	/// </summary>
	private bool hasDoneSqueezeStuff;
	private Transform player;
	private Transform textEffectPanel;
	private Camera mainCamera;
	private Transform cameraTransform;
	
	/// <summary>
	/// Needs ChampionManager.instance and a main camera to exist by now; the text panel may be
	/// missing and is looked up again later.
	/// </summary>
	void Awake ()
	{
		myTransform = transform;
		animator = GetComponent<tk2dSpriteAnimator>();
		run = GetComponent<RunAwayFromPlayerBehavior>();
		bounce = GetComponent<RunBackToRightSideBehavior>();
		ice = GetComponent<IcePoroBehavior>();
		lane = GetComponent<MoveToLaneBehavior>();
		iAmPoro = GetComponent<IAmPoroBehavior>();
		collision = GetComponent<PoroCollisionBehavior>();
		player = ChampionManager.instance.playerTransform;
		
		GameObject panelObject = GameObject.Find("Text Effect Panel");
		if (panelObject != null) { textEffectPanel = panelObject.transform; }
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
	}
	
	/// <summary>
	/// Clears every flag and guard, so a re-enabled poro starts again with no stage.
	/// </summary>
	void OnEnable ()
	{
		startSqueeze = false;
		finishSqueeze = false;
		startPull = false;
		startStuff = false;
		squeezeWasEnabled = false;
		pullWasEnabled = false;
		stuffWasEnabled = false;
		runWasEnabled = false;
		bounceWasEnabled = false;
		explosionWasBig = false;
		hasDoneSqueezeStuff = false;
		
		// Retries the panel lookup in case it did not exist at Awake.
		if (textEffectPanel == null)
		{
			GameObject panelObject = GameObject.Find("Text Effect Panel");
			if (panelObject != null) { textEffectPanel = panelObject.transform; }
		}
		
		// SoftUpdate is driven only by SoftPauseScript, which calls it after this registration and
		// stops after OnDisable removes it.
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		// Clearing these makes the run or bounce clip start again after re-enabling.
		runWasEnabled = false;
		bounceWasEnabled = false;
	}

	/// <summary>
	/// The branches form one priority chain: a running poro never reaches the squeeze branches, so
	/// grab animations only take over once the run behaviour is disabled.
	/// </summary>
	void SoftUpdate (GameObject dispatcher)
	{
		// Copied every tick, so the completion callbacks see the last speed type read here.
		speedType = run.speedType;
		if (run.enabled)
		{
			// While matching the camera, the bump run plays unless a "bump" clip is already on;
			// clearing runWasEnabled makes the normal run clip start when matching ends.
			if (run.matchCamera)
			{
				if (animator.CurrentClip == null || (animator.CurrentClip != null && !animator.CurrentClip.name.Contains("bump")))
				{
					if (speedType != Enums.PoroSpeed.Ghost)
					{
						animator.Play(string.Format("{0}_bump_run{1}", color, (isGraffiti ? "_graffiti" : string.Empty)));
						animator.CurrentClip.fps = 15f;
					} else { animator.Play("ghost_intro_bump_run"); }
					runWasEnabled = false;
				}
			}
			else if (!runWasEnabled)
			{
				if (speedType == Enums.PoroSpeed.Static)
				{
					animator.Stop();
					animator.Play(string.Format("{0}_sleep{1}", color, (isGraffiti ? "_graffiti" : string.Empty)));
				}
				else
				{
					// A run time equal to STATIC_TIME_ON_SCREEN shows the idle clip instead of a
					// run clip.
					if (run.time != Constants.instance.STATIC_TIME_ON_SCREEN)
					{
						// For example, white, tongue "big", ice off and graffiti give
						// "white_run_big_tongue_graffiti"; with ice on the slot becomes "no".
						animator.Play(string.Format("{0}_run_{1}_tongue{2}", color, (ice.enabled ? "no" : tongue), (isGraffiti ? "_graffiti" : string.Empty)));
						// 20 fps is kept for the "angel" color and for any speed type the switch
						// does not list.
						float speed = 20f;
						if (color != "angel")
						{
							switch (speedType)
							{
								case Enums.PoroSpeed.Slow: speed = 22.5f; break;
								case Enums.PoroSpeed.Medium: speed = 16.875f; break;
								case Enums.PoroSpeed.Fast: speed = 11.625f; break;
								case Enums.PoroSpeed.Armor: speed = 14.0625f; break;
								case Enums.PoroSpeed.Fire: speed = 19.6875f; break;
								case Enums.PoroSpeed.Mage: speed = 28.125f; break;
								case Enums.PoroSpeed.WarMage: speed = 30f; break;
								case Enums.PoroSpeed.Pirate: speed = 12.84375f; break;
								case Enums.PoroSpeed.Fat: speed = 9.1875f; break;
							}
						}
						// The rate is set on the clip after Play, then playback restarts from the
						// clip's current time.
						animator.CurrentClip.fps = speed;
						animator.PlayFrom(animator.ClipTimeSeconds);
					}
					else { animator.Play(string.Format("{0}_idle", color)); }
					
					if (speedType == Enums.PoroSpeed.Ghost) { GetComponent<OscillatingMovementBehavior>().enabled = true; }
				}
				// A positive x scale faces the default way; only the stuff stage with Thresh flips
				// it negative.
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				runWasEnabled = true;
				// Clearing the bounce guard lets a later bounce play its jump clip again.
				bounceWasEnabled = false;
			}
		}
		else if (bounce.enabled && !bounceWasEnabled)
		{
			// Added on each entry to the bounce state and removed by OnBumpAnimationComplete on
			// the next clip completion.
			animator.AnimationCompleted += OnBumpAnimationComplete;
			animator.Play(string.Format("{0}_bump_jump_not_shocked{1}", color, (isGraffiti ? "_graffiti" : string.Empty)));
			animator.CurrentClip.fps = 30f;
			animator.PlayFrom(animator.ClipTimeSeconds);
			myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			runWasEnabled = false;
			bounceWasEnabled = true;
			// Ghost oscillation is switched off while bouncing and back on in the run branch.
			if (speedType == Enums.PoroSpeed.Ghost) { GetComponent<OscillatingMovementBehavior>().enabled = false; }
		}
		else if (startSqueeze && !finishSqueeze && !startPull && !startStuff)
		{
			SpawnManager spawn = LaneManager.instance.spawns[lane.currentLane];
			
			if (color.Contains("brown") && !isGraffiti && !iAmPoro.poroType.ToString().Contains("Minion"))
			{
				int numOthers = 0;
		        for (int i = 0; i < spawn.laneContents.Count; i++)
		        {
		            if (spawn.laneContents[i].name.Contains("poro"))
		            {
		                if (!spawn.laneContents[i].GetComponent<PoroCollisionBehavior>().hasStartedSqueeze) { numOthers++; }
		            }
		            else { numOthers++; }
		        }
			}
			
			// Any player whose name lacks "blitz" gets "_nautilus", e.g. a static white
			// non-graffiti poro plays "white_sleep_pre_squeeze_nautilus".
			string playerSuffix = !player.name.Contains("blitz") ? "_nautilus" : string.Empty;
			animator.Play(
				color + 
				(speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) + 
				"_pre_squeeze" + 
				playerSuffix +
				(isGraffiti ? "_graffiti" : string.Empty)
			);
			myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			startSqueeze = false;
		}
		else if (finishSqueeze && !startPull && !startStuff)
		{
			if (!squeezeWasEnabled)
			{
				// The handler runs the squeeze rewards when this clip completes.
				animator.AnimationCompleted += OnSqueezeAnimationComplete;
				string playerSuffix = !player.name.Contains("blitz") ? "_nautilus" : string.Empty;
				animator.Play(
					color + 
					(speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) + 
					"_squeeze" + 
					playerSuffix +
					(isGraffiti ? "_graffiti" : string.Empty)
				);
				animator.PlayFrom(animator.ClipTimeSeconds);
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				squeezeWasEnabled = true;
			}
		}
		else if (startPull && !startStuff)
		{
			if (!pullWasEnabled)
			{
				string playerSuffix = !player.name.Contains("blitz") ? "_nautilus" : string.Empty;
				animator.Play(
					color + 
					(speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) + 
					"_pull" + 
					playerSuffix +
					(isGraffiti ? "_graffiti" : string.Empty)
				);
				animator.CurrentClip.fps = 30f;
				animator.PlayFrom(animator.ClipTimeSeconds);
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
				pullWasEnabled = true;
			}
		}
		else if (startStuff && !stuffWasEnabled)
		{
			// If the squeeze rewards were not given, they are given now; null arguments pass the
			// clip test in OnSqueezeAnimationComplete.
			if (!hasDoneSqueezeStuff)
			{
				OnSqueezeAnimationComplete(null, null);
			}
			animator.AnimationCompleted += OnStuffAnimationComplete;
			// This runs after the rewards call above, which still sees the trap enabled and spawns
			// the snap trap; reversing the order would skip CreateTrap.
			if (GetComponent<TrapPoroBehavior>().enabled) { GetComponent<TrapPoroBehavior>().enabled = false; }
			// Unlike the other stages, Thresh gets its own "_thresh" suffix here.
			string playerSuffix = player.name.Contains("blitz") ? string.Empty : (player.name.Contains("thresh") ? "_thresh" : "_nautilus");
			animator.Play(
				color + 
				(speedType == Enums.PoroSpeed.Static ? "_sleep" : string.Empty) + 
				"_stuff" +
				playerSuffix +
				(isGraffiti ? "_graffiti" : string.Empty)
			);
			animator.CurrentClip.fps = 20f;
			animator.PlayFrom(animator.ClipTimeSeconds);
			
			// With Thresh the sprite is mirrored by a negative x scale; every other player faces
			// the default way.
			if (ChampionManager.instance.player.name.Contains("thresh"))
			{
				myTransform.localScale = new Vector3(-Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			}
			else
			{
				myTransform.localScale = new Vector3(Mathf.Abs(myTransform.localScale.x), myTransform.localScale.y, myTransform.localScale.z);
			}
			
			stuffWasEnabled = true;
		}
		
		// When not soft-paused and the game speed is zero or below, ordinary clips pause while
		// static poros and squeeze, pull and stuff clips keep playing; otherwise everything
		// resumes.
		if (!SoftPauseScript.softPaused)
		{
			if (SpeedManager.instance.currentSpeed <= 0)
			{
				string name = animator.CurrentClip.name;
				if (speedType != Enums.PoroSpeed.Static && !name.Contains("squeeze") && !name.Contains("pull") && !name.Contains("stuff"))
				{
					animator.Pause();
				} else { animator.Resume(); }
			} else { animator.Resume(); }
		}
	}
	
    /// <summary>
    /// Removes itself on the first completion it sees, so it acts at most once per subscription;
    /// only a finished "squeeze" clip that is not a "pre" clip, or a direct call with a null clip,
    /// gives rewards.
    /// </summary>
    void OnSqueezeAnimationComplete (tk2dSpriteAnimator a, tk2dSpriteAnimationClip clip)
	{
		if (a != null) { a.AnimationCompleted -= OnSqueezeAnimationComplete; }
		if (clip == null || (clip.name.Contains("squeeze") && !clip.name.Contains("pre")))
		{
        	// Must run before CreateCoins, which reads the explosionWasBig flag this sets.
        	DetermineExplosionType();
			// The poof is placed at z -12 and set to follow the camera target.
			GameObject poof = PrefabManager.instance.ObjectPool("poroGrabPoof").Spawn(new Vector3(myTransform.position.x, myTransform.position.y, -12f), Quaternion.identity, default(Vector3), null);
			UnspawnAfterAnimationCompleteBehavior unspawnPoof = poof.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			unspawnPoof.enabled = true;
			FollowTargetScript followPoof = poof.GetComponent<FollowTargetScript>();
			followPoof.target = CameraManager.instance.cameraTarget;
			// Turning the component off and on again makes Unity rerun its OnDisable and OnEnable
			// with the new target.
			followPoof.enabled = false;
			followPoof.enabled = true;

			CreateCoins();
			// A trap poro leaves a snap trap behind; otherwise a powerup is made only if none
			// exists and the lane holds nothing beyond the poros the player is holding.
			if (GetComponent<TrapPoroBehavior>().enabled)
			{
				GetComponent<TrapPoroBehavior>().HideTrap();
				CreateTrap();
			}
			else if (!PowerupManager.instance.powerupExists)
			{
				int numPorosForPowerup = NumPorosInLaneForPowerup(lane.currentLane);
				if (numPorosForPowerup <= 0)
				{
					// Life or Braum conditions are checked first; the bool passed to CreatePowerup
					// tells the two kinds apart.
					if (PowerupManager.instance.HasMetLifeOrBraumConditions())
					{
						PowerupManager.instance.CreatePowerup(true, myTransform, lane.currentLane);
					}
					else if (PowerupManager.instance.HasMetSnaxOrTeleportConditions())
					{
						PowerupManager.instance.CreatePowerup(false, myTransform, lane.currentLane);
					}
				}
			}
			hasDoneSqueezeStuff = true;
		}
	}

	/// <summary>
	/// Removes itself, then destroys the poro when the stuff clip completes.
	/// </summary>
	void OnStuffAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnStuffAnimationComplete;
		collision.DestroyPoro(false);
	}
	
    /// <summary>
    /// Tells every lane's spawn manager to check a combo for this lane's index, then marks the
    /// explosion big for a static poro, or for a lane left empty whose leading pattern is not None
    /// and whose spawn can finish a combo.
    /// </summary>
    private void DetermineExplosionType()
    {
        SpawnManager spawn = LaneManager.instance.spawns[lane.currentLane];
        int numPorosForPowerup = NumPorosInLaneForPowerup(lane.currentLane);

        for (int i = 0; i < LaneManager.instance.spawns.Length; i++)
        {
            SpawnManager s = LaneManager.instance.spawns[i];
            s.CheckCombo(spawn.index);
        }
        
        // Used when the spawn has no pattern queued.
        Enums.PoroPattern currentPattern = Enums.PoroPattern.ThreeWithAltSpaces;
        if (spawn.patterns.Count > 0) { currentPattern = spawn.patterns[0]; }
        if (speedType == Enums.PoroSpeed.Static || (numPorosForPowerup == 0 && currentPattern != Enums.PoroPattern.None && spawn.canFinishCombo))
        {
            explosionWasBig = true;
						
			// Each spawn adds at most one row-clear bonus (hasAssignedRowClearBonus), never for
			// static, mage or ghost poros.
			if (speedType != Enums.PoroSpeed.Static && speedType != Enums.PoroSpeed.Mage && speedType != Enums.PoroSpeed.Ghost && !spawn.hasAssignedRowClearBonus)
            {
                LaneManager.instance.numRowClearBonuses++;
                spawn.hasAssignedRowClearBonus = true;
				// A trap poro that would bring the count to NUM_ROW_CLEARS_FOR_POWERUP takes its
				// increment back, leaving the count where it was.
				if (LaneManager.instance.numRowClearBonuses >= Constants.instance.NUM_ROW_CLEARS_FOR_POWERUP && speedType == Enums.PoroSpeed.Trap)
				{ LaneManager.instance.numRowClearBonuses--; }
            }
        }
    }
	
	/// <summary>
	/// Coins spawn relative to the camera position, 0.1 left of the poro plus xOffset; a big
	/// explosion or a pirate gives 7 coins 0.02 s apart, otherwise 3 coins 0.04 s apart.
	/// </summary>
	public void CreateCoins (float xOffset = 0)
	{
		GameObject coinParticles = PrefabManager.instance.ObjectPool("poroGrabCoin").Spawn(new Vector3(myTransform.position.x - 0.1f + xOffset, myTransform.position.y, myTransform.position.z) - CameraManager.instance.main.transform.position, Quaternion.identity, default(Vector3), null);
		PoroGrabCoinMagnetManagerBehavior coinMagnet = coinParticles.GetComponent<PoroGrabCoinMagnetManagerBehavior>();
		coinMagnet.numCoins = (explosionWasBig || speedType == Enums.PoroSpeed.Pirate ? 7 : 3);
		coinMagnet.timeBetweenStaggers = (explosionWasBig || speedType == Enums.PoroSpeed.Pirate ? 0.02f : 0.04f);
		coinMagnet.magnetPoint = CameraManager.instance.goldMagnetAnchor;
		coinMagnet.enabled = true;
	}
	
	/// <summary>
	/// Drops a static snap trap into this poro's lane; adding it to laneContents makes it count as
	/// lane content for later powerup checks.
	/// </summary>
	private void CreateTrap ()
	{
		int currentLane = lane.currentLane;
		GameObject trapObject = PrefabManager.instance.ObjectPool("yordleSnapTrap").Spawn(myTransform.position, Quaternion.identity, default(Vector3), null);
		MoveToLaneBehavior trapLane = trapObject.GetComponent<MoveToLaneBehavior>();
		trapLane.currentLane = currentLane;
		trapLane.enabled = false;
		RunAwayFromPlayerBehavior trapRun = trapObject.GetComponent<RunAwayFromPlayerBehavior>();
		trapRun.SetType(Enums.SpecialPoroType.Static, false);
		trapRun.enabled = true;
		FollowTargetScript trapFollow = trapObject.GetComponent<FollowTargetScript>();
		trapFollow.target = CameraManager.instance.cameraTarget;
		trapFollow.enabled = true;
		// (1/8)/2 gives a shadow offset of -0.0625 below the lane's y.
		float shadowY = -((1f / 8f) / 2f);
		FallToLaneBehavior trapFall = trapObject.GetComponent<FallToLaneBehavior>();
		trapFall.currentLane = currentLane;
		trapFall.shadowY = shadowY;
		trapFall.enabled = false;
		// Turning it off and on again makes it restart its fall toward the lane.
		trapFall.enabled = true;
		ShadowBehavior trapShadow = trapObject.GetComponent<ShadowBehavior>();
		trapShadow.followParent = false;
		trapShadow.followBlitz = false;
		trapShadow.baseY = LaneManager.instance.lanes[currentLane].transform.position.y + shadowY;
		trapShadow.enabled = true;
		
		trapObject.GetComponent<tk2dSpriteAnimator>().Play("snap_trap_open");
		LaneManager.instance.spawns[currentLane].laneContents.Add(trapObject);
	}
	
	/// <summary>
	/// Gold is the poro's own value, computed first if still zero and doubled if it was glittering.
	/// For a non-powerup grab, Thresh sums every held "poro(Clone)" under grab and Nautilus sums
	/// its upper and lower hit-box poros, each the same way; e.g. held values 5 and a glittering 5
	/// give 5 + 10 = 15. Other players keep the poro's own value.
	/// </summary>
	public void CreateTextEffects (bool fromPowerup, float xOffset = 0)
	{
		Transform grab = player.Find("grab");
		int goldValue = iAmPoro.goldValue;
		if (goldValue == 0) { iAmPoro.SetScoreAndGoldValues(false); goldValue = iAmPoro.goldValue; }
		goldValue *= (collision.wasGlittering ? 2 : 1);
		if (!fromPowerup)
		{
			if (player.name.Contains("thresh"))
			{
				goldValue = 0;
				for (int i = 0; i < grab.childCount; i++)
				{
					Transform child = grab.GetChild(i);
					if (child.name.Contains("poro(Clone)"))
					{
						int childValue = child.GetComponent<IAmPoroBehavior>().goldValue;
						if (childValue == 0)
						{
							child.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
							childValue = child.GetComponent<IAmPoroBehavior>().goldValue;
						}
						childValue *= (child.GetComponent<PoroCollisionBehavior>().wasGlittering ? 2 : 1);
						goldValue += childValue;
					}
				}
			}
			else if (player.name.Contains("nautilus"))
			{
				goldValue = 0;
				Transform upper = grab.Find("upper hit box/poro(Clone)");
				if (upper != null)
				{
					int upperValue = upper.GetComponent<IAmPoroBehavior>().goldValue;
					if (upperValue == 0)
					{
						upper.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
						upperValue = upper.GetComponent<IAmPoroBehavior>().goldValue;
					}
					upperValue *= (upper.GetComponent<PoroCollisionBehavior>().wasGlittering ? 2 : 1);
					goldValue += upperValue;
				}
				Transform lower = grab.Find("lower hit box/poro(Clone)");
				if (lower != null)
				{
					int lowerValue = lower.GetComponent<IAmPoroBehavior>().goldValue;
					if (lowerValue == 0)
					{
						lower.GetComponent<IAmPoroBehavior>().SetScoreAndGoldValues(false);
						lowerValue = lower.GetComponent<IAmPoroBehavior>().goldValue;
					}
					lowerValue *= (lower.GetComponent<PoroCollisionBehavior>().wasGlittering ? 2 : 1);
					goldValue += lowerValue;
				}
			}
		}
		// The text is spawned at the origin, then parented to the panel and placed in pixels,
		// camera-relative in x and 0.15 units above the poro.
		Transform coinTextEffect = PrefabManager.instance.ObjectPool("plusGoldNGUI").Spawn(Vector3.zero, Quaternion.identity, default(Vector3), null).transform;
		if (textEffectPanel == null)
		{
			GameObject panelObject = GameObject.Find("Text Effect Panel");
			if (panelObject != null) { textEffectPanel = panelObject.transform; }
		}
		// If the panel still cannot be found, the parent is null.
		coinTextEffect.parent = textEffectPanel;
		coinTextEffect.localPosition = new Vector3(PixelPerfect.ToPixels(myTransform.position.x + xOffset - cameraTransform.position.x, mainCamera), PixelPerfect.ToPixels(myTransform.position.y + 0.15f, mainCamera), 0);
		BonusTextEffectBehavior coin = coinTextEffect.GetComponent<BonusTextEffectBehavior>();
		coin.enabled = false;
		coin.enabled = true;
		UILabel coinLabel = coinTextEffect.Find("text").GetComponent<UILabel>();
		coinLabel.text = string.Format("+{0}{1}", NumberFormatTool.FormattedNumber(goldValue), Localization.Get("gold"));
		// Clearing this here keeps a reused poro from carrying a big explosion into its next grab.
		explosionWasBig = false;
	}
	
	/// <summary>
	/// Spawns the powerup burst at the poro, removed after 2 seconds, and restarts its flash, ring
	/// and coin emitters by turning them off and on.
	/// </summary>
	public void CreatePowerupExplosion ()
	{
		GameObject explosion = PrefabManager.instance.ObjectPool("poroPowerupExplosion").Spawn(myTransform.position, Quaternion.identity, default(Vector3), null);
		FollowTargetScript follow = explosion.GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		follow.enabled = false;
		follow.enabled = true;
		DestroyAfterDelayBehavior destroy = explosion.GetComponent<DestroyAfterDelayBehavior>();
		destroy.delay = 2f;
		destroy.enabled = true;
		SetInvisibleAfterDelayBehavior flash = explosion.transform.FindChild("flash").GetComponent<SetInvisibleAfterDelayBehavior>();
		flash.enabled = false;
		flash.enabled = true;
		SetInvisibleAfterAnimationCompleteBehavior ring = explosion.transform.FindChild("ring").GetComponent<SetInvisibleAfterAnimationCompleteBehavior>();
		ring.enabled = false;
		ring.enabled = true;
		for (int i = 0; i < explosion.transform.childCount; i++)
		{
			Transform t = explosion.transform.GetChild(i);
			if (t.name.Contains("coin"))
			{
				EnableEmissionAfterDelayBehavior coin = t.GetComponent<EnableEmissionAfterDelayBehavior>();
				if (coin != null)
				{
					// Emitters with "2" in their name start after 0.1 s, emit 6 particles and stop
					// after 2 s; the others start at once with 4 and stop after 0.1 s.
					coin.delay = (t.name.Contains("2") ? 0.1f : 0f);
					coin.particleCount = (t.name.Contains("2") ? 6 : 4);
					coin.disableDelay = (t.name.Contains("2") ? 2f : 0.1f);
					coin.enabled = false;
					coin.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Removes itself on the first completion; only a completed bump_jump clip rolls into the 15
	/// fps bump run.
	/// </summary>
	private void OnBumpAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.AnimationCompleted -= OnBumpAnimationComplete;
		if (clip.name.Contains("bump_jump"))
		{
			animator.Play(string.Format("{0}_bump_run{1}", color, (isGraffiti ? "_graffiti" : string.Empty)));
			animator.CurrentClip.fps = 15f;
			animator.PlayFrom(animator.ClipTimeSeconds);
		}
	}
	
	/// <summary>
	/// Counts the lane's contents minus the poros the player holds: for Nautilus only this poro is
	/// subtracted, if it sits under a hit box; for others every "poro(Clone)" child of grab is.
	/// E.g. 3 items in the lane with 2 held by Thresh gives 1.
	/// </summary>
	private int NumPorosInLaneForPowerup (int currentLane)
	{
		Transform grab = player.FindChildRecursive("grab");
		int numPorosForPowerup = LaneManager.instance.spawns[currentLane].laneContents.Count;
		if (ChampionManager.instance.player.name.Contains("nautilus"))
		{
			if (myTransform.parent != null)
			{
				if (myTransform.parent.name == "upper hit box" || myTransform.parent.name == "lower hit box") { numPorosForPowerup--; }
			}
		}
		else
		{
			for (int i = 0; i < grab.childCount; i++)
			{
				if (grab.GetChild(i).name.Contains("poro(Clone)")) { numPorosForPowerup--; }
			}
		}
		return numPorosForPowerup;
	}
}
