/*
 * Keeps the cape sprite in step with its parent poro. Each late soft update reads the parent's
 * clip name, animator frame or sprite name and picks the matching cape sprite, or hides the cape.
 * Awake reads the parent's tk2dSpriteAnimator and tk2dSprite, so the object must sit under a
 * parent that has both.
 */
using UnityEngine;
using Enums;
public class PoroCapeBehavior : MonoBehaviour 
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
		// The null check is there because OnDisable can also run while the object is being
		// destroyed.
		if (mesh != null)
			mesh.enabled = false;
	}
	
	private void SoftUpdate (GameObject dispatcher)
	{
		if (poroAnimator != null && poroAnimator.CurrentClip != null)
		{
			string poroAnimationName = poroAnimator.CurrentClip.name;
			
			// A 'bump_run' clip also contains 'run', so the bump test sends it to its own branch.
			// Animator frame 2 gives 'warmage-cape-run-03'.
			if (poroAnimationName.Contains("run") && !poroAnimationName.Contains("bump"))
			{
				sprite.SetSprite(string.Format("warmage-cape-run-0{0}", (poroAnimator.CurrentFrame+1).ToString()));
			}
			else if (poroAnimationName.Contains("bump_jump"))
			{
				string poroSpriteName = poroSprite.CurrentSprite.name;
				// The last two characters of the parent's sprite name must parse as an integer.
				// Frames 1 and 11 use the first bump-jump cape; every other frame uses the second.
				int poroSpriteFrame = int.Parse(poroSpriteName.Substring(poroSpriteName.Length - 2));
				if (poroSpriteFrame == 1 || poroSpriteFrame == 11)
					sprite.SetSprite("warmage-cape-bump-jump-01");
				else
					sprite.SetSprite("warmage-cape-bump-jump-02");
			}
			else if (poroAnimationName.Contains("bump_run"))
			{
				sprite.SetSprite(string.Format("warmage-cape-bump-run-0{0}", (poroAnimator.CurrentFrame+1).ToString()));
			}
			else if (poroSprite.CurrentSprite.name.Contains("grab"))
			{
				string poroAnimationFrame = poroSprite.CurrentSprite.name;
				// Abs handles a name that ends in a dash and one digit: '-3' parses to -3 and
				// becomes 3.
				int poroFrameIndex = Mathf.Abs(int.Parse(poroAnimationFrame.Substring(poroAnimationFrame.Length-2)));
				
				if (poroSprite.CurrentSprite.name.Contains("thresh"))
				{
					string poroFrame = poroFrameIndex.ToString("00");
					sprite.SetSprite(string.Format("warmage-cape-grab-thresh-{0}", poroFrame));
				}
				else if (poroSprite.CurrentSprite.name.Contains("nautilus"))
				{
					string poroFrame = poroFrameIndex.ToString("00");
					// Past frame 3 the mesh is hidden, and only OnEnable turns it back on.
					if (poroFrameIndex <= 3)
						sprite.SetSprite(string.Format("warmage-cape-nautilus-grab-{0}", poroFrame));
					else
						mesh.enabled = false;
				}
				else
				{
					// Frames 1 to 4 all use '01'; frame 7 gives 'warmage-cape-grab-07'.
					string poroFrame = (poroFrameIndex <= 4 ? 1 : poroFrameIndex).ToString("00");
					sprite.SetSprite(string.Format("warmage-cape-grab-{0}", poroFrame));
				}
			}
		}
	}
}
