/*
 * Stuns the owner of any "ground obstacle hit box" that enters the manhole, but only while its
 * current animation clip is "manhole_open".
 */
using UnityEngine;

public class ManholeCollisionBehavior : MonoBehaviour {

    private tk2dSpriteAnimator animator;

    // Use this for initialization
    void Awake() {
        animator = GetComponent<tk2dSpriteAnimator>();
    }

    void OnTriggerEnter(Collider trig) {
        if (animator.CurrentClip.name == "manhole_open" && trig.name.Contains("ground obstacle hit box")) {
            trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
        }
    }
}
