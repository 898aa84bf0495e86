/*
 * Attaches a pooled ice overlay to a poro while this component is enabled, and keeps the ice
 * aligned with the poro's current animation frame. OnEnable spawns and parents the ice, plays its
 * appear clip and registers SoftUpdate for the late soft update pass. SoftUpdate chooses the ice
 * offset and sprite from the poro's clip and frame. DestroyIce spawns an explosion, records a
 * statistic, queues an event, detaches the ice and disables this component. Disabling runs
 * OnDisable, which unregisters SoftUpdate and returns the ice to the pool.
 */
using UnityEngine;

public class IcePoroBehavior : MonoBehaviour
{
    public GameObject ice;
    public bool iceIsDestroyed;

    private Transform poroTransform;

    private tk2dSprite poroSprite;
    private tk2dSpriteAnimator poroAnimator;
    private PoroRunFramerateBehavior animationBehavior;

    /// <summary>
    /// Fetched lazily on the first enable and reused across later enables of a pooled poro.
    /// </summary>
    private GameObjectPool icePool;
    
    private float defaultIceX;

    private bool canChangeSprite;

    private void Awake() {
        poroTransform = transform;
        poroSprite = GetComponent<tk2dSprite>();
        poroAnimator = GetComponent<tk2dSpriteAnimator>();
        animationBehavior = GetComponent<PoroRunFramerateBehavior>();

        // Horizontal offset used for run frames and as the starting x on every update.
        defaultIceX = 0.006210327f;
    }

    private void OnEnable() {
        if (icePool == null) {
            icePool = PrefabManager.instance.ObjectPool("poroIce");
        }
        ice = icePool.Spawn(poroTransform.position);
        iceIsDestroyed = false;

        Transform iceTransform = ice.transform;
        iceTransform.parent = poroTransform;
        // The y comes from the pooled object. SoftUpdate rewrites x and y each update but keeps z,
        // so this z is the only depth the ice gets.
        iceTransform.localPosition = new Vector3(defaultIceX, iceTransform.localPosition.y, -0.00001f);
        iceTransform.GetComponent<MeshRenderer>().enabled = true;
        iceTransform.localScale = Vector3.one;
        
        // Until the appear clip completes, SoftUpdate still moves the ice but does not replace its
        // sprite, so ice_appear can play out.
        canChangeSprite = false;
        ice.GetComponent<tk2dSpriteAnimator>().AnimationCompleted += OnIceAppearAnimationComplete;
        ice.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("ice_appear", 0);
        // The frozen face sprite is chosen by the color from PoroRunFramerateBehavior. That
        // component must be present, because Awake fetches it without a check.
        iceTransform.FindChild ("face").GetComponent<tk2dSprite> ().SetSprite (string.Format ("poro-frozen-face-{0}", animationBehavior.color));

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void OnIceAppearAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        // The handler removes itself, so it unlocks the sprite swap only once per enable.
        animator.AnimationCompleted -= OnIceAppearAnimationComplete;
        canChangeSprite = true;
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
        if (ice != null && icePool != null) {
            // DestroyIce detaches the ice but leaves this reference set, so the detached ice is
            // unspawned here when the component is disabled.
            icePool.Unspawn(ice);
        }
        ice = null;
    }

