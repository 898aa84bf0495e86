/*
 * Moves the object vertically toward whichever of the player's top or bottom movement bounds is
 * farther from the player, choosing again every timeToCheckDestination seconds; the bounds are
 * read once in Awake from the player's BoundedMovement.
 */
using UnityEngine;

public class MoveAwayFromPlayerBehavior : MonoBehaviour
{
	public float speed;

	public float timeToCheckDestination;

	public float randomThreshold;

	private Transform myTransform;

	private Transform player;

	private float top;

	private float bottom;

	/// <summary>
	/// Starts at 0 and is not reset on enable, so until the first check the object heads toward y 0
	/// or its previous destination.
	/// </summary>
	private float destination;

	private float currentTime;

	private void Awake()
	{
		myTransform = base.transform;
		player = ChampionManager.instance.playerTransform;
		BoundedMovement boundedMovement = player.GetComponent<BoundedMovement>();
		top = boundedMovement.TOP_BOUND;
		bottom = boundedMovement.BOTTOM_BOUND;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		if (currentTime >= timeToCheckDestination)
		{
			currentTime = 0f;
			CalculateDestination();
		}
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, destination, myTransform.position.z), speed * Time.deltaTime);
	}

	private void CalculateDestination()
	{
		float distanceToTop = Mathf.Abs(top - player.position.y);
		float distanceToBottom = Mathf.Abs(player.position.y - bottom);
		// Near-equal distances pick a bound at random with even odds; e.g. top 3, bottom -3 and
		// player y 1 give distances 2 and 4, so a threshold below 2 sends the object to bottom.
		if (Mathf.Abs(distanceToTop - distanceToBottom) <= randomThreshold)
		{
			destination = ((Random.Range(0, 2) < 1) ? top : bottom);
		}
		else if (distanceToTop > distanceToBottom)
		{
			destination = top;
		}
		else
		{
			destination = bottom;
		}
	}
}
