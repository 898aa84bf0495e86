/*
 * Shows the current powerup combo as "x" plus a number. The label shrinks on every SoftUpdate tick
 * and fades only after isReadyToFade is set from outside. Awake reads timeToEndCombo from
 * PowerupComboManager.instance, so that manager must exist first. SetTextRed changes the text to
 * red without touching its alpha.
 */
using UnityEngine;

public class PowerupComboScaleAndFadeBehavior : MonoBehaviour
{
    public float startScale;
    public float endScale;
    public float fadeTime;
    public bool isReadyToFade;

    private float scaleSpeed;
    private float fadeSpeed;

    private UILabel label;
    private Transform labelTransform;

    private void Awake()
    {
        this.label = base.GetComponent<UILabel>();
        this.labelTransform = this.label.transform;

        // The shrink spans the combo's remaining time plus the fade: timeToEndCombo 3, fadeTime 1,
        // startScale 2 and endScale 1 give 0.25 per second.
        float flightTime = PowerupComboManager.instance.timeToEndCombo + fadeTime;
        this.scaleSpeed = (this.startScale - this.endScale) / flightTime;
        this.fadeSpeed = 1 / this.fadeTime;
    }

    void OnEnable()
    {
        this.labelTransform.localScale = new Vector3(startScale, startScale, startScale);
        // The three-argument Color sets alpha to 1, so re-enabling also undoes any earlier fade of
        // the text.
        this.label.color = new Color(1, 1, 0); // Reset to yellow and not use alpha values
        this.label.effectColor = new Color(this.label.effectColor.r, this.label.effectColor.g, this.label.effectColor.b, 1);
        this.label.text = "x" + NumberFormatTool.FormattedNumber(PowerupComboManager.instance.currentCombo);

        this.isReadyToFade = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // No clamp at endScale; the scale keeps dropping while ticks arrive.
        float currentScale = this.labelTransform.localScale.x - this.scaleSpeed * Time.deltaTime;
        this.labelTransform.localScale = new Vector3(currentScale, currentScale, currentScale);

        // The flag is reset to false in OnEnable, so another component must set it to true before
        // any fading happens.
        if(this.isReadyToFade)
        {
            this.label.color = new Color(this.label.color.r, this.label.color.g, this.label.color.b, this.label.color.a - this.fadeSpeed * Time.deltaTime);
            this.label.effectColor = new Color(this.label.effectColor.r, this.label.effectColor.g, this.label.effectColor.b, this.label.effectColor.a - this.fadeSpeed * Time.deltaTime);

            // Only the text's alpha is tested. The effect color fades at the same rate.
            if(this.label.color.a <= 0)
                this.enabled = false;
        }
    }

    public void SetTextRed()
    {
        this.label.color = new Color(1, 0, 0, this.label.color.a);
    }
}
