/*
 * Moves the tossed body right at a constant speed, with its y set from verticalMovementCurve at
 * currentTime / verticalMovementDuration. The curve value is added to the y captured on enable.
 * Motion is frozen while the animation controller is paused. The component never disables itself,
 * so the motion continues until something else turns it off.
 */
using UnityEngine;

public class SingedTossedBodyMovementBehavior : MonoBehaviour {

    public float speed;
    public AnimationCurve verticalMovementCurve;
    public float verticalMovementDuration;

    private Transform myTransform;
    private float currentTime;
    private float originalYRelativeToCamera;

    private void Awake() {
        myTransform = transform;
    }

    private void OnEnable() {
        currentTime = 0;
        // The base y is captured once per enable, so the curve gives an offset from the launch
        // height.
        originalYRelativeToCamera = myTransform.position.y;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        if (!SingedAnimationController.instance.isPaused) {
            currentTime += Time.deltaTime;

            float newX = myTransform.position.x + speed * Time.deltaTime;

            float percentageOfAnimationDone = currentTime / verticalMovementDuration;

            float originalPositionRelative = originalYRelativeToCamera;
            float changePosition = verticalMovementCurve.Evaluate(percentageOfAnimationDone);
            float newY = originalPositionRelative + changePosition;

            myTransform.position = new Vector3(newX, newY, myTransform.position.z);
        }
    }

}
