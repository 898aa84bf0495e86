/*
 * Times the charge-up before one of Lulu's shots. While enabled, it plays the charge animation
 * chosen by the shooting behaviour's whimsy flag and counts down on soft-pause updates.
 */
using UnityEngine;

public class LuluChargeWhimsyShotBehavior : MonoBehaviour{

    public float timeToCharge;

    private LuluWhimsyShootingBehavior whimsy;
    private LuluFireWhimsyShotBehavior shot;

    private float timeSpentCharging;

    private void Awake ()
    {
        whimsy = GetComponent <LuluWhimsyShootingBehavior> ();
        shot = GetComponent <LuluFireWhimsyShotBehavior> ();
    }

    private void OnEnable ()
    {
        timeSpentCharging = timeToCharge;

        LuluAnimationController.instance.PlayChargeWhimsyAnimation (whimsy.shouldFireWhimsy);

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        timeSpentCharging -= Time.deltaTime;
        if (timeSpentCharging <= 0f){
            // Disabling this component first matters, because the fire behaviour only spawns a
            // projectile once the charge is no longer enabled.
            enabled = false;
            shot.enabled = true;
        }
    }
}
