/*
 * Runs Lulu's shooting sequence as a loop shared with the charge and fire behaviours. While
 * ableToPerformShot is set, it follows the player for a shortened time, then enables the charge
 * step and clears the flag. The fire step sets the flag again when it finishes. After
 * numTimesToShoot rounds it waits, asks the boss manager for a new action and disables itself.
 */
using UnityEngine;

public class LuluWhimsyShootingBehavior : MonoBehaviour{

    public int numTimesToShoot;

    public float timeToTrack;

    public float followSpeed;

    public float timeToWaitAfterShots;

    [HideInInspector]
    public bool ableToPerformShot;

    [HideInInspector]
    public bool shouldFireWhimsy;

    public float modifier;
    private float modifiedTimeToTrack;
    
    private FollowPlayerBehavior follow;
    private LuluChargeWhimsyShotBehavior charge;

    private int numTimesShot;

    private float currentTimeTracked;
    private float currentTimeWaiting;

    private WhimsyTransformBehavior playerWhimsy;

    private void Awake ()
    {
        follow = GetComponent <FollowPlayerBehavior> ();
        charge = GetComponent <LuluChargeWhimsyShotBehavior> ();

        playerWhimsy = ChampionManager.instance.player.GetComponent <WhimsyTransformBehavior> ();
    }

    private void OnEnable ()
    {
        ableToPerformShot = false;

        numTimesShot = 0;
        currentTimeTracked = 0f;
        currentTimeWaiting = 0f;

        // The modifier shortens tracking and speeds up following. For example, modifier 0.2 with
        // timeToTrack 2 gives 1.6 s of tracking at 1.2 times followSpeed.
        modifiedTimeToTrack = timeToTrack * (1 - modifier);
        follow.ySpeed = followSpeed * (1 + modifier);

        follow.enabled = false;
        charge.enabled = false;

        ableToPerformShot = true;
        shouldFireWhimsy = true;

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);

        LuluAnimationController.instance.PlayTurnBackToRightAnimation ();

        if (follow != null){
            follow.enabled = false;
        }
        if (charge != null){
            charge.enabled = false;
        }
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        if (ableToPerformShot){
            
            if (!follow.enabled){
                // numTimesShot counts started rounds, so with numTimesToShoot 3 the count exceeds
                // 3 on the fourth check and the wait begins. While waiting, the count keeps rising
                // on each update.
                numTimesShot++;
                if (numTimesShot > numTimesToShoot){
                    
                    currentTimeWaiting += Time.deltaTime;
                    if (currentTimeWaiting >= timeToWaitAfterShots){
                        LuluBossManager.instance.SetNewAction ();
                        enabled = false;
                    }

                } else {
                    follow.enabled = true;
                    currentTimeTracked = 0f;
                }
            } else if (follow.enabled){
                currentTimeTracked += Time.deltaTime;
                if (currentTimeTracked >= modifiedTimeToTrack){
                    // A whimsy shot is chosen only while the player is not already transformed.
                    // Otherwise the fire step uses the stun projectile.
                    shouldFireWhimsy = ! playerWhimsy.enabled;
                    follow.enabled = false;
                    charge.enabled = true;
                    ableToPerformShot = false;
                }
            }
        }
    }

}
