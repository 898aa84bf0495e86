/*
 * Runs the disintegration ray attack as a chain of calls. StartProcess moves the boss into a lane
 * and starts the ray animation and sound. SpawnLaser creates a ray that follows the boss and halts
 * the boss's approach. SoftUpdate ends the ray after timeToFireLaserFor seconds. EndBehavior,
 * called from outside, queues the boss's next action and spawns a new row in the lane the ray
 * used.
 */
using LegendaryTools;
using UnityEngine;
using System.Xml.Serialization;

public class VelKozLifeformDisintegrationRayBehavior : MonoBehaviour
{
	public bool hasStarted;
	public float timeToFireLaserFor;
	public float movementStartLocalTimeScale;
	public float movementEndLocalTimeScale;
	public bool hasPlayedStunSound;

	private Transform myTransform;
	private LocalTimeScale localTimeScale;
	private MoveToLaneBehavior moveToLane;
	private VelKozMoveTowardsPlayerBehavior poroMovement;

	private GameObject lifeformDisintegrationRay;
	private GameObjectPool lifeformDisintegrationRayPool;
	private bool hasStartedFiringLaser;
	private float currentTime;
	private int laneToSpawnIn;

	private void Awake()
	{
		myTransform = transform;
		localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale> ();
		moveToLane = GetComponent<MoveToLaneBehavior> ();
		poroMovement = GetComponent<VelKozMoveTowardsPlayerBehavior> ();
		lifeformDisintegrationRayPool = PrefabManager.instance.ObjectPool ("lifeformDisintegrationRay");
	}

	private void OnEnable()
	{
		hasStarted = false;
		hasStartedFiringLaser = false;
		hasPlayedStunSound = false;

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveToLane != null) {
			moveToLane.enabled = false;
		}
		VelKozAnimationController.instance.PlayRunningAnimation ();
	}

	public void StartProcess(int lane)
	{
		hasStarted = true;
		// The lane mover is disabled before and re-enabled after its lane and override flags are
		// set.
		moveToLane.enabled = false;
		moveToLane.currentLane = lane;
		moveToLane.overrideInitialPlacement = true;
		moveToLane.forceMovement = true;
		moveToLane.overrideJump = true;
		moveToLane.overrideAdjustZ = true;
		moveToLane.enabled = true;

		laneToSpawnIn = lane;

		// Called directly with null. It also unsubscribes itself from OnArrival, so it works as an
		// arrival handler too.
		StartFiringLaser (null);
	}

	private void StartFiringLaser(GameObject e)
	{
		moveToLane.OnArrival -= StartFiringLaser;

		VelKozAnimationController.instance.PlayLifeformDisintegrationRayAnimation ();
		BPRSoundManager.instance.PlaySound (Constants.instance.VELKOZ_DISINTEGRATION_RAY_SOUND, 0.33f);
	}

	public void SpawnLaser()
	{
		// Does nothing once this behavior is disabled, so a call after StopAttacks spawns no ray.
		if (enabled) {
			lifeformDisintegrationRay = lifeformDisintegrationRayPool.Spawn (myTransform.position, Quaternion.identity, Vector3.zero, null);
			// The ray is offset from the boss's position, and then its follower is retargeted to
			// the boss while disabled.
			lifeformDisintegrationRay.transform.Translate (-1.04374f, 0.14688256f, -0.015f);
			FollowTargetScript followTarget = lifeformDisintegrationRay.GetComponent<FollowTargetScript> ();
			followTarget.enabled = false;
			followTarget.target = myTransform;
			followTarget.enabled = true;

			hasStartedFiringLaser = true;
			currentTime = 0.0f;

			// The boss holds its x position while the ray fires, and EndLaser lets it move again.
			poroMovement.shouldMove = false;
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (hasStartedFiringLaser) {
			currentTime += Time.deltaTime;
			if (currentTime >= timeToFireLaserFor) {
				// The flag is cleared before EndLaser so that the ray is ended only once.
				hasStartedFiringLaser = false;
				EndLaser ();
			}
		}
	}

	private void EndLaser()
	{
		poroMovement.shouldMove = true;
		localTimeScale.factor = 0.0f;
		// The hit effect is destroyed before the ray goes back to its pool.
		lifeformDisintegrationRay.GetComponent<LifeformDisintegrationRayCollisionBehavior> ().DestroyHitEffect ();
		lifeformDisintegrationRayPool.Unspawn (lifeformDisintegrationRay);
		VelKozAnimationController.instance.PlayLifeformDisintegrationRayEndAnimation ();
	}

	public void EndBehavior()
	{
		// Queues the next boss action, then disables this behavior, whose OnDisable stops the lane
		// mover and restores the running animation, and spawns a new row in the ray's lane.
		VelKozBossManager.instance.SetNewAction ();
		enabled = false;
		LaneManager.instance.spawns [laneToSpawnIn].SpawnNewRow (false, false, false);
	}
}
