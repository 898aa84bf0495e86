/*
 * Runs a boss buff phase. Enabling it plays an animation and subscribes a soft-pause update.
 * FinishBuff stores a stink effect and starts a countdown, after which the boss manager picks a
 * new action and the component disables itself. The buff mark lasts past that, adding a venom hit
 * until EndSelf clears it.
 */
using UnityEngine;

public class TwitchRatTaTatTatBehavior : MonoBehaviour
{
    public float timeToWaitAfterBuff;
    public bool hasBeenEnabled;

    private GameObject stinkEffect;
    private bool shouldCountdown;
    private float currentTime;

    void OnEnable()
    {
        // The countdown stays idle until FinishBuff is called, so enabling alone never ends the
        // phase.
        shouldCountdown = false;
 

        hasBeenEnabled = false;

        TwitchAnimationController.instance.PlayRatTaTatTatAnimation();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
        
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject e)
    {
        if(shouldCountdown)
        {
            currentTime += Time.deltaTime;
            // With a wait of 2 and 0.5-second frames, the fourth tick reaches 2.
            if(currentTime >= timeToWaitAfterBuff)
            {
                TwitchBossManager.instance.SetNewAction();
                // Disabling runs OnDisable, which unsubscribes this update.
                enabled = false;
            }
        }
    }

    public void FinishBuff(GameObject stink)
    {
        stinkEffect = stink;
        shouldCountdown = true;
        hasBeenEnabled = true;
        currentTime = 0;
    }

    public int NumDeadlyVenomHits(int baseNum)
    {
        // A base of 3 gives 4 while buffed.
        return baseNum + (hasBeenEnabled ? 1 : 0);
    }

    public void EndSelf()
    {
        // The mark outlives the disabled component, so the effect stays until this call.
        if (hasBeenEnabled)
        {
            if (stinkEffect != null)
            {
                stinkEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
            }
            hasBeenEnabled = false;
        }
    }
}
