/*
 * Slides a notification card in by playing its TweenPosition forward, holds it for timeToDelay,
 * then plays the tween in reverse. After the reverse finishes it asks NotificationsManager to
 * dequeue and disables itself. Elapsed time comes from Time.realtimeSinceStartup, and SoftUpdate
 * is registered for both SoftUpdate and SoftPause, so the card keeps timing while soft-paused.
 */
using UnityEngine;

public class NotificationCardTweenBehavior : MonoBehaviour
{
    public float timeToDelay;
    public float forwardDuration;
    public float reverseDuration;

    private TweenPosition tween;

    private float timeUntilMoveUp;
    private float startTime;

    private void Awake()
    {
        this.tween = base.GetComponent<TweenPosition>();
    }

    void OnEnable()
    {
        this.tween.duration = this.forwardDuration;
        this.tween.PlayForward();

        // With forwardDuration 0.5 and timeToDelay 2, the reverse begins 2.5 seconds after
        // enabling.
        this.timeUntilMoveUp = this.tween.duration + this.timeToDelay;
        this.startTime = Time.realtimeSinceStartup;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if(Time.realtimeSinceStartup - this.startTime >= this.timeUntilMoveUp)
        {
            this.tween.duration = this.reverseDuration;
            // Called again on every tick past that point, not just once.
            this.tween.PlayReverse();

            // tween.duration now holds reverseDuration, so the dequeue comes reverseDuration
            // seconds after the reverse begins.
            if(Time.realtimeSinceStartup - this.startTime >= this.timeUntilMoveUp + this.tween.duration)
            {
                NotificationsManager.instance.DequeueNotificationQueue();
                this.enabled = false;
            }
        }
    }
}
