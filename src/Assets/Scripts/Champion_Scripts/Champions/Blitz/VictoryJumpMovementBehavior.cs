/*
 * Plays a vertical jump by setting y to the starting y plus yMovementCurve over timeToComeToStop,
 * after detaching the shadow and fixing its base y. When the time runs out, it starts
 * PlayerVictoryMovementBehavior's victory sequence and disables itself.
 */
using UnityEngine;

public class VictoryJumpMovementBehavior : MonoBehaviour
{
    public float timeToComeToStop;
    public AnimationCurve yMovementCurve;

    Transform myTransform;
    ShadowBehavior shadow;

    float baseY;
    float currentTime;

    void Awake()
    {
        myTransform = transform;
        shadow = GetComponent<ShadowBehavior>();
    }

    void OnEnable()
    {
        shadow.followParent = false;
        shadow.followBlitz = false;
        shadow.baseY = PlayerAnimationController.instance.ShadowY();

        baseY = myTransform.position.y;
        currentTime = 0;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        float time = currentTime / timeToComeToStop;
        float value = yMovementCurve.Evaluate(time);
        
        myTransform.position = new Vector3(myTransform.position.x, baseY + value, myTransform.position.z);

        // The final frame can evaluate the curve past 1, so the end height depends on the curve's
        // post-wrap mode.
        if (currentTime >= timeToComeToStop)
        {
            GetComponent<PlayerVictoryMovementBehavior>().StartVictorySequence();
            enabled = false;
        }
    }
}
