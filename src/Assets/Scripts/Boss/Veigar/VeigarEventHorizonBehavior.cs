/*
 * Casts a series of walls next to the player. After timeToDelay the first wall is cast at once,
 * and each later wall waits timeBetweenWalls after the previous wall was set. SetWall pairs the
 * player's nearest lane with a neighbouring lane, spawns the wall object a fixed distance right of
 * the camera and waits for its OnWallSet event. Once numWalls walls are set, the boss manager
 * picks a new action and this component disables itself.
 */
using UnityEngine;

public class VeigarEventHorizonBehavior : MonoBehaviour
{
    public int numWalls;
    public float timeToDelay;
    public float timeBetweenWalls;

    private Transform cameraTransform;
    private GameObjectPool eventHorizonPool;
    private bool hasStarted;
    private float currentTime;
    private float numWallsMade;
    /// <summary>
    /// True from spawning a wall until its OnWallSet arrives, so only one wall is built at a time.
    /// </summary>
    private bool wallIsBeingSet;

	void Awake()
    {
        cameraTransform = Camera.main.transform;
        eventHorizonPool = PrefabManager.instance.ObjectPool("eventHorizon");
    }

    void OnEnable()
    {
        hasStarted = false;
        currentTime = 0;
        numWallsMade = 0;
        

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        if (!hasStarted)
        {
            if (currentTime >= timeToDelay)
            {
                hasStarted = true;
                // Setting the timer to the full gap makes the next update cast the first wall with
                // no extra wait.
                currentTime = timeBetweenWalls;
            }
        }
        else if ((currentTime >= timeBetweenWalls) && !wallIsBeingSet)
        {
            SetWall();
        }
    }

    private void SetWall()
    {
        wallIsBeingSet = true;

        int closestLane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform);
        int destinationLane = 0;
        // At lane 1 the partner lane is 2 and at lane 5 it is 4; otherwise it follows the player's
        // last vertical move, so lane 3 after moving up gives lane 2.
        if (closestLane == 1)
        {
            destinationLane = 2;
        }
        else if (closestLane == 5)
        {
            destinationLane = 4;
        }
        else
        {
            destinationLane = closestLane + (ChampionManager.instance.player.GetComponent<PlayerMovementBehavior>().lastDirectionWasUp ? -1 : 1);
        }
        
        GameObject eventHorizonSpell = eventHorizonPool.Spawn(new Vector3(cameraTransform.position.x + 1.45f, 0, 0));
        eventHorizonSpell.transform.Find("top pillar").GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;

        EventHorizonDrawWallBehavior wall = eventHorizonSpell.GetComponent<EventHorizonDrawWallBehavior>();
        // The wall is disabled while its lanes are set, so its OnEnable reads the new values when
        // it is enabled again.
        wall.enabled = false;
        wall.topLane = Mathf.Min(closestLane, destinationLane);
        wall.bottomLane = Mathf.Max(closestLane, destinationLane);
        wall.OnWallSet += OnWallSet;
        wall.enabled = true;

        VeigarAnimationController.instance.PlaySpellAnimation();
        BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_EVENT_HORIZON_SOUND, 0.5f);
    }

    private void OnWallSet(GameObject e)
    {
        e.GetComponent<EventHorizonDrawWallBehavior>().OnWallSet -= OnWallSet;

        wallIsBeingSet = false;
        currentTime = 0;
        numWallsMade++;

        if (numWallsMade >= numWalls)
        {
            VeigarBossManager.instance.SetNewAction();
            enabled = false;
        }
    }
}
