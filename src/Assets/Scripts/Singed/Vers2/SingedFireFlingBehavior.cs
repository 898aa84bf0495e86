/*
 * Throws the poro Singed is holding in a single step. On enable it detaches the held poro, starts
 * its flung movement, keeps its shadow at Singed's ground level, and disables itself at once. When
 * that poro is caught or removed past the boundary, the fling behaviour starts its next sequence.
 */
using UnityEngine;

public class SingedFireFlingBehavior : MonoBehaviour{

    private Transform myTransform;

    private SingedFlingBehavior fling;
    private SingedChargeFlingBehavior charge;

    private void Awake ()
    {
        myTransform = transform;
        fling = GetComponent <SingedFlingBehavior> ();
        charge = GetComponent <SingedChargeFlingBehavior> ();
    }

    private void OnEnable ()
    {
        // The throw is skipped while the charge is still running or Singed is being hit. The
        // component still disables itself either way.
        if (!charge.enabled && ! SingedBossManager.instance.isBeingHit){
            Transform poro = myTransform.FindChildRecursive ("poro(Clone)");
            poro.parent = null;
            poro.Translate (-0.16146f, 0.4103177f, 0f);

            PoroFlungMovementBehavior flung = poro.GetComponent <PoroFlungMovementBehavior> ();
            flung.enabled = true;

            poro.GetComponent <PoroCollisionBehavior> ().OnPoroCaught += OnPoroDisappear;
            poro.GetComponent <RemovePastBoundaryBehavior> ().OnRemoval += OnPoroDisappear;

            ShadowBehavior shadow = poro.GetComponent <ShadowBehavior> ();
            shadow.followParent = false;
            shadow.baseY = myTransform.Find ("sprites/shadow").position.y;

            fling.reticle.GetComponent <tk2dSpriteAnimator> ().Play ("reticle_steady");
            BPRSoundManager.instance.PlaySound (Constants.instance.SINGED_FLING_FLIP_PORO_SOUND, 1f);

            SingedAnimationController.instance.PlayFlingAnimation ();
        }

        enabled = false;
    }

    private void OnPoroDisappear ()
    {
        fling.StartNewSequence ();
    }

}
