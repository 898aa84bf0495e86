/*
 * Handles the ray touching a "laser beam hit box". It keeps one hit effect alive while contact
 * lasts and restarts its animation on each entry. While the player's hit box stays inside, the
 * stun is retriggered and a boss-hit event is queued every physics step. On exit the effect is
 * allowed to unspawn.
 */
using UnityEngine;

public class LifeformDisintegrationRayCollisionBehavior : MonoBehaviour {
    public float timeToSlowFor;
    public float verticalSlowFactor;
    public float horizontalSlowFactor;

    private StunnedBehavior stun;
    /// <summary>
    /// This is the single effect reused across entries; a new one is spawned only when there is
    /// none or it has gone inactive.
    /// </summary>
    private GameObject hitEffect;
    private GameObjectPool hitEffectPool;

    // Use this for initialization
    void Awake() {
        stun = ChampionManager.instance.player.GetComponent<StunnedBehavior>();
        hitEffectPool = PrefabManager.instance.ObjectPool("lifeformDisintegrationRayHitEffect");
    }

    void OnTriggerEnter(Collider trig) {
        if (trig.name == "laser beam hit box") {
            if (hitEffect == null || !hitEffect.activeSelf) {
                Transform trigTransform = trig.transform;
                hitEffect = hitEffectPool.Spawn(trigTransform.position, Quaternion.identity);
                hitEffect.transform.Translate(0, 0, 0);
                FollowTargetScript script = hitEffect.GetComponent<FollowTargetScript>();
                script.target = trigTransform;
                script.enabled = true;
            }
            // Unspawning is held off so the effect persists while the ray is still touching;
            // DestroyHitEffect enables it again.
            hitEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
            hitEffect.GetComponent<tk2dSpriteAnimator>().PlayFrom("lifeform_disintegration_ray_hit", 0f);
        }
    }

    void OnTriggerStay(Collider trig) {
        if (trig.name == "laser beam hit box") {
            Transform trigParent = trig.transform.parent;
            // Only the player's own hit box, identified by its parent's name, is stunned.
            if (trigParent.name == ChampionManager.instance.player.name) {
                // Toggling off and on makes the stun's enable handling run again on each physics
                // step of overlap.
                stun.enabled = false;
                stun.enabled = true;
                EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
            }
        }
    }

    void OnTriggerExit(Collider trig) {
        if (trig.name == "laser beam hit box") {
            DestroyHitEffect();
        }
    }

    public void DestroyHitEffect() {
        // Enabling the component lets the effect unspawn when its animation completes, rather than
        // removing it immediately.
        if (hitEffect != null && !hitEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled) {
            hitEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
        }
    }
}
