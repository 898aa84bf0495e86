/*
 * Drives an object along x each EarlySoftUpdate pass, choosing its speed from the global current
 * speed, a per-type screen time and game state. SetType maps a SpecialPoroType to a PoroSpeed and
 * reloads time from Constants. SoftUpdate then picks a mode: held at a camera offset, running off
 * screen at game-over speed, moving during a revive, or lagging behind the current speed. Once
 * bumping is off, the object is removed past a right-edge threshold, and clearing
 * isComingBackFromRevive on one object clears it for the poro(Clone) objects in its lane.
 */
using UnityEngine;

public class RunAwayFromPlayerBehavior : MonoBehaviour
{
	Enums.PoroSpeed _speedType;
	/// <summary>
	/// Set only through SetType; it selects the screen time in SetTimeBasedOnType, and a Static
	/// value skips the run-off-screen speed change.
	/// </summary>
	public Enums.PoroSpeed speedType
	{
		get
		{
			return _speedType;
		}
		private set
		{
			_speedType = value;
		}
	}

    public bool 			matchPlayer;
    Transform 				myTransform;

	LocalTimeScale			localTimeScale;

	Transform				cameraTransform;


	bool					_matchCamera;
	public bool				matchCamera
	{
		get
		{
			return _matchCamera;
		}
		// Turning this on captures the current x gap to the main camera so SoftUpdate can hold
		// that gap; it reads myTransform, so Awake must have run first.
		set
		{
			_matchCamera = value;
			if (_matchCamera)
			{
				cameraOffset = myTransform.position.x - Camera.main.transform.position.x;
			}
		}
	}
	float					cameraOffset;

    public float            speed;

	/// <summary>
	/// Seconds on screen for this object's type; 0 means not yet loaded, so SoftUpdate fills it on
	/// its next pass. It is reset to 0 on enable and on disable.
	/// </summary>
	public float			time;
    public bool             shouldRemoveOffScreenRight;
    bool                    setRunOffScreenSpeed;

    /// <summary>
    /// True when any global condition calls for clearing the lanes (boss summoning or being hit, no
    /// lives left, a new level not started, a forced lane from 1 to NUM_LANES) or when
    /// shouldRunOffScreen is set on this object.
    /// </summary>
    public bool isRunningOffScreen
    {
        get
        {
            return (
                GameManager.instance.isSummoningBoss ||
                BossManager.instance.bossIsBeingHit ||
                HealthManager.instance.lives <= 0 ||
                !BossDefeatEffectManager.instance.hasStartedNewLevel ||
                (ControlsManager.forcedLane >= 1 && ControlsManager.forcedLane <= Constants.instance.NUM_LANES) ||
				shouldRunOffScreen
            );
        }
    }
    
	GuardianAngelBehavior	revival;
    public bool             canBeBumped;

	bool					_isComingBackFromRevive;
	PoroSnaxBehavior		snax;
	MagePoroBehavior		mage;
	RemovePastBoundaryBehavior		remove;

    float					baseSpeed;
    float                   aspectRatioAmountToAdd;

	public bool				shouldRunOffScreen;

	public bool				isComingBackFromRevive
	{
		get
		{
			return _isComingBackFromRevive;
		}
		set
		{
			// Only a change from true to false spreads to the objects in this lane whose name
			// contains "poro(Clone)". The spread ends because each object's flag can only go from
			// true to false once, and objects already false do nothing.
			bool hasChanged = _isComingBackFromRevive && !value;
			_isComingBackFromRevive = value;
			if (hasChanged)
			{
				MoveToLaneBehavior move = GetComponent<MoveToLaneBehavior>();
				// The lane comes from MoveToLaneBehavior, or from FallToLaneBehavior when the
				// first is absent.
				int laneNumber = move != null ? move.currentLane : GetComponent<FallToLaneBehavior>().currentLane;
				GameObject[] objectsInLane = LaneManager.instance.spawns[laneNumber].laneContents.ToArray();
				for (int i = 0; i < objectsInLane.Length; i++)
				{
					if (objectsInLane[i].name.Contains("poro(Clone)"))
					{
						objectsInLane[i].GetComponent<RunAwayFromPlayerBehavior>().isComingBackFromRevive = false;
					}
				}
			}
		}
	}

