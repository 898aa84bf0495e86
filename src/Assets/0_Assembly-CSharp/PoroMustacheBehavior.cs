/*
 * Positions and skins a mustache that sits under a poro. Each late soft update picks a sprite from
 * the parent's clip and frame, then chooses a local X/Y offset from per-frame tables, with
 * separate tables for Fat poros. The offset is written to localPosition every call and z is kept
 * as it is. Awake needs a parent with a tk2dSpriteAnimator, a tk2dSprite and an IAmPoroBehavior.
 */
using UnityEngine;
using Enums;
public class PoroMustacheBehavior : MonoBehaviour 
{
	
	private Transform myTransform;
	private MeshRenderer mesh;
	private tk2dSprite sprite;
	private tk2dSpriteAnimator poroAnimator;
	private tk2dSprite poroSprite;
	private IAmPoroBehavior iAmPoro;
	private SpecialPoroType poroType;
	
	private void Awake()
	{
		myTransform = transform;
		mesh = GetComponent<MeshRenderer>();
		sprite = GetComponent<tk2dSprite>();
		poroAnimator = myTransform.parent.GetComponent<tk2dSpriteAnimator>();
		poroSprite = myTransform.parent.GetComponent<tk2dSprite>();
		iAmPoro = myTransform.parent.GetComponent<IAmPoroBehavior>();
	}
	
