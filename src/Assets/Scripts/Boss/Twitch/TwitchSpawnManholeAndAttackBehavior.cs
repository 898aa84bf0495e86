/*
 * Runs the boss's manhole entrance. StartProcess sends the boss to a lane through
 * MoveToLaneBehavior, and arrival spawns a closed manhole from a pool at that lane. SoftUpdate
 * then watches the manhole until it is near the camera, plays its opening animation and waits for
 * that animation to finish. When it does, the lid is spawned and the boss becomes visible and runs
 * again. In phase 1 or earlier the process starts itself on enable using the trigger lane, and it
 * ends by flagging boss summoning and fading out all music.
 */
using UnityEngine;

public class TwitchSpawnManholeAndAttackBehavior : MonoBehaviour {

    public bool hasStarted;
    public int numPoroRowsToSpawn;
    [HideInInspector] public int numPoroRowsSpawned;

    private Transform myTransform;
    private MoveToLaneBehavior moveToLane;
    private TwitchMoveTowardsPlayerBehavior poroMovement;
    private RunAlongTrackBehavior run;
    private GameObjectPool manholePool;
    private GameObjectPool manholeLidPool;
    private Transform cameraTransform;

    /// <summary>
    /// The spawned manhole while it waits to open; SoftUpdate does nothing while this is null, and
    /// the animation-complete handler clears it.
    /// </summary>
    private Transform manhole;

    // Use this for initialization
    void Awake()
    {
        myTransform = transform;
        moveToLane = GetComponent<MoveToLaneBehavior>();
        poroMovement = GetComponent<TwitchMoveTowardsPlayerBehavior>();
        run = GetComponent<RunAlongTrackBehavior>();
        manholePool = PrefabManager.instance.ObjectPool("twitchManhole");
        manholeLidPool = PrefabManager.instance.ObjectPool("twitchManholeLid");
        cameraTransform = Camera.main.transform;
    }

    void OnEnable()
    {
        // The boss stays hidden from here until the manhole's opening animation completes.
        TwitchAnimationController.instance.SetVisible(false);
        numPoroRowsSpawned = 0;

        hasStarted = false;

        manhole = null;

        if (TwitchBossManager.instance.currentPhase <= 1)
        {
            StartProcess(GameManager.instance.bossTriggerLane);
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (manhole != null)
        {
            float rightEdge = cameraTransform.position.x + 0.7f;
            // Passes once the manhole's x is at or left of the camera's x plus 0.7; disabling
            // right after keeps the completion handler from being attached more than once.
            if (manhole.position.x <= rightEdge)
            {//start opening animation
                tk2dSpriteAnimator animator = manhole.GetComponent<tk2dSpriteAnimator>();
                animator.Play("manhole_shot_manhole");
                animator.AnimationCompleted += OnManholeOpeningAnimationComplete;
                BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_MANHOLE_ATTACK_GRATE_SOUND);
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Starts the process to throw manhole.
    /// </summary>
    /// <param name="lane">Lane.</param>
    public void StartProcess(int lane)
    {
        hasStarted = true;
        // Turning the lane mover off before changing its settings and on again afterwards makes
        // its OnEnable run again with the new lane and flags.
        moveToLane.enabled = false;
        moveToLane.currentLane = lane;
        moveToLane.overrideInitialPlacement = false;
        moveToLane.forceMovement = true;
        moveToLane.OnArrival += SpawnManhole;
        moveToLane.enabled = true;
    }

    private void SpawnManhole(GameObject e)
    {
        // Unsubscribing first keeps later arrivals of the same mover from spawning another
        // manhole.
        moveToLane.OnArrival -= SpawnManhole;

        //the manhole that is to be thrown
        GameObject manholeObject = manholePool.Spawn();
        manhole = manholeObject.transform;
        // The manhole and the boss are both placed on the lane and then shifted by the same
        // screen-aspect distance, so they end at one position.
        manhole.position = myTransform.position = LaneManager.instance.lanes[moveToLane.currentLane].transform.position;
        manhole.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
        myTransform.Translate(GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
        
        MoveToLaneBehavior manholeMoveToLane = manhole.GetComponent<MoveToLaneBehavior>();
        manholeMoveToLane.currentLane = moveToLane.currentLane;
        // The off/on cycles on the manhole's components make their OnEnable logic run again for
        // this spawn's lane and position.
        manholeMoveToLane.enabled = false;
        manholeMoveToLane.enabled = true;

        RunAwayFromPlayerBehavior runAway = manhole.GetComponent<RunAwayFromPlayerBehavior>();
        runAway.SetType(Enums.SpecialPoroType.Static, false);
        runAway.enabled = true;

        AdjustZPositionBasedOnYPosition zAdjust = manhole.GetComponent<AdjustZPositionBasedOnYPosition>();
        zAdjust.enabled = false;
        zAdjust.enabled = true;

        manhole.GetComponent<tk2dSpriteAnimator>().Play("manhole_closed");

        // The boss stops running along the track and stops moving toward the player until the
        // opening animation completes.
        run.enabled = false;
        poroMovement.shouldMove = false;
    }

    private void OnManholeOpeningAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.AnimationCompleted -= OnManholeOpeningAnimationComplete;

        // Only the shot clip leads on to the open clip; the lid spawn and the steps after it run
        // whatever clip completed.
        if (clip.name == "manhole_shot_manhole")
        {
            animator.Play("manhole_open");
        }

        GameObject lid = manholeLidPool.Spawn(manhole.position);
        lid.GetComponent<TwitchManholeLidMovementBehavior>().enabled = false;
        lid.GetComponent<TwitchManholeLidMovementBehavior>().enabled = true;
        lid.transform.Translate(0.18f, 0.14f, 0);

        manhole = null;

        TwitchAnimationController.instance.SetVisible(true);
        TwitchAnimationController.instance.PlayManholeShotAnimation();

        run.enabled = true;

        // Summoning is flagged only in the early phases, the same condition OnEnable uses to start
        // the process by itself.
        if (TwitchBossManager.instance.currentPhase <= 1)
        {
            GameManager.instance.isSummoningBoss = true;
            BPRSoundManager.instance.StopAllMusic(0.25f);
        }
    }
}
