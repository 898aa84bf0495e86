/*
 * Applies the configured color to the sprite on every enable, then disables itself at once so it
 * can be enabled again to reapply the color.
 */
using UnityEngine;

public class SetSpriteColorBehavior : MonoBehaviour {
	public Color color;
	
	private tk2dSprite sprite;

	void Awake () {
		sprite = GetComponent<tk2dSprite>();
	}
	
	void OnEnable () {
		sprite.color = color;
		enabled = false;
	}
}
