/*
 * Drives the scrolling speed of play. On each early soft update it maps the share of rows cleared
 * onto a curve set in the inspector, then scales the result between a base speed and an end speed.
 * InitSpeed must run once the game, background and boss managers are set, because it picks the
 * area's tuning set from them. FreezeSpeed and ResetSpeed pause that update and hold the last
 * speed in storedSpeed, which the currentSpeed setter also writes.
 */
using UnityEngine;
using System;

public class SpeedManager : MonoBehaviour {

    #region Variables
    // Define Variables
    public AnimationCurve summonersRiftSpeedCurve;
    public AnimationCurve piltoverSpeedCurve;
    public AnimationCurve gladeSpeedCurve;
    public AnimationCurve freljordSpeedCurve;
    public AnimationCurve bandleCitySpeedCurve;
    public AnimationCurve bilgewaterSpeedCurve;
    public AnimationCurve zaunSpeedCurve;
    public AnimationCurve voidSpeedCurve;
    public AnimationCurve twistedTreelineSpeedCurve;
    public AnimationCurve noxusSpeedCurve;
    public AnimationCurve shurimaSpeedCurve;
    public AnimationCurve infiniteModeSpeedCurve;

    public float fireMultipler;
	public float summonersRiftBaseSpeed;
	public float summonersRiftEndSpeed;
    public float piltoverBaseSpeed;
    public float piltoverEndSpeed;
    public float gladeBaseSpeed;
    public float gladeEndSpeed;
    public float freljordBaseSpeed;
    public float freljordEndSpeed;
    public float bandleCityBaseSpeed;
    public float bandleCityEndSpeed;
    public float bilgewaterBaseSpeed;
    public float bilgewaterEndSpeed;
    public float zaunBaseSpeed;
    public float zaunEndSpeed;
    public float voidBaseSpeed;
    public float voidEndSpeed;
    public float twistedTreelineBaseSpeed;
    public float twistedTreelineEndSpeed;
    public float noxusBaseSpeed;
    public float noxusEndSpeed;
    public float shurimaBaseSpeed;
    public float shurimaEndSpeed;

    public float infiniteModeBaseSpeed;
    public float infiniteModeEndSpeed;

    /// <summary>
    /// Number of rows cleared at which progress reaches 1. A value of zero makes the float division
    /// in SoftUpdate give infinity or NaN instead of throwing.
    /// </summary>
    public int summonersRiftRowsToReachMaxSpeed;
    public int piltoverRowsToReachMaxSpeed;
    public int gladeRowsToReachMaxSpeed;
    public int freljordRowsToReachMaxSpeed;
    public int bandleCityRowsToReachMaxSpeed;
    public int bilgewaterRowsToReachMaxSpeed;
    public int zaunRowsToReachMaxSpeed;
    public int voidRowsToReachMaxSpeed;
    public int twistedTreelineRowsToReachMaxSpeed;
    public int noxusRowsToReachMaxSpeed;
    public int shurimaRowsToReachMaxSpeed;
    public int infiniteRowsToReachMaxSpeed;

    private float _baseSpeed;
	public float baseSpeed
	{
		get{ return _baseSpeed;}
		set{ _baseSpeed = value;}
	}

	private float _maxSpeed;
	public float maxSpeed
	{
		get{ return _maxSpeed;}
		set{ _maxSpeed = value;}
	}

	private float _currentUnalteredSpeed;
	public float currentUnalteredSpeed
	{
		get{ return _currentUnalteredSpeed;}
		set{ _currentUnalteredSpeed = value;}
	}

	private float _currentSpeed;
	public float currentSpeed
	{
		get{ return _currentSpeed; }
		set 
		{ 
			_currentSpeed = value;
			// Every write also updates storedSpeed. So FreezeSpeed must restore storedSpeed after
			// zeroing, and the zeroing in SoftUpdate while freezeSpeed is set clears it too.
			storedSpeed = value;
		}
	}

    public bool freezeSpeed = false;

