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

	public event EventHandler OnRemoval;

	private void Awake()
	{
		myTransform = base.transform;
		cameraTransform = Camera.main.transform;
		poroWidth = PrefabManager.instance.ObjectPool("poro").GetPrefab().GetComponent<BoxCollider>()
			.size.x;
		objectToRemove = (removeUppermostParent ? myTransform.FindUppermostParent().gameObject : base.gameObject);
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
		float num = cameraTransform.position.x - 1.5f - poroWidth - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		if (baseName.Contains("iceShot"))
		{
			num -= 0.75f;
		}
		else if (baseName.Contains("eventHorizon"))
		{
			num -= 0.25f;
		}
		else if (baseName == "whimsyShot")
		{
			num -= 0.25f;
		}
		else if (baseName == "hole" && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima)
		{
			num -= 0.25f;
		}
		else if (baseName == "underConstructionSign")
		{
			num -= 0.75f;
		}
		if (myTransform.position.x < num && !BossManager.instance.bossIsBeingHit)
		{
			RemoveObject(true, !TutorialSequenceBehavior.instance.enabled);
		}
	}

	public void RemoveObject(bool playNewNashorSound, bool loseLife = true, bool spawnNewObjects = true)
	{
		if (baseName == "poro")
		{
			PoroCollisionBehavior component = GetComponent<PoroCollisionBehavior>();
			if (!component.hasBeenPulled && loseLife)
			{
				ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().deathPosition = objectToRemove.transform.position;
				HealthManager.instance.LoseLife(playNewNashorSound, false);
				Vector3 relativeScreenPosition = ChampionManager.instance.playerTransform.position - Camera.main.transform.position;
				GameObject gameObject = PrefabManager.instance.ObjectPool("lifeLostIndicator").Spawn(new Vector3(relativeScreenPosition.x, relativeScreenPosition.y + 0.2f, 0f));
				ExtraLifeMovementBehavior component2 = gameObject.GetComponent<ExtraLifeMovementBehavior>();
				component2.enabled = false;
				component2.enabled = true;
			}
			MagePoroBehavior component3 = objectToRemove.GetComponent<MagePoroBehavior>();
			component3.EndSelf();
			BarrieredPoroBehavior component4 = baseTransform.FindChild("barrier").GetComponent<BarrieredPoroBehavior>();
			component4.ActivateSelf(false);
			PoisonPoroBehavior component5 = objectToRemove.GetComponent<PoisonPoroBehavior>();
			if (component5.poisonCloud != null)
			{
				component5.isOn = false;
				component5.enabled = false;
			}
			FatPoroSpeedBehavior component6 = baseTransform.GetComponent<FatPoroSpeedBehavior>();
			component6.enabled = false;
			Transform transform = baseTransform.FindChildRecursive("minion(Clone)");
			if (transform != null)
			{
				transform.parent = null;
				PrefabManager.instance.ObjectPool("minion").Unspawn(transform.gameObject);
			}
			baseTransform.parent = null;
		}
		if (base.name.Contains("iceClaw"))
		{
			BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND);
		}
		if (objectToRemove.GetComponent<MoveToLaneBehavior>() != null)
		{
			SpawnManager spawnManager = LaneManager.instance.spawns[objectToRemove.GetComponent<MoveToLaneBehavior>().currentLane];
			if (spawnManager.laneContents.Contains(objectToRemove))
			{
				spawnManager.laneContents.Remove(objectToRemove);
				if (spawnManager.laneContents.Count <= 0 && spawnNewObjects)
				{
					spawnManager.SpawnNewRow(false, false, false);
				}
			}
		}
		SetLostStat();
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
		IAmPoroBehavior component = objectToRemove.GetComponent<IAmPoroBehavior>();
		if (component != null)
		{
			string text = string.Empty;
			switch (component.poroType)
			{
			case Enums.SpecialPoroType.White:
			case Enums.SpecialPoroType.WhiteMinion:
				text = StatisticsManager.numWhitePorosLostKey;
				break;
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanMinion:
				text = StatisticsManager.numTanPorosLostKey;
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownMinion:
				text = StatisticsManager.numBrownPorosLostKey;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				text = StatisticsManager.numWhiteGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				text = StatisticsManager.numTanGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				text = StatisticsManager.numBrownGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.Armor:
				text = StatisticsManager.numArmoredPorosLostKey;
				break;
			case Enums.SpecialPoroType.Mage:
				text = StatisticsManager.numMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Fire:
				text = StatisticsManager.numFirePorosLostKey;
				break;
			case Enums.SpecialPoroType.Ghost:
				text = StatisticsManager.numGhostPorosLostKey;
				break;
			case Enums.SpecialPoroType.Pirate:
				text = StatisticsManager.numPiratePorosLostKey;
				break;
			case Enums.SpecialPoroType.WarMage:
				text = StatisticsManager.numWarMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Trap:
				text = StatisticsManager.numTrapPorosLostKey;
				break;
			case Enums.SpecialPoroType.Fat:
				text = StatisticsManager.numFatPorosLostKey;
				break;
			case Enums.SpecialPoroType.Poison:
				text = StatisticsManager.numPoisonPorosLostKey;
				break;
			case Enums.SpecialPoroType.Angel:
				text = StatisticsManager.numAngelPorosLostKey;
				break;
			}
			if (!string.IsNullOrEmpty(text))
			{
				StatisticsManager.IncrementStatistic(text);
			}
		}
		else
		{
			PowerupBumpBehavior component2 = GetComponent<PowerupBumpBehavior>();
			if (component2 != null)
			{
				EventManager.instance.QueueEvent(new PowerupLostEvent(objectToRemove));
			}
		}
	}
}
