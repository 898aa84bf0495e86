/*
 * Handles one poro's trigger contacts with the player's hit boxes, obstacles, shield objects and
 * powerup waves, and carries it through the bump, catch, pull, stuff and removal steps. Awake
 * caches sibling and child components once, and OnEnable resets the per-life flags and registers
 * SoftUpdate, which refreshes the speed and poro type that the collision code reads. OnTriggerStay
 * sends every contact to CheckCollision, which dispatches on the other collider's name; a bump
 * runs ExecuteBumpSequence, then BumpPoros, then HandleBumping on every object in the lane's
 * SpawnManager list. A catch runs PrepSqueeze, SqueezeSelf and PullSelf, then StuffPoro on
 * touching the poro hit box, and DestroyPoro returns the object to its pool and fires
 * OnPoroCaught. The static minionInAir flag is shared by all instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides PrepSqueeze, SqueezeSelf and PullSelf from GrabbableCollisionBehavior, so code that
/// holds the base type drives the catch steps defined here.
/// </summary>
public class PoroCollisionBehavior : GrabbableCollisionBehavior {

    //The amount of time to slow the player for when the player catches a Fat Poro
    public float fatSlowTime;

    //The amount of time to slow the player for when the player catches a Poison Poro
    public float poisonSlowTime;

    //Whether or not the player has started the squeeze animation sequence
    public bool hasStartedSqueeze;

    //Whether or not the player has squeezed this poro
    public bool hasBeenSqueezed;

    //Whether or not the player has sucked in this poro while it was glittering
    public bool hasBeenPulled;

    //Whether or not there is a minion in the air. Only relevant on Baron Nashor Boss
    public static bool minionInAir;

    #region Movement type management
    //The transform of this GameObject (cached for optimization)
    private Transform myTransform;

    //The transform of the player (cached for optimization)
    private Transform playerTransform;

    //the width of the player's poro hit box (needed for bumping)
    private float playerBumpHitBoxWidth;

    //the center of the player's poro hit box (needed for bumping)
    private float playerBumpHitBoxCenter;

    //The GameObjectPool for this Poro
    private GameObjectPool pool;

    //Whether or not this poro has caused a bump
    public bool hasCollided;

    //Used to move away from Player
    public RunAwayFromPlayerBehavior run;

    //Used to move towards Player
    private RunTowardsPlayerBehavior runTowards;

    //Used to move backwards and to the right once hit by the player's arms, then move back to starting position
    public RunBackToRightSideBehavior bump;

    //Determines when to play the run animation based on the speed the Poro is moving
    private PoroRunFramerateBehavior myAnimation;
    #endregion

    #region Adjusting Lane management
    //Determines when to move to a different lane, if necessary
    public MoveToLaneBehavior moveToLane;
    #endregion

    #region Special Poro type classes
    //Controls the armor this poro wears
    public ArmoredPoroBehavior armor;

    //Controls the wand this poro carries
    private MagePoroBehavior mage;

    //Controls the barrier that protects this poro
    public BarrieredPoroBehavior barrier;

    //Controls the ice cloud around the poro
    public IcePoroBehavior ice;

    //Controls the barrier this poro wears
    public ShieldedPoroBehavior shield;

    //Controls the poison cloud around this poro
    private PoisonPoroBehavior poison;

    //Controls the peg leg this poro has
    public PiratePoroBehavior pirate;

    //Controls the fat this poro has
    private FatPoroSpeedBehavior fat;

    //Controls the fire this poro has
    public FirePoroOnOffBehavior fire;

    //Controls the oscillation this poro experiences
    private OscillatingMovementBehavior oscillation;

    //Controls the trajectory this poro experiences
    private PoroFlungMovementBehavior flung;
    
    //Controls the speed this poro experiences
    private PoroSnaxBehavior snax;
    #endregion

    #region Iteration management
    //Stores the size of the poro, its point value, initial lane spawn, animation and powerup muliplier
    public IAmPoroBehavior iAmPoro;

    //Animator controller for the sprite so we can play animations on cue
    private tk2dSpriteAnimator animator;

    //Controls the mustache this poro wears
    private PoroMustacheBehavior mustache;

    //Allows me to tell this Poro to move a certain distance away from target
    private MoveToPositionRelativeToTargetBehavior moveToPosition;
    #endregion

    #region Caching variables
    //Stores what speed-type #-row this Poro is
    private Enums.PoroSpeed speedType;

    //Stores what special type this poro is
    private Enums.SpecialPoroType poroType;

    //The poro's bounadry box, cached for optimization
    private BoxCollider box;

    //The script responsible for adjusting this poros z-position
    public AdjustZPositionBasedOnYPosition adjustZ;

    //Controls the shadow beneath the poros
    private ShadowBehavior shadow;
    #endregion

    //Controls the speed of the player (negatively)
    private SlowPlayerBehavior playerSlow;

    //Whether or not this poro is currently being flipped by urf
    private bool isBeingFlippedByUrf;

    //Whether or not this poro was glittering when caught
    public bool wasGlittering;

    //the teleport beam and base
    private MeshRenderer teleportBaseMesh;
    /// <summary>
    /// Read from the "teleport base" and "teleport beam" children in Awake, and switched on in
    /// CheckCollision when a started powerup wave touches a poro that is not being squeezed.
    /// </summary>
    private tk2dSpriteAnimator teleportBaseAnimator;
    private MeshRenderer teleportBeamMesh;
    private tk2dSpriteAnimator teleportBeamAnimator;

    //The transform that I am tracking at the moment
    private Transform currentCollidedTransform;

    #region Life cycle
    /// <summary>
    /// Runs once per instance and finds children by exact name ("poro hit box" on the player, and
    /// "barrier", "flame", "mustache", "teleport base" and "teleport beam" on this poro). Renaming
    /// any of them makes Find return null, and the GetComponent call that follows then fails.
    /// </summary>
    private void Awake() {
        myTransform = transform;
        GameObject champ = ChampionManager.instance.player;
        playerTransform = champ.transform;
        // The hit box width and center are cached for the edge test in HandleBumping, which adds
        // them to the player's x position.
        BoxCollider hitBox = playerTransform.FindChild("poro hit box").GetComponent<BoxCollider>();
        playerBumpHitBoxWidth = hitBox.size.x;
        playerBumpHitBoxCenter = hitBox.center.x;
        // The pool is looked up by the prefab name with "(Clone)" removed, so "poro(Clone)" uses
        // the pool "poro". A null pool makes DestroyPoro fall back to Destroy.
        pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
        hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
        // minionInAir is static, so this line clears it for every poro, not just this one.
        minionInAir = false;
        run = GetComponent<RunAwayFromPlayerBehavior>();
        runTowards = GetComponent<RunTowardsPlayerBehavior>();
        bump = GetComponent<RunBackToRightSideBehavior>();
        myAnimation = GetComponent<PoroRunFramerateBehavior>();
        moveToLane = GetComponent<MoveToLaneBehavior>();
        armor = GetComponent<ArmoredPoroBehavior>();
        mage = GetComponent<MagePoroBehavior>();
        // Barrier, flame and mustache live on named child objects, not on this GameObject.
        barrier = myTransform.Find("barrier").GetComponent<BarrieredPoroBehavior>();
        ice = GetComponent<IcePoroBehavior>();
        shield = GetComponent<ShieldedPoroBehavior>();
        poison = GetComponent<PoisonPoroBehavior>();
        pirate = GetComponent<PiratePoroBehavior>();
        fat = GetComponent<FatPoroSpeedBehavior>();
        fire = myTransform.Find("flame").GetComponent<FirePoroOnOffBehavior>();
        oscillation = GetComponent<OscillatingMovementBehavior>();
        flung = GetComponent<PoroFlungMovementBehavior>();
        snax = GetComponent<PoroSnaxBehavior>();
        iAmPoro = GetComponent<IAmPoroBehavior>();
        animator = GetComponent<tk2dSpriteAnimator>();
        mustache = myTransform.Find("mustache").GetComponent<PoroMustacheBehavior>();
        moveToPosition = GetComponent<MoveToPositionRelativeToTargetBehavior>();
        box = GetComponent<BoxCollider>();
        adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
        shadow = GetComponent<ShadowBehavior>();
        // The slow component sits on the player. DestroyPoro restarts it when a poisoned poro is
        // removed.
        playerSlow = playerTransform.GetComponent<SlowPlayerBehavior>();
        Transform t1 = myTransform.Find("teleport base");
        teleportBaseMesh = t1.GetComponent<MeshRenderer>();
        teleportBaseAnimator = t1.GetComponent<tk2dSpriteAnimator>();
        Transform t2 = myTransform.Find("teleport beam");
        teleportBeamMesh = t2.GetComponent<MeshRenderer>();
        teleportBeamAnimator = t2.GetComponent<tk2dSpriteAnimator>();
    }

    /// <summary>
    /// Runs on every enable, including reuse from the pool, so the per-life flags are reset here as
    /// well as in Awake. The isBeingFlippedByUrf and wasGlittering flags are reset only here.
    /// </summary>
    private void OnEnable() {
        hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenSqueezed = false;
        hasBeenPulled = false;
        minionInAir = false;
        isBeingFlippedByUrf = false;
        wasGlittering = false;
        // Pairs with the removal in OnDisable, so a disabled poro gets no SoftUpdate calls and the
        // handler is not added twice.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    /// <summary>
    /// Takes the speed type from the run-away behaviour when it exists and otherwise from the
    /// run-towards one, so one of the two must be present. speedType and poroType change only here,
    /// so CheckCollision, HandleBumping and the stat methods see the values from the most recent
    /// soft update.
    /// </summary>
    private void SoftUpdate(GameObject dispatcher) {
        if (run != null) {
            speedType = run.speedType;
        } else {
            speedType = runTowards.speedType;
        }
        poroType = iAmPoro.poroType;
    }
    #endregion

    #region Collision checks
    /// <summary>
    /// Fires on every physics step while the colliders overlap, so CheckCollision runs many times
    /// per contact. The flags and parent checks inside are what keep each action from repeating.
    /// </summary>
    private void OnTriggerStay(Collider trig) {
        currentCollidedTransform = trig.transform;
        CheckCollision();
    }

    /// <summary>
    /// Dispatches on substrings of the other collider's name. The "flip hit box" case is checked
    /// first, and once it has run, isBeingFlippedByUrf blocks every other case for the rest of this
    /// life.
    /// </summary>
    private void CheckCollision() {
        if (currentCollidedTransform.name.Contains("flip hit box")) {
            // A null parent means this poro is not yet attached to anything. Reparenting below
            // makes the parent non-null, so this block runs only once.
            if (myTransform.parent == null) {
                bump.enabled = false;
                run.enabled = false;
                myAnimation.enabled = false;
                animator.Stop();
                adjustZ.enabled = false;
                // Attaching to the player's "right arm" makes the poro follow the arm. Bumping,
                // running and Z adjustment are turned off first so they do not fight the new
                // parent.
                myTransform.parent = playerTransform.FindChildRecursive("right arm");
                shadow.followParent = false;
                shadow.baseY = PlayerAnimationController.instance.ShadowY(false);
                int laneIndex = moveToLane.currentLane;
                // Takes this poro out of its lane. If that leaves the lane empty, a new row is
                // spawned at once.
                LaneManager.instance.spawns[laneIndex].laneContents.Remove(gameObject);
                if (LaneManager.instance.spawns[laneIndex].laneContents.Count <= 0) {
                    LaneManager.instance.spawns[laneIndex].SpawnNewRow(false, false, false);
                }
                poison.isOn = false;
                poison.enabled = false;
                isBeingFlippedByUrf = true;
            }
        } else if (!isBeingFlippedByUrf) {
            // A bump needs a poro that is not flung, that its run behaviour lets be bumped, that
            // is not being squeezed, and that has not already bumped. Static poros never bump.
            // hasCollided is cleared only by leaving a "poro hit box", by OnEnable or by
            // DestroyPoro.
            if (currentCollidedTransform.name.Contains("bump hit box") && !flung.enabled && run.canBeBumped) {
                if (!hasStartedSqueeze) {
                    if (!hasCollided) {
                        if (speedType != Enums.PoroSpeed.Static) {
                            hasCollided = true;
                            // Thresh and Nautilus each get their own bump sound, and every other
                            // base champion uses the default one. The poro bump sound plays
                            // afterwards in every case.
                            switch (ChampionManager.instance.currentBaseChampion) {
                                case Enums.BasePlayableChampions.Thresh:
                                    BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_BUMP_SOUND);
                                    break;
                                case Enums.BasePlayableChampions.Nautilus:
                                    BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_BUMP_SOUND);
                                    break;
                                default:
                                    BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_BUMP_SOUND);
                                    break;
                            }
                            BPRSoundManager.instance.PlaySound(Constants.instance.PORO_BUMP_SOUND, 0.375f);
                            int laneIndex = moveToLane.currentLane;
                            // Reads the y of this lane and of the next lane entry, so laneIndex +
                            // 1 must be a valid index into lanes.
                            float lowerLaneY = LaneManager.instance.lanes[laneIndex].transform.position.y;
                            float upperLaneY = LaneManager.instance.lanes[laneIndex + 1].transform.position.y;
                            bool isSnaxLane = snax.enabled;
                            // Even without snax, the lane counts as a snax lane when any object
                            // tagged "standBehindBraum" lies left of the player with a y exactly
                            // equal to one of the two lane values. For example, with lanes at y =
                            // -1 and y = 0, a shield at (-3, 0) and the player at x = 0,
                            // isSnaxLane becomes true.
                            if (!isSnaxLane) {
                                GameObject[] spawns = GameObject.FindGameObjectsWithTag("standBehindBraum");
                                for (int i = 0; i < spawns.Length; i++) {
                                    Transform spawnTransform = spawns[i].transform;
                                    if (spawnTransform.position.x < playerTransform.position.x) {
                                        if (spawnTransform.position.y == lowerLaneY || spawnTransform.position.y == upperLaneY) {
                                            isSnaxLane = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // A snax lane forces positioning, so every poro in the lane is bumped
                            // no matter where it stands. This path never adds mustaches.
                            ExecuteBumpSequence(laneIndex, isSnaxLane, false);
                        }
                    }
                }
	        } else if (currentCollidedTransform.name.Contains("standBehindBraum(Clone)")) {
                tk2dSpriteAnimator tempAnimator = currentCollidedTransform.GetComponent<tk2dSpriteAnimator>();
                if (!tempAnimator.IsPlaying("stand_behind_braum_disappear") && currentCollidedTransform.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled) {
                    int laneIndex = moveToLane.currentLane;
                    // Bumps the whole lane with forced positioning and mustaches, then starts the
                    // shield's disappear clip. OnShieldBumpAnimationComplete finishes the
                    // sequence.
                    ExecuteBumpSequence(laneIndex, true, true);
                    BPRSoundManager.instance.PlaySound(Constants.instance.BRAUM_BUMP_SOUND, 1f);
                    tempAnimator.Play("stand_behind_braum_disappear");
                    tempAnimator.AnimationCompleted += OnShieldBumpAnimationComplete;
                }
            } else if (currentCollidedTransform.name.Contains("poro hit box")) {
                //PORO HIT BOX
                if (hasStartedSqueeze) {
                    // Stuffs the poro only after PullSelf has set hasBeenPulled and the poro's x
                    // is no further right than the hit box x plus the box width.
                    if (myTransform.position.x <= currentCollidedTransform.transform.position.x + currentCollidedTransform.GetComponent<BoxCollider>().size.x && hasBeenPulled) {
                        StuffPoro();
                    }
                }
            } else if (currentCollidedTransform.name.Contains("obstacle hit box") && !flung.enabled) {
                //OBSTACLE HIT BOX
                if (!hasBeenSqueezed && !hasStartedSqueeze && !run.enabled && !bump.enabled) {
                    //Re-enable running for a sec, very hacky
                    run.enabled = true;
                    run.shouldRunOffScreen = true;
                    myAnimation.enabled = false;
                    myAnimation.enabled = true;
                }
            } else if (currentCollidedTransform.name.Contains("powerup wave")) {
                MoveWaveAlongScreenBehavior wave = currentCollidedTransform.GetComponent<MoveWaveAlongScreenBehavior>();
                // Nothing happens until the wave has started. The teleport visuals appear and
                // poison is switched off, unless the poro is already being caught.
                if (wave.hasStartedWave) {
                    if (!hasBeenSqueezed && !hasStartedSqueeze) {
                        teleportBaseMesh.enabled = true;
                        teleportBaseAnimator.Play("teleport_base");
                        teleportBeamMesh.enabled = true;
                        teleportBeamAnimator.Play("teleport_beam_appear");
                        poison.enabled = false;
                        PoisonPoroCloudBehavior cloud = poison.poisonCloud;
                        if (cloud != null) {
                            cloud.isOn = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only leaving a "poro hit box" re-arms bumping. Leaving the bump hit box does not clear
    /// hasCollided.
    /// </summary>
    private void OnTriggerExit(Collider trig) {
        if (trig.name.Contains("poro hit box")) {
            hasCollided = false;
        }
    }

    /// <summary>
    /// Unsubscribes first so later clips on the same animator do not call this again. The shield
    /// then goes idle, stops holding its position and moves to a point relative to the player. With
    /// distanceToAdd = 0.5 the destination offset is (-2.5, 0, 0).
    /// </summary>
    private void OnShieldBumpAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        animator.AnimationCompleted -= OnShieldBumpAnimationComplete;
        animator.Play("stand_behind_braum_idle");
        animator.gameObject.GetComponent<StayInPositionRelativeToTargetBehavior>().enabled = false;
        MoveToPositionRelativeToTargetBehavior itWentBoom = animator.gameObject.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        itWentBoom.target = playerTransform;
        itWentBoom.relativeDestination = new Vector3(-2 - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, 0, 0);
        itWentBoom.OnArrival += OnShieldMoveComplete;
        itWentBoom.enabled = true;
    }

    /// <summary>
    /// Unsubscribes and returns the shield object to the "standBehindBraum" pool once it arrives.
    /// </summary>
    private void OnShieldMoveComplete(GameObject e) {
        e.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnShieldMoveComplete;
        PrefabManager.instance.ObjectPool("standBehindBraum").Unspawn(e);
    }
    #endregion

    #region Sequences
    /// <summary>
    /// Does nothing while the poro is running off screen or coming back from a revive. Otherwise it
    /// removes one layer each of armor, ice and shield, but only when the barrier is down or the
    /// player can grab magic. It then bumps the lane.
    /// </summary>
    private void ExecuteBumpSequence(int lane, bool overridePositioning, bool addMustaches) {
        if (!run.isRunningOffScreen && !run.isComingBackFromRevive) {
            if (armor.enabled) {
                if (!barrier.isActive || UpgradeManager.instance.canGrabMagic) {
                    GameObject topArmor = armor.topArmor;
                    // Only removes a top armor piece that actually exists. The stat and event are
                    // counted only in that case, and the same holds for ice below.
                    if (topArmor != null) {
                        armor.RemoveTopArmor();
                        armor.DestroyArmor(topArmor);
                        StatisticsManager.IncrementStatistic(StatisticsManager.numArmorsBumpedOffKey);
                        EventManager.instance.QueueEvent(new ArmorBumpedOffEvent());
                    }
                }
            }
            if (ice.enabled) {
                if (!barrier.isActive || UpgradeManager.instance.canGrabMagic) {
                    GameObject iceObj = ice.ice;
                    if (iceObj != null) {
                        ice.DestroyIce();
                        StatisticsManager.IncrementStatistic(StatisticsManager.numIceBumpedOffKey);
                        EventManager.instance.QueueEvent(new IceBumpedOffEvent());
                    }
                }
            }
            if (shield.enabled) {
                if (!barrier.isActive || UpgradeManager.instance.canGrabMagic) {
                    GameObject botShield = shield.topShield;
                    if (botShield != null) {
                        shield.RemoveTopShield();
                        shield.DestroyShield(botShield);
                    }
                }
            }
            BumpPoros(lane, overridePositioning, addMustaches);
            // After the game is over the lane is still bumped, but no animation, stats or
            // PoroBumpedEvent are produced.
            if (!EndGameBehavior.instance.gameIsOver) {
                PlayerAnimationController.instance.PlayChestBumpAnimation();
                SetBumpedStat();
                // Runs after BumpPoros, so the collected ids cover every pooled poro in the lane
                // whose bump behaviour is now enabled, whether it was just bumped or was already
                // returning.
                List<int> ids = new List<int>();
                List<GameObject> contents = LaneManager.instance.spawns[lane].laneContents;
                for (int i = 0; i < contents.Count; i++) {
                    PoroCollisionBehavior pcb = null;
                    if (contents[i].name.Contains("poro(Clone)")) {
                        pcb = contents[i].GetComponent<PoroCollisionBehavior>();
                    }
                    if (pcb != null && pcb.bump.enabled) {
                        ids.Add(pcb.iAmPoro.myOwnSpecialID);
                    }
                }
                EventManager.instance.QueueEvent(new PoroBumpedEvent(lane, iAmPoro.poroType, ids));
            }
            // Counts bumps for the tutorial only after it has shown its left step.
            if (TutorialSequenceBehavior.instance.enabled && TutorialSequenceBehavior.instance.hasShownLeft) {
                TutorialSequenceBehavior.instance.numBumps++;
            }
        }
    }

    /// <summary>
    /// Each bump raises the lane's arm return adjustment by a fixed step, up to a cap. For example,
    /// with a step of 0.1 and a cap of 0.3, the values go 0.2, 0.3, 0.3. It then asks every object
    /// in the lane to handle the bump, and each object in laneContents must carry this component.
    /// </summary>
    public void BumpPoros(int lane, bool overridePositioning, bool addMustaches, float additionalOffset = 0) {
        SpawnManager spawn = LaneManager.instance.spawns[lane];
        spawn.armReturnTimeAdjustment += Constants.instance.RETURN_TIME_ADJUSTMENT;
        if (spawn.armReturnTimeAdjustment > Constants.instance.MAX_RETURN_TIME_ADJUSTMENT) {
            spawn.armReturnTimeAdjustment = Constants.instance.MAX_RETURN_TIME_ADJUSTMENT;
        }
        List<GameObject> contents = LaneManager.instance.spawns[lane].laneContents;
        RunBackToRightSideBehavior l_poroBeingBumped = null;
        int l_poroBeingBumpedIndex = -1;
        // Starts at index 1, so the lane's first entry is never chosen as the reference. The first
        // poro already moving back becomes the reference that HandleBumpingHelper uses to space
        // the others.
        for (int i = 1; i < contents.Count; i++) {
            if (contents[i].name.Contains("poro")) {
                RunBackToRightSideBehavior scan = contents[i].GetComponent<RunBackToRightSideBehavior>();
                if (scan.enabled) {
                    l_poroBeingBumped = scan;
                    l_poroBeingBumpedIndex = i;
                    break;
                }
            }
        }
        for (int i = 0; i < contents.Count; i++) {
            // The colliding poro's transform is passed as the source, and a poro with no reference
            // measures its bump distance from it.
            contents[i].GetComponent<PoroCollisionBehavior>().HandleBumping(overridePositioning, spawn, i, myTransform, additionalOffset, addMustaches, l_poroBeingBumped, l_poroBeingBumpedIndex);
        }
    }

    /// <summary>
    /// Runs once per life because of hasStartedSqueeze. wasGlittering must be read from snax before
    /// snax is disabled a few lines later. Movement behaviours are turned off before the poro is
    /// reparented to the grab transform at the champion's local grab position.
    /// </summary>
    public override void PrepSqueeze(Transform grab) {
        if (!hasStartedSqueeze) {
            hasStartedSqueeze = true;
            myAnimation.enabled = true;
            myAnimation.startSqueeze = true;
            // A flung poro caught before it hits the ground raises its own event.
            if (flung.enabled) {
                if (!flung.hasHitGround) {
                    EventManager.instance.QueueEvent(new CaughtFlungPoroInAirEvent());
                }
            }
            wasGlittering = snax.enabled;
            bump.enabled = false;
            run.enabled = false;
            oscillation.enabled = false;
            fat.enabled = false;
            flung.enabled = false;
            snax.enabled = false;
            shadow.followParent = false;
            shadow.followBlitz = true;
            myTransform.parent = grab;
            myTransform.localPosition = ChampionManager.instance.LocalGrabPosition();
            SetCaughtStat();
            adjustZ.enabled = false;
            Transform minion = myTransform.FindChildRecursive("minion(Clone)");
            if (minion != null) {
                Transform sp = minion.FindChild("sprite");
                sp.GetComponent<MinionSpriteAnimationBehavior>().enabled = false;
                sp.GetComponent<tk2dSpriteAnimator>().Play("grabbed");
                if (BossManager.instance.currentBoss == Enums.BossType.BaronNashor) {
                    // On the Baron Nashor boss, minionInAir is set when numSmallHitsTaken - 1 <=
                    // 0. For example, 1 hit gives 0 and sets the flag, and 2 hits gives 1 and does
                    // not. The cast requires currentManager to be a BaronNasherBossManager
                    // whenever this boss is active.
                    if ((((BaronNasherBossManager) BossManager.instance.currentManager).numSmallHitsTaken - 1) <= 0) {
                        minionInAir = true;
                    }
                }
            }
            iAmPoro.SetScoreAndGoldValues(true);
            poison.enabled = false;
            pirate.shouldSpawnCoins = false;
            // The caught event reports that the catch did not come from a powerup. DestroyPoro
            // sends its own event only for poros that were never pulled.
            EventManager.instance.QueueEvent(new PoroCaughtEvent(moveToLane.currentLane, poroType, mustache.enabled, wasGlittering, false));
        }
    }

    /// <summary>
    /// Needs PrepSqueeze to have run first and runs only once.
    /// </summary>
    public override void SqueezeSelf() {
        if (hasStartedSqueeze && !hasBeenSqueezed) {
            hasBeenSqueezed = true;
            myAnimation.finishSqueeze = true;
            fat.enabled = false;
            mage.EndSelf();
            // The happy sound is tried only when the caught count is a multiple of 10. For
            // example, 20 plays it and 21 does not.
            bool happyPoro = PoroManager.instance.numPorosCaught % 10 == 0;
            if (happyPoro) {
                PlayPoroCaughtSound();
            }
        }
    }

    /// <summary>
    /// Plays nothing while any of the six happy sounds is still playing, so they never overlap.
    /// </summary>
    private void PlayPoroCaughtSound() {
        bool h1 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_1_SOUND);
        bool h2 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_2_SOUND);
        bool h3 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_3_SOUND);
        bool h4 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_4_SOUND);
        bool h5 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_5_SOUND);
        bool h6 = BPRSoundManager.instance.SoundIsPlaying(Constants.instance.PORO_HAPPY_6_SOUND);
        if (!(h1 || h2 || h3 || h4 || h5 || h6)) {
            // The integer overload of Random.Range excludes its upper bound, so random is 1 to 6,
            // and 1 keeps the default first sound.
            int random = UnityEngine.Random.Range(1, 7);
            string s = Constants.instance.PORO_HAPPY_1_SOUND;
            switch (random) {
                case 2:
                    s = Constants.instance.PORO_HAPPY_2_SOUND;
                    break;
                case 3:
                    s = Constants.instance.PORO_HAPPY_3_SOUND;
                    break;
                case 4:
                    s = Constants.instance.PORO_HAPPY_4_SOUND;
                    break;
                case 5:
                    s = Constants.instance.PORO_HAPPY_5_SOUND;
                    break;
                case 6:
                    s = Constants.instance.PORO_HAPPY_6_SOUND;
                    break;
            }
            BPRSoundManager.instance.PlaySound(s);
        }
    }

    /// <summary>
    /// Gold is doubled for a poro that was glittering when caught, so a goldValue of 5 gives 10.
    /// There is no once-only guard here. DestroyPoro calls this only when hasBeenPulled is false,
    /// and hasBeenPulled then stops CheckCollision from stuffing the poro again.
    /// </summary>
    public override void PullSelf(bool fromPowerup = false) {
        int g = iAmPoro.goldValue * (wasGlittering ? 2 : 1);
        CurrencyManager.instance.currentGold += g;
        if (fromPowerup) {
            PowerupComboManager.instance.IncreaseCombo(g, true);
        }
        myAnimation.startPull = true;
        fat.enabled = false;
        hasBeenPulled = true;
    }

    /// <summary>
    /// Disabling the box collider ends all further trigger calls, so the stuff happens once. The
    /// poro is then attached to the lantern, the bowl or the player itself, chosen by substrings of
    /// the player's name.
    /// </summary>
    public void StuffPoro() {
        myAnimation.startStuff = true;
        box.enabled = false;
        myTransform.parent = null;
        shadow.followParent = true;
        shadow.followBlitz = true;
        moveToLane.enabled = false;
        adjustZ.enabled = false;
        fat.enabled = false;
        if (playerTransform.name.Contains("thresh")) {
            Transform lantern = playerTransform.FindChildRecursive("lantern");
            myTransform.position = lantern.position + new Vector3(-0.06f, -0.13430431f, -0.00001f);
            myTransform.parent = lantern;
        } else if (playerTransform.name.Contains("nautilus")) {
            Transform bowl = playerTransform.FindChildRecursive("bowl");
            myTransform.position = bowl.position + new Vector3(-0.006353f, 0.05628431f, -0.00001f);
            myTransform.parent = bowl;
            if (!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.NAUTILUS_CAPTURE_SOUND)) {
                BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_CAPTURE_SOUND);
            }
        } else {
            myTransform.position = new Vector3(playerTransform.position.x + (playerTransform.name.Contains("piltover") ? 0.11f : 0.09f), playerTransform.position.y + (playerTransform.name.Contains("goalkeeper") ? 0.12f : 0.14f), playerTransform.position.z - 0.000025f);
            myTransform.parent = playerTransform;
            if (playerTransform.name.Contains("arcade")) {
                myTransform.localPosition = new Vector3(0.125f, 0.17f, -0.00003f);
            }
        }
        // A minion carried by this poro is released back to its own movement and hit box. It
        // either starts a new uppercut animation or joins the list already being punched.
        Transform minion = myTransform.FindChildRecursive("minion(Clone)");
        if (minion != null) {
            minion.parent = null;
            minion.GetComponent<RemovePastBoundaryBehavior>().enabled = true;
            minion.GetComponent<RunAlongTrackBehavior>().enabled = true;
            minion.FindChild("minion hit box").GetComponent<BoxCollider>().enabled = true;
            if (playerTransform.name.Contains("nautilus")) {
                minion.position = new Vector3(playerTransform.position.x + (playerTransform.name.Contains("piltover") ? 0.11f : 0.09f), playerTransform.position.y + 0.24f, playerTransform.position.z - 0.025f);
            }
            if (PlayerAnimationController.instance.objectsBeingPunched == null || PlayerAnimationController.instance.objectsBeingPunched.Count <= 0) {
                List<GameObject> temp = new List<GameObject>();
                temp.Add(minion.gameObject);
                PlayerAnimationController.instance.PlayBossUppercutAnimation(temp);
            } else {
                PlayerAnimationController.instance.objectsBeingPunched.Add(minion.gameObject);
            }
            TossedMinionMovementBehavior tmmb = minion.GetComponent<TossedMinionMovementBehavior>();
            // Each added minion is pushed further out. A punch list of 1 gives factor 1, 2 gives
            // 3, and 3 gives 5.
            tmmb.horizontalOffsetFactor = 1 + 2 * (PlayerAnimationController.instance.objectsBeingPunched.Count - 1);
            tmmb.enabled = true;
        }
    }

    /// <summary>
    /// Finishes a poro whatever path brought it here. A poro never pulled gets its gold, caught
    /// event and stat here. It then leaves its lane, and the lane respawns when empty unless the
    /// call came from a powerup.
    /// </summary>
    public void DestroyPoro(bool fromPowerup = false) {
        myTransform.parent = null;
        int laneIndex = moveToLane.currentLane;
        if (!hasBeenPulled) {
            PullSelf(fromPowerup);
            EventManager.instance.QueueEvent(new PoroCaughtEvent(laneIndex, poroType, mustache.enabled, wasGlittering, fromPowerup));
            SetCaughtStat();
            if (fromPowerup) {
                EventManager.instance.QueueEvent(new PoroTeleportedEvent());
            }
        }
        // The lane index is read before the flags are reset and the object is unspawned.
        SpawnManager spawn = LaneManager.instance.spawns[laneIndex];
        spawn.laneContents.Remove(gameObject);
        if (!fromPowerup && spawn.laneContents.Count <= 0) {
            spawn.SpawnNewRow(false, true, false);
        }
        barrier.ActivateSelf(false);
        armor.enabled = false;
        fat.enabled = false;
        hasCollided = false;
        hasStartedSqueeze = false;
        hasBeenPulled = false;
        PoisonPoroCloudBehavior cloud = poison.poisonCloud;
        // A poro whose poison cloud is still on slows the player, unless a powerup removed it.
        // Switching the slow off and on again restarts it with poisonSlowTime.
        if (cloud != null && cloud.isOn) {
            cloud.isOn = false;
            if (!fromPowerup) {
                playerSlow.enabled = false;
                playerSlow.timeToSlowFor = poisonSlowTime;
                playerSlow.enabled = true;
                EventManager.instance.QueueEvent(new PlayerHitPoisonEvent());
            }
        }
        moveToPosition.enabled = false;
        // Pooled poros are unspawned for reuse, and only poros without a pool are destroyed.
        if (pool != null) {
            pool.Unspawn(gameObject);
        } else {
            Destroy(gameObject);
        }

        // Subscribers run once and are then cleared, so handlers added in one life do not fire
        // again when the pooled object is reused.
        if (OnPoroCaught != null) {
            OnPoroCaught();
        }
        OnPoroCaught = null;
    }

    /// <summary>
    /// Maps the cached poroType to a stat key and a PoroManager counter. The minion variants count
    /// under their base colour. A type with no case logs an error and records nothing. Angel poros
    /// also queue their own event.
    /// </summary>
    private void SetCaughtStat() {
        string toIncrement = string.Empty;
        switch (poroType) {
            case Enums.SpecialPoroType.White:
            case Enums.SpecialPoroType.WhiteMinion:
                toIncrement = StatisticsManager.numWhitePorosCaughtKey;
                PoroManager.instance.whitePorosCaught++;
                break;
            case Enums.SpecialPoroType.Tan:
            case Enums.SpecialPoroType.TanMinion:
                toIncrement = StatisticsManager.numTanPorosCaughtKey;
                PoroManager.instance.tanPorosCaught++;
                break;
            case Enums.SpecialPoroType.Brown:
            case Enums.SpecialPoroType.BrownMinion:
                toIncrement = StatisticsManager.numBrownPorosCaughtKey;
                PoroManager.instance.brownPorosCaught++;
                break;
            case Enums.SpecialPoroType.WhiteGraffiti:
                toIncrement = StatisticsManager.numWhiteGraffitiPorosCaughtKey;
                PoroManager.instance.whiteGraffitiPorosCaught++;
                break;
            case Enums.SpecialPoroType.TanGraffiti:
                toIncrement = StatisticsManager.numTanGraffitiPorosCaughtKey;
                PoroManager.instance.tanGraffitiPorosCaught++;
                break;
            case Enums.SpecialPoroType.BrownGraffiti:
                toIncrement = StatisticsManager.numBrownGraffitiPorosCaughtKey;
                PoroManager.instance.brownGraffitiPorosCaught++;
                break;
            case Enums.SpecialPoroType.Armor:
                toIncrement = StatisticsManager.numArmoredPorosCaughtKey;
                PoroManager.instance.armoredPorosCaught++;
                break;
            case Enums.SpecialPoroType.Mage:
                toIncrement = StatisticsManager.numMagePorosCaughtKey;
                PoroManager.instance.magePorosCaught++;
                break;
            case Enums.SpecialPoroType.Fire:
                toIncrement = StatisticsManager.numFirePorosCaughtKey;
                PoroManager.instance.firePorosCaught++;
                break;
            case Enums.SpecialPoroType.Ghost:
                toIncrement = StatisticsManager.numGhostPorosCaughtKey;
                PoroManager.instance.ghostPorosCaught++;
                break;
            case Enums.SpecialPoroType.Pirate:
                toIncrement = StatisticsManager.numPiratePorosCaughtKey;
                PoroManager.instance.piratePorosCaught++;
                break;
            case Enums.SpecialPoroType.WarMage:
                toIncrement = StatisticsManager.numWarMagePorosCaughtKey;
                PoroManager.instance.warMagePorosCaught++;
                break;
            case Enums.SpecialPoroType.Trap:
                toIncrement = StatisticsManager.numTrapPorosCaughtKey;
                PoroManager.instance.trapPorosCaught++;
                break;
            case Enums.SpecialPoroType.Fat:
                toIncrement = StatisticsManager.numFatPorosCaughtKey;
                PoroManager.instance.fatPorosCaught++;
                break;
            case Enums.SpecialPoroType.Poison:
                toIncrement = StatisticsManager.numPoisonPorosCaughtKey;
                PoroManager.instance.poisonPorosCaught++;
                break;
            case Enums.SpecialPoroType.Angel:
                toIncrement = StatisticsManager.numAngelPorosCaughtKey;
                PoroManager.instance.angelPorosCaught++;
                break;
        }
        if (!string.IsNullOrEmpty(toIncrement)) {
            StatisticsManager.IncrementStatistic(toIncrement);
        } else {
            Debug.LogError("Huh??? speedType = " + speedType, gameObject);
        }
        if (poroType == Enums.SpecialPoroType.Angel) {
            EventManager.instance.QueueEvent(new AngelPoroCaughtEvent());
        }
    }

    /// <summary>
    /// Called once per bump sequence, by the poro that collided, so it counts rows, not poros.
    /// numRowsBumped goes up for every type.
    /// </summary>
    private void SetBumpedStat() {
        string toIncrement = string.Empty;
        switch (poroType) {
            case Enums.SpecialPoroType.White:
            case Enums.SpecialPoroType.WhiteMinion:
                toIncrement = StatisticsManager.numWhiteRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Tan:
            case Enums.SpecialPoroType.TanMinion:
                toIncrement = StatisticsManager.numTanRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Brown:
            case Enums.SpecialPoroType.BrownMinion:
                toIncrement = StatisticsManager.numBrownRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.WhiteGraffiti:
                toIncrement = StatisticsManager.numWhiteGraffitiRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.TanGraffiti:
                toIncrement = StatisticsManager.numTanGraffitiRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.BrownGraffiti:
                toIncrement = StatisticsManager.numBrownGraffitiRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Armor:
                toIncrement = StatisticsManager.numArmoredRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Mage:
                toIncrement = StatisticsManager.numMageRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Fire:
                toIncrement = StatisticsManager.numFireRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Ghost:
                toIncrement = StatisticsManager.numGhostRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Pirate:
                toIncrement = StatisticsManager.numPirateRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.WarMage:
                toIncrement = StatisticsManager.numWarMageRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Trap:
                toIncrement = StatisticsManager.numTrapRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Fat:
                toIncrement = StatisticsManager.numFatRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Poison:
                toIncrement = StatisticsManager.numPoisonRowsBumpedKey;
                break;
            case Enums.SpecialPoroType.Angel:
                toIncrement = StatisticsManager.numAngelRowsBumpedKey;
                break;
        }
        StatisticsManager.IncrementStatistic(toIncrement);
        PoroManager.instance.numRowsBumped++;
    }

    /// <summary>
    /// Removes the poro through a powerup. It sets score and gold, shows text and coins, and then
    /// calls DestroyPoro(true), which skips the lane respawn and the poison slow. After that, a
    /// pooled teleport beam is spawned at the beam child, follows the camera target and unspawns
    /// when its animation ends.
    /// </summary>
    public void PowerupDestruction() {
        iAmPoro.SetScoreAndGoldValues(false);
        myAnimation.CreateTextEffects(true);
        myAnimation.CreateCoins();
        DestroyPoro(true);
        barrier.ActivateSelf(false);
        mage.EndSelf();
        GameObject beam = PrefabManager.instance.ObjectPool("poroTeleportBeam").Spawn(myTransform.FindChild("teleport beam").position);
        FollowTargetScript fts = beam.GetComponent<FollowTargetScript>();
        fts.target = CameraManager.instance.cameraTarget;
        fts.enabled = true;
        beam.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
    }
    #endregion

    #region helpers
    /// <summary>
    /// Acts only on objects whose name contains "poro" and whose speed is not static. A poro is
    /// bumped when positioning is forced, when it has snax, or when its right edge (x + box center
    /// + half width) reaches the left edge of the player's bump box. For example, a poro at x 2
    /// with size 1 has its right edge at 2.5, and a player at x 0 with box center 1 and width 2 has
    /// its left edge at 0, so the poro is bumped.
    /// </summary>
    public void HandleBumping(bool overridePositioning, SpawnManager spawn, int i, Transform source, float additionalOffset, bool addMustaches, RunBackToRightSideBehavior l_poroBeingBumped, int l_poroBeingBumpedIndex) {
        if (gameObject.name.Contains("poro") && speedType != Enums.PoroSpeed.Static) {
            if (overridePositioning || snax.enabled || myTransform.position.x + box.center.x + (box.size.x / 2) >= playerTransform.position.x + playerBumpHitBoxCenter - playerBumpHitBoxWidth / 2) {
                HandleBumpingHelper(spawn, i, source, additionalOffset, addMustaches, l_poroBeingBumped, l_poroBeingBumpedIndex);
            }
		}
    }

    /// <summary>
    /// A poro already being caught just stops running and bumping. Otherwise running stops, and a
    /// poro not yet moving back gets a return offset. That offset is the reference poro's offset
    /// minus 0.35 per space between them, or its own distance from the source when there is no
    /// reference. For example, a reference offset of 3 with 2 spaces gives 2.3.
    /// </summary>
    private void HandleBumpingHelper(SpawnManager spawn, int i, Transform source, float additionalOffset, bool addMustaches, RunBackToRightSideBehavior l_poroBeingBumped, int l_poroBeingBumpedIndex) {
        if (!hasStartedSqueeze) {
            run.enabled = false;
            if (!bump.enabled) {
                if (l_poroBeingBumped != null) {
                    int numSpacesBetween = spawn.NumSpacesBetween(i, l_poroBeingBumpedIndex);
                    bump.destinationOffset = l_poroBeingBumped.destinationOffset - 0.35f * numSpacesBetween;
                } else {
                    bump.destinationOffset = myTransform.position.x - source.position.x;
                }
                // Any extra offset is added last. A non-zero extra offset also makes the return
                // speed independent of time.
                bump.destinationOffset += additionalOffset;
                bump.speedIndependentOfTime = additionalOffset != 0;
                bump.enabled = true;
            }
            // Pirate poros take a hit on every bump while the barrier is down or magic can be
            // grabbed, until they reach numHits.
            if (iAmPoro.poroType == Enums.SpecialPoroType.Pirate) {
                if (!barrier.isActive || UpgradeManager.instance.canGrabMagic) {
                    if (pirate.currentHits < pirate.numHits) {
                        pirate.HitPoro();
                    }
                }
            }
            if (addMustaches) {
                mustache.enabled = true;
            }
        } else {
            run.enabled = false;
            bump.enabled = false;
        }
    }
    #endregion

    #region Event
    /// <summary>
    /// Raised once in DestroyPoro and then cleared.
    /// </summary>
    public event EventHandler OnPoroCaught;

    public delegate void EventHandler();
    #endregion
}
