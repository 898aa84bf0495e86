/*
 * On the first soft-update tick after enabling, copies the upgraded poro hitbox center and size
 * onto this BoxCollider. It then disables itself, so the copy happens once per enable.
 */
using System;
using UnityEngine;

public class ResizeForUpgrade : MonoBehaviour
{
	private BoxCollider _bc;

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// The collider is fetched lazily on the first tick and cached.
		if (this._bc == null)
		{
			this._bc = base.GetComponent<BoxCollider>();
		}
		this._bc.center = UpgradeManager.instance.poroHitboxCenter;
		this._bc.size = UpgradeManager.instance.poroHitboxSize;
		base.enabled = false;
	}
}
