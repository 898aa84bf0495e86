/*
 * Turns a projectile hitting the player into a stun. The projectile plays a sound and spawns a hit
 * effect that follows the camera target. It then returns itself to its own pool and queues a
 * boss-hit event.
 */
using UnityEngine;

public class LuluStunProjectileCollisionBehavior : MonoBehaviour {

    private GameObjectPool myPool;
    private GameObjectPool hitPool;
    private Transform myTransform;
    private Transform playerTransform;
    private Transform targetTransform;
    private WhimsyTransformBehavior playerWhimsy;

    void Awake() {
        PrefabManager manager = PrefabManager.instance;
        // The pool key is the object's name with "(Clone)" removed, so instantiated copies find
        // the pool they came from.
        myPool = manager.ObjectPool(name.Replace("(Clone)", string.Empty));
        hitPool = manager.ObjectPool("luluStunProjectileHit");
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        targetTransform = CameraManager.instance.cameraTarget;
        playerWhimsy = ChampionManager.instance.player.GetComponent<WhimsyTransformBehavior>();
    }

    void OnTriggerEnter(Collider trig) {
        // While the whimsy component is enabled, only names containing "cupcake projectile hit
        // box" match. Otherwise any name containing "projectile hit box" matches, including the
        // cupcake one.
        if (trig.name.Contains((playerWhimsy.enabled ? "cupcake " : string.Empty) + "projectile hit box")) {
            trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
            BPRSoundManager.instance.PlaySound(Constants.instance.LULU_LAUGH_SOUND, .75f);
            GameObject hit = hitPool.Spawn(myTransform.position, Quaternion.identity);
            // The effect is offset .2 toward the player's side (+x if the projectile is left of
            // the player, -x otherwise) and moved -3 in z.
            hit.transform.Translate(.2f * (myTransform.position.x < playerTransform.position.x ? 1 : -1), 0f, -3f);
            FollowTargetScript script = hit.GetComponent<FollowTargetScript>();
            script.target = targetTransform;
            script.enabled = true;
            hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
            // The projectile is unspawned before the event is queued, so it cannot hit twice.
            myPool.Unspawn(gameObject);
            EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
        }
    }
}
