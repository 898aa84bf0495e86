using UnityEngine;

//	A hit box that the frames of one clip carry in the game's art (2D Toolkit sets a sprite's box from its frame): its
//	object's box is on only while the animator plays that clip (Tibbers' claws strike the ground in his swipe).
public class HitBoxWhileClipPlaysBehavior : MonoBehaviour
{
	public tk2dSpriteAnimator animator;

	public string clip;

	private BoxCollider box;

	private void Awake()
	{
		box = GetComponent<BoxCollider>();
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		box.enabled = animator.CurrentClip != null && animator.CurrentClip.name == clip;
	}
}
