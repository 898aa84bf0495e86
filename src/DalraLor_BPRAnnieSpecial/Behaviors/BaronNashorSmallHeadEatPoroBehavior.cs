/*
 * Animates a head that stretches from this object toward poroToEat, removes the target on arrival,
 * pauses, then pulls back and disables itself. OnEnable resets the phase flags and timer, works
 * out the speeds and registers SoftUpdate with SoftPauseScript. SoftUpdate then runs three timed
 * phases, each restarting currentTime: extend, wait, retract. The tiled body's width follows the
 * head's local x each tick. OnDisable unregisters the handler and restores the saved head
 * position, body size and renderer states.
 */
using UnityEngine;

public class BaronNashorSmallHeadEatPoroBehavior : MonoBehaviour 
{
	public Transform poroToEat;
	public float timeToArriveAtPoro;
	public float timeToWaitAfterHit;
	public float timeToArriveBackAtNashor;

	public bool isBottomHead;

	private Transform myTransform;
	private Transform bodyTransform;
	private Transform headTransform;
	private MeshRenderer bodyMesh;
	private MeshRenderer headMesh;
	private tk2dTiledSprite body;
	private tk2dSprite head;
	private tk2dSprite smallHead;

	private bool hasEaten;
	private bool hasWaited;
	private float currentTime;
	private float downSpeed;
	private float upSpeed;
	private Vector3 defaultHeadPosition;
	private Vector2 defaultBodySize;

	private void Awake()
	{
		myTransform = transform;
		bodyTransform = myTransform.FindChild("body");
		headTransform = myTransform.FindChild("head");
		bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
		headMesh = headTransform.GetComponent<MeshRenderer>();
		smallHead = myTransform.parent.GetComponent<tk2dSprite>();
		body = bodyTransform.GetComponent<tk2dTiledSprite>();
		head = headTransform.GetComponent<tk2dSprite>();
	}

	private void OnEnable()
	{
		bodyMesh.enabled = true;
		headMesh.enabled = true;
		// The bottom head hides its parent sprite by zeroing its alpha while the head is out, and
		// OnDisable restores alpha 1.
		if(isBottomHead)
			smallHead.color = new Color(smallHead.color.r, smallHead.color.g, smallHead.color.b, 0f);

		hasEaten = false;
		hasWaited = false;
		currentTime = 0;
		head.SetSprite("baron-eat-poro-head-01");

		float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(poroToEat.position.y - myTransform.position.y), 2) + Mathf.Pow(Mathf.Abs(poroToEat.position.x - myTransform.position.x), 2));
		distance -= 0.2f; //smallhead pivot is 20px from the edge of the spritetrimbox
		// Speeds are in units per second, e.g. a 3.2 gap gives a distance of 3.0, and with
		// timeToArriveAtPoro of 0.5 the downSpeed is 6.
		downSpeed = distance / timeToArriveAtPoro;
		upSpeed = distance / timeToArriveBackAtNashor; //time to arrive back at nashor

		// These defaults are captured on each enable so that OnDisable can undo the stretch.
		defaultHeadPosition = headTransform.localPosition;
		defaultBodySize = body.dimensions;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		// The null checks let OnDisable run while objects are being torn down, when these
		// components may already be destroyed.
		if(bodyMesh != null)
		{
			bodyMesh.enabled = false;
		}

		if(headMesh != null)
		{
			headMesh.enabled = false;
		}

		if(isBottomHead && smallHead != null)
			smallHead.color = new Color(smallHead.color.r, smallHead.color.g, smallHead.color.b, 1f);
		
		if(headTransform != null)
		{
			headTransform.localPosition = defaultHeadPosition;
		}

		if(body != null)
		{
			body.dimensions = defaultBodySize;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if(!hasEaten)
		{
			// Using the absolute x offset keeps the angle between -90 and 90 degrees, and the
			// factor converts radians to degrees.
			float angle = Mathf.Atan2(poroToEat.position.y - myTransform.position.y, Mathf.Abs(poroToEat.position.x - myTransform.position.x)) * 57.2957795f;
			myTransform.rotation = Quaternion.Euler(0, 0, angle);

			float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(poroToEat.position.y - myTransform.position.y), 2) + Mathf.Pow(Mathf.Abs(poroToEat.position.x - myTransform.position.x), 2));
			distance -= 0.2f; //smallhead pivot is 20px from the edge of the spritetrimbox

			// The extension is capped at the current distance, so the head stops at the target
			// even if the target moves closer.
			headTransform.localPosition = new Vector3(Mathf.Min(headTransform.localPosition.x + downSpeed * Time.deltaTime, distance), headTransform.localPosition.y, headTransform.localPosition.z);

			if(currentTime >= timeToArriveAtPoro)
			{
				hasEaten = true;
				currentTime = 0;
				poroToEat.GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false, true, true);
				head.SetSprite("baron-eat-poro-head-02");
			}
		}
		else if(!hasWaited)
		{
			if(currentTime >= timeToWaitAfterHit)
			{
				hasWaited = true;
				currentTime = 0;
			}
		}
		else
		{
			// Retraction has no lower bound, and OnDisable resets the head position when the
			// phase's time runs out.
			headTransform.localPosition = new Vector3(headTransform.localPosition.x - upSpeed * Time.deltaTime, headTransform.localPosition.y, headTransform.localPosition.z);
		}

		float positionX = headTransform.localPosition.x;
		float distanceToTravelInPixels = PixelPerfect.ToPixels(positionX, CameraManager.instance.main);
		// The body width is half the head's pixel offset plus 2, with a minimum of 2. For example,
		// 100 px gives 52, and a negative offset clamps to 2.
		body.dimensions = new Vector2(Mathf.Max(2, Mathf.RoundToInt(distanceToTravelInPixels / 2f) + 2), body.dimensions.y);

		if(hasEaten && hasWaited && currentTime >= timeToArriveBackAtNashor)
		{
			this.enabled = false;
		}
	}
}
