/*
 * Animates a label showing points and optional gold. Enabling resets it to startScale and full
 * alpha. Each SoftUpdate tick then shrinks it linearly toward endScale and, after fadeDelay
 * seconds, drains its alpha. At zero alpha the component disables itself, which also removes its
 * tick handler. setText builds the localized text.
 */
using UnityEngine;

public class PowerupComboPointsScaleAndFadeBehavior : MonoBehaviour
{
    public float scaleTime;
    public float fadeTime;
    public float startScale;
    public float endScale;
    public float fadeDelay;

    private float scaleSpeed;
    private float fadeSpeed;
    private float currentDelayTime;

    private UILabel label;
    private Transform labelTransform;

    private void Awake()
    {
        this.label = base.GetComponent<UILabel>();
        this.labelTransform = this.label.transform;

        // Scale units per second, computed once in Awake: startScale 1.5, endScale 1 and scaleTime
        // 0.25 give 2 per second.
        this.scaleSpeed = (this.startScale - this.endScale) / this.scaleTime;
        this.fadeSpeed = 1 / this.fadeTime;
    }

    public void setText(int score, int gold = 0)
    {
        // The score is followed by a space and the upper-cased "points" entry. The gold part is
        // appended only when gold is above zero, after six spaces, with no space before the
        // upper-cased "gold" entry. The default 0 or any negative gold leaves it out.
        label.text = string.Format("{0} {1}{2}", NumberFormatTool.FormattedNumber(score), Localization.Get("points").ToUpper(), (gold > 0 ? string.Format("      {0}{1}",NumberFormatTool.FormattedNumber(gold), Localization.Get("gold").ToUpper()) : string.Empty));
    }

    void OnEnable()
    {
        this.labelTransform.localScale = new Vector3(startScale, startScale, startScale);
        this.label.color = new Color(this.label.color.r, this.label.color.g, this.label.color.b, 1);
        this.currentDelayTime = this.fadeDelay;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // Clamped at endScale, which assumes the label shrinks rather than grows.
        float currentScale = Mathf.Max(this.labelTransform.localScale.x - this.scaleSpeed * Time.deltaTime, this.endScale);
        this.labelTransform.localScale = new Vector3(currentScale, currentScale, currentScale);

        // Counts down from fadeDelay each tick. Alpha starts dropping on the first tick where it
        // reaches zero or below.
        this.currentDelayTime -= Time.deltaTime;
        if(this.currentDelayTime <= 0)
        {
            this.label.color = new Color(this.label.color.r, this.label.color.g, this.label.color.b, this.label.color.a - this.fadeSpeed * Time.deltaTime);
        }

        // Checked every tick, so the component disables itself as soon as the fade empties the
        // alpha.
        if(this.label.color.a <= 0)
            this.enabled = false;
    }
}
