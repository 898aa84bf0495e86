/*
 * Shows the poison cloud. Turning it on enables the mesh and plays the on clip. Turning it off
 * plays the off clip and hides the mesh when that clip completes.
 */
using UnityEngine;

public class PoisonPoroCloudBehavior : MonoBehaviour
{
    private bool _isOn;

    private tk2dSpriteAnimator animator;
    private MeshRenderer mesh;

    public bool isOn {
        get { return _isOn; }
        set {
            _isOn = value;
            if (value) {
                mesh.enabled = true;
                animator.PlayFrom("poison_cloud_on", 0);
            } else {         
                // The handler is added on each switch-off and removes itself after the first
                // completed clip. It hides the mesh only if that clip was poison_cloud_off, so a
                // completion of the on clip consumes it without hiding anything.
                animator.AnimationCompleted += OnEndAnimationFinished;     
                animator.PlayFrom("poison_cloud_off", 0);
            }
        }
    }

    private void Awake() {
        animator = GetComponent<tk2dSpriteAnimator>();
        mesh = GetComponent<MeshRenderer>();
    }

    private void OnEndAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        animator.AnimationCompleted -= OnEndAnimationFinished;
        if (clip.name == "poison_cloud_off") {
            mesh.enabled = false;
        }
    }

    public void ImmediateOff() {
        mesh.enabled = false;
    }
}