	private void OnEnable()
	{
		// The type is read once per enable, so a later change on the parent is not seen until the
		// next OnEnable.
		poroType = iAmPoro.poroType;
		// Ghost and Angel poros keep the mustache hidden.
		mesh.enabled = poroType != SpecialPoroType.Ghost && poroType != SpecialPoroType.Angel;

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
			// Both values start at zero. Any clip or frame that no case matches leaves them there,
			// and the mustache moves to the parent's X/Y origin.
			float desiredX = 0.0f;
			float desiredY = 0.0f;
			
			string poroAnimationName = poroAnimator.CurrentClip.name;
			// 'bump_run' also contains 'run', so it is excluded here and handled below. This
			// branch always uses one sprite and only moves the offset by animator frame.
			if (poroAnimationName.Contains("run") && !poroAnimationName.Contains("bump"))
			{
				sprite.SetSprite("braum-poro-walk-01");

				if (poroType != SpecialPoroType.Fat)
				{
					// The switch covers animator frames 0 to 3. Frames 0 and 1 share an offset.
					switch (poroAnimator.CurrentFrame)
					{
						case 0:
						case 1:
							desiredX = 0.05625044f;
							desiredY = -9.19681E-06f;
							break;
						case 2:
							desiredX = 0.05625044f;
							desiredY = -0.01249754f;
							break;
						case 3:
							desiredX = 0.05625044f;
							desiredY = 1.251698E-06f;
							break;
					}
				}
				else
				{
					switch (poroAnimator.CurrentFrame)
					{
						case 0:
							desiredX = 0.07500836f;
							desiredY = 0.03750384f;
							break;
						case 1:
							desiredX = 0.07500836f;
							desiredY = 0.01249947f;
							break;
						case 2:
							desiredX = 0.07500836f;
							desiredY = 0.006250032f;
							break;
						case 3:
							desiredX = 0.07500836f;
							desiredY = 0.03124871f;
							break;
					}
				}
			}
			else if (poroAnimationName.Contains("bump_jump"))
			{
				string poroSpriteName = poroSprite.CurrentSprite.name;
				// The frame comes from the last two characters of the parent's sprite name, which
				// must be numeric. It selects both the zero-padded sprite and the offset.
				int poroSpriteFrame = int.Parse(poroSpriteName.Substring(poroSpriteName.Length - 2));
				sprite.SetSprite(string.Format("Poro-bump-jump-noshock-braum-{0}", poroSpriteFrame.ToString("00")));
				
				if (poroType != SpecialPoroType.Fat)
				{
					// For non-Fat poros, frames 1 and 11 use one offset and frames 2 to 10 share
					// another. Fat poros use that second offset for every frame.
					switch (poroSpriteFrame)
					{
						case 1:
						case 11:
							desiredX = 0.03125534f;
							desiredY = 0.05625264f;
							break;
						case 2:
						case 3:
						case 4:
						case 5:
						case 6:
						case 7:
						case 8:
						case 9:
						case 10:
							desiredX = 0.03750246f;
							desiredY = 0.03124355f;
							break;
					}
				}
				else
				{
					desiredX = 0.03750246f;
					desiredY = 0.03124355f;
				}
			}
			else if (poroAnimationName.Contains("bump_run"))
			{
				// The sprite name here is unpadded: animator frame 0 gives suffix '1'.
				sprite.SetSprite(string.Format("Poro-braum-bump-run-{0}", (poroAnimator.CurrentFrame+1).ToString()));

				// Non-Fat poros use one fixed offset. Fat poros step through the table by animator
				// frame, and frames 2 and 3 share an offset.
				if (poroType != SpecialPoroType.Fat)
				{
					desiredX = -1.748651E-05f;
					desiredY = 0.006267013f;
				}
				else
				{
					switch (poroAnimator.CurrentFrame)
					{
						case 0:
							desiredX = 0.02500471f;
							desiredY = 0.04374501f;
							break;
						case 1:
							desiredX = 0.01250185f;
							desiredY = 0.0375064f;
							break;
						case 2:
						case 3:
							desiredX = 0.01251468f;
							desiredY = 0.01877614f;
							break;
					}
				}
			}
			else if (poroAnimator.CurrentClip.name.Contains("idle"))
			{
				sprite.SetSprite("braum-poro-walk-01");
				
				// Idle frames come from the parent's sprite-name suffix, not the animator frame.
				// Frames 1 and 3 share an offset, as do 4 and 5, and 9 and 10.
				string poroAnimationFrame = poroSprite.CurrentSprite.name;
				int poroFrameIndex = Mathf.Abs(int.Parse(poroAnimationFrame.Substring(poroAnimationFrame.Length-2)));
				switch (poroFrameIndex)
				{
					case 1:
					case 3:
						desiredX = 0.07500998f;
						desiredY = 0.006247882f;
						break;
					case 2:
						desiredX = 0.07500998f;
						desiredY = -2.565022E-06f;
						break;
					case 4:
					case 5:
						desiredX = 0.07500998f;
						desiredY = -0.0124984f;
						break;
					case 6:
						desiredX = 0.07500998f;
						desiredY = 0.006248844f;
						break;
					case 7:
						desiredX = 0.07500998f;
						desiredY = 0.01251754f;
						break;
					case 8:
						desiredX = 0.07500998f;
						desiredY = -0.006237793f;
						break;
					case 9:
					case 10:
						desiredX = 0.07500998f;
						desiredY = -0.01249153f;
						break;
				}
			}
			else if (poroSprite.CurrentSprite.name.Contains("grab"))
			{
				string poroAnimationFrame = poroSprite.CurrentSprite.name;
				// Idle is tested before grab, so a parent sprite whose name contains 'grab'
				// reaches this branch only when the clip is none of run, bump_jump, bump_run or
				// idle. Abs turns a '-3' suffix into 3.
				int poroFrameIndex = Mathf.Abs(int.Parse(poroAnimationFrame.Substring(poroAnimationFrame.Length-2)));
				
				if (poroSprite.CurrentSprite.name.Contains("thresh"))
				{
					string poroFrame = poroFrameIndex.ToString("00");
					sprite.SetSprite(string.Format("poro-grab-thresh-braum-{0}", poroFrame));
					
					// Only Fat poros vary the offset over frames 1 to 4 here. Non-Fat poros use
					// one near-zero offset.
					if (poroType != SpecialPoroType.Fat)
					{
						desiredX = 5.375594E-06f;
						desiredY = 8.882955E-06f;
					}
					else
					{
						switch (poroFrameIndex)
						{
							case 1:
								desiredX = 0.02500363f;
								desiredY = 0.006255279f;
								break;
							case 2:
							case 3:
								desiredX = 0.01250348f;
								desiredY = 0.02499871f;
								break;
							case 4:
								desiredX = 0.01876344f;
								desiredY = 2.391636E-06f;
								break;
						}
					}
				}
				else if (poroSprite.CurrentSprite.name.Contains("nautilus"))
				{
					string poroFrame = poroFrameIndex.ToString("00");
					sprite.SetSprite(string.Format("poro-grab-nautilus-braum-{0}", poroFrame));
					
					if (poroType != SpecialPoroType.Fat)
					{
						switch (poroFrameIndex)
						{
							case 1:
								desiredX = 0.02500226f;
								desiredY = 0.06249982f;
								break;
							case 2:
								desiredX = 0.03749467f;
								desiredY = 0.06249982f;
								break;
							case 3:
								desiredX = 0.06250335f;
								desiredY = 0.0625009f;
								break;
						}
					}
					else
					{
						switch (poroFrameIndex)
						{
							case 1:
								desiredX = 0.03125277f;
								desiredY = 0.0875058f;
								break;
							case 2:
								desiredX = 0.03750455f;
								desiredY = 0.06250516f;
								break;
							case 3:
								desiredX = 0.0624997f;
								desiredY = 0.06250186f;
								break;
						}
					}
				}
				else
				{
					// The generic grab sprite is unpadded: frame 9 gives suffix '9'.
					string poroFrame = poroFrameIndex.ToString();
					if (poroType != SpecialPoroType.Fat)
					{
						switch (poroFrameIndex)
						{
							case 1:
							case 2:
							case 3:
							case 4:
								desiredX = 0.07500416f;
								desiredY = 0.137504f;
								break;
							case 5:
							case 6:
							case 7:
								desiredX = 0.09996644f;
								desiredY = 0.09367653f;
								break;
							case 8:
								desiredX = 0.06874303f;
								desiredY = 0.07501677f;
								break;
							case 9:
								desiredX = 0.06250177f;
								desiredY = 0.06874532f;
								break;
							case 10:
								desiredX = 0.04375223f;
								desiredY = 0.06874885f;
								break;
						}
					}
					else
					{
						// Fat poros reuse other frames' sprites: frame 3 shows '2', frame 4 shows
						// '3', and frame 8 ends the name in 'fat-08'. Their offsets still follow
						// the real frame index.
						if (poroFrameIndex == 3)
							poroFrame = "2";
						else if (poroFrameIndex == 4)
							poroFrame = "3";
						else if (poroFrameIndex == 8)
							poroFrame = "fat-08";
						switch (poroFrameIndex)
						{
							case 1:
								desiredX = 0.07499172f;
								desiredY = 0.1312477f;
								break;
							case 2:
								desiredX = 0.07499324f;
								desiredY = 0.1499923f;
								break;
							case 3:
								desiredX = 0.09999643f;
								desiredY = 0.1749889f;
								break;
							case 4:
								desiredX = 0.074985f;
								desiredY = 0.1562101f;
								break;
							case 5:
							case 6:
							case 7:
								desiredX = 0.09996644f;
								desiredY = 0.09367653f;
								break;
							case 8:
								desiredX = 0.106259f;
								desiredY = 0.1062533f;
								break;
							case 9:
								desiredX = 0.06250177f;
								desiredY = 0.06874532f;
								break;
							case 10:
								desiredX = 0.03124606f;
								desiredY = 0.05001079f;
								break;
						}
					}
					// The sprite is set after the switch so the Fat renaming above is applied
					// first.
					sprite.SetSprite(string.Format("poro-animation-grab-braum-{0}", poroFrame));
				}
			}
			
			// Local position is relative to the parent poro, so these offsets move the mustache
			// with it.
			myTransform.localPosition = new Vector3(desiredX, desiredY, myTransform.localPosition.z);
		}
	}
}
