/*
 * Keeps the hat sprite in step with its parent poro. Each late soft update picks a hat frame from
 * the parent's clip name, animator frame or sprite-name suffix. Awake needs a parent with a
 * tk2dSpriteAnimator and tk2dSprite.
 */
using UnityEngine;
using Enums;
public class PoroMageCapBehavior : MonoBehaviour 
{
	
	private MeshRenderer mesh;
	private tk2dSprite sprite;
	private tk2dSpriteAnimator poroAnimator;
	private tk2dSprite poroSprite;
	
	private void Awake()
	{
		mesh = GetComponent<MeshRenderer>();
		sprite = GetComponent<tk2dSprite>();
		poroAnimator = transform.parent.GetComponent<tk2dSpriteAnimator>();
		poroSprite = transform.parent.GetComponent<tk2dSprite>();
	}
	
	private void OnEnable()
	{
		mesh.enabled = true;
		SoftPauseScript.instance.AddToHandler(UpdateType.LateSoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.LateSoftUpdate, SoftUpdate);
		if (mesh != null)
			mesh.enabled = false;
	}
	
	private void SoftUpdate (GameObject dispatcher)
	{
		if (poroAnimator != null && poroAnimator.CurrentClip != null)
		{
			string poroAnimationName = poroAnimator.CurrentClip.name;
			
			// 'bump_run' also contains 'run', hence the exclusion. The walk name is not
			// zero-padded: frame 0 gives 'warmage-hat-walk-1'.
			if (poroAnimationName.Contains("run") && !poroAnimationName.Contains("bump"))
			{
				sprite.SetSprite(string.Format("warmage-hat-walk-{0}", (poroAnimator.CurrentFrame+1).ToString()));
			}
			else if (poroAnimationName.Contains("bump_jump"))
			{
				string poroSpriteName = poroSprite.CurrentSprite.name;
				// The last two characters of the parent's sprite name must be numeric. Frame 5 is
				// padded to '05'.
				int poroSpriteFrame = int.Parse(poroSpriteName.Substring(poroSpriteName.Length - 2));
				sprite.SetSprite(string.Format("warmage-hat-bump-jump-noshock-{0}", poroSpriteFrame.ToString("00")));
			}
			else if (poroAnimationName.Contains("bump_run"))
			{
				sprite.SetSprite(string.Format("warmage-hat-bump-run-0{0}", (poroAnimator.CurrentFrame+1).ToString()));
			}
			else if (poroSprite.CurrentSprite.name.Contains("grab"))
			{
				string poroAnimationFrame = poroSprite.CurrentSprite.name;
				// Abs turns a '-3' suffix into 3.
				int poroFrameIndex = Mathf.Abs(int.Parse(poroAnimationFrame.Substring(poroAnimationFrame.Length-2)));
				
				if (poroSprite.CurrentSprite.name.Contains("thresh"))
				{
					sprite.SetSprite(string.Format("warmage-hat-grab-thresh-{0}", poroFrameIndex.ToString("00")));
				}
				else if (poroSprite.CurrentSprite.name.Contains("nautilus"))
				{
					sprite.SetSprite(string.Format("warmage-hat-grab-nautilus-{0}", poroFrameIndex.ToString("00")));
				}
				else
				{
					// This name is unpadded: frame 7 gives 'warmage-hat-grab-7'.
					sprite.SetSprite(string.Format("warmage-hat-grab-{0}", poroFrameIndex.ToString()));
				}
			}
		}
	}
}
