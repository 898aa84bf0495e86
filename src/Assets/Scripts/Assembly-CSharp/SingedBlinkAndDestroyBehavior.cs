/*
 * Plays Singed's defeat sequence. On enable it starts the boss blink for timeToBlinkFor seconds.
 * Once that time has passed, it spawns coin plumes once and hides the boss. It keeps hiding the
 * boss every tick until the poison trail's particles could have finished. It then disables itself,
 * and OnDisable returns the object to its pool and tears down the Singed pools.
 */
using UnityEngine;

public class SingedBlinkAndDestroyBehavior : MonoBehaviour {

    public float timeToBlinkFor;

    private float currentTime;
    private GameObjectPool pool;

    private bool hasDisappeared;

    private ParticleSystem poisonTrail;

    private SingedPunchedBodyMovementBehavior punchedMovement;

    private void Awake() {
        // The pool is looked up by the instance name with the "(Clone)" suffix removed. For
        // example, "singedBody(Clone)" looks up the pool "singedBody".
        pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
        poisonTrail = transform.FindChildRecursive("poison trail").GetComponent<ParticleSystem>();
        punchedMovement = GetComponent<SingedPunchedBodyMovementBehavior>();
    }

    private void OnEnable() {
        SingedAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);

        currentTime = 0;
        hasDisappeared = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (SingedBossManager.instance != null) {
            SingedBossManager.instance.isBeingHit = false;
        }
        if (SingedAnimationController.instance != null) {
            SingedAnimationController.instance.enabled = false;
        }
        if (pool != null) {
            pool.Unspawn(this.gameObject);
        }

        PrefabManager.instance.ClearPoolsForBundle("Singed");
        PrefabManager.instance.ObjectPool("reticle").DestroyPool();
        PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
    }

    /// <summary>
    /// The two branches split the time into a blink window and a hidden window. In the hidden
    /// window, HideSinged runs on every tick. Example: if blink is 2 s, startLifetime is 1 s and
    /// duration is 3 s, the boss is hidden from 2 s and the component disables itself at 6 s.
    /// </summary>
    private void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;
        if (!hasDisappeared) {
            if (currentTime >= timeToBlinkFor) {
                // This is set before the plumes are made, so MakeCoinPlumes runs only once per
                // enable.
                hasDisappeared = true;
                BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
                HideSinged();
            }
        } else {
            HideSinged();
            if (currentTime >= timeToBlinkFor + poisonTrail.startLifetime + poisonTrail.duration) {
                this.enabled = false;
            }
        }
    }

    private void HideSinged() {
        SingedAnimationController.instance.SetVisible(false);
        BossManager.instance.DefeatBoss();
        punchedMovement.enabled = false;
    }

}