	private bool _shouldUpdate;
	public bool shouldUpdate
	{
		get{ return _shouldUpdate;}
		set{ _shouldUpdate = value;}
	}

    /// <summary>
    /// Speed to return to on ResetSpeed. The currentSpeed setter keeps it in step with
    /// currentSpeed, except inside FreezeSpeed.
    /// </summary>
    float storedSpeed;
    /// <summary>
    /// Active tuning chosen by InitSpeed, or the Summoners Rift set installed by OnEnable.
    /// </summary>
    AnimationCurve speedCurve;
	int maxRows;
    /// <summary>
    /// True when a boss was already present at InitSpeed, which pins progress to 1 outside infinite
    /// mode.
    /// </summary>
    bool hasFacedBoss;

	static SpeedManager mInstance;

	public static SpeedManager instance
	{
		get
		{
			return mInstance;
		}

	}
    #endregion

    #region Setup
    //Called before start, sets the mInstance
    void Awake () {
		// The most recent instance to wake becomes the one returned by instance.
		mInstance = this;
	}

    /// <summary>
    /// Selects the tuning set for the current run and sets the starting speed. It reads the
    /// GameManager, BackgroundManager and BossManager singletons, so they must exist first.
    /// Infinite mode overrides the area choice.
    /// </summary>
    public void InitSpeed() {
        hasFacedBoss = false;
        freezeSpeed = false;
        if (GameManager.instance.isInfiniteMode)
        {
            baseSpeed = infiniteModeBaseSpeed;
            maxSpeed = infiniteModeEndSpeed;
            speedCurve = infiniteModeSpeedCurve;
            maxRows = infiniteRowsToReachMaxSpeed;
        }
        else
        {
            switch (BackgroundManager.instance.currentBackground)
            {
                case Enums.BackgroundAreas.SummonersRift:
                    baseSpeed = summonersRiftBaseSpeed;
                    maxSpeed = summonersRiftEndSpeed;
                    speedCurve = summonersRiftSpeedCurve;
                    maxRows = summonersRiftRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Freljord:
                    baseSpeed = freljordBaseSpeed;
                    maxSpeed = freljordEndSpeed;
                    speedCurve = freljordSpeedCurve;
                    maxRows = freljordRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Piltover:
                    baseSpeed = piltoverBaseSpeed;
                    maxSpeed = piltoverEndSpeed;
                    speedCurve = piltoverSpeedCurve;
                    maxRows = piltoverRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Glade:
                    baseSpeed = gladeBaseSpeed;
                    maxSpeed = gladeEndSpeed;
                    speedCurve = gladeSpeedCurve;
                    maxRows = gladeRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Zaun:
                    baseSpeed = zaunBaseSpeed;
                    maxSpeed = zaunEndSpeed;
                    speedCurve = zaunSpeedCurve;
                    maxRows = zaunRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.BandleCity:
                    baseSpeed = bandleCityBaseSpeed;
                    maxSpeed = bandleCityEndSpeed;
                    speedCurve = bandleCitySpeedCurve;
                    maxRows = bandleCityRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Bilgewater:
                    baseSpeed = bilgewaterBaseSpeed;
                    maxSpeed = bilgewaterEndSpeed;
                    speedCurve = bilgewaterSpeedCurve;
                    maxRows = bilgewaterRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.TwistedTreeline:
                    baseSpeed = twistedTreelineBaseSpeed;
                    maxSpeed = twistedTreelineEndSpeed;
                    speedCurve = twistedTreelineSpeedCurve;
                    maxRows = twistedTreelineRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Void:
                    baseSpeed = voidBaseSpeed;
                    maxSpeed = voidEndSpeed;
                    speedCurve = voidSpeedCurve;
                    maxRows = voidRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Noxus:
                    baseSpeed = noxusBaseSpeed;
                    maxSpeed = noxusEndSpeed;
                    speedCurve = noxusSpeedCurve;
                    maxRows = noxusRowsToReachMaxSpeed;
                    break;
                case Enums.BackgroundAreas.Shurima:
                    baseSpeed = shurimaBaseSpeed;
                    maxSpeed = shurimaEndSpeed;
                    speedCurve = shurimaSpeedCurve;
                    maxRows = shurimaRowsToReachMaxSpeed;
                    break;
                // Any area without its own case falls back to the Summoners Rift tuning.
                default:
                    baseSpeed = summonersRiftBaseSpeed;
                    maxSpeed = summonersRiftEndSpeed;
                    speedCurve = summonersRiftSpeedCurve;
                    maxRows = summonersRiftRowsToReachMaxSpeed;
                    break;
            }
        }

        // Overwrites the reset above. With a boss already set, the run starts at the end speed,
        // and through the currentSpeed setter the stored speed matches it.
        hasFacedBoss = BossManager.instance.currentBoss != Enums.BossType.None;
        currentSpeed = hasFacedBoss ? maxSpeed : baseSpeed;
    }

