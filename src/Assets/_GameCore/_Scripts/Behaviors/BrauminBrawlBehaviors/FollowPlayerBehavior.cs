/*
 * Steps the object toward the player on each enabled axis every soft update, at up to that axis's
 * speed per second. The player transform is read once in Awake, so ChampionManager must already
 * hold it by then.
 */
using UnityEngine;

public class FollowPlayerBehavior : MonoBehaviour
{
	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public bool followX;
	public bool followY;
	public bool followZ;

	Transform myTransform;
	Transform player;

	void Awake ()
	{
		myTransform = transform;
		player = ChampionManager.instance.playerTransform;
	}

	void OnEnable ()
	{
		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate (GameObject dispatcher)
	{
		float xMovement = 0.0f;
		if (followX)
		{
			float distance = Mathf.Abs(player.position.x - myTransform.position.x);
			if (player.position.x > myTransform.position.x)
			{
				// The step is capped at the remaining distance so it never overshoots. With the
				// player at x 10, the object at 9.95, xSpeed 5 and dt 0.02, the step is 0.05
				// rather than 0.1; equal positions give a step of 0.
				xMovement = Mathf.Min (xSpeed * Time.deltaTime, distance);
			}
			else if (player.position.x < myTransform.position.x)
			{
				xMovement = Mathf.Max (-xSpeed * Time.deltaTime, -distance);
			}
		}

		float yMovement = 0.0f;
		if (followY)
		{
			float distance = Mathf.Abs(player.position.y - myTransform.position.y);
			if (player.position.y > myTransform.position.y)
			{
				yMovement = Mathf.Min (ySpeed * Time.deltaTime, distance);
			}
			else if (player.position.y < myTransform.position.y)
			{
				yMovement = Mathf.Max (-ySpeed * Time.deltaTime, -distance);
			}
		}

		float zMovement = 0.0f;
		if (followZ)
		{
			float distance = Mathf.Abs(player.position.z - myTransform.position.z);
			if (player.position.z > myTransform.position.z)
			{
				zMovement = Mathf.Min (zSpeed * Time.deltaTime, distance);
			}
			else if (player.position.z < myTransform.position.z)
			{
				zMovement = Mathf.Max (-zSpeed * Time.deltaTime, -distance);
			}
		}

		// Translate with no Space argument applies these steps along the object's own axes.
		myTransform.Translate (xMovement, yMovement, zMovement);
	}
}
