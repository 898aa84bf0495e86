using UnityEngine;

/// <summary>
/// Runs the Baron Nasher fight. It steps through the actions of the current entry in phases, times
/// each one with the SoftUpdate countdown, and moves to the next phase on each full hit. The last
/// instance to run Awake is the one exposed as instance.
/// </summary>
public class BaronNasherBossManager : BossAttackManager {
	private static BaronNasherBossManager mInstance = null;
	public static BaronNasherBossManager instance {
		get { return mInstance; }
	}
	
	public int numSmallHitsForBigHit = 5;
	public float timeBeforeNewPhase = 3.0f; // time once new phase is met before boss attack is made
	public float timeBeforeSummon = 1.15f; // time before a "summon" (ie, a minion or a boss) is done
	public float timeBeforeAcid = 0.5f; // time before acid is spawned on the ground, in seconds
	public float timeBeforeBoss = 3.0f; // time before aboss is spawned
	public BaronNasherActionPhase[] phases; // phases for the nasher boss attack; starts with Phase 1
	
	/// <summary>
	/// Counts down rather than up. IncrementPhase sets it to numSmallHitsForBigHit and TakeSmallHit
	/// decrements it. Reaching 0 turns the small hit into a full TakeHit, so with 5 the fifth small
	/// hit is the big one.
	/// </summary>
	public int numSmallHitsTaken = 0; // number of small hits taken since last big hit
	
	// scripts on the baron nasher
	private BaronNasherSummonPorosBehavior summon; // a spawner of minions to collect
	private BaronNasherAcidBehavior acid; // what's to be avoided
	private BaronNasherSummonBossBehavior boss; // a spawner of a boss
	private MoveToLaneBehavior moveToLane; // the lane movement
	
	private int currentActionIndex = 0; // the action being worked on at the current time
	private Enums.BaronNasherActions nextAction = Enums.BaronNasherActions.None; // the next action to be done
	private float currentTime = 0.0f; // temporary variable for operations based on time
	
	void Awake() {
		mInstance = this; // for any outside calls
		
		// we need all scripts any time we have a reference to the Baron Nasher script
		summon = GetComponent<BaronNasherSummonPorosBehavior>();
		acid = GetComponent<BaronNasherAcidBehavior>();
		boss = GetComponent<BaronNasherSummonBossBehavior>();
		moveToLane = GetComponent<MoveToLaneBehavior>();
	}
	
