/*
 * Moves a projectile toward negative x at speed on each soft update. Once it passes a right-hand
 * boundary tied to the camera, the projectile is removed. Optionally it stops at a point relative
 * to the camera, clamps there and raises HasPassedPoint. Before removal it stops ice shot
 * particles or the ice claw sound for those names, then returns the object to the pool named after
 * it or destroys it.
 */
using System;
using UnityEngine;

public class MissileMovementBehavior : MonoBehaviour
{
	public bool shouldExecuteCodeAtPoint;

	public float pointRelativeToCameraToExecuteCodeAt;

	public float speed;

	public bool flipOnNegative;

	public bool preservePastRight;

	private Transform myTransform;

	private Transform cameraTransform;

	private string baseName;

	private GameObjectPool pool;

	private float poroWidth;

	public event EventHandler HasPassedPoint;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = Camera.main.transform;
		poroWidth = PrefabManager.instance.ObjectPool("poro").GetPrefab().GetComponent<BoxCollider>()
			.size.x;
		// Instantiated copies carry a "(Clone)" suffix, so stripping it gives the prefab name used
		// to look up the pool.
		baseName = base.gameObject.name.Replace("(Clone)", string.Empty);
		pool = PrefabManager.instance.ObjectPool(baseName);
	}

	private void OnEnable()
	{
		if (flipOnNegative)
		{
			// Mathf.Sign returns 1 for zero, so only a negative speed gives an x scale of -1.
			myTransform.localScale = new Vector3(Mathf.Sign(speed), 1f, 1f);
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		myTransform.Translate((0f - speed) * Time.deltaTime, 0f, 0f);
		if (shouldExecuteCodeAtPoint && myTransform.position.x <= cameraTransform.position.x + pointRelativeToCameraToExecuteCodeAt)
		{
			myTransform.position = new Vector3(cameraTransform.position.x + pointRelativeToCameraToExecuteCodeAt, myTransform.position.y, myTransform.position.z);
			// The component disables itself only when a listener exists; without one the missile
			// is clamped back to the point every frame.
			if (this.HasPassedPoint != null)
			{
				this.HasPassedPoint(base.gameObject);
				base.enabled = false;
			}
		}
		if (!preservePastRight)
		{
			// Example: camera x 10, poroWidth 1 and distanceToAdd 0.5 give a boundary of 13, or
			// 13.75 for names containing iceShot or acid.
			float rightBoundaryX = cameraTransform.position.x + 1.5f + poroWidth + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
			if (base.name.Contains("iceShot"))
			{
				rightBoundaryX += 0.75f;
			}
			if (base.name.Contains("acid"))
			{
				rightBoundaryX += 0.75f;
			}
			if (myTransform.position.x > rightBoundaryX)
			{
				if (base.name.Contains("iceShot"))
				{
					GameObject gameObject = GameObject.Find("iceShotParticles(Clone)");
					if (gameObject != null)
					{
						gameObject.GetComponent<FollowTargetScript>().enabled = false;
						gameObject.GetComponent<ParticleSystem>().enableEmission = false;
						gameObject.GetComponent<DestroyAfterDelayBehavior>().enabled = true;
					}
				}
				if (base.name.Contains("iceClaw"))
				{
					BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND);
				}
				if (pool != null)
				{
					pool.Unspawn(base.gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
	}

	public delegate void EventHandler(GameObject e);
}
