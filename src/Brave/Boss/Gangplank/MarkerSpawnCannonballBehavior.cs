/*
 * Turns a warning marker into a falling cannonball. On enable it spawns a ball at the marker,
 * raises the ball's sprite by startingCannonballPosition and keeps its physics off. It then grows
 * the ball's shadow over timeToSpawnCannonball, releases the physics and returns the marker to its
 * pool. The barrage reads these two timing fields to predict when a ball lands.
 */
using UnityEngine;

public class MarkerSpawnCannonballBehavior : MonoBehaviour
{
	public int lane;
	public float timeToSpawnCannonball;
	public float startingCannonballPosition;
	
	private GameObjectPool markerPool;
	private GameObjectPool cannonballPool;
	private Transform cameraTargetTransform;
	private Transform myTransform;
	private FadeInOrOutSpriteBehavior fade;
	private float currentTime;
	private GameObject cannonball;
	private Transform cannonballSprite;
	private tk2dSprite cannonballShadow;
	
	private void Awake()
	{
		this.markerPool = PrefabManager.instance.ObjectPool(this.name.Replace("(Clone)", string.Empty));
		this.cannonballPool = PrefabManager.instance.ObjectPool("cannonball");
		this.cameraTargetTransform = CameraManager.instance.cameraTarget;
		this.myTransform = this.transform;
		this.fade = this.GetComponent<FadeInOrOutSpriteBehavior>();
	}
	
	private void OnEnable()
	{
		currentTime = 0;
		SpawnCannonball();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		this.currentTime += Time.deltaTime;
		// Shadow scale grows linearly from 0.1 to 1; halfway through the wait it is 0.55.
		float value = Mathf.Lerp(0.1f, 1, currentTime / this.timeToSpawnCannonball);
		this.cannonballShadow.scale = new Vector3(value, value, 1f);
		if (currentTime >= this.timeToSpawnCannonball)
		{
			this.cannonballShadow.scale = Vector3.one;
			// Enabling physics here starts the fall whose length the barrage takes as sqrt(2h/g).
			this.cannonballSprite.GetComponent<Simple2DPhysicsScript>().enabled = true;
			this.enabled = false;
			this.markerPool.Unspawn(this.gameObject);
		}
	}
	
	private void SpawnCannonball()
	{
		this.cannonball = this.cannonballPool.Spawn(Vector3.zero, Quaternion.identity, default(Vector3));
		Transform cannonball = this.cannonball.transform;
		cannonball.position = this.myTransform.position;
		FollowTargetScript follow = this.cannonball.GetComponent<FollowTargetScript>();
		// Disabling before and enabling after setting the target restarts the follower with the
		// camera target.
		follow.enabled = false;
		follow.target = this.cameraTargetTransform;
		follow.enabled = true;
		this.cannonballSprite = cannonball.Find("sprite");
		this.cannonballSprite.position = new Vector3(cannonball.position.x, cannonball.position.y + this.startingCannonballPosition, cannonball.position.z);
		this.cannonballSprite.GetComponent<Simple2DPhysicsScript>().enabled = false;
		// The ball keeps the marker's lane, which the barrage sets before re-enabling this
		// component.
		this.cannonballSprite.GetComponent<CannonballCollisionBehavior>().lane = this.lane;
		this.cannonballShadow = cannonball.Find("shadow").GetComponent<tk2dSprite>();
	}
	
	private void OnFadeOutFinished(GameObject e)
	{
		fade.OnFinished -= OnFadeOutFinished;
	}
}
