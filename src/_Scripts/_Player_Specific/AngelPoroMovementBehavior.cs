using UnityEngine;

//	The Guardian Angel's poro: while the game is soft-paused it flies from the left of the screen to the player,
//	revives him (GuardianAngelBehavior.ResumeGame), then flies off the top of the screen and goes back to its pool.
public class AngelPoroMovementBehavior : MonoBehaviour
{
	public float speed;

	private Transform myTransform;

	private bool hasReachedPlayer;

	private void Awake()
	{
		myTransform = base.transform;
	}

	private void OnEnable()
	{
		hasReachedPlayer = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (!hasReachedPlayer)
		{
			Transform player = ChampionManager.instance.playerTransform;
			Vector3 destination = new Vector3(player.position.x, player.position.y, myTransform.position.z);
			myTransform.position = Vector3.MoveTowards(myTransform.position, destination, speed * Time.deltaTime);
			if (myTransform.position == destination)
			{
				hasReachedPlayer = true;
				player.GetComponent<GuardianAngelBehavior>().ResumeGame();
			}
		}
		else
		{
			myTransform.Translate(0f, speed * Time.deltaTime, 0f, Space.World);
			Camera mainCamera = Camera.main;
			if (myTransform.position.y > mainCamera.transform.position.y + mainCamera.orthographicSize + 0.5f)
			{
				base.enabled = false;
				PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
			}
		}
	}
}
