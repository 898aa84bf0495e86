/*
 * Applies a vertical move that other code writes into amountToMove once per late soft update,
 * keeping the object between BOTTOM_BOUND and TOP_BOUND. The request is cleared after it is
 * applied, so each value is used only once.
 */
using UnityEngine;

public class BoundedMovement : MonoBehaviour
{
	public float DEFAULT_TOP_BOUND;
	public float DEFAULT_BOTTOM_BOUND;
	
	public float TOP_BOUND;
	public float BOTTOM_BOUND;

	public float amountToMove;

	Transform myTransform;
	PlayerMovementBehavior movement;

	float lastY;

	// Normally, the lane position is set to 0, so this is a workaround to that
	float tutorialEndPosition;

	void Awake ()
	{
		myTransform = transform;
		movement = GetComponent<PlayerMovementBehavior> ();
	}

	void OnEnable()
	{
		// A bound of exactly 0 counts as unset and is replaced by its default on every enable.
		if (TOP_BOUND == 0.0f)
		{
			TOP_BOUND = DEFAULT_TOP_BOUND;
		}
		if (BOTTOM_BOUND == 0.0f)
		{
			BOTTOM_BOUND = DEFAULT_BOTTOM_BOUND;
		}

		if (tutorialEndPosition == 0.0f)
		{
			tutorialEndPosition = LaneManager.instance.lanes [2].transform.position.y;
		}

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher)
	{
		if (amountToMove != 0.0f)
		{
			float newY = myTransform.position.y + amountToMove;
			float y = newY;
			if (newY > TOP_BOUND)
			{
				// Past the top, the result is max(TOP_BOUND, oldY - speed*dt). For example, with a
				// top of 5 and speed*dt of 0.1, an old y of 5.5 gives 5.4 and eases back down,
				// while an old y of 4.9 gives 5, a plain clamp.
				y = Mathf.Max (TOP_BOUND, newY - UpgradeManager.instance.movementSpeed * Time.deltaTime - amountToMove);
				movement.ResetCurrentSpeed ();
			}
			else if (newY < BOTTOM_BOUND)
			{
				y = Mathf.Min (BOTTOM_BOUND, newY + UpgradeManager.instance.movementSpeed * Time.deltaTime - amountToMove);
				movement.ResetCurrentSpeed ();
			}

			myTransform.position = new Vector3 (myTransform.position.x, y, myTransform.position.z);
			amountToMove = 0.0f;
		}
	}
}
