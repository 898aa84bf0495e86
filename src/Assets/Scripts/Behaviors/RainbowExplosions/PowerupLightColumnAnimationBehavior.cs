/*
 * Plays a light column effect on its parent object and exposes the most recently awakened instance
 * through instance. Enabling it shows the mesh and plays the appear clip and then the loop clip.
 * It also moves the parent -1 on z and pauses its AdjustZPositionBasedOnYPosition. Disabling plays
 * the disappear clip, and only when that finishes does it hide the mesh and turn the z adjustment
 * back on.
 */
using UnityEngine;

public class PowerupLightColumnAnimationBehavior : MonoBehaviour {
	static PowerupLightColumnAnimationBehavior mInstance;
	public static PowerupLightColumnAnimationBehavior instance {
		get {
			return mInstance;
		}
	}
	public MeshRenderer mesh;
	tk2dSpriteAnimator animator;
	Transform player;
	AdjustZPositionBasedOnYPosition adjustZ;

	void Awake() {
		mInstance = this;
		this.mesh = GetComponent<MeshRenderer>();
		this.animator = GetComponent<tk2dSpriteAnimator>();
		this.player = transform.parent;
		this.adjustZ = this.player.GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	void OnEnable() {
		this.mesh.enabled = true;
		this.animator.AnimationCompleted += OnAppearingAnimationComplete;
		this.animator.Play("light_column_appear");
		this.player.Translate(0, 0, -1);
		this.adjustZ.enabled = false;
	}

	void OnAppearingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribing makes the loop clip start only after the first completed appear clip.
		animator.AnimationCompleted -= OnAppearingAnimationComplete;
		this.animator.Play("light_column_loop");
	}

	void OnDisable() {
		// The mesh stays visible after disabling until this callback hides it.
		this.animator.AnimationCompleted += OnDisappearingAnimationComplete;
		this.animator.Play("light_column_disappear");
	}

	void OnDisappearingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= OnDisappearingAnimationComplete;
		this.mesh.enabled = false;
		this.adjustZ.enabled = true;
	}
}