    public void SetType(Enums.SpecialPoroType value, bool reset = false)
    {
        switch(value)
        {
            case Enums.SpecialPoroType.White:
            case Enums.SpecialPoroType.WhiteGraffiti:
            case Enums.SpecialPoroType.WhiteMinion:
                speedType = Enums.PoroSpeed.Fast;
                break;
            case Enums.SpecialPoroType.Tan:
            case Enums.SpecialPoroType.TanGraffiti:
            case Enums.SpecialPoroType.TanMinion:
                speedType = Enums.PoroSpeed.Medium;
                break;
            case Enums.SpecialPoroType.Brown:
            case Enums.SpecialPoroType.BrownGraffiti:
            case Enums.SpecialPoroType.BrownMinion:
                speedType = Enums.PoroSpeed.Slow;
                break;
            case Enums.SpecialPoroType.Static:
                speedType = Enums.PoroSpeed.Static;
                break;
            case Enums.SpecialPoroType.Armor:
                speedType = Enums.PoroSpeed.Armor;
                break;
            case Enums.SpecialPoroType.Mage:
                speedType = Enums.PoroSpeed.Mage;
                break;
            case Enums.SpecialPoroType.Fire:
                speedType = Enums.PoroSpeed.Fire;
                break;
            case Enums.SpecialPoroType.Ghost:
                speedType = Enums.PoroSpeed.Ghost;
                break;
            case Enums.SpecialPoroType.Pirate:
                speedType = Enums.PoroSpeed.Pirate;
                break;
            case Enums.SpecialPoroType.WarMage:
                speedType = Enums.PoroSpeed.WarMage;
                break;
            case Enums.SpecialPoroType.Trap:
                speedType = Enums.PoroSpeed.Trap;
                break;
            case Enums.SpecialPoroType.Fat:
                speedType = Enums.PoroSpeed.Fat;
                break;
            case Enums.SpecialPoroType.Poison:
                speedType = Enums.PoroSpeed.Poison;
				break;
			case Enums.SpecialPoroType.MinionInAPoroSuit:
				speedType = Enums.PoroSpeed.MinionInPoroSuit;
				break;
        }
        // Respawns through the lane's PoroSpawn only when reset is asked and the
        // PoroCollisionBehavior has not started its squeeze; this path reads MoveToLaneBehavior
        // directly.
        if (GetComponent<PoroCollisionBehavior>() != null && !GetComponent<PoroCollisionBehavior>().hasStartedSqueeze && reset)
        {
            int laneNumber = GetComponent<MoveToLaneBehavior>().currentLane;
            ((PoroSpawn)LaneManager.instance.spawns[laneNumber].poroSpawn).ResetPoro(gameObject, value, speedType, laneNumber, 0);
        }
        // A value with no case above leaves speedType, and so the reloaded time, as before.
        SetTimeBasedOnType();
    }

    void Awake()
    {
        myTransform = transform;
		// The LocalTimeScale comes from the topmost parent, so it is shared by the whole
		// hierarchy. It can be null, which SoftUpdate logs.
		localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale>();
		cameraTransform = Camera.main.transform;

        speed = 0f;
		revival = ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>();
		snax = GetComponent<PoroSnaxBehavior>();
		mage = GetComponent<MagePoroBehavior>();
		remove = GetComponent<RemovePastBoundaryBehavior>();
    }

