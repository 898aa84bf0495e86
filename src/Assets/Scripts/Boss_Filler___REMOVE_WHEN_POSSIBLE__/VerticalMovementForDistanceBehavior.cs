/*
 * Moves an object vertically at speed until it is distanceToTravel from where it was enabled. It
 * then snaps to exactly that distance, raises OnEndMovement and disables itself. A negative speed
 * moves it down, and with flipOnNegative the y scale is flipped.
 */
using UnityEngine;

public class VerticalMovementForDistanceBehavior : MonoBehaviour
{
    public delegate void EventHandler(Transform e);
    public event EventHandler OnEndMovement;

    public float distanceToTravel;
    public float speed;
    public bool flipOnNegative;

    Transform myTransform;
    float originY;

    void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        originY = myTransform.position.y;
        myTransform.localScale = new Vector3(1f, flipOnNegative && speed < 0 ? -1 : 1, 1f);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        myTransform.Translate(0f, speed * Time.deltaTime, 0f);
        if (Mathf.Abs(myTransform.position.y - originY) >= distanceToTravel)
        {
            // Clamping removes the last frame's overshoot; e.g. origin 1, distance 2 and speed -5
            // end at exactly y -1.
            myTransform.position = new Vector3(myTransform.position.x, originY + (distanceToTravel * (speed < 0 ? -1 : 1)), myTransform.position.z);
            if (OnEndMovement != null)
            {
                OnEndMovement(myTransform);
            }
            enabled = false;
        }
    }
}
