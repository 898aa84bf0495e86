/*
 * Times the wind-up before Singed throws a held poro. On enable it spawns a blinking reticle
 * through the fling behaviour, counts down on soft updates, then disables itself and enables the
 * fire step.
 */
using UnityEngine;

public class SingedChargeFlingBehavior : MonoBehaviour{

    public float timeToCharge;

    private SingedFlingBehavior fling;
    private SingedFireFlingBehavior fire;

    private float timeSpentCharging;

    private void Awake ()
    {
        fling = GetComponent <SingedFlingBehavior> ();
        fire = GetComponent <SingedFireFlingBehavior> ();
    }

    private void OnEnable ()
    {
        timeSpentCharging = timeToCharge;

        fling.MakeReticle ();
        fling.reticle.GetComponent <tk2dSpriteAnimator> ().Play ("reticle_blink");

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
            // The order matters here: the fire step only throws when this charge is already off.
            enabled = false;
            fire.enabled = true;
        }
    }
}
