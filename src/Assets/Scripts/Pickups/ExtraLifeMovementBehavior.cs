/*
 * The position it has when enabled is kept as an offset from the camera. Each late soft update and
 * late soft pause raises that offset by riseSpeed and puts the object at the camera's x and y plus
 * the offset, using the offset's own z. The alpha of the child sprites falls in a straight line
 * from 1 to 0 over timeToLive. Then the component disables itself and the object goes to the pool
 * named after it.
 */
using UnityEngine;

//	A life gained or lost indicator: spawned at a position relative to the camera, it keeps to the camera,
//	rises and fades out over timeToLive seconds, then goes back to its pool.
public class ExtraLifeMovementBehavior : MonoBehaviour
{
	public float riseSpeed;

	public float timeToLive;

	private Transform myTransform;

	private Transform cameraTransform;

	private tk2dBaseSprite[] sprites;

	private Vector3 relativePosition;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		sprites = GetComponentsInChildren<tk2dBaseSprite>();
	}

	private void OnEnable()
	{
		cameraTransform = Camera.main.transform;
		// The position it was spawned at is read as an offset from the camera, not as a world
		// point.
		relativePosition = myTransform.position;
		currentTime = 0f;
		SetAlpha(1f);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		relativePosition.y += riseSpeed * Time.deltaTime;
		// The z is not added to the camera's, so the object keeps its own depth.
		myTransform.position = new Vector3(cameraTransform.position.x + relativePosition.x, cameraTransform.position.y + relativePosition.y, relativePosition.z);
		// With a timeToLive of 2, alpha is 0.75 at 0.5 s; SetAlpha clamps it, so it stays in 0 to
		// 1.
		SetAlpha(1f - currentTime / timeToLive);
		if (currentTime >= timeToLive)
		{
			base.enabled = false;
			PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
		}
	}

	private void SetAlpha(float alpha)
	{
		foreach (tk2dBaseSprite sprite in sprites)
		{
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Clamp01(alpha));
		}
	}
}
