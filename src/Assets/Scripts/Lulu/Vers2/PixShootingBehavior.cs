/*
 * Makes the pix fire a burst of shots while its parent Lulu follows the player. It enables the
 * pix's fire behaviour once per interval. After numTimesToShoot shots, it lets Lulu's shooting
 * behaviour start its next round and disables itself.
 */
using UnityEngine;

public class PixShootingBehavior : MonoBehaviour{

    public int numTimesToShoot;

    public float timeBetweenShots;

    private PixFireShotBehavior shoot;

    private LuluWhimsyShootingBehavior luluShooting;

    private FollowPlayerBehavior follow;

    private int numTimesShot;

    private float currentTime;

    private void Awake ()
    {
        shoot = GetComponent <PixFireShotBehavior> ();
    }

    private void OnEnable ()
    {
        // The parent's components are cached on the first enable, so the pix must already be a
        // child of Lulu by then.
        if (follow == null){
            follow = transform.parent.GetComponent <FollowPlayerBehavior> ();
        }
        if (luluShooting == null){
            luluShooting = transform.parent.GetComponent <LuluWhimsyShootingBehavior> ();
        }

        numTimesShot = 0;
        currentTime = 0f;

        shoot.enabled = false;
        follow.enabled = true;

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

        if (shoot != null){
            shoot.enabled = false;
        }
        if (follow != null){
            follow.enabled = false;
        }
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        // Shot n fires once the elapsed time reaches n times the interval, so the first shot fires
        // on the first update. For example, with 0.5 s spacing, shots fire at 0, 0.5 and 1.0 s.
        if (currentTime >= timeBetweenShots * numTimesShot){
            shoot.enabled = true;

            numTimesShot++;
            if (numTimesShot >= numTimesToShoot){
                luluShooting.ableToPerformShot = true;
                enabled = false;
            }
        }
    }

}
