/*
 * When a "ground obstacle hit box" enters this trap, it enables the stun on that obstacle's parent
 * and plays the trap's closing animation.
 */
using UnityEngine;

public class YordleSnapTrapCollisionBehavior : MonoBehaviour
{
	private tk2dSpriteAnimator animator;
	
	private void Awake () 
	{
		animator = GetComponent<tk2dSpriteAnimator>();
	}
	
	private void OnTriggerEnter (Collider trig) 
	{
		if (trig.name.Contains("ground obstacle hit box")) 
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			DestroyObstacle();
		}
	}
	
	public void DestroyObstacle () 
	{
		// It plays the closed clip only when no clip is playing or the current clip's name lacks
		// "closed", so repeated hits don't restart the animation.
		if (animator.CurrentClip == null || !animator.CurrentClip.name.Contains("closed")) 
		{
			animator.Play("snap_trap_closed");
		}
	}
}
