/*
 * Moves this label vertically to follow the frame shown by the parent's tk2dSpriteAnimator on each
 * SoftPauseScript tick while enabled: frames 0 to 5 put it at local Y 4, frame 6 at -4, frame 7 at
 * -34 and any other frame at 0, with X and Z kept.
 */
using UnityEngine;

public class FrozenSpaceBarLabelBehavior : MonoBehaviour
{
	private Transform myTransform;
	private tk2dSpriteAnimator spaceBarAnimator;

    void Awake()
    {
        myTransform = transform;
		spaceBarAnimator = myTransform.parent.GetComponent<tk2dSpriteAnimator>();
    }

    void OnEnable()
    {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

	private void SoftUpdate(GameObject dispatcher)
	{
		float y = 0;
		switch (spaceBarAnimator.CurrentFrame)
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				y = 4f;
				break;
			case 6:
				y = -4f;
				break;
			case 7:
				y = -34f;
				break;
			default:
				break;
		}
		myTransform.localPosition = new Vector3(myTransform.localPosition.x, y, myTransform.localPosition.z);
	}
}
