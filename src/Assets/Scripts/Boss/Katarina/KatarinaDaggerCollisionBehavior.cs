/*
 * Makes a dagger stun the player on its first contact with a "projectile hit box" trigger. On that
 * contact it stops the dagger's flight, lets it unspawn after its animation and queues a boss-hit
 * event.
 */
using UnityEngine;

public class KatarinaDaggerCollisionBehavior : MonoBehaviour {

    private MissileMovementBehavior movement;
    private UnspawnAfterAnimationCompleteBehavior unspawn;
    private bool hasCollided;
    private StunnedBehavior stun;

    // Use this for initialization
    void Awake() {
        movement = GetComponent<MissileMovementBehavior>();
        unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
        stun = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
    }

    /// <summary>
    /// Cleared each time the object becomes active, so every activation can land exactly one hit.
    /// </summary>
    void OnEnable() {
        hasCollided = false;
    }

    void OnTriggerEnter(Collider trig) {
        if (trig.name.Contains("projectile hit box") && !hasCollided) {
            stun.enabled = true;
            movement.enabled = false;
            unspawn.enabled = true;
            hasCollided = true;
            EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
        }
    }
}
