/*
 * Floats a text mesh and fades it out, then returns it to a pool. Each soft update moves the text
 * by (xSpeed, ySpeed) per second. OnEnable resets alpha and starts the sibling scale-up. When
 * fadeDelay runs out, the sibling scale-down starts once, a second upward move scaled by
 * fadeSpeedMultiplier is added, and alpha drops by fadeSpeed per second. At alpha 0 the object is
 * unspawned into its pool, or destroyed if PrefabManager has no pool for its name.
 */
using UnityEngine;

public class RiseAndFadeOutTextBehavior : MonoBehaviour {
	public float xSpeed;
	public float ySpeed;
	public float fadeSpeed;
	public float fadeDelay;
	public float fadeSpeedMultiplier;
	public tk2dTextMesh text;
	
	private float currentDelay;
	private Transform myTransform;
	private ScaleTextDownBehavior scaleDown;
	private ScaleTextUpBehavior scaleUp;
	
	void Awake() {
		myTransform = transform;
		scaleDown = GetComponent<ScaleTextDownBehavior>();
		scaleUp = GetComponent<ScaleTextUpBehavior>();
	}
	
	void OnEnable () {
		text.color = new Color (text.color.r, text.color.g, text.color.b, 1);
		
		currentDelay = fadeDelay;
		// Scale-down is turned off here so that its OnEnable, which resets the scale to its
		// initialScale, runs only when the fade begins.
		scaleDown.enabled = false;
		scaleUp.enabled = true;
		
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable () {
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate (GameObject dispatcher) {
		myTransform.Translate (new Vector3 (xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0));
		
		if (currentDelay > 0) {
			currentDelay = Mathf.Max (0, currentDelay - Time.deltaTime);
		} else {
			// Mathf.Max makes currentDelay land exactly on 0, so this block runs once, and the -1
			// marks scale-down as started. A fadeDelay of 0 triggers it on the first tick; a
			// negative fadeDelay skips it, so scale-down never starts.
			if (currentDelay == 0) {
				currentDelay = -1;
				scaleDown.enabled = true;
			}
			
			myTransform.Translate (new Vector3 (xSpeed * Time.deltaTime, ySpeed * fadeSpeedMultiplier * Time.deltaTime, 0));
			text.color = new Color (text.color.r, text.color.g, text.color.b, text.color.a - fadeSpeed * Time.deltaTime);
			
			if (text.color.a <= 0) {
				text.color = new Color (text.color.r, text.color.g, text.color.b, 0);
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
