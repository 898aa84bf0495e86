/*
 * Owns the lane objects, the per-lane SpawnManagers, the per-area LevelInfo and per-boss BossInfo
 * data, and the count of rows cleared. OnEnable is a one-shot setup pass: it either summons a boss
 * in lane 3 or fills every playable lane, then disables itself, so other code re-enables the
 * component to rerun it. Boss state for restarts goes through StartingGameInfoManager: Awake
 * records it on a fresh start and OnLevelWasLoaded restores it. The class also finds the nearest
 * lane by height and predicts a poro's camera-relative x.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using System;

public class LaneManager : MonoBehaviour
{
	private static LaneManager mInstance = null;
	public static LaneManager instance
	{
		get
		{
			return mInstance;
		}
	}

	private int _numRowsCleared = 0;
	public int numRowsCleared
	{
		get
		{
			return _numRowsCleared;
		}
		set
		{
			// Stores the count first. Then, in story mode, it disables any under-construction sign
			// whose end row equals the new count, so the 0 set in OnEnable also handles signs with
			// end row 0.
			_numRowsCleared = value;
			
			if(!GameManager.instance.isInfiniteMode)
			{
				LevelInfo levelInfo = GetLevelInfo();
				
				if(levelInfo.specialSpawns.Length > 0)
				{
					for(int i = 0; i < levelInfo.specialSpawns.Length; i++)
					{
						// specialSpawns, specialSpawnLanes and specialSpawnEndRows are parallel
						// arrays read with the same index. A negative lane skips the entry, and
						// the sign is taken to be the first object in that lane's contents.
						if(levelInfo.specialSpawnLanes[i] >= 0 && _numRowsCleared == levelInfo.specialSpawnEndRows[i] && levelInfo.specialSpawns[i] == Enums.SpecialSpawnableObjects.UnderConstructionSign)
						{
							//	Under construction sign
							spawns[levelInfo.specialSpawnLanes[i]].laneContents[0].GetComponent<UnderConstructionSignBehavior>().enabled = false;
						}
					}
				}
			}
		}
	}

	//	0 -> 11
	public GameObject[] lanes;
	/// <summary>
	/// Indexed like lanes. Setup touches indices 1 through NUM_LANES, while NumObjectsOnScreen
	/// counts every entry.
	/// </summary>
	public SpawnManager[] spawns;
	public List<Enums.PoroPattern> patterns;
	public List<LaneTypeList> defaultTypes;
	
	public bool isIntro = false;
	public bool summonBoss = false;
	
	public LevelInfo summonersRiftInfo = null;
	public LevelInfo piltoverInfo = null;
	public LevelInfo gladeInfo = null;
	public LevelInfo freljordInfo = null;
	public LevelInfo bandleCityInfo = null;
	public LevelInfo bilgewaterInfo = null;
	public LevelInfo zaunInfo = null;
	public LevelInfo voidInfo = null;
	public LevelInfo twistedTreelineInfo = null;
	public LevelInfo noxusInfo = null;
	public LevelInfo shurimaInfo = null;

	public int postSpawn = 0;
	
	public int numRowClearBonuses = 0;
	
	public BossInfo singedInfo;
	public BossInfo jinxInfo; 
	public BossInfo luluInfo;
	public BossInfo lissandraInfo;
	public BossInfo veigarInfo;
	public BossInfo gangplankInfo;
	public BossInfo twitchInfo;
	public BossInfo velkozInfo;
	public BossInfo annieInfo; 
	public BossInfo katarinaInfo;
	public BossInfo baronNashorInfo;

	/// <summary>
	/// Until this is set, OnEnable only disables the component.
	/// </summary>
	private bool hasLoadedLevel = false;
	//	Restart
	private bool shouldSetGameManagerSummoning = false;

	//	Called when app is first run.
	//	Beware:	Is only called when build is first run; doesn't get called when going back to Menu
	void Awake()
	{
		mInstance = this;
		
		//	If restarting when coming from pause menu, don't reset stats	
		if(ScreenManager.instance.previousLevelIndex < 0)
		{
			StartingGameInfoManager.startingSummonBoss = summonBoss;

			if(summonBoss) BPRSoundManager.instance.StopAllMusic();

			// Carries the starting boss flag into OnEnable, which then also raises
			// GameManager.isSummoningBoss.
			shouldSetGameManagerSummoning = summonBoss;
			hasLoadedLevel = true;
		}
	}

	void OnLevelWasLoaded (int level)
	{
		//	If resuming from playing game, no reset
		if(level == Constants.instance.GAME_SCREEN_INDEX)
		{
			//	If it's just a restart, retain in "boss" status
			summonBoss = StartingGameInfoManager.startingSummonBoss;
			
			if(summonBoss) BPRSoundManager.instance.StopAllMusic();
			
			shouldSetGameManagerSummoning = summonBoss;
			hasLoadedLevel = true;
		}
	}

	void OnEnable()
	{
		if(hasLoadedLevel)
		{
			// GetLevelInfo must return non-null here, so BackgroundManager's current area must map
			// to one of the eleven fields.
			LevelInfo levelInfo = GetLevelInfo();
			
			//	Reset each special spawn wave
			levelInfo.hasSpawnedSpecialSpawn = new bool[levelInfo.specialSpawns.Length];
			for(int i = 0; i < levelInfo.hasSpawnedSpecialSpawn.Length; i++)
			{
				levelInfo.hasSpawnedSpecialSpawn[i] = false;
			}
			
			//	Init boss
			if(summonBoss)
			{
				//	Under construction sign
				for(int i = 1; i <= Constants.instance.NUM_LANES; i++)
				{
					for(int j = 0; j < levelInfo.specialSpawns.Length; j++)
					{
						// Lane i is spawned once for each sign entry with end row -1. If there is
						// no such entry, no lane gets an initial spawn in this branch.
						if(levelInfo.specialSpawns[j] == Enums.SpecialSpawnableObjects.UnderConstructionSign && levelInfo.specialSpawnEndRows[j] == -1)
						{
							spawns[i].InitialSpawn(isIntro);
						}
					}
				}

				//	Pass lane that Boss can spawn in
				BossManager.instance.SummonBoss(spawns[3]);
				// Setting isSummoningBoss also forces the player into lane 3 unless the boss is
				// Twitch, which matches the lane passed above.
				if(shouldSetGameManagerSummoning)
				{
					GameManager.instance.isSummoningBoss = true;
				}
				
				//	IMPORTANT:	This logic must occur after Boss is summoned, b/c LaneBehavior (for poros) behaves differently depending on when Boss is summoned.
				summonBoss = false;
			}
			else
			{
				// In infinite mode a positive row count means the run is continuing, so existing
				// lanes and counters are kept.
				if(!GameManager.instance.isInfiniteMode || numRowsCleared <= 0)
				{
					numRowsCleared = 0;
					numRowClearBonuses = 0;
					
					for(int i = 1; i <= Constants.instance.NUM_LANES; i++)
					{
						spawns[i].InitialSpawn(isIntro);
					}
				}

				// Cleared after the first fill, so later passes hand false to InitialSpawn.
				isIntro = false;
			}
		}

		// One-shot: the component stays disabled until something sets enabled again.
		enabled = false;
	}

	public int ClosestLaneIndexToObject(Transform obj, float offset = 0, bool includeInvalidLanes = false)
	{
		// Lane y decreases as the index grows, and the bracket tests below rely on that. The
		// default range is 1 to NUM_LANES; includeInvalidLanes widens it to the whole array.
		int startIndex = includeInvalidLanes ? 0 : 1;
		int endIndex = includeInvalidLanes ? lanes.Length - 1 : Constants.instance.NUM_LANES;
		
		//	Between lane 1 and boat lane "bin"
		if(obj.position.y + offset >= lanes[startIndex].transform.position.y)
		{
			return startIndex;
		}
		//	Between last lane and portal lane "bin"
		else if(obj.position.y + offset <= lanes[endIndex].transform.position.y)
		{
			return endIndex;
		}
		
		//	temporary variables
		int prevLane = -1;
		int afterLane = -1;
		
		// Looks for the pair i, i+1 that strictly brackets the height; an exact hit on lane i
		// returns at once.
		for(int i = startIndex; i < endIndex; i ++)
		{
			Transform currLane = lanes[i].transform;
			
			if(obj.position.y + offset == currLane.position.y)
			{
				return i;
			}
			else if(obj.position.y + offset < currLane.position.y)
			{
				if(obj.position.y + offset > lanes[i + 1].transform.position.y)
				{
					prevLane = i;
					afterLane = i + 1;
					
					break;
				}
			}
		}
		
		if(prevLane >= 0 && afterLane >= 1)
		{
			float prevLaneDist = Mathf.Abs(obj.position.y + offset - lanes[prevLane].transform.position.y);
			float afterLaneDist = Mathf.Abs(obj.position.y + offset - lanes[afterLane].transform.position.y);
			
			// Ties go to afterLane. For lanes at y 2.0 and 1.0 and an object at 1.4, the distances
			// are 0.6 and 0.4, so afterLane wins.
			if(prevLaneDist < afterLaneDist)
			{
				return prevLane;
			}
			else
			{
				return afterLane;
			}
		}
		else
		{
			// Only reached when no adjacent pair brackets the height, for example if the lanes are
			// not ordered by descending y.
			Debug.LogError("obj is not near any lane??? obj = \"" + obj + "\"", obj);
			return -1;
		}
	}

	public Transform ClosestLaneToObject(Transform obj, float offset = 0.0f, bool includeInvalidLanes = false)
	{
		int laneIndex = ClosestLaneIndexToObject(obj, offset, includeInvalidLanes);

		// The -1 from the index lookup becomes null, so callers must check for it.
		if(laneIndex >= 0) return lanes[laneIndex].transform;
		else return null;
	}

	//	Had to make this a function b/c had to wait until BackgroundManager's currentLevelIndex's been initialized
	//	Values changed here also have to change values in Chapter
	public LevelInfo GetLevelInfo()
	{
		// Returns null for any area without a case here.
		switch(BackgroundManager.instance.currentBackground)
		{
		case Enums.BackgroundAreas.SummonersRift:
			return summonersRiftInfo;
		case Enums.BackgroundAreas.Piltover:
			return piltoverInfo;
		case Enums.BackgroundAreas.Glade:
			return gladeInfo;
		case Enums.BackgroundAreas.Freljord:
			return freljordInfo;
		case Enums.BackgroundAreas.BandleCity:
			return bandleCityInfo;
		case Enums.BackgroundAreas.Bilgewater:
			return bilgewaterInfo;
		case Enums.BackgroundAreas.Zaun:
			return zaunInfo;
		case Enums.BackgroundAreas.Void:
			return voidInfo;
		case Enums.BackgroundAreas.TwistedTreeline:
			return twistedTreelineInfo;
		case Enums.BackgroundAreas.Noxus:
			return noxusInfo;
		case Enums.BackgroundAreas.Shurima:
			return shurimaInfo;
		default:
			return null;
		}
	}

	//	Values changed here also have to change values in Chapter
	public BossInfo GetBossInfo()
	{
		switch(BossManager.instance.currentBoss)
		{
		case Enums.BossType.Singed:
			return singedInfo;
		case Enums.BossType.Jinx:
			return jinxInfo;
		case Enums.BossType.Lulu:
			return luluInfo;
		case Enums.BossType.Lissandra:
			return lissandraInfo;
		case Enums.BossType.Veigar:
			return veigarInfo;
		case Enums.BossType.Gangplank:
			return gangplankInfo;
		case Enums.BossType.Twitch:
			return twitchInfo;
		case Enums.BossType.VelKoz:
			return velkozInfo;
		case Enums.BossType.Annie:
			return annieInfo;
		case Enums.BossType.Katarina:
			return katarinaInfo;
		case Enums.BossType.BaronNashor:
			return baronNashorInfo;
		default:
			return null;
		}
	}

	//	Refactored out from BackgroundManager.CheckToSummonBoss()
	public int NumRowsToClear()
	{
		if(BackgroundManager.instance != null)
		{
			// Infinite mode needs a third of the rows, using integer division, so 100 becomes 33.
			// Without a BackgroundManager, the Summoner's Rift count is used undivided.
			return GetLevelInfo().rowsToClear / (GameManager.instance.isInfiniteMode ? 3 : 1);
		}
		else
		{
			return summonersRiftInfo.rowsToClear;
		}
	}

	public int NumObjectsOnScreen()
	{
		int numObjects = 0;

		// Sums every SpawnManager, including index 0.
		for(int i = 0; i < spawns.Length; i++)
		{
			numObjects += spawns[i].laneContents.Count;
		}

		return numObjects;
	}
	
	public float ApproximateFutureXPosition(GameObject l_poro, float l_time)
	{
		Transform camera = Camera.main.transform;
		RunAwayFromPlayerBehavior l_runAway = l_poro.GetComponent<RunAwayFromPlayerBehavior>();
		
		//	First compute position
		float distToCamera = l_poro.transform.position.x - camera.position.x;
		// Offset between the poro and the first object in its current lane's contents; it shifts
		// where the return point sits.
		float distFromCameraToLane = l_poro.transform.position.x - spawns[l_poro.GetComponent<MoveToLaneBehavior>().currentLane].laneContents[0].transform.position.x;

		float relativeSpeed = l_runAway.speed - SpeedManager.instance.currentSpeed;
		float distToPerformBeforeReturning = relativeSpeed * l_time;
		
		// The result is measured from the camera, not in world x: the current offset plus relative
		// speed times time.
		float returnDistance = distToCamera + distToPerformBeforeReturning;
		float returnPositionFromCamera = -0.66f + distFromCameraToLane;

		//	If return position occurs when it's no longer running backwards
		if(returnDistance <= returnPositionFromCamera)
		{
			// If the straight projection passes the return point, the time to reach it is spent at
			// the relative speed and the rest at the return speed. Example with a lane offset of
			// 0: offset 2, relative speed -4 and time 1 project to -2, past -0.66. Reaching -0.66
			// takes 0.665, leaving 0.335. At return speed 3 the result is -0.66 + 1.005 = 0.345.
			float distToolCover = returnPositionFromCamera - distToCamera;
			float timeToCover = distToolCover / relativeSpeed;
			float timeLeft = l_time - timeToCover;
			
			RunBackToRightSideBehavior l_returnRun = l_poro.GetComponent<RunBackToRightSideBehavior>();
			float returnSpeed = l_returnRun.speed;
			distToPerformBeforeReturning = returnSpeed * timeLeft;
			returnDistance = returnPositionFromCamera + distToPerformBeforeReturning;
		}
		
		return returnDistance;
	}
}