    void OnEnable()
    {
        // Installs the Summoners Rift values so SoftUpdate has a curve and row count before
        // InitSpeed runs.
        baseSpeed = summonersRiftBaseSpeed;
        maxSpeed = summonersRiftEndSpeed;
        speedCurve = summonersRiftSpeedCurve;
        maxRows = summonersRiftRowsToReachMaxSpeed;

        shouldUpdate = true;
        // Paired with the removal in OnDisable, so the handler is added once for each span the
        // component is enabled.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }
    #endregion

    void SoftUpdate(GameObject dispatcher)
    {
		// When shouldUpdate is false, the curve step is skipped and currentSpeed keeps whatever
		// was last set, but freezeSpeed below still applies.
		if (shouldUpdate) {

            float position = 0f;
            if (GameManager.instance.isInfiniteMode)
            {
                // Infinite mode ignores hasFacedBoss and lets progress pass 1 as rows keep
                // clearing; what the curve returns past its last key depends on its wrap mode.
                position = (float)LaneManager.instance.numRowsCleared / (float)maxRows;
            }
            else if (hasFacedBoss)
            {
                position = 1f;
            }
            else
            {
                position = (float)LaneManager.instance.numRowsCleared / (float)maxRows;
            }
            
            float speedMultiplier = speedCurve.Evaluate(position);
            // Linear blend. For example, with base 5, end 10 and curve value 0.4: (10 - 5) * 0.4 +
            // 5 = 7. A curve value above 1 is caught by the cap below; values below 0 are not
            // floored.
            currentUnalteredSpeed = ((maxSpeed - baseSpeed) * speedMultiplier) + baseSpeed;

            if (currentUnalteredSpeed > maxSpeed) { currentUnalteredSpeed = maxSpeed; }

			// currentUnalteredSpeed keeps the curve result even when the freeze below zeroes
			// currentSpeed.
			currentSpeed = currentUnalteredSpeed;
		}

        //If freezing speed, make it 0
        if (freezeSpeed)
        {
            // Runs even when shouldUpdate is false, and through the setter it also zeroes
            // storedSpeed.
            currentSpeed = 0;
        }
	}

    /// <summary>
    /// Freezes and stores the speed. Will set the speed to 0.
    /// </summary>
    public void FreezeSpeed()
    {
        // Order matters: setting currentSpeed to 0 also zeroes storedSpeed, so the old value is
        // saved first and written back after.
        float tempSpeed = currentSpeed;
        currentSpeed = 0;
        storedSpeed = tempSpeed;
        // Stops the curve step so the zero is not overwritten on the next soft update; the
        // freezeSpeed flag is separate and is not touched here.
        shouldUpdate = false;
    }

    /// <summary>
    /// Thaws the speed. Resets the speed to the previous.
    /// </summary>
    public void ResetSpeed()
    {
        // Without a prior FreezeSpeed, this restores the value of the last currentSpeed write,
        // which normally equals the current speed.
        currentSpeed = storedSpeed;
        shouldUpdate = true;
    }
}
