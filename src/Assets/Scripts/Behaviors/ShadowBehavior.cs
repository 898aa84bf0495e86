using UnityEngine;

//	Keeps the "shadow" child of its object on the ground: at the local height baseY while it follows its parent,
//	at the world height baseY while it does not, or under the player's shadow while it follows Blitz.
public class ShadowBehavior : MonoBehaviour
{
	public bool followParent = true;

	public bool followBlitz;

	public float baseY;

	private Transform shadow;

	private void Awake()
	{
		shadow = base.transform.FindChildRecursive("shadow");
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (followBlitz)
		{
			shadow.position = new Vector3(shadow.position.x, PlayerAnimationController.instance.ShadowY(false), shadow.position.z);
		}
		else if (followParent)
		{
			shadow.localPosition = new Vector3(shadow.localPosition.x, baseY, shadow.localPosition.z);
		}
		else
		{
			shadow.position = new Vector3(shadow.position.x, baseY, shadow.position.z);
		}
	}
}
