/*
 * Plays the insanity potion animation, then waits for a signal before ending. Only after
 * isReadyToCountdown is set from outside does it wait timeToWaitWhenFinished seconds. It then asks
 * the boss manager for the next action and disables itself.
 */
using UnityEngine;

public class SingedInsanityPotionBehavior : MonoBehaviour {

    public float timeToWaitWhenFinished;
    public bool isReadyToCountdown;

    private float currentTime;

    private void OnEnable() {
        isReadyToCountdown = false;
        currentTime = 0;

        SingedAnimationController.instance.PlayInsanityPotionAnimation();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        // The flag is reset on enable, so the wait cannot begin until the animation side sets it
        // again.
        if (isReadyToCountdown) {
            currentTime += Time.deltaTime;
            if (currentTime >= timeToWaitWhenFinished) {
                SingedBossManager.instance.SetNewAction();
                this.enabled = false;
            }
        }
    }

}
