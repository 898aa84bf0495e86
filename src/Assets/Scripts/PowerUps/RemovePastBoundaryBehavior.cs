/*
 * Removes an object once it scrolls past a left boundary behind the camera, returning it to its
 * pool or destroying it. Awake works out which object to remove (this GameObject or its uppermost
 * parent), that object's prefab name without "(Clone)", and the matching pool. SoftUpdate
 * recomputes the boundary each frame from the camera x, the poro collider width and extra margins
 * chosen by name. RemoveObject resets poro state and may cost a life. It also updates lane
 * contents, possibly spawning a new row, records a lost statistic or queues a powerup-lost event,
 * and then unspawns the object.
 */
using UnityEngine;

public class RemovePastBoundaryBehavior : MonoBehaviour
{
	public delegate void EventHandler();

	public bool removeUppermostParent;

	private Transform myTransform;

	private Transform cameraTransform;

	private string baseName;

	private Transform baseTransform;

	private GameObjectPool pool;

	private float poroWidth;

	private GameObject objectToRemove;

	/// <summary>
	/// RemoveObject invokes the subscribers once and then clears them, so every reuse of a pooled
	/// object needs fresh subscriptions.
	/// </summary>
	public event EventHandler OnRemoval;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = Camera.main.transform;
		// The boundary margin uses the poro prefab's collider width, which is read once here.
		poroWidth = PrefabManager.instance.ObjectPool("poro").GetPrefab().GetComponent<BoxCollider>()
			.size.x;
		// removeUppermostParent is read only in Awake, so changing it later does not change which
		// object is removed.
		objectToRemove = (removeUppermostParent ? myTransform.FindUppermostParent().gameObject : base.gameObject);
		// The stripped name is used to find the pool and to choose the boundary margins; for
		// example, "poro(Clone)" becomes "poro".
		baseName = objectToRemove.name.Replace("(Clone)", string.Empty);
		baseTransform = objectToRemove.transform;
		pool = PrefabManager.instance.ObjectPool(baseName);
	}

	private void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// Example: camera x 20, poro width 0.3 and distanceToAdd 0.2 give 18.0, and an iceShot is
		// removed only once it is past 17.25. Some name checks use Contains and others require an
		// exact match.
		float leftBoundaryX = cameraTransform.position.x - 1.5f - poroWidth - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		if (baseName.Contains("iceShot"))
		{
			leftBoundaryX -= 0.75f;
		}
		else if (baseName.Contains("eventHorizon"))
		{
			leftBoundaryX -= 0.25f;
		}
		else if (baseName == "whimsyShot")
		{
			leftBoundaryX -= 0.25f;
		}
		else if (baseName == "hole" && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima)
		{
			leftBoundaryX -= 0.25f;
		}
		else if (baseName == "underConstructionSign")
		{
			leftBoundaryX -= 0.75f;
		}
		// Nothing is removed while the boss is being hit. During the tutorial loseLife is false,
		// so objects that escape there cost no life.
		if (myTransform.position.x < leftBoundaryX && !BossManager.instance.bossIsBeingHit)
		{
			RemoveObject(true, !TutorialSequenceBehavior.instance.enabled);
		}
	}

	public void RemoveObject(bool playNewNashorSound, bool loseLife = true, bool spawnNewObjects = true)
	{
		// A poro costs a life only if it was not pulled and loseLife is true. Its mage, barrier,
		// poison and fat states are switched off, any attached minion is returned to the minion
		// pool, and the poro is detached from its parent.
		if (baseName == "poro")
		{
			PoroCollisionBehavior poroCollision = GetComponent<PoroCollisionBehavior>();
			if (!poroCollision.hasBeenPulled && loseLife)
			{
				ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().deathPosition = objectToRemove.transform.position;
				HealthManager.instance.LoseLife(playNewNashorSound, false);
				Vector3 relativeScreenPosition = ChampionManager.instance.playerTransform.position - Camera.main.transform.position;
				// The indicator is placed at the player's position relative to the camera, raised
				// by 0.2, with z set to 0.
				GameObject gameObject = PrefabManager.instance.ObjectPool("lifeLostIndicator").Spawn(new Vector3(relativeScreenPosition.x, relativeScreenPosition.y + 0.2f, 0f));
				ExtraLifeMovementBehavior lifeLostMovement = gameObject.GetComponent<ExtraLifeMovementBehavior>();
				// Switching enabled off and then on makes the indicator's OnEnable run again, even
				// when the pooled instance is already enabled.
				lifeLostMovement.enabled = false;
				lifeLostMovement.enabled = true;
			}
			MagePoroBehavior magePoro = objectToRemove.GetComponent<MagePoroBehavior>();
			magePoro.EndSelf();
			BarrieredPoroBehavior barrieredPoro = baseTransform.FindChild("barrier").GetComponent<BarrieredPoroBehavior>();
			barrieredPoro.ActivateSelf(false);
			PoisonPoroBehavior poisonPoro = objectToRemove.GetComponent<PoisonPoroBehavior>();
			if (poisonPoro.poisonCloud != null)
			{
				poisonPoro.isOn = false;
				poisonPoro.enabled = false;
			}
			FatPoroSpeedBehavior fatPoroSpeed = baseTransform.GetComponent<FatPoroSpeedBehavior>();
			fatPoroSpeed.enabled = false;
			Transform transform = baseTransform.FindChildRecursive("minion(Clone)");
			if (transform != null)
			{
				transform.parent = null;
				PrefabManager.instance.ObjectPool("minion").Unspawn(transform.gameObject);
			}
			baseTransform.parent = null;
		}
		// This checks this component's own GameObject name, which can differ from objectToRemove
		// when the uppermost parent is removed.
		if (base.name.Contains("iceClaw"))
		{
			BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND);
		}
		if (objectToRemove.GetComponent<MoveToLaneBehavior>() != null)
		{
			SpawnManager spawnManager = LaneManager.instance.spawns[objectToRemove.GetComponent<MoveToLaneBehavior>().currentLane];
			// Only an object still listed in its lane is removed from that list. A second removal
			// therefore cannot empty the lane again and spawn an extra row.
			if (spawnManager.laneContents.Contains(objectToRemove))
			{
				spawnManager.laneContents.Remove(objectToRemove);
				if (spawnManager.laneContents.Count <= 0 && spawnNewObjects)
				{
					spawnManager.SpawnNewRow(false, false, false);
				}
			}
		}
		// The statistic is recorded on every removal, including removals with loseLife false, such
		// as pulled poros.
		SetLostStat();
		// When no pool matches baseName, the object is destroyed instead.
		if (pool != null)
		{
			pool.Unspawn(objectToRemove);
		}
		else
		{
			Object.Destroy(objectToRemove);
		}
		if (this.OnRemoval != null)
		{
			this.OnRemoval();
		}
		this.OnRemoval = null;
	}

	private void SetLostStat()
	{
		// Poro types map to lost-count keys, and each minion variant shares its colour's key. A
		// type that is not listed leaves the key empty, so nothing is counted.
		IAmPoroBehavior poro = objectToRemove.GetComponent<IAmPoroBehavior>();
		if (poro != null)
		{
			string lostStatKey = string.Empty;
			switch (poro.poroType)
			{
			case Enums.SpecialPoroType.White:
			case Enums.SpecialPoroType.WhiteMinion:
				lostStatKey = StatisticsManager.numWhitePorosLostKey;
				break;
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanMinion:
				lostStatKey = StatisticsManager.numTanPorosLostKey;
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownMinion:
				lostStatKey = StatisticsManager.numBrownPorosLostKey;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				lostStatKey = StatisticsManager.numWhiteGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				lostStatKey = StatisticsManager.numTanGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				lostStatKey = StatisticsManager.numBrownGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.Armor:
				lostStatKey = StatisticsManager.numArmoredPorosLostKey;
				break;
			case Enums.SpecialPoroType.Mage:
				lostStatKey = StatisticsManager.numMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Fire:
				lostStatKey = StatisticsManager.numFirePorosLostKey;
				break;
			case Enums.SpecialPoroType.Ghost:
				lostStatKey = StatisticsManager.numGhostPorosLostKey;
				break;
			case Enums.SpecialPoroType.Pirate:
				lostStatKey = StatisticsManager.numPiratePorosLostKey;
				break;
			case Enums.SpecialPoroType.WarMage:
				lostStatKey = StatisticsManager.numWarMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Trap:
				lostStatKey = StatisticsManager.numTrapPorosLostKey;
				break;
			case Enums.SpecialPoroType.Fat:
				lostStatKey = StatisticsManager.numFatPorosLostKey;
				break;
			case Enums.SpecialPoroType.Poison:
				lostStatKey = StatisticsManager.numPoisonPorosLostKey;
				break;
			case Enums.SpecialPoroType.Angel:
				lostStatKey = StatisticsManager.numAngelPorosLostKey;
				break;
			}
			if (!string.IsNullOrEmpty(lostStatKey))
			{
				StatisticsManager.IncrementStatistic(lostStatKey);
			}
		}
		else
		{
			// A non-poro object counts as a lost powerup only when this GameObject has a
			// PowerupBumpBehavior.
			PowerupBumpBehavior powerupBump = GetComponent<PowerupBumpBehavior>();
			if (powerupBump != null)
			{
				EventManager.instance.QueueEvent(new PowerupLostEvent(objectToRemove));
			}
		}
	}
}
