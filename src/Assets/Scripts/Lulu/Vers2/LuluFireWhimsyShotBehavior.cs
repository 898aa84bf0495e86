/*
 * Fires one Lulu projectile when the charge step hands over, then lets Lulu follow the player for
 * timeToHavePixFire seconds before it gives the shot loop back to the shooting behaviour. The
 * shooting behaviour's whimsy flag picks between the whimsy pool and the stun pool.
 */
using UnityEngine;

public class LuluFireWhimsyShotBehavior : MonoBehaviour{

    public float timeToHavePixFire;

    private Transform myTransform;

    private Transform playerTransform;

    private GameObjectPool whimsyShotPool;

    private GameObjectPool stunShotPool;

    private LuluWhimsyShootingBehavior shooting;
    private LuluChargeWhimsyShotBehavior charge;

    private FollowPlayerBehavior follow;

    private float currentTime;

    private void Awake ()
    {
        myTransform = transform;

        playerTransform = ChampionManager.instance.playerTransform;

        whimsyShotPool = PrefabManager.instance.ObjectPool ("whimsyShot");
        stunShotPool = PrefabManager.instance.ObjectPool ("luluStunProjectile");

        shooting = GetComponent <LuluWhimsyShootingBehavior> ();
        charge = GetComponent <LuluChargeWhimsyShotBehavior> ();
        follow = GetComponent <FollowPlayerBehavior> ();
    }

    private void OnEnable ()
    {
        // The projectile is skipped while the charge step is still enabled or Lulu is being hit.
        // The animation, following and timer still run, so the shot loop keeps going.
        if (!charge.enabled && !LuluBossManager.instance.isBeingHit){
            bool lookingRight = (myTransform.position.x < playerTransform.position.x);
            
            GameObjectPool shotPool = (shooting.shouldFireWhimsy) ? whimsyShotPool : stunShotPool;

            GameObject shot = shotPool.Spawn (myTransform.position);
            // Lulu faces right when the player is further right. The spawn is offset half a unit
            // toward the player's side and slightly upward.
            shot.transform.Translate (0.5f * (lookingRight ? 1 : -1), 0.125f, 0f);
            MissileMovementBehavior missile = shot.GetComponent <MissileMovementBehavior> ();
            // The missile is toggled off and on around the speed change, so any Unity OnEnable
            // logic it has runs again with the new value. The speed is negative when the player is
            // to the right and positive otherwise.
            missile.enabled = false;
            missile.speed = Mathf.Abs (missile.speed) * (lookingRight ? -1 : 1);
            missile.enabled = true;
        }

        LuluAnimationController.instance.PlayFireWhimsyAnimation ();

        follow.enabled = true;
        currentTime = 0f;

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate (GameObject e)
    {
        currentTime += Time.deltaTime;
        if (currentTime >= timeToHavePixFire){
            follow.enabled = false;
            // Setting this flag lets the shooting behaviour start its next tracking round on its
            // next soft update.
            shooting.ableToPerformShot = true;
            enabled = false;
        }
    }

}