	void OnEnable() {
		currentHealth = maxHealth; // start with full health
		// Order matters: SetNewAction reads phases[currentPhase - 1], so the phase must be raised
		// from 0 to 1 before it runs. IncrementPhase also resets the action index, the cycle
		// count, the pending action and the small-hit countdown.
		currentPhase = 0; // reset the phase to 0; this'll get moved to phase 1 when we IncrementPhase
		IncrementPhase(); // increment the phase to phase 1 since the fight has started
		SetNewAction(); // set the new action to the next in the list
		ControlsManager.StartInitialControlSequence();
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	/**
	 * Method for soft updating the timer
	 */
	void SoftUpdate(GameObject e) {
		if (nextAction != Enums.BaronNasherActions.None) {
			// The countdown only runs while an action is pending. ExecuteAction sets nextAction
			// back to None, so each action fires once.
			currentTime -= Time.deltaTime;
			if (currentTime <= 0.0f) {
				ExecuteAction();
			}
		}
	}
	
	/**
	 * Method for setting the next action to be done
	 */
	public override void SetNewAction() {
		if (this.enabled) {
			// Any attacks still running are cleared only at the very start of a phase, before its
			// first action.
			if (numCyclesInPhase == 0 && currentActionIndex == 0) {
				StopAttacks(); // stop all attacks in the game
			}
			
			// Needs at least one entry in phases. IncrementPhase clamps currentPhase to
			// phases.Length, so after the last phase that phase keeps repeating.
			BaronNasherActionPhase phase = phases[currentPhase - 1]; // currentPhase starts at 1
			// Each phase must hold at least one action. With zero actions this wrap-and-recurse
			// would never stop.
			if (currentActionIndex >= phase.Length) { // cycle back to the first in the phase if reached the end
				currentActionIndex = 0;
				numCyclesInPhase++;
				SetNewAction();
			} else {
				nextAction = phase[currentActionIndex];
				
				// After the first pass through a phase, only Acid actions are repeated. Other
				// actions are skipped by advancing and recursing until an Acid is found. A phase
				// with no Acid, or with a single action, leaves nextAction as None, so the boss
				// idles until the next hit.
				if (numCyclesInPhase > 0 && nextAction != Enums.BaronNasherActions.Acid) {
					// the nasher boss already has two of this enemy, we need to skip to a new enemy
					
					// if we're not at the end of the array, increment the index and run the method again
					if (phase.Length > 1 && PhaseHasAcid(phase)) {
						currentActionIndex++;
						SetNewAction();
					} else {
						nextAction = Enums.BaronNasherActions.None;
					}
				} else {
					// uneven actions are within this section, so their timing will be listed here
					if (currentActionIndex != 0) {						
						// switch to see which timer should be used (if any)
						if (currentPhase > 0 && numCyclesInPhase == 0) {
							currentTime = timeBeforeNewPhase;
						} else {
							switch (nextAction) {
							case Enums.BaronNasherActions.SummonPoros:
								currentTime = timeBeforeSummon;
								break;
							case Enums.BaronNasherActions.Acid:
								currentTime = timeBeforeAcid;
								break;
							case Enums.BaronNasherActions.EasyTierBoss:
							case Enums.BaronNasherActions.MediumTierBoss:
							case Enums.BaronNasherActions.HardTierBoss:
							case Enums.BaronNasherActions.IntenseTierBoss:
								currentTime = timeBeforeBoss;
								break;
							}
						}
					}
					
					// Advanced after the timer is chosen, so currentActionIndex always points at
					// the action after the pending one.
					currentActionIndex++; // we need to move to the next one after setting the timer
				}
			}
		}
	}
	
	/**
	 * Method for checking whether a phase contains an acid action
	 */
	private bool PhaseHasAcid(BaronNasherActionPhase phase) {
		for (int i = 0; i < phase.Length; i++) {
			if (phase[i] == Enums.BaronNasherActions.Acid) return true;
		}
		return false;
	}
	
	/**
	 * Method for executing the next action
	 */
	protected override void ExecuteAction() {
		if (nextAction != Enums.BaronNasherActions.None) {
			// The integer overload excludes the upper bound, giving 1 to 100. The "<= 50" checks
			// below are therefore an even split between the two bosses of a tier.
			int randomNum = Random.Range(1, 101);
			switch (nextAction) {
			case Enums.BaronNasherActions.SummonPoros:
				summon.enabled = true;
				PoroCollisionBehavior.minionInAir = false;
				break;
			case Enums.BaronNasherActions.Acid:
				// Phase 1 gets a 0.5 modifier; every later phase gets 0.
				acid.modifier = currentPhase == 1 ? 0.5f : 0.0f; // half modifier as a bonus, since he's easy to beat
				acid.enabled = true;
				break;
			case Enums.BaronNasherActions.EasyTierBoss:
				boss.boss = randomNum <= 50 ? Enums.BossType.Lissandra : Enums.BossType.Annie;
				boss.enabled = true;
				break;
			case Enums.BaronNasherActions.MediumTierBoss:
				boss.boss = randomNum <= 50 ? Enums.BossType.Jinx : Enums.BossType.Twitch;
				boss.enabled = true;
				break;
			case Enums.BaronNasherActions.HardTierBoss:
				boss.boss = randomNum <= 50 ? Enums.BossType.Gangplank : Enums.BossType.Katarina;
				boss.enabled = true;
				break;
			case Enums.BaronNasherActions.IntenseTierBoss:
				boss.boss = randomNum <= 50 ? Enums.BossType.Lulu : Enums.BossType.Veigar;
				boss.enabled = true;
				break;
			case Enums.BaronNasherActions.Jinx:
			case Enums.BaronNasherActions.Lissandra:
			case Enums.BaronNasherActions.Lulu:
			case Enums.BaronNasherActions.Annie:
			case Enums.BaronNasherActions.Gangplank:
			case Enums.BaronNasherActions.Veigar:
			case Enums.BaronNasherActions.Twitch:
			case Enums.BaronNasherActions.Katarina:
				// Converted by name, so every action listed here needs a BossType member spelled
				// the same way. Enum.Parse throws if there is none.
				boss.boss = (Enums.BossType) System.Enum.Parse(typeof(Enums.BossType), nextAction.ToString ());
				boss.enabled = true;
				break;
			}
			// Cleared so SoftUpdate stops counting. Nothing fires again until SetNewAction picks
			// the next action.
			nextAction = Enums.BaronNasherActions.None;
		}
	}
	
	/**
	 * Method for taking a small hit
	 */
	public void TakeSmallHit() {
		// Small hits are ignored while isBeingHit is set. TakeHit sets it.
		if (!isBeingHit) {
			numSmallHitsTaken--;
			if (numSmallHitsTaken <= 0) {
				TakeHit();
			} else {
				BaronNasherAnimationController.instance.PlaySmallHitAnimation();	
				BPRSoundManager.instance.PlaySound(Constants.instance.MINION_HITTING_BARON_SOUND, 2.0f);
			}
		}
	}
	
	/**
	 * Method for taking a full hit from a boss
	 */
	public override void TakeHit() {
		// Health is clamped at 0, so extra hits after the last one cannot go negative.
		currentHealth--;
		if (currentHealth < 0) {
			currentHealth = 0;
		}
		
		isBeingHit = true; // we've hit the next level
		
		// clean up all operations
		nextAction = Enums.BaronNasherActions.None;
		currentTime = 0; // we have to stop any running operations and clear the timer
		StopAttacks();
		
		BaronNasherAnimationController.instance.PlayBigHitAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.BARON_HURT_SOUND, 2.0f);
		
		moveToLane.forceMovement = true; // for stopping S key cheat
		// Only a surviving boss advances the phase. At 0 health the music fades out over one
		// second instead.
		if (currentHealth > 0) IncrementPhase();
		else {
			BPRSoundManager.instance.StopAllMusic(1.0f);
		}
		
		// pause all potential bosses
		GameObject jinx = GameObject.Find ("jinxNasher(Clone)");
		if (jinx != null) {
			RunAlongTrackBehavior scr = jinx.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject liss = GameObject.Find ("lissandraNasher(Clone)");
		if (liss != null) {
			RunAlongTrackBehavior scr = liss.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject lulu = GameObject.Find ("luluNasher(Clone)");
		if (lulu != null) {
			LuluAnimationController.instance.MovePixToLulu();
			RunAlongTrackBehavior scr = lulu.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject annie = GameObject.Find ("annieNasher(Clone)");
		if (annie != null) {
			RunAlongTrackBehavior scr = annie.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject gp = GameObject.Find ("gangplankNasher(Clone)");
		if (gp != null) {
			RunAlongTrackBehavior scr = gp.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject veigar = GameObject.Find ("veigarNasher(Clone)");
		if (veigar != null) {
			RunAlongTrackBehavior scr = veigar.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject twitch = GameObject.Find ("twitchNasher(Clone)");
		if (twitch != null) {
			RunAlongTrackBehavior scr = twitch.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		GameObject katarina = GameObject.Find ("katarinaNasher(Clone)");
		if (katarina != null) {
			RunAlongTrackBehavior scr = katarina.GetComponent<RunAlongTrackBehavior>();
			scr.enabled = false;
		}
		
		// Undoes ground freezing and speed changes on the player, so those effects end with the
		// hit.
		PlayerMovementBehavior player = ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>();
		player.groundIsFrozen = false;
		player.speedFactor = 1.0f;
		PlayerAnimationController.instance.PlayPixSlowDownSequence(false);
	}
	
	/**
	 * Method for incrementing the phase.
	 * Shouldn't be called from outside; called after taking a hit.
	 * Important, as it controls skipping new phase wait, starting the first move, rotating the moves within the phase
	 */
	public override void IncrementPhase() {
		currentPhase++;
		// The phase is clamped so phases[currentPhase - 1] stays in range.
		if (currentPhase > phases.Length) currentPhase = phases.Length;
		currentActionIndex = 0;
		numCyclesInPhase = 0;
		nextAction = Enums.BaronNasherActions.None;
		StopAttacks();
		numSmallHitsTaken = numSmallHitsForBigHit;
	}
	
	/**
	 * Method for stopping all attacks, such as acid, summons, and boss movements
	 */
	public override void StopAttacks() {
		if (acid.enabled) {
			acid.enabled = false;
		}
		
		if (JinxBossManager.instance != null) {
			JinxBossManager.instance.StopAttacks();
		}
		if (LissandraBossManager.instance != null) {
			LissandraBossManager.instance.StopAttacks();
		}
		if (LuluBossManager.instance != null) {
			LuluBossManager.instance.StopAttacks();
		}
		if (AnnieBossManager.instance != null) {
			AnnieBossManager.instance.StopAttacks();
		}
		if (GangplankBossManager.instance != null) {
			GangplankBossManager.instance.StopAttacks();
		}
		if (VeigarBossManager.instance != null) {
			VeigarBossManager.instance.StopAttacks();
		}
		if (TwitchBossManager.instance != null) {
			TwitchBossManager.instance.StopAttacks();
		}
		if (KatarinaBossManager.instance != null) {
			KatarinaBossManager.instance.StopAttacks();
			// Katarina is also put back into her running animation.
			KatarinaAnimationController.instance.PlayRunningAnimation();
		}
		
		BaronNasherAnimationController.instance.PlayRunningAnimation(false, 1.0f);
		
		// Every spawned acid is returned to its pool, not just the active behavior.
		PrefabManager.instance.ObjectPool("acid").UnspawnAll();
		
		GameObject[] minions = GameObject.FindGameObjectsWithTag("nashorMinion");
		for (int i = 0; i < minions.Length; i++) {
			// Only loose minions are returned to the pool. Parented ones and those that have
			// already started bouncing are left in play. Every object tagged nashorMinion must
			// have a PunchedMinionMovementBehavior.
			if (minions[i].transform.parent == null && !minions[i].GetComponent<PunchedMinionMovementBehavior>().hasStartedBounce) {
				PrefabManager.instance.ObjectPool("minion").Unspawn(minions[i]);
			}
		}
	}
}
