using UnityEngine;

//	Acts on every sprite animation in the scene at once.
public static class AnimationManager
{
	//	Freezes every sprite animator on its current frame.
	public static void pause()
	{
		foreach (tk2dSpriteAnimator animator in Object.FindObjectsOfType<tk2dSpriteAnimator>())
		{
			animator.Pause();
		}
	}
}
