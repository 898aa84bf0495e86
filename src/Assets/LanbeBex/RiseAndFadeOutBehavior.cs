/*
 * Floats a sprite while fading it out, then returns it to a pool. Every soft update moves the
 * sprite by (xSpeed, ySpeed) per second. After fadeDelay it adds a second move with ySpeed scaled
 * by fadeSpeedMultiplier and lowers alpha by fadeSpeed per second. When alpha reaches 0 the object
 * is unspawned into the pool named after it without "(Clone)", or destroyed if there is no such
 * pool. Setting useSoftPause also subscribes the behavior to the SoftPause channel.
 */
using UnityEngine;

public class RiseAndFadeOutBehavior : MonoBehaviour {
	public bool useSoftPause;
	public float xSpeed;
	public float ySpeed;
	public float fadeSpeed;
	public float fadeDelay;
	public float fadeSpeedMultiplier;
	public tk2dSprite sprite;

	private float currentDelay;
	private Transform myTransform;
	private ScaleSpriteUpOrDownBehavior scale;

	void Awake() {
		myTransform = transform;
		scale = GetComponent<ScaleSpriteUpOrDownBehavior>();
	}

	void OnEnable () {
		// Alpha goes back to 1 on every enable because a pooled object returns with alpha 0.
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1);

		currentDelay = fadeDelay;
		scale.enabled = true;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (useSoftPause)
			SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (useSoftPause)
			SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftPause, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher) {
		myTransform.Translate (new Vector3 (xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0));

		if (currentDelay > 0) {
			currentDelay = Mathf.Max (0, currentDelay - Time.deltaTime);
		} else {
			// Once the delay ends, both translations apply in the same tick. For example, with
			// xSpeed 1, ySpeed 1 and a multiplier of 2, the object moves 2 units per second in x
			// and 3 units per second in y.
			myTransform.Translate (new Vector3 (xSpeed * Time.deltaTime, ySpeed * fadeSpeedMultiplier * Time.deltaTime, 0));
			sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - fadeSpeed * Time.deltaTime);

			if (sprite.color.a <= 0) {
				// Alpha is pinned to exactly 0 so the last subtraction cannot leave it negative.
				sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
				enabled = false;
				GameObjectPool pool = PrefabManager.instance.ObjectPool (gameObject.name.Replace ("(Clone)", string.Empty));
				if (pool == null) {
					Destroy (gameObject);
				} else {
					pool.Unspawn (gameObject);
				}
			}
		}
	}
}
