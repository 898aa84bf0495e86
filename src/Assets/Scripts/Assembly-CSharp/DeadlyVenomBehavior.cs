/*
 * Setting num turns the venom on and off. A positive count enables the component, which spawns the
 * venom effect following the player and starts counting. A count of zero disables it, which resets
 * and stops the slow and lets the effect unspawn when its animation completes. Each soft update
 * keeps the slow enabled and removes a stack every timePerStack seconds.
 */
using UnityEngine;

//	Twitch's Deadly Venom on the player: num stacks, one wearing off every timePerStack seconds.
//	While any are left it is enabled, and the player stays slowed under the venom effect.
public class DeadlyVenomBehavior : MonoBehaviour
{
	public float timePerStack;

	private int mNum;
	public int num
	{
		get
		{
			return mNum;
		}
		set
		{
			// A negative count becomes 0, so setting -2 just disables it.
			mNum = Mathf.Max(0, value);
			base.enabled = mNum > 0;
		}
	}

	private Transform myTransform;

	private SlowPlayerBehavior slow;

	private GameObject venomEffect;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		slow = GetComponent<SlowPlayerBehavior>();
	}

	private void OnEnable()
	{
		// An enable with no stacks undoes itself at once, before any effect is spawned.
		if (mNum <= 0)
		{
			base.enabled = false;
			return;
		}
		currentTime = 0f;
		venomEffect = PrefabManager.instance.ObjectPool("deadlyVenomEffect").Spawn(new Vector3(myTransform.position.x, myTransform.position.y + 0.2f, -3f));
		// The effect's own unspawn is held off so it stays while the venom lasts; OnDisable turns
		// it back on.
		venomEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
		FollowTargetScript follow = venomEffect.GetComponent<FollowTargetScript>();
		// Disabling and enabling the follower again makes its OnEnable record this target's
		// position as its starting point.
		follow.enabled = false;
		follow.target = myTransform;
		follow.enabled = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		// The field is cleared directly, because the num setter would set enabled again from
		// inside OnDisable.
		mNum = 0;
		if (venomEffect == null)
		{
			return;
		}
		if (slow != null && slow.enabled)
		{
			slow.ResetSpeed();
			slow.enabled = false;
		}
		if (venomEffect.activeSelf)
		{
			venomEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}
		venomEffect = null;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!slow.enabled)
		{
			slow.enabled = true;
		}
		currentTime += Time.deltaTime;
		if (currentTime >= timePerStack)
		{
			currentTime = 0f;
			// Going through the setter means removing the last stack disables the component.
			num = mNum - 1;
		}
	}
}
