/*
 * Moves a root-level object back to a point right of the camera, then hands control back to
 * RunAwayFromPlayerBehavior. OnEnable sets the return speed and target offset only when the object
 * has no parent; otherwise it disables itself. SoftUpdate moves toward camera x plus the offset,
 * waits TIME_TO_WAIT_AFTER_BOUNCE at the target, then disables. OnDisable re-enables the run
 * behavior, clears hasCollided and turns RunAlongTrackBehavior off.
 */
using UnityEngine;

public class RunBackToRightSideBehavior : MonoBehaviour
{
	public float 			destinationOffset;
	public bool 			speedIndependentOfTime;

	protected Transform 	myTransform;
	protected Transform 	cameraTransform;

	protected RunAwayFromPlayerBehavior 	run;

	public float 			speed;
	float 					timeToLull;

	float 					destinationXModifier;

    public bool             canStartRunning;

    RunAlongTrackBehavior   runWithTrack;
    float slowModifier;

    void Awake()
    {
        myTransform = transform;
        cameraTransform = Camera.main.transform;

        run = GetComponent<RunAwayFromPlayerBehavior>();
        runWithTrack = GetComponent<RunAlongTrackBehavior>();
        // This default matches the speedIndependentOfTime rate: a distance of 2.1 covered in
        // TIME_TO_RETURN_TO_RIGHT.
        speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
    }

    void OnEnable()
    {
		if (myTransform.parent == null)
		{
			destinationXModifier = 1.45f + destinationOffset;
        	float destinationX =  cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
        	if (!speedIndependentOfTime)
	        {
	            // A distance-based speed makes the trip take TIME_TO_RETURN_TO_RIGHT at zero world
	            // speed; e.g. a 1.2 gap and a time of 0.6 give 2. The gap is measured to the first
	            // modifier, before the lane adjustment below changes the target.
	            speed = Mathf.Abs(destinationX - myTransform.position.x) / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
	        }
	        else
	        {
	            speed = 2.1f / Constants.instance.TIME_TO_RETURN_TO_RIGHT;
	        }
	        timeToLull = Constants.instance.TIME_TO_WAIT_AFTER_BOUNCE;

            SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
			// SoftUpdate's target offset is 1.45 scaled by 1 minus the lane's
			// armReturnTimeAdjustment, unless speed is time-independent; e.g. an adjustment of 0.2
			// gives 1.16 plus destinationOffset.
			destinationXModifier = 1.45f 
				* (!speedIndependentOfTime
					? 1f - spawn.armReturnTimeAdjustment
					: 1f
				) + destinationOffset;

            canStartRunning = true;

		    runWithTrack.enabled = true;
		    slowModifier = 1f;
		}
		else
		{
			// A parented object disables itself before registering, so OnDisable removes a handler
			// that was never added.
			enabled = false;
			return;
		}
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }
    
    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

        if (GetComponent<PoroCollisionBehavior>() != null)
        {
            GetComponent<PoroCollisionBehavior>().hasCollided = false;
        }

		// Control goes back to RunAwayFromPlayerBehavior only for a root object.
		if (myTransform.parent == null && run != null)
		{
			run.enabled = true;
		}

        if (runWithTrack.enabled)
        {
            runWithTrack.enabled = false;
        }
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // Boss summoning, a boss being hit, an active revive or gaining a parent ends the return
        // at once by disabling.
        if (myTransform.parent == null && !GameManager.instance.isSummoningBoss && (BossManager.instance.currentBoss == Enums.BossType.None || !BossManager.instance.bossIsBeingHit)
			&& !ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().isReviving)
        {
            if (canStartRunning)
            {
                if (runWithTrack.enabled)
                {
                    runWithTrack.enabled = false;
                }

                // Nothing moves while world speed is 0, and the lull timer does not run.
                if (SpeedManager.instance.currentSpeed > 0f)
                {
                    float destinationX =  cameraTransform.position.x + destinationXModifier + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
                    Vector3 destination = new Vector3(destinationX, myTransform.position.y, myTransform.position.z);

                    float time = Time.deltaTime;
                    // Each step is (speed + world speed) times delta times (2 - slowModifier);
                    // slowModifier is 1 here, so that factor is 1.
                    myTransform.position =
                        Vector3.MoveTowards(
                            myTransform.position,
                            destination,
                            (speed + SpeedManager.instance.currentSpeed) *
                            time *
                            (2f - slowModifier));

                    if (myTransform.position.x >= destination.x)
                    {
                        // The lull counts down only while at or past the target, so the object
                        // holds there for TIME_TO_WAIT_AFTER_BOUNCE before disabling.
                        timeToLull -= Time.deltaTime;
                        if (timeToLull <= 0f)
                        {
                            enabled = false;
                        }
                    }
                }
            }
        }
        else
        {
            enabled = false;
        }
    }
}
