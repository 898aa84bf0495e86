/*
 * Toggles a poison cloud on a timer. Setting isOn restarts the countdown with the matching
 * duration and passes the state to the child cloud. SoftUpdate counts down by frame time and flips
 * the state at zero, so the cloud alternates between timeToStayOn and timeToStayOff.
 */
using UnityEngine;

public class PoisonPoroBehavior : MonoBehaviour
{
    public float timeToStayOn;
    public float timeToStayOff;

    private bool _isOn;
    public bool startsOn;

    private Transform myTransform;
    public PoisonPoroCloudBehavior poisonCloud;

    private float currentTime;

    public bool isOn {
        get { return _isOn; }
        set { 
            _isOn = value;
            if (value) {
                currentTime = timeToStayOn;
                poisonCloud.isOn = true;
            } else {
                currentTime = timeToStayOff;
                poisonCloud.isOn = false;
            }
        }
    }

    private void Awake() {
        myTransform = transform;
        poisonCloud = myTransform.Find("poison cloud").GetComponent<PoisonPoroCloudBehavior>();
    }

    private void OnEnable() {
        isOn = startsOn;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        currentTime -= Time.deltaTime;
        // The countdown is reset to the full duration, so any time that overshot zero is not
        // carried into the next phase.
        if (currentTime <= 0) {
            isOn = !isOn;
        }
    }

    /// <summary>
    /// Only hides the cloud mesh. isOn and the timer are untouched, so the next toggle continues
    /// the cycle.
    /// </summary>
    public void ImmediateOff() {
        poisonCloud.ImmediateOff();
    }

}
