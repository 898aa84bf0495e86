/*
 * Runs Gangplank's intro card with the same phase sequence as the two-piece boss card, but with
 * one card that rotates in and out and a waving flag. SoftUpdate activates and rotates the card in
 * after timeToDelayEntrance, waits for MakeFlash, slides in the sub-name label after
 * timeBeforeFlavor, holds, then reverses the rotation, fades the flourish and slides the label out
 * before disabling itself. MakeFlash also shows the name sprite on the flourish, and StartFight,
 * which acts only once disabled, enables the boss manager and hides the card.
 */
using UnityEngine;

public class GangplankTitleCardBehavior : MonoBehaviour
{
    public float flavorOffScreenX1;
    public float flavorOffScreenX2;

    public float timeToDelayEntrance;
    public float timeToArriveOnScreen;

    public float flavorTimeToArriveOnScreen;
    public float timeToStayInMiddle;
    public float timeToLeaveMiddle;

    private GameObject card;
    private TweenRotation cardTween;
    private tk2dSpriteAnimator flagAnimator;

    private Transform flavor;
    private TweenPosition flavorTween;
    private UILabel flavorText;
    private float flavorCenterX;
    private float flavorY;
    private float flavorZ;
    private float flavorScale;

    private Transform flourish;
    private tk2dSprite flourishSprite;
    private MeshRenderer flourishMesh;
    private FadeInOrOutSpriteBehavior flourishFade;
    private tk2dSpriteAnimator flourishAnimation;

    private PunchEffectBackgroundFlashBehavior flash;

    private float currentTime;
    private float timeBeforeFlavor;

    private bool hasStartedTweens;
    private bool hasArrivedInMiddle;
    private bool hasFinishedAnimation;
    private bool hasStartedFlavorTween;

    void Awake()
    {
        Transform myTransform = transform;

        // The card stays inactive from Awake until the entrance begins, and StartFight hides it
        // again.
        card = myTransform.Find("gangplankCard").gameObject;
        cardTween = card.GetComponent<TweenRotation>();
        Transform flag = card.transform.Find("flag");
        flagAnimator = flag.GetComponent<tk2dSpriteAnimator>();

        flavor = myTransform.Find("flavor");
        flavorTween = flavor.GetComponent<TweenPosition>();
        flavorText = flavor.GetComponent<UILabel>();

        flourish = myTransform.Find("flourish");
        flourishSprite = flourish.GetComponent<tk2dSprite>();
        flourishMesh = flourish.GetComponent<MeshRenderer>();
        flourishFade = flourish.GetComponent<FadeInOrOutSpriteBehavior>();
        flourishAnimation = flourish.GetComponent<tk2dSpriteAnimator>();

        flash = myTransform.FindChild("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
        flavorCenterX = 0f;
        flavorY = flavor.localPosition.y;
        flavorZ = flavor.localPosition.z;

        card.SetActive(false);
    }

    void OnEnable()
    {
        // Only the label is placed off-screen here; the card's rotation is reset by
        // ResetToBeginning when the entrance starts.
        flavor.localPosition = new Vector3(flavorOffScreenX1, flavorY, flavorZ);

        flourishMesh.enabled = false;
        flourishFade.enabled = false;
        flourishSprite.color = new Color(1f, 1f, 1f, 1f);
        // Stops any clip on the flourish animator; MakeFlash later puts a fixed sprite on it.
        flourishAnimation.Stop();

        flavorText.text = Localization.Get("gangplanktitlecard sub-name");
        timeBeforeFlavor = 0.5f;

        flavorCenterX = 0f;
        // Layout is fixed here rather than read from the scene, and Y is converted from the
        // constant on each enable, so repeated enables never convert an already converted value.
        flavorY = PixelPerfect.ToPixels(-.275f, Camera.main);
        flavorZ = -.75f;
        flavorScale = .7f;
        // Label scale is twice flavorScale: 0.7 gives 1.4.
        flavorText.transform.localScale = new Vector3(2f * flavorScale, 2f * flavorScale, 1f);

        currentTime = 0f;
        hasStartedTweens = false;
        hasArrivedInMiddle = false;
        hasStartedFlavorTween = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    // Update is called once per frame
    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        if (!hasStartedTweens)
        {
            if (currentTime >= timeToDelayEntrance)
            {
                currentTime = 0f;
                hasStartedTweens = true;

                card.SetActive(true);
                // Only the duration of the TweenRotation is set, so its endpoints come from the
                // component's own settings; ResetToBeginning plus PlayForward rotate the card in
                // from its start.
                cardTween.duration = timeToArriveOnScreen;
                cardTween.ResetToBeginning();
                cardTween.PlayForward();
                flagAnimator.Play("gangplank_flag_wave");

                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1f, null);
            }
        }
        else if (!hasArrivedInMiddle)
        {
            // do nothing and wait for MakeFlash to be called
        }
        else if (!hasStartedFlavorTween)
        {
            if (currentTime >= timeBeforeFlavor)
            {
                currentTime = 0f;
                hasStartedFlavorTween = true;

                flavorTween.from = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
                flavorTween.to = new Vector3(flavorCenterX, flavorY, flavorZ);
                flavorTween.duration = flavorTimeToArriveOnScreen;

                flavorTween.ResetToBeginning();
                flavorTween.PlayForward();

                BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_TITLE_CARD_SOUND, 0.5f, null);
            }
        }
        else
        {
            // There is no pre-animation or per-boss extra here: the hold is the label's arrival
            // time plus timeToStayInMiddle, counted from when the label started moving.
            float totalTime = flavorTimeToArriveOnScreen + timeToStayInMiddle;

            if (currentTime >= totalTime)
            {
                cardTween.duration = timeToLeaveMiddle;
                // PlayReverse with the new duration takes the card back toward its starting
                // rotation over timeToLeaveMiddle.
                cardTween.PlayReverse();

                // The fade runs with playInReverse off here, the opposite of the setting MakeFlash
                // uses when showing the name.
                flourishFade.playInReverse = false;
                flourishFade.enabled = true;

                flavorTween.from = new Vector3(flavorCenterX, flavorY, flavorZ);
                flavorTween.to = new Vector3(flavorOffScreenX2, flavorY, flavorZ);
                flavorTween.duration = timeToLeaveMiddle;

                flavorTween.ResetToBeginning();
                flavorTween.PlayForward();

                BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1f, null);

                // Disabling unregisters SoftUpdate through OnDisable and lets StartFight's guard
                // pass.
                enabled = false;
            }
        }
    }

    public void MakeFlash()
    {
        if (enabled)
        {
            flash.enabled = true;

            currentTime = 0f;
            hasArrivedInMiddle = true;
            float initialDuration = 0.025f;

            CameraManager.instance.ShakeCameras(0f, false, true, false,
                0, initialDuration,
                0, 0.2f, initialDuration,
                false, false, false
           );

            BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND, 1f, null);

            // Shows the Gangplank name sprite on the flourish and starts its fade with
            // playInReverse on.
            flourishMesh.enabled = true;
            flourishSprite.SetSprite("gangplank-titlecard-name");
			flourishFade.playInReverse = true;
            flourishFade.enabled = true;
        }
    }

    public void StartFight()
    {
        if (!enabled)
        {
            flourishMesh.enabled = false;

            BossAttackManager bam = BossManager.instance.currentManager;
            if (bam != null)
            {
                GameManager.instance.isSummoningBoss = false;
                // The manager is enabled without checking whether it already is, and there is no
                // SetNewAction branch here.
                bam.enabled = true;
            }
            card.SetActive(false);
        }
    }
}
