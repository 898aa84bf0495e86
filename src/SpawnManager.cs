/*
 * Drives spawning for one lane, whose number comes from the GameObject's name. InitialSpawn copies
 * the pattern list, loads this lane's type list from level, boss or Shurima info, and sets a
 * staggered first delay and a start position. Each SpawnNewRow call then returns early unless the
 * lane is empty and no wave powerup is running. Otherwise it updates the rows-cleared count, which
 * can summon a boss or change the background, and lets Twitch or Vel'Koz attacks or one-off
 * special spawns take the row. If none of those does, it turns the next type entry into a speed,
 * pattern and SpawnBehavior and enables that behavior. CheckForNewLane wraps the type list and
 * consumes one pattern per pass. CheckCombo and NumSpacesBetween read the pattern and speed
 * recorded by the last spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {
	
	public int index;
	
	/// <summary>
	/// SpawnNewRow does nothing while this list has any entries, so a lane spawns a new row only
	/// after it has been emptied.
	/// </summary>
	public List<GameObject> laneContents;
	
	/// <summary>
	/// Seconds per stagger step; SetInitialInfo multiplies it to offset each lane's first spawn.
	/// </summary>
	private float TIME_CHUNK_TO_WAIT = 1.1f;
	
	public float armReturnTimeAdjustment;
	
	public List<Enums.PoroPattern> patterns;
	private Enums.PoroPattern currentPattern;
	/// <summary>
	/// Catches in a row in this lane, reset by every new row and by any catch in another lane.
	/// </summary>
	private int numCaughtInARow;
	public bool canFinishCombo;
	/// <summary>
	/// When set, the next SpawnNewRow caps the rows-cleared increase below the boss threshold and
	/// skips a non-poro entry at the cycle position.
	/// </summary>
	public bool justFinishedPowerup;
	
	public SpawnBehavior poroSpawn;
	private SpawnBehavior obstacleSpawn;
	private SpawnBehavior jinxSpawn;
	private SpawnBehavior lissandraSpawn;
	private SpawnBehavior luluSpawn;
	private SpawnBehavior annieSpawn;
	private SpawnBehavior baronNasherSpawn;
	private SpawnBehavior gangplankSpawn;
	private SpawnBehavior veigarSpawn;
	private SpawnBehavior singedSpawn;
	private SpawnBehavior twitchSpawn;
	private SpawnBehavior katarinaSpawn;
	private SpawnBehavior velkozSpawn;
	private SpawnBehavior minionInPoroSuitSpawn;
	
	public SpawnBehavior underConstructionSignSpawn;
	private SpawnBehavior twitchManholeSpawn;
	
	/// <summary>
	/// Index into currentTypes of the next entry to spawn; CheckForNewLane keeps it within range.
	/// </summary>
	public int cycleLocation;
	
	public float initialTimeToWait;
	private bool comingFromInitial;
	
	private ActivatePowerupBehavior powerup;
	private MoveWaveAlongScreenBehavior wave;
	
	public LaneTypeList currentTypes;
	public Enums.PoroSpeed currentSpeed;
	
	private Enums.BackgroundAreas lastBackground;
	
	private LevelInfo levelInfo;
	private BossInfo bossInfo;
	
	public bool hasAssignedRowClearBonus;
	
	void Awake () {
		// Everything after the first five characters of the object's name must parse as the lane
		// number, and SetInitialInfo expects 1 to 5.
		index = NumberFormatTool.ParseInt(transform.name.Substring(5));
		laneContents = new List<GameObject>();
		poroSpawn = (SpawnBehavior) GetComponent(typeof(PoroSpawn));
		obstacleSpawn = (SpawnBehavior) GetComponent(typeof(ObstacleSpawn));
		jinxSpawn = (SpawnBehavior) GetComponent(typeof(JinxSpawn));
		lissandraSpawn = (SpawnBehavior) GetComponent(typeof(LissandraSpawn));
		annieSpawn = (SpawnBehavior) GetComponent(typeof(AnnieSpawn));
		luluSpawn = (SpawnBehavior) GetComponent(typeof(LuluSpawn));
		baronNasherSpawn = (SpawnBehavior) GetComponent(typeof(BaronNasherSpawn));
		gangplankSpawn = (SpawnBehavior) GetComponent(typeof(GangplankSpawn));
		veigarSpawn = (SpawnBehavior) GetComponent(typeof(VeigarSpawn));
		singedSpawn = (SpawnBehavior) GetComponent(typeof(SingedSpawn));
		twitchSpawn = (SpawnBehavior) GetComponent(typeof(TwitchSpawn));
		katarinaSpawn = (SpawnBehavior) GetComponent(typeof(KatarinaSpawn));
		velkozSpawn = (SpawnBehavior) GetComponent(typeof(VelKozSpawn));
		minionInPoroSuitSpawn = (SpawnBehavior) GetComponent(typeof(MinionInPoroSuitSpawn));
		
		underConstructionSignSpawn = (SpawnBehavior) GetComponent(typeof(UnderConstructionSignSpawn));
		twitchManholeSpawn = (SpawnBehavior) GetComponent(typeof(TwitchManholeSpawn));
	}
	
	void OnLevelWasLoaded (int level) {
		if (level == Constants.instance.GAME_SCREEN_INDEX) {
			// The wave powerup lives on the player as a child named "powerup wave"; if it is
			// missing, both references stay null and SpawnNewRow skips those checks.
			Transform wavePowerup = ChampionManager.instance.playerTransform.FindChild("powerup wave");
			if (wavePowerup != null) {
				powerup = wavePowerup.GetComponent<ActivatePowerupBehavior>();
				wave = wavePowerup.GetComponent<MoveWaveAlongScreenBehavior>();
			}
		}
	}
	
	////////////////
	//CREATING PORO
	////////////////
	
	public void InitialSpawn (bool isIntro = false) {
		// Patterns are copied first because SpawnNewRow reads patterns[0], and the lane types must
		// be set before the first row.
		InitializePatterns();
		SetInitialInfo(isIntro);
		// Makes the first row use initialTimeToWait, or no delay during the intro, instead of the
		// regular gap.
		comingFromInitial = true;
		armReturnTimeAdjustment = 0;
		lastBackground = BackgroundManager.instance.currentBackground;
		SpawnNewRow(false, false, isIntro);
	}
	
	private void SetInitialInfo (bool isIntro = false) {
		DetermineLaneTypes();
		
		// Gives the lanes different first delays: lane 4 waits 0 s, lane 2 1.1 s, lane 3 2.2 s,
		// lane 5 3.3 s and lane 1 4.4 s. Each lane reads startIndices at index minus one; any
		// other index leaves both values unchanged.
		switch (index) {
			case 1:
				initialTimeToWait = 4 * TIME_CHUNK_TO_WAIT;
				cycleLocation = BossManager.instance.currentBoss == Enums.BossType.None ? levelInfo.startIndices[0] : bossInfo.startIndices[0];
				break;
			case 2:
				initialTimeToWait = 1f * TIME_CHUNK_TO_WAIT;
				cycleLocation = BossManager.instance.currentBoss == Enums.BossType.None ? levelInfo.startIndices[1] : bossInfo.startIndices[1];
				break;
			case 3:
				initialTimeToWait = 2f * TIME_CHUNK_TO_WAIT;
				cycleLocation = BossManager.instance.currentBoss == Enums.BossType.None ? levelInfo.startIndices[2] : bossInfo.startIndices[2];
				break;
			case 4:
				initialTimeToWait = 0 * TIME_CHUNK_TO_WAIT;
				cycleLocation = BossManager.instance.currentBoss == Enums.BossType.None ? levelInfo.startIndices[3] : bossInfo.startIndices[3];
				break;
			case 5:
				initialTimeToWait = 3 * TIME_CHUNK_TO_WAIT;
				cycleLocation = BossManager.instance.currentBoss == Enums.BossType.None ? levelInfo.startIndices[4] : bossInfo.startIndices[4];
				break;
		}
		
		// Story mode counts rows from zero for each level or boss; infinite mode keeps its running
		// total.
		if (!GameManager.instance.isInfiniteMode) {
			LaneManager.instance.numRowsCleared = 0;
		}
	}
	
	
	private void InitializePatterns () {
		// A fresh copy is made because CheckForNewLane removes entries from this list, and
		// LaneManager's list must not lose them.
		patterns = new List<Enums.PoroPattern>();
		
		for (int i = 0; i < LaneManager.instance.patterns.Count; i++) {
			patterns.Add(LaneManager.instance.patterns[i]);
		}
	}
	
	public void SpawnNewRow (bool stagger = false, bool incrementRowsCleared = false, bool isIntro = false) {
		// All conditions must pass before anything happens: no active wave powerup, no moving
		// wave, and an empty lane.
		if (powerup == null || !powerup.enabled) {
			if (wave == null || !wave.enabled) {
				if (laneContents.Count <= 0) {
					hasAssignedRowClearBonus = false;
					// Rows are counted only without a boss. After a powerup the count is capped
					// one below the threshold, so with NumRowsToClear 20 a count of 19 stays 19
					// and cannot summon the boss.
					if (incrementRowsCleared && BossManager.instance.currentBoss == Enums.BossType.None) {
						if (justFinishedPowerup) {
							LaneManager.instance.numRowsCleared = Mathf.Min(LaneManager.instance.numRowsCleared + 1, LaneManager.instance.NumRowsToClear() - 1);	
						}
						else {
							LaneManager.instance.numRowsCleared++;
						}
					}
				
					if (!GameManager.instance.isInfiniteMode) {
						// Reaching the threshold restarts the count and asks GameManager to summon
						// a boss from this lane. The row is skipped only when shouldSummonBoss is
						// true and isSummoningBoss is false; otherwise spawning continues.
						if (LaneManager.instance.numRowsCleared >= LaneManager.instance.NumRowsToClear()) {
							LaneManager.instance.numRowsCleared = 0;
							GameManager.instance.SummonBoss(index);
							if (!GameManager.instance.isSummoningBoss && GameManager.instance.shouldSummonBoss) {
								return;
							}
						}
					}
					else {
						// The background changes each time NumRowsToClear more rows have passed
						// since the stored count; with 10 rows and 30 stored, the change happens
						// at 40, and 40 becomes the new stored count.
						if (LaneManager.instance.numRowsCleared >= LaneManager.instance.NumRowsToClear() + InfiniteModeDistanceManager.instance.numRowsClearedAtBackgroundChange) {
							InfiniteModeDistanceManager.instance.numRowsClearedAtBackgroundChange = LaneManager.instance.numRowsCleared;
							BackgroundManager.instance.TransitionToNextBackground(true);
						}
					}
					
					// During an enabled Twitch attack that has not started, each row counts toward
					// numPoroRowsToSpawn; the row that reaches it starts the attack in this lane
					// instead of spawning poros.
					if (BossManager.instance.currentBoss == Enums.BossType.Twitch && BossManager.instance.currentBossObject != null) {
						TwitchSpawnManholeAndAttackBehavior twitchSpawnManholeAndAttack = BossManager.instance.currentBossObject.GetComponent<TwitchSpawnManholeAndAttackBehavior>();
						if (twitchSpawnManholeAndAttack != null) {
							if (twitchSpawnManholeAndAttack.enabled && !twitchSpawnManholeAndAttack.hasStarted) {
								twitchSpawnManholeAndAttack.numPoroRowsSpawned++;
								if (twitchSpawnManholeAndAttack.numPoroRowsSpawned >= twitchSpawnManholeAndAttack.numPoroRowsToSpawn) {
									twitchSpawnManholeAndAttack.StartProcess(index);
									return;
								}
							}
						}
					}
					else if (BossManager.instance.currentBoss == Enums.BossType.VelKoz && BossManager.instance.currentBossObject != null) {
						VelKozLifeformDisintegrationRayBehavior velKozDisintegrate = BossManager.instance.currentBossObject.GetComponent<VelKozLifeformDisintegrationRayBehavior>();
						if (velKozDisintegrate != null) {
							if (velKozDisintegrate.enabled && !velKozDisintegrate.hasStarted) {
								velKozDisintegrate.StartProcess(index);
								return;
							}
						}
					}
					
					SpawnBehavior s = null;
					
					// Story mode only. Each special spawn fires once, in this lane or in any lane
					// when its lane value is negative, after its start row; the first one that
					// fires takes the row. Entries of an unrecognized type are skipped.
					if (levelInfo != null && !GameManager.instance.isInfiniteMode && levelInfo.specialSpawns.Length > 0) {
					
						for (int i = 0; i < levelInfo.specialSpawns.Length; i++) {
							if (!levelInfo.hasSpawnedSpecialSpawn[i]) {
								if (levelInfo.specialSpawnLanes[i] == index || levelInfo.specialSpawnLanes[i] < 0) {
									if (LaneManager.instance.numRowsCleared >= levelInfo.specialSpawnStartRows[i]) {
										switch (levelInfo.specialSpawns[i]) {
											case Enums.SpecialSpawnableObjects.UnderConstructionSign:
												s = underConstructionSignSpawn;
												break;
											case Enums.SpecialSpawnableObjects.TwitchManhole:
												s = twitchManholeSpawn;
												break;
										}
										
										if (s != null) {
											s.currentLane = index;
											s.timeToDelay = 0;
											s.pattern = Enums.PoroPattern.One;
											s.enabled = true;
											levelInfo.hasSpawnedSpecialSpawn[i] = true;
											// The special spawn used up the initial row, so the
											// next regular row uses the normal gap instead of the
											// initial delay.
											comingFromInitial = false;
											return;
										}
									}
								}
							}
						}
					}
					
					float timeToWait = 0;
					Enums.PoroPattern firstPattern = patterns[0];
					if (comingFromInitial) {
						timeToWait = isIntro ? 0 : initialTimeToWait;
						comingFromInitial = false;
					}
					else {
						// Later rows wait the standard gap, plus this lane's stagger when stagger
						// is requested.
						timeToWait = Constants.instance.TIME_BETWEEN_NEW_PORO_SPAWNS + (stagger ? initialTimeToWait : 0);
					}
					
					// An entry whose type name does not end with "Poro" is skipped right after a
					// powerup; the flag is then cleared whether or not anything was skipped.
					if (justFinishedPowerup && !currentTypes[cycleLocation].ToString().EndsWith("Poro")) {
						cycleLocation++;
						CheckForNewLane();
					}
					justFinishedPowerup = false;
					
					Enums.PoroSpeed speed = Enums.PoroSpeed.None;
					// Types not listed here keep speed None and are sent to poroSpawn below.
					switch (currentTypes[cycleLocation]) {
						case Enums.SpawnableObjects.WhitePoro:
						case Enums.SpawnableObjects.WhiteGraffitiPoro:
						case Enums.SpawnableObjects.WhiteMinionPoro:
							speed = Enums.PoroSpeed.Fast;
							break;	
						case Enums.SpawnableObjects.TanPoro:
						case Enums.SpawnableObjects.TanGraffitiPoro:
						case Enums.SpawnableObjects.TanMinionPoro:
							speed = Enums.PoroSpeed.Medium;
							break;
						case Enums.SpawnableObjects.BrownPoro:
						case Enums.SpawnableObjects.BrownGraffitiPoro:
						case Enums.SpawnableObjects.BrownMinionPoro:
							speed = Enums.PoroSpeed.Slow;
							break;
						case Enums.SpawnableObjects.ArmorPoro:
							speed = Enums.PoroSpeed.Armor;
							break;
						case Enums.SpawnableObjects.MagePoro:
							speed = Enums.PoroSpeed.Mage;
							break;
						case Enums.SpawnableObjects.FirePoro:
							speed = Enums.PoroSpeed.Fire;
							break;
						case Enums.SpawnableObjects.GhostPoro:
							speed = Enums.PoroSpeed.Ghost;
							break;
						case Enums.SpawnableObjects.PiratePoro:
							speed = Enums.PoroSpeed.Pirate;
							break;
						case Enums.SpawnableObjects.WarMagePoro:
							speed = Enums.PoroSpeed.WarMage;
							break;
						case Enums.SpawnableObjects.TrapPoro:
							speed = Enums.PoroSpeed.Trap;
							break;
						case Enums.SpawnableObjects.FatPoro:
							speed = Enums.PoroSpeed.Fat;
							break;
						case Enums.SpawnableObjects.PoisonPoro:
							speed = Enums.PoroSpeed.Poison;
							break;
						case Enums.SpawnableObjects.MinionInAPoroSuit:
							speed = Enums.PoroSpeed.MinionInPoroSuit;
							break;
						case Enums.SpawnableObjects.MudObstacle:
						case Enums.SpawnableObjects.BoulderObstacle:
						case Enums.SpawnableObjects.YordleSnapTrapObstacle:
						case Enums.SpawnableObjects.TreeStumpObstacle:
						case Enums.SpawnableObjects.IcePillarObstacle:
							speed = Enums.PoroSpeed.Static;
							break;
					}
					
					s = null;
					// Obstacles go to obstacleSpawn, minions in poro suits go to their own
					// spawner, and every other speed goes to poroSpawn.
					if (speed != Enums.PoroSpeed.Static && speed != Enums.PoroSpeed.MinionInPoroSuit) {
						s = poroSpawn;
					}
					else if (speed == Enums.PoroSpeed.Static) {
						s = obstacleSpawn;
					}
					else {
						s = minionInPoroSuitSpawn;
					}
					
					s.currentLane = index;
					s.timeToDelay = timeToWait;
					s.speed = speed;
					// These types always spawn alone; all others use the pattern at the front of
					// the list, which changes only when the type list wraps.
					s.pattern = (speed == Enums.PoroSpeed.Mage || speed == Enums.PoroSpeed.WarMage || speed == Enums.PoroSpeed.Ghost || speed == Enums.PoroSpeed.Pirate || speed == Enums.PoroSpeed.Fat || speed == Enums.PoroSpeed.MinionInPoroSuit) ? Enums.PoroPattern.One : firstPattern;

					if (s == poroSpawn) {
						(s as PoroSpawn).poroType = (Enums.SpecialPoroType) currentTypes[cycleLocation];
						
						List<bool> shouldHaveMinions = new List<bool>();
						// For minion types, three flags are made and only the last poro of the
						// pattern is set: Two sets index 1 and Three sets index 2. Other types get
						// an empty list. Trap types below work the same way.
						if (currentTypes[cycleLocation].ToString().Contains("Minion")) {
							shouldHaveMinions.Add(false);
							shouldHaveMinions.Add(false);
							shouldHaveMinions.Add(false);
							shouldHaveMinions[MaxPorosPerPattern(s.pattern) - 1] = true;
						}
						(s as PoroSpawn).shouldHaveMinions = shouldHaveMinions;
						
						List<bool> shouldHaveTraps = new List<bool>();
						if (currentTypes[cycleLocation].ToString().Contains("Trap")) {
							shouldHaveTraps.Add(false);
							shouldHaveTraps.Add(false);
							shouldHaveTraps.Add(false);
							shouldHaveTraps[MaxPorosPerPattern(s.pattern) - 1] = true;
						}
						(s as PoroSpawn).shouldHaveTraps = shouldHaveTraps;
						
						(s as PoroSpawn).isIntro = isIntro;					
					}
					else if (s == minionInPoroSuitSpawn) {
						(s as MinionInPoroSuitSpawn).isIntro = isIntro;
					}
					else if (s == obstacleSpawn) {
						(s as ObstacleSpawn).obstacleType = (Enums.ObstacleType) ((int)currentTypes[cycleLocation] - 19);
					}
					
					s.enabled = true;
					
					// Advances even after an obstacle, so the next call spawns the following
					// entry, wrapping through CheckForNewLane.
					cycleLocation++;
					CheckForNewLane();
					numCaughtInARow = 0;
					
					currentSpeed = speed;
					// Recorded for CheckCombo and NumSpacesBetween, which work on the most
					// recently spawned row.
					currentPattern = s.pattern;
				}
			}
		}
	}
	
	private void CheckForNewLane () {
		// At the end of the type list, the next pass starts at 0 with the next pattern; when the
		// list runs out, it is refilled from LaneManager.
		if (cycleLocation >= currentTypes.Length) {
			cycleLocation = 0;
			patterns.RemoveAt(0);
			if (patterns.Count <= 0) {
				InitializePatterns();
			}
			armReturnTimeAdjustment = 0;
			// In infinite mode without a boss, a background change seen at a wrap reloads lane
			// info, which also resets cycleLocation and the first delay for lanes 1 to 5.
			if (BossManager.instance.currentBoss == Enums.BossType.None && GameManager.instance.isInfiniteMode) {
				if (BackgroundManager.instance.currentBackground != lastBackground) {
					SetInitialInfo(false);
				}
				lastBackground = BackgroundManager.instance.currentBackground;
			}
		}
	}
	
	public void CheckCombo (int laneCaught) {
		// Any catch outside this lane breaks the streak.
		if (laneCaught == index) {
			numCaughtInARow++;
		}
		else {
			numCaughtInARow = 0;
		}
		
		if (patterns.Count > 0) {
			// The combo can finish once the streak reaches the last pattern's poro count, for
			// example the third catch for Three; if no patterns are left, five catches are needed.
			canFinishCombo = (numCaughtInARow >= MaxPorosPerPattern(currentPattern));
		}
		else {
			canFinishCombo = (numCaughtInARow >= 5);
		}
	}	
	
	public void SpawnBoss (Enums.BossType boss) {
		SpawnBehavior s = null;
		
		// Boss types not listed here, None included, have no spawner and take the else branch.
		switch (boss) {
			case Enums.BossType.Jinx:
				s = jinxSpawn;
				break;
			case Enums.BossType.Lissandra:
				s = lissandraSpawn;
				break;
			case Enums.BossType.Lulu:
				s = luluSpawn;
				break;
			case Enums.BossType.Annie:
				s = annieSpawn;
				break;
			case Enums.BossType.BaronNashor:
				s = baronNasherSpawn;
				break;
			case Enums.BossType.Gangplank:
				s = gangplankSpawn;
				break;
			case Enums.BossType.Veigar:
				s = veigarSpawn;
				break;
			case Enums.BossType.Singed:
				s = singedSpawn;
				break;
			case Enums.BossType.Twitch:
				s = twitchSpawn;
				break;
			case Enums.BossType.Katarina:
				s = katarinaSpawn;
				break;
			case Enums.BossType.VelKoz:
				s = velkozSpawn;
				break;
		}
		
		if (s != null) {
			s.currentLane = index;
			s.timeToDelay = 0;
			s.enabled = true;
		}
		else {
			// With no spawner, the boss is treated as beaten right away: the background moves on
			// with a 3.5 s poro delay.
			BackgroundManager.instance.timeToSpawnPoros = 3.5f;
			BackgroundManager.instance.TransitionToNextBackground(true);
			BossManager.instance.DefeatBoss();
		}
	}
	
	/// <summary>
	/// Returns the number of poro slots (true entries) in SpacesForPattern; One and any unlisted
	/// pattern give 1.
	/// </summary>
	public static int MaxPorosPerPattern (Enums.PoroPattern pattern) {
		switch (pattern) {
			case Enums.PoroPattern.Two:
				return 2;
			case Enums.PoroPattern.TwoWithSpace:
				return 2;
			case Enums.PoroPattern.TwoWithThreeSpaces:
				return 2;
			case Enums.PoroPattern.Three:
				return 3;
			case Enums.PoroPattern.ThreeWithAltSpaces:
				return 3;
		}
		
		return 1;
	}
	
	public void DetermineLaneTypes () {
		// Infinite mode, whether flagged by GameManager or by StartingGameInfoManager, always uses
		// Shurima info. Story mode uses level info without a boss and boss info with one, and
		// keeps the other null so SetInitialInfo and SpawnNewRow read the right start indices.
		if (!GameManager.instance.isInfiniteMode && !StartingGameInfoManager.isInfiniteMode) {
			if (BossManager.instance.currentBoss == Enums.BossType.None) {
				levelInfo = LaneManager.instance.GetLevelInfo();
				bossInfo = null;
				
				if (levelInfo != null) {
					currentTypes = levelInfo.laneTypes;
				}
				else {
					Debug.LogError("???");
					// Pauses the editor when no info is found; currentTypes then keeps its earlier
					// value.
					Debug.Break();
				}
			}
			else {
				levelInfo = null;
				bossInfo = LaneManager.instance.GetBossInfo();
				
				if (bossInfo != null) {
					currentTypes = bossInfo.laneTypes;
				}
				else {
					Debug.LogError("???");
					Debug.Break();
				}
			}
		}
		else {
			levelInfo = LaneManager.instance.shurimaInfo;
			currentTypes = levelInfo.laneTypes;
		}
	}
	
	/// <summary>
	/// Indices count poros within the pattern from zero. Each is mapped to its slot by counting
	/// true entries, and the result is the slot difference. In ThreeWithAltSpaces, poro 0 to poro 2
	/// gives 4 - 0 = 4; in TwoWithSpace, 0 to 1 gives 2, and the reverse gives -2.
	/// </summary>
	public int NumSpacesBetween (int myIndex, int destinationIndex) {
		if (myIndex == destinationIndex) { return 0; }
	
		if (currentPattern == Enums.PoroPattern.One) {
			return 0;
		}
		else {
			// laneContents must hold at least myIndex + 1 entries, and that entry needs an
			// IAmPoroBehavior component.
			bool[] spaces = SpacesForPattern(laneContents[myIndex].GetComponent<IAmPoroBehavior>().poroType, currentPattern);
			
			int myScaleIndex = -1;
			int destinationScaleIndex = -1;
			int trueNum = 0;
			for (int i = 0; i < spaces.Length; i++) {
				if (spaces[i]) {
					trueNum++;
				
					if (trueNum ==  (myIndex + 1)) {
						myScaleIndex = i;
					}
					
					if (trueNum == (destinationIndex + 1)) {
						destinationScaleIndex = i;
					}
				}
			}
			
			// An index beyond the pattern's poro count leaves its slot at -1, which shifts the
			// difference.
			return (destinationScaleIndex - myScaleIndex);
		}
	}
	
	//true is a poro, false is not a poro
	public bool[] SpacesForPattern (Enums.SpecialPoroType poroType, Enums.PoroPattern pattern) {
		// Each array is a row laid out slot by slot; false marks an empty gap between poros.
		switch (pattern) {
			case Enums.PoroPattern.One:
				return new bool[] {true};
			case Enums.PoroPattern.Two:
				return new bool[] {true, true};
			case Enums.PoroPattern.TwoWithSpace:
				return new bool[]{true, false, true};
			case Enums.PoroPattern.Three:
				return new bool[] {true, true, true};
			case Enums.PoroPattern.TwoWithThreeSpaces:
				return new bool[] {true, false, false, false, true};
			case Enums.PoroPattern.ThreeWithAltSpaces:
				return new bool[] {true, false, true, false, true};
		}
		
		return new bool[] {true};
	}
}
