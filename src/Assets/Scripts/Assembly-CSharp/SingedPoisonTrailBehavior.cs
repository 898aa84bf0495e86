/*
 * Runs the poison trail attack. On enable it moves Singed to a lane next to the player, without a
 * trail. On arrival it picks an end lane across the field. It makes the lane move take exactly the
 * trail's duration and starts the particle system. While the trail runs, it spawns evenly timed
 * hit boxes that follow the particles. Once the last particles could have expired, plus a wait, it
 * asks the boss manager for the next action and disables itself.
 */
using UnityEngine;

public class SingedPoisonTrailBehavior : MonoBehaviour {

    public int numHitBoxes;
    public float timeToWaitAfterTrailDisable;

    private Transform myTransform;
    private Transform trailTransform;
    private ParticleSystem trail;
    private MoveToLaneBehavior moveToLane;
    private float originalMoveDuration;
    private GameObjectPool hitBoxPool;

    private Transform playerTransform;
    private PlayerMovementBehavior playerMovement;

    private float currentTime;
    private bool hasStartedSystem;

    private int startLane;
    /// <summary>
    /// This is chosen in OnDestLaneArrival and is compared with startLane to give the hit boxes
    /// their direction.
    /// </summary>
    private int endLane;

    private int numHitBoxesMade;

    private int minLane;
    private int maxLane;

    private void Awake() {
        myTransform = transform;

        trailTransform = myTransform.Find("sprites/poison trail");
        trail = trailTransform.GetComponent<ParticleSystem>();
        moveToLane = GetComponent<MoveToLaneBehavior>();
        originalMoveDuration = moveToLane.timeToArriveAtDestinationLane;
        hitBoxPool = PrefabManager.instance.ObjectPool("singedPoisonTrailHitBox");

        playerTransform = ChampionManager.instance.playerTransform;
        playerMovement = playerTransform.GetComponent<PlayerMovementBehavior>();

        // Awake leaves the trail stopped so nothing is emitted before the first arrival.
        SetSystem(false);
    }

    private void OnEnable() {
        currentTime = 0;
        hasStartedSystem = false;

        int playerLane = LaneManager.instance.ClosestLaneIndexToObject(ChampionManager.instance.playerTransform, 0, false);
        // make sure that trail isn't in the same lane as player
        minLane = 1;
        maxLane = 5;
        GameObject[] underConstructionSigns = GameObject.FindGameObjectsWithTag("underConstructionSign");
        if (underConstructionSigns.Length > 0) {
            minLane = 2;
        }

        // The start lane is one lane off the player, and the side depends on the player's last
        // direction. Example: player lane 1 with last direction down gives lane 2. Player lane 1
        // with last direction up gives clamp(0, 1, 5) = 1.
        startLane = Mathf.Clamp(playerLane + (playerMovement.lastDirectionWasUp ? -1 : 1), minLane, maxLane);

        moveToLane.currentLane = startLane;
        moveToLane.forceMovement = true;
        moveToLane.overrideJump = true;
        moveToLane.overrideAdjustZ = true;
        // The arrival handler is subscribed here and removes itself, so only the first arrival
        // starts the trail.
        moveToLane.OnArrival += OnDestLaneArrival;

        // hasStartedSystem is false until arrival, so SoftUpdate does nothing during the move to
        // the start lane.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);

        if (trail != null) {
            SetSystem(false);
        }
        if (moveToLane != null) {
            // The lane mover's arrival time is restored because OnDestLaneArrival overwrites it
            // with the trail duration.
            moveToLane.timeToArriveAtDestinationLane = originalMoveDuration;
        }
    }

    private void OnDestLaneArrival(GameObject e) {
        moveToLane.OnArrival -= OnDestLaneArrival;

        // The end lane mirrors the start lane across the middle: 2 to 4 and 4 to 2. Lanes 1 and 5
        // go to 3. Lane 3 goes to minLane or maxLane depending on the player's last direction.
        switch (startLane) {
            case 2:
                endLane = 4;
                break;
            case 3:
                endLane = playerMovement.lastDirectionWasUp ? minLane : maxLane;
                break;
            case 4:
                endLane = 2;
                break;
            default:
                endLane = 3;
                break;
        }
        // Matching the move time to the emission duration makes the trail sweep the whole way
        // between the lanes.
        moveToLane.timeToArriveAtDestinationLane = trail.duration;
        moveToLane.currentLane = endLane;
        moveToLane.overrideAdjustZ = true;

        SetSystem(true);
    }

    private void SoftUpdate(GameObject dispatcher) {
        if (hasStartedSystem) {
            currentTime += Time.deltaTime;

            // The buffer is reallocated each tick to match the current particle count.
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[trail.particleCount];
            trail.GetParticles(particles);

            for (int i = 0; i < particles.Length; i++) {
                // For the first 0.15 s, every particle is pinned to the emitter.
                if (currentTime < 0.15f) {
                    particles[i].position = trailTransform.position;
                }
            }

            trail.SetParticles(particles, particles.Length);

            // At most one hit box is made per tick, at (k + 0.5) * duration / numHitBoxes.
            // Example: with a duration of 2 and 4 boxes, they appear at 0.25, 0.75, 1.25 and 1.75
            // s.
            if (numHitBoxesMade < numHitBoxes && currentTime >= (numHitBoxesMade + 0.5f) * (trail.duration / numHitBoxes)) {
                GameObject hitBox = hitBoxPool.Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);

                hitBox.transform.position = trailTransform.position;
                Rigidbody hitBoxRigidbody = hitBox.GetComponent<Rigidbody>();
                // The box takes the first particle's velocity so it drifts with the trail.
                hitBoxRigidbody.velocity = particles[0].velocity;

                UnspawnAfterTimeBehavior unspawnAfter = hitBox.GetComponent<UnspawnAfterTimeBehavior>();
                // The component is disabled, configured and re-enabled so its OnDisable and
                // OnEnable run again with the new values.
                unspawnAfter.enabled = false;
                unspawnAfter.time = trail.startLifetime;
                unspawnAfter.enabled = true;

                SingedPoisonTrailHitBoxExpansionBehavior expansion = hitBox.GetComponent<SingedPoisonTrailHitBoxExpansionBehavior>();
                expansion.enabled = false;
                // A per-box offset of 0.02 s staggers the boxes' resize checks.
                expansion.checkOffset = 0.02f * numHitBoxesMade;
                expansion.trail = trail;
                expansion.isTravellingUpwards = endLane < startLane;
                expansion.enabled = true;

                numHitBoxesMade++;
            }

            // The attack ends once emission has stopped and the last particle could have died,
            // plus timeToWaitAfterTrailDisable.
            if (currentTime >= trail.duration + trail.startLifetime + timeToWaitAfterTrailDisable) {
                SingedBossManager.instance.SetNewAction();
                this.enabled = false;
            }
        }
    }

    /// <summary>
    /// Starting leaves an emptied, playing system with emission on, resets the hit box counter and
    /// plays the trail sound. Stopping happens only if the system is not already stopped, so the
    /// sound is stopped at most once per run.
    /// </summary>
    private void SetSystem(bool start) {
        if (start) {
            trail.Clear();
            trail.Stop();
            trail.Clear();
            trail.enableEmission = true;
            trail.Play();
            trail.Clear();

            hasStartedSystem = true;
            numHitBoxesMade = 0;

            BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_POISON_TRAIL_SOUND, 0.125f);
        } else {
            if (!trail.isStopped) {
                trail.Stop();
                BPRSoundManager.instance.StopSound(Constants.instance.SINGED_POISON_TRAIL_SOUND, 0);
            }
        }
    }

}