    void OnEnable()
    {
        time = 0;
        canBeBumped = true;
		shouldRunOffScreen = false;
        setRunOffScreenSpeed = false;
        // Base speed and the aspect-ratio offset are read once per enable, so later changes to
        // them apply only after the next enable.
        baseSpeed = SpeedManager.instance.summonersRiftBaseSpeed;
        aspectRatioAmountToAdd = GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }
    
    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
        time = 0f;
    }

    void SoftUpdate(GameObject dispatcher)
    {
		// The camera lock overrides every other mode: no speed, run-off or revive logic runs while
		// it is set.
		if (matchCamera)
		{
			myTransform.position = new Vector3(cameraTransform.position.x + cameraOffset, myTransform.position.y, myTransform.position.z);
			canBeBumped = true;
		}
		else
		{
			float additionalTime = SpeedManager.instance.currentSpeed;
	        // time is 0 after enable, so the first pass loads it from speedType.
	        if (time == 0f)
	        {
	            SetTimeBasedOnType();
	        }

	        if (isRunningOffScreen)
	        {
	            // This runs once per run-off. Speed becomes GAME_OVER_SPEED plus the current
	            // speed, the local time scale is frozen and bumping stops. Static objects skip
	            // this, keeping their current speed and canBeBumped value.
	            if (!setRunOffScreenSpeed && speedType != Enums.PoroSpeed.Static)
	            {
	                speed = Constants.instance.GAME_OVER_SPEED + additionalTime;
	                setRunOffScreenSpeed = true;
	                matchPlayer = false;
	                canBeBumped = false;
					if (localTimeScale != null)
					{
						localTimeScale.factor = 0f;
					}
					else
					{
						Debug.Log("localTimeScale was null! " + myTransform.name, myTransform);
					}
	            }

				if (mage != null)
				{
					mage.EndSelf();
				}
				// Every run-off frame unspawns all objects in the shared magePoroBeam pool, not
				// only this object's beam.
				PrefabManager.instance.ObjectPool("magePoroBeam").UnspawnAll();
	        }
	        else if (revival.isReviving)
	        {
				// During a revive the object moves at the current speed, plus GAME_OVER_SPEED
				// until allPorosOffScreen is set. The flag set here is cleared later, once the
				// object comes back inside the right-edge threshold.
				speed = additionalTime + (revival.allPorosOffScreen ? 0f : Constants.instance.GAME_OVER_SPEED);
	            canBeBumped = true;
				isComingBackFromRevive = true;
	        }
	        else
	        {
				// An enabled PoroSnaxBehavior swaps in a negative SLOW_TIME_ON_SCREEN, which flips
				// the sign of the lag term so the object moves faster than the current speed.
				float timeToUse = snax != null && snax.enabled ? - Constants.instance.SLOW_TIME_ON_SCREEN : time;
				if (isComingBackFromRevive)
				{
					// While still right of camera x + 1.6 plus the aspect offset, a returning
					// object uses STATIC_TIME_ON_SCREEN. Once it comes inside, the flag is
					// cleared, and that also clears it for the rest of its lane.
					if (myTransform.position.x >= cameraTransform.position.x + 1.6f + aspectRatioAmountToAdd)
					{
						timeToUse = Constants.instance.STATIC_TIME_ON_SCREEN;
					}
					else
					{
						isComingBackFromRevive = false;
					}
				}
	            // Speed is the current speed minus a lag of 3 / timeToUse, scaled by current/base
	            // speed; e.g. current 2, base 1 and time 3 give 2 - 1 * 2 = 0. matchPlayer drops
	            // the lag, so the object keeps the current speed.
	            speed = additionalTime - (matchPlayer ? 0f : (3f / timeToUse) * (additionalTime / baseSpeed));
	            setRunOffScreenSpeed = false;
	            canBeBumped = true;
	        }

	        // Translate works in local space, so a rotated object moves along its own x axis.
	        myTransform.Translate(speed * Time.deltaTime, 0f, 0f);
        	if (!canBeBumped)
        	{
	            // Only non-bumpable objects, that is ones set running off screen, are removed once
	            // past camera x + 1.55 plus the aspect offset.
	            if (myTransform.position.x >= cameraTransform.position.x + 1.55f + aspectRatioAmountToAdd)
	            {
					remove.RemoveObject(false, false, false);
	            }
        	}
		}
    }

    /// <summary>
    /// Copies the per-type screen time from Constants. A speedType with no case leaves time
    /// unchanged, so a 0 stays 0 and SoftUpdate calls this again on the next pass.
    /// </summary>
    private void SetTimeBasedOnType()
    {
        switch (speedType)
        {
            case Enums.PoroSpeed.Static:
                time = Constants.instance.STATIC_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Slow:
                time = Constants.instance.SLOW_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Medium:
                time = Constants.instance.MEDIUM_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Fast:
                time = Constants.instance.FAST_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Armor:
                time = Constants.instance.ARMORED_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Mage:
                time = Constants.instance.MAGE_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Fire:
                time = Constants.instance.FIRE_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Ghost:
                time = Constants.instance.GHOST_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Pirate:
                time = Constants.instance.PIRATE_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.WarMage:
                time = Constants.instance.WAR_MAGE_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Trap:
                time = Constants.instance.TRAP_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Fat:
                time = Constants.instance.FAT_TIME_ON_SCREEN;
                break;
            case Enums.PoroSpeed.Poison:
                time = Constants.instance.POISON_TIME_ON_SCREEN;
				break;
            case Enums.PoroSpeed.MinionInPoroSuit:
                time = Constants.instance.MINION_IN_PORO_SUIT_TIME_ON_SCREEN;
                break;
        }
    }
}
