/*
 * Shows a title card for the current background area. After startDelay it plays that area's sprite
 * animation and fades in the card and its child "text" label. It holds the card, then fades both
 * out. Timing runs on SoftUpdate ticks registered with SoftPauseScript while the component is
 * enabled, and each tick adds Time.deltaTime to currentTime. The fades are driven by rewriting the
 * settings of the FadeInOrOutSpriteBehavior and FadeInOrOutTextBehavior components and toggling
 * their enabled flags. Awake caches every component that OnEnable and the ticks later use.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelTitleCardBehavior : MonoBehaviour
{
    public float startDelay;
    public float timeToFadeCardIn;
    public float timeToDelayTextFadeIn;
    public float timeToFadeTextIn;
    public float timeToDisplayFullCard;
    public float timeToFadeOut;
    public Color[] textColors;

    private Transform myTransform;

    private FadeInOrOutSpriteBehavior cardFade;
    private tk2dSpriteAnimator cardAnimator;

    private FadeInOrOutTextBehavior textFade;
    private UILabel text;

    private bool hasStarted;
    private float currentTime;

    private void Awake()
    {
        this.myTransform = base.transform;

        this.cardFade = base.GetComponent<FadeInOrOutSpriteBehavior>();
        this.cardAnimator = base.GetComponent<tk2dSpriteAnimator>();
        
        // Expects a child named "text" that carries both the text fade component and the UILabel.
        Transform textTransform = this.myTransform.Find("text");
        this.textFade = textTransform.GetComponent<FadeInOrOutTextBehavior>();
        this.text = textTransform.GetComponent<UILabel>();
    }

    void OnEnable()
    {
        this.hasStarted = false;

        // With a zero delay the sequence starts at once instead of on the first tick. Resetting
        // currentTime afterwards does not matter, because StartSequence never reads it.
        if(this.startDelay == 0f)
            this.StartSequence();

        this.currentTime = 0f;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void StartSequence()
    {
        // Start Card FadeIn 
        Enums.BackgroundAreas currentArea = BackgroundManager.instance.currentBackground;
        // The lower-cased enum name serves as both the animation clip name and the localization
        // key prefix: an area named Glade plays clip "glade" and looks up "glade button".
        String backgroundAreaString = currentArea.ToString().ToLower();

        // Only Glade and TwistedTreeline hold the text back by timeToDelayTextFadeIn. Every other
        // area fades text and card in together.
        float delay = (currentArea == Enums.BackgroundAreas.Glade || currentArea == Enums.BackgroundAreas.TwistedTreeline) ? this.timeToDelayTextFadeIn : 0f;

        this.cardAnimator.PlayFromFrame(backgroundAreaString, 0);
        // Turning the fade off, writing its settings, then turning it back on makes Unity call its
        // OnDisable and OnEnable around the new values.
        this.cardFade.enabled = false;
        this.cardFade.playInReverse = false;
        this.cardFade.timeToReachEndAlpha = this.timeToFadeCardIn;
        this.cardFade.delay = 0f;
        this.cardFade.enabled = true;

        // Start Text FadeIn 
        this.text.text = Localization.Get(String.Format("{0} button", backgroundAreaString));
        // Indexed by the enum's integer value, so textColors needs an entry for every area value
        // up to the current one.
        this.text.color = this.textColors[(int)currentArea];
        this.textFade.enabled = false;
        this.textFade.playInReverse = false;
        this.textFade.timeToReachEndAlpha = this.timeToFadeTextIn;
        this.textFade.delay = delay;
        this.textFade.enabled = true;

        this.hasStarted = true;
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.currentTime += Time.deltaTime;

        // The else-if means the fade-out check is skipped on the tick that starts the sequence.
        // With startDelay 1 and timeToDisplayFullCard 3, the card starts at currentTime 1 and
        // fades out from 4.
        if(!this.hasStarted && this.currentTime >= this.startDelay)
        {
            this.StartSequence();
        }
        else if(this.currentTime >= this.startDelay + this.timeToDisplayFullCard)
        {
            // Start Card FadeOut 
            this.textFade.playInReverse = this.cardFade.playInReverse = true;
            this.textFade.timeToReachEndAlpha = this.cardFade.timeToReachEndAlpha = this.timeToFadeOut;
            this.textFade.delay = this.cardFade.delay = 0f;
            this.textFade.enabled = this.cardFade.enabled = true;

            // Disabling runs OnDisable, which unregisters the tick, so the fade-out setup happens
            // only once per enable.
            this.enabled = false;
        }
    }
}
