using UnityEngine;

/// <summary>
/// Base for boss animation controllers. Every member is a no-op, so a subclass only overrides what
/// it supports. Calling a member that is not overridden does nothing.
/// </summary>
public class BossAnimationController : MonoBehaviour
{
	public bool isJumping;
	
	#region Public API
	/// <summary>
	/// Subclasses that override this get 20 frames per second when no rate is passed.
	/// </summary>
	protected virtual void UpdateFPS(float desiredFPS = 20.0f)
	{
		// do nothing
	}
	
	public virtual void PlayEntranceAnimation()
	{
		// do nothing
	}
	
	public virtual void PlayJumpingAnimation()
	{
		// do nothing
	}
	
	public virtual void PlayGrabbedAnimation()
	{
		// do nothing
	}
	
	public virtual void PlayPulledAnimation()
	{
		// do nothing
	}
	
	public virtual void PlayTossedAnimation()
	{
		// do nothing
	}
	
	public virtual void PlayPunchedAnimation()
	{
		// do nothing
	}
	
	protected virtual void SetColor(Color color)
	{
		// do nothing
	}
	
	/// <summary>
	/// Sets whether the boss should blink.
	/// </summary>
	/// <param name="enabled">Whether the boss should blink.</param>
	public virtual void SetBlinkEnabled(bool enabled, float time = 0)
	{
		// do nothing
	}
	
	/// <summary>
	/// Sets whether the boss is visible.
	/// </summary>
	/// <param name="visible">Whether the boss is visible.</param>
	public virtual void SetVisible(bool visible)
	{
		// do nothing
	}
	
	/// <summary>
	/// Pauses all of the animations.
	/// </summary>
	public virtual void PauseAllAnimations()
	{
		// do nothing
	}
	
	/// <summary>
	/// Resumes all of the animations.
	/// </summary>
	public virtual void ResumeAllAnimations()
	{
		// do nothing
	}
	#endregion
}