    private void SoftUpdate(GameObject dispatcher) {
        Transform iceTransform = ice.transform;
        tk2dSprite iceSprite = ice.GetComponent<tk2dSprite>();
        MeshRenderer faceMesh = iceTransform.FindChild("face").GetComponent<MeshRenderer>();

        // Repositioning only happens while the ice is parented to an object whose name contains
        // "poro". Ice detached by DestroyIce is left where it is.
        if (iceTransform.parent != null && iceTransform.parent.name.Contains("poro")) {
            float iceX = defaultIceX;
            float iceY = 0.02822948f;
            string iceSpriteName = "poro-frozen-3";

            if (poroAnimator != null && poroAnimator.CurrentClip != null) {
                string clipName = poroAnimator.CurrentClip.name;

                // Plain run frames 0 to 3 only change the ice height, giving a bob. The face stays
                // visible.
                if (clipName.Contains("run") && !clipName.Contains("bump")) {
                    switch (poroAnimator.CurrentFrame) {
                        case 0:
                            iceY = 0.02822948f;
                            break;
                        case 1:
                            iceY = 0.02195951f;
                            break;
                        case 2:
                            iceY = 0.01499712f;
                            break;
                        case 3:
                            iceY = 0.02195951f;
                            break;
                    }
                    faceMesh.enabled = true;
                }
                else if (clipName.Contains("bump_jump")) {
                    string iceFrame = poroSprite.CurrentSprite.name;
                    // The last two characters of the poro's sprite name are parsed as the frame
                    // number. Values 2 to 10 switch to the jump-bump ice at a raised offset.
                    // Values 1 and 11 keep the default sprite at a shifted position.
                    int iceFrameNumber = NumberFormatTool.ParseInt(iceFrame.Substring(iceFrame.Length - 2));

                    switch (iceFrameNumber) {
                        case 1:
                        case 11:
                            iceX = -0.003396988f;
                            iceY = 0.02541201f;
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                            iceX = -0.01247215f;
                            iceY = 0.03085625f;
                            iceSpriteName = "poro-frozen-jumpbump";
                            break;
                    }
                    // The frozen face is hidden during bump clips because the ice is offset or
                    // uses a different sprite there.
                    faceMesh.enabled = false;
                }
                else if (clipName.Contains("bump_run")) {
                    string iceFrame = poroSprite.CurrentSprite.name;
                    // Only the last character is read here, so bump-run frames are expected to be
                    // 1 to 4. Frames 1 and 3 use their own ice sprites.
                    int iceFrameNumber = NumberFormatTool.ParseInt(iceFrame.Substring(iceFrame.Length - 1));

                    switch (iceFrameNumber) {
                        case 1:
                            iceX = -0.01881027f;
                            iceY = 0.04651281f;
                            iceSpriteName = "poro-frozen-runbump-1";
                            break;
                        case 2:
                            iceX = 0.002830505f;
                            iceY = 0.01259674f;
                            break;
                        case 3:
                            iceX = -0.01784706f;
                            iceY = 0.008983865f;
                            iceSpriteName = "poro-frozen-runbump-3";
                            break;
                        case 4:
                            iceX = 0.002830505f;
                            iceY = 0.03118703f;
                            break;
                    }
                    faceMesh.enabled = false;
                }
            }

            // When no special frame matched, the default "poro-frozen-3" is applied again, which
            // restores the ice after a bump.
            if (canChangeSprite) {
                iceSprite.SetSprite (iceSpriteName);
            }

            iceTransform.localPosition = new Vector3(iceX, iceY, iceTransform.localPosition.z);
        }
    }

    public void DestroyIce() {
        iceIsDestroyed = true;

        // The explosion is typed to this poro's type through RunAwayFromPlayerBehavior. It emits
        // 20 particles and relies on DestroyAfterDelayBehavior to retire itself.
        GameObject explosion = PrefabManager.instance.ObjectPool("poroIceExplosion").Spawn(ice.transform.position);
        explosion.GetComponent<RunAwayFromPlayerBehavior>().SetType(GetComponent<IAmPoroBehavior>().poroType, false);
        explosion.GetComponent<ParticleSystem>().Emit(20);
        explosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;

        StatisticsManager.IncrementStatistic (StatisticsManager.numIceDestroyedKey, false);

        EventManager.instance.QueueEvent(new IceRemovedEvent()); 

        if (ice != null) {
            ice.transform.parent = null;
        }

        BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE, 1);

        // Disabling triggers OnDisable, which unregisters SoftUpdate and unspawns the now-detached
        // ice.
        this.enabled = false;
    }
}
