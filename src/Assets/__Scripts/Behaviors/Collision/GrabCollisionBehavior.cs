/*
 * Detects grabbable objects touching a grab and applies the grab in two phases. The trigger
 * callbacks keep only objects on the grabbable layer and pass them to CheckCollision.
 * CheckCollision runs BaseCollisionLogic up to grabStrength times; that method records
 * collidedObject and passes it to StartSingleCollision, which counts the grab and prepares the
 * target by squeezing it, stripping a layer, or bouncing off a barrier or fire. Later,
 * FinishCollisions calls FinishSingleCollision once per grab to squeeze the stored object or clear
 * the stripped-layer records. Both phases share the grab counters and collidedObject, which Init
 * zeroes.
 */
using System;
using UnityEngine;

public class GrabCollisionBehavior : MonoBehaviour
{
	/// <summary>
	/// Grabs started this cycle. StartSingleCollision caps it at grabStrength, and some paths force
	/// it there to end the cycle early.
	/// </summary>
	private int numGrabs;
	/// <summary>
	/// Grabs completed by FinishSingleCollision. Its match against the grabbed*Index fields decides
	/// which stripped-layer record is cleared.
	/// </summary>
	private int numGrabsFinished;
	/// <summary>
	/// Set by BaseCollisionLogic before StartSingleCollision runs. In the Nautilus case, the other
	/// grab's StartSingleCollision reads it to see whether both grabs hold something.
	/// </summary>
	public GameObject collidedObject;
	protected float timeLeftInPause;
	protected GameObject grabbedArmor;
	protected GameObject grabbedIce;
	protected GameObject grabbedShield;
	/// <summary>
	/// The grab number, from 1 to grabStrength, at which the current armor layer was first
	/// stripped. FinishSingleCollision clears grabbedArmor when numGrabsFinished equals this value;
	/// the ice and shield indexes work the same way.
	/// </summary>
	protected int grabbedArmorIndex;
	protected int grabbedIceIndex;
	protected int grabbedShieldIndex;
	protected GrabExpandBehavior grab;
	protected GrabRetractBehavior retract;
	protected Transform myTransform;
	protected Transform player;
	protected StunnedBehavior stunned;
	protected FireBehavior playerFire;
	protected tk2dSprite sprite;
	protected MeshRenderer mesh;
	protected PoroCollisionBehavior collision;
	protected GameObjectPool hitFlashPool;
	/// <summary>
	/// Stops FinishCollisions from running again until Init clears it.
	/// </summary>
	protected bool isFinished;
	/// <summary>
	/// Must be assigned when the current base champion is Nautilus, because StartSingleCollision
	/// reads its collidedObject.
	/// </summary>
	public GrabCollisionBehavior otherGrab;
	protected Transform cameraTransform;

	private void Awake()
	{
		myTransform = base.transform;
		// The topmost ancestor is the player object. Its name decides where the grab components
		// and the sprite are found.
		this.player = myTransform.FindUppermostParent();
		// For players without "nautilus" in their name, the expand and retract behaviours sit on
		// this object; otherwise they sit on the parent.
		if (!player.name.Contains("nautilus"))
		{
			grab = (GrabExpandBehavior)GetComponent(typeof(GrabExpandBehavior));
			retract = (GrabRetractBehavior)GetComponent(typeof(GrabRetractBehavior));
		}
		else
		{
			grab = (GrabExpandBehavior)myTransform.parent.GetComponent(typeof(GrabExpandBehavior));
			retract = (GrabRetractBehavior)myTransform.parent.GetComponent(typeof(GrabRetractBehavior));
		}
		stunned = (StunnedBehavior)myTransform.FindUppermostParent().GetComponent(typeof(StunnedBehavior));
		playerFire = (FireBehavior)myTransform.parent.GetComponent(typeof(FireBehavior));
		Transform transform;
		if (!player.name.Contains("nautilus"))
		{
			transform = myTransform.Find("sprite");
		}
		else
		{
			transform = myTransform.parent.Find("sprite");
		}
		sprite = (tk2dSprite)transform.GetComponent(typeof(tk2dSprite));
		// When the parent name contains "thresh" or "arcade", the renderer is the "front" child of
		// the sprite. The mesh's enabled state gates both CheckCollision and
		// FinishSingleCollision.
		if (myTransform.parent.name.Contains("thresh") || myTransform.parent.name.Contains("arcade"))
		{
			mesh = (MeshRenderer)transform.Find("front").GetComponent(typeof(MeshRenderer));
		}
		else
		{
			mesh = (MeshRenderer)transform.GetComponent(typeof(MeshRenderer));
		}
		hitFlashPool = PrefabManager.instance.ObjectPool("hitFlash");
		cameraTransform = Camera.main.transform;
		// Runs last so the counters and flags start cleared.
		Init();
	}

	public virtual void Init()
	{
		numGrabs = 0;
		numGrabsFinished = 0;
		collidedObject = null;
		isFinished = false;
	}

	private void OnTriggerEnter(Collider trig)
	{
		// Bit test against the layer mask: an object on layer 9 gives 1 << 9 = 512, and a nonzero
		// AND means layer 9 is in GRABBABLE_LAYER.
		if ((Constants.instance.GRABBABLE_LAYER.value & 1 << trig.gameObject.layer) != 0)
		{
			CheckCollision(trig.gameObject);
		}
	}

	private void OnTriggerStay(Collider trig)
	{
		// Stay repeats the check on every physics step. An object that entered while the mesh was
		// hidden can still be caught, and the numGrabs cap in CheckCollision keeps the repeats
		// from exceeding grabStrength.
		if ((Constants.instance.GRABBABLE_LAYER.value & 1 << trig.gameObject.layer) != 0)
		{
			CheckCollision(trig.gameObject);
		}
	}

	public virtual void CheckCollision(GameObject trig)
	{
		if (numGrabs < UpgradeManager.instance.grabStrength)
		{
			// Only a transform named "grab", or one with no children, processes hits.
			if (myTransform.name == "grab" || myTransform.childCount < 1)
			{
				// Needs the grab visible and its expand behaviour not yet finished.
				if (mesh.enabled && !grab.grabFinished)
				{
					int i = 0;
					// Each pass makes two calls while i < grabStrength - 1, stepping by 2. For
					// grabStrength 3: i=0 makes two calls, then exits with i=2. For 2: two calls,
					// exits with i=2. For 1: no pass, exits with i=0.
					for (i = 0; i < UpgradeManager.instance.grabStrength - 1; i += 2)
					{
						int[] array = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = array[0];
						numGrabsFinished = array[1];
						array = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = array[0];
						numGrabsFinished = array[1];
					}
					// Adds the odd call, so the total calls equal grabStrength. With 3, i=2
					// differs from 3 and adds a third call; with 2, i=2 matches and adds none;
					// with 1, one call.
					if (i != UpgradeManager.instance.grabStrength)
					{
						int[] array2 = BaseCollisionLogic(numGrabs, numGrabsFinished, trig);
						numGrabs = array2[0];
						numGrabsFinished = array2[1];
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the updated {grabs, grabsFinished} pair. A ghost poro still in ghost form passes
	/// through the grab, unless it is bumping, a barrier blocks it, its squeeze has started, or the
	/// player is Thresh. Passing through fades the poro in or out, emits particles, and returns
	/// grabStrength for both counts so the cycle stops counting grabs.
	/// </summary>
	protected int[] BaseCollisionLogic(int grabs, int grabsFinished, GameObject trig)
	{
		bool isPoro = trig.name.Contains("poro(Clone)");
		PoroCollisionBehavior poro = ((!isPoro) ? null : ((PoroCollisionBehavior)trig.GetComponent(typeof(PoroCollisionBehavior))));
		bool isGhost = isPoro && poro.iAmPoro.poroType == Enums.SpecialPoroType.Ghost;
		BarrieredPoroBehavior barrier = ((!isPoro) ? null : poro.barrier);
		bool isBarrierBlocking = barrier != null && barrier.isActive && !UpgradeManager.instance.canGrabMagic;
		RunBackToRightSideBehavior bump = ((!isPoro) ? null : poro.bump);
		bool isBumping = bump != null && bump.enabled;
		// When the ghost is caught, the poro is handled like any other target.
		if (!isGhost || (isGhost && (isBumping || isBarrierBlocking || poro.hasStartedSqueeze || ChampionManager.instance.player.name.Contains("thresh"))))
		{
			// The event fires only when the catch came from a started squeeze or a Thresh player,
			// not from a bump or barrier.
			if (isGhost && !isBumping && !isBarrierBlocking)
			{
				EventManager.instance.QueueEvent(new GhostPoroCaughtInGhostFormEvent());
			}
			// Stored before StartSingleCollision runs, because the Nautilus branch checks
			// collidedObject on both grabs.
			collidedObject = trig;
			return StartSingleCollision(grabs, grabsFinished, collidedObject);
		}
		((FadeInOrOutSpriteBehavior)trig.GetComponent(typeof(FadeInOrOutSpriteBehavior))).enabled = true;
		((ParticleSystem)trig.transform.Find("ghost particles").GetComponent(typeof(ParticleSystem))).Emit(10 / UpgradeManager.instance.grabStrength);
		return new int[2] { UpgradeManager.instance.grabStrength, UpgradeManager.instance.grabStrength };
	}

	/// <summary>
	/// Does nothing once grabs reaches grabStrength, while a minion is in the air, or when obj is
	/// null. Otherwise it counts one grab, sets the grab's waiting state for the champion, and
	/// prepares obj by name. The returned pair feeds back into numGrabs and numGrabsFinished.
	/// </summary>
	protected int[] StartSingleCollision(int grabs, int grabsFinished, GameObject obj)
	{
		if (grabs < UpgradeManager.instance.grabStrength && !PoroCollisionBehavior.minionInAir && obj != null)
		{
			if (ChampionManager.instance.player.name.Contains("thresh"))
			{
				BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_HOOK_SOUND, 0.25f);
			}
			grabs++;
			// Thresh leaves the grab running. Nautilus starts the wait only when this grab and
			// otherGrab both hold an object. Every other champion starts the wait at once.
			switch (ChampionManager.instance.currentBaseChampion)
			{
			case Enums.BasePlayableChampions.Thresh:
				break;
			case Enums.BasePlayableChampions.Nautilus:
				if (collidedObject != null && otherGrab.collidedObject != null)
				{
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
					EventManager.instance.QueueEvent(new MultiplePorosCaughtEvent());
				}
				break;
			default:
				grab.hasStartedWaiting = true;
				grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
				break;
			}
			if (obj.name.Contains("poro(Clone)"))
			{
				PoroCollisionBehavior poro = (PoroCollisionBehavior)obj.GetComponent(typeof(PoroCollisionBehavior));
				BarrieredPoroBehavior barrier = poro.barrier;
				// A poro's barrier only yields when it is inactive or the canGrabMagic upgrade is
				// owned; otherwise the else branch below bounces the grab.
				if (!barrier.isActive || UpgradeManager.instance.canGrabMagic)
				{
					FirePoroOnOffBehavior fire = poro.fire;
					// A burning fire poro without canGrabFire stuns the player. The poro is not
					// prepared, so its grab counts but nothing is squeezed.
					if (fire.enabled && fire.isOn && !UpgradeManager.instance.canGrabFire)
					{
						stunned.enabled = true;
						string key = StatisticsManager.numPorosGrabbedOnFireKey;
						StatisticsManager.IncrementStatistic(key, false);
						EventManager.instance.QueueEvent(new PlayerHitFireEvent());
					}
					else
					{
						PiratePoroBehavior pirate = poro.pirate;
						// A pirate poro with hits left knocks poros back. Setting both counts to
						// grabStrength ends the cycle, so FinishSingleCollision, which needs
						// grabsFinished < grabs, does nothing.
						if (pirate.enabled && pirate.currentHits < pirate.numHits)
						{
							poro.BumpPoros(poro.moveToLane.currentLane, false, false, 0f);
							grabs = (grabsFinished = UpgradeManager.instance.grabStrength);
							grab.hasStartedWaiting = true;
							grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
							grab.EndSelf();
						}
						else
						{
							ArmoredPoroBehavior armor = poro.armor;
							IcePoroBehavior ice = poro.ice;
							ShieldedPoroBehavior shield = poro.shield;
							// With no armor, intact ice or shield left, the poro itself is
							// prepared for squeezing.
							if ((armor == null || armor.topArmor == null) && (ice == null || ice.ice == null || ice.iceIsDestroyed) && (shield == null || shield.topShield == null))
							{
								poro.adjustZ.enabled = false;
								poro.PrepSqueeze(myTransform);
								if (TutorialSequenceBehavior.instance.enabled && TutorialSequenceBehavior.instance.hasShownLeft)
								{
									TutorialSequenceBehavior.instance.numGrabs++;
								}
							}
							else
							{
								if (armor != null && armor.topArmor != null)
								{
									// The index is the grab number (counted from 1) at which this
									// layer object was first seen; later calls on the same layer
									// keep the earlier index.
									if (grabbedArmor == null || grabbedArmor != armor.topArmor)
									{
										grabbedArmorIndex = grabs;
									}
									grabbedArmor = armor.topArmor;
									armor.RemoveTopArmor();
									armor.DestroyArmor(grabbedArmor);
									string key2 = StatisticsManager.numPorosGrabbedWithArmorKey;
									StatisticsManager.IncrementStatistic(key2, false);
								}
								if (ice != null && ice.ice != null)
								{
									if (grabbedIce == null || grabbedIce != ice.ice)
									{
										grabbedIceIndex = grabs;
									}
									grabbedIce = ice.ice;
									ice.DestroyIce();
								}
								if (shield != null && shield.topShield != null)
								{
									if (grabbedShield == null || grabbedShield != shield.topShield)
									{
										grabbedShieldIndex = grabs;
									}
									grabbedShield = shield.topShield;
									shield.RemoveTopShield();
									shield.DestroyShield(grabbedShield);
								}
								// Stripping a layer ends the grab for every champion except
								// Thresh.
								if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Thresh)
								{
									grab.EndSelf();
								}
							}
						}
					}
				}
				else
				{
					// The bump offset is the poro's x distance from the camera minus 0.45. For
					// example, a poro 2 units right of the camera gives 2 + 1 - 1.45 = 1.55.
					float distanceFromCamera = obj.transform.position.x - cameraTransform.position.x;
					float shiftedDistance = distanceFromCamera + 1f;
					float bumpOffset = shiftedDistance - 1.45f;
					poro.BumpPoros(poro.moveToLane.currentLane, false, false, bumpOffset);
					// As with the pirate case, both counts at grabStrength close the cycle.
					grabs = (grabsFinished = UpgradeManager.instance.grabStrength);
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
					grab.EndSelf();
					ShowHitFlash(obj);
					string key3 = StatisticsManager.numPorosGrabbedWithBarrierKey;
					StatisticsManager.IncrementStatistic(key3, false);
					EventManager.instance.QueueEvent(new PlayerPunchedBarrierEvent());
					BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_PUNCH_BARRIER_SOUND, 0.5f);
				}
			}
			else if (obj.name.Contains("shield"))
			{
				// Only Singed's shield reacts. Any other shield only counts the grab. Setting obj
				// to null affects just this local variable.
				if (BossManager.instance.currentBoss == Enums.BossType.Singed)
				{
					((SingedShieldCollisionBehavior)BossManager.instance.currentBossObject.transform.Find("sprites/shield").GetComponent(typeof(SingedShieldCollisionBehavior))).OnShieldHit();
					grab.hasStartedWaiting = true;
					grab.timeLeftToEnd = grab.timeToWaitAfterMiss;
					grab.EndSelf();
					obj = null;
					grabs = (grabsFinished = UpgradeManager.instance.grabStrength);
				}
			}
			else if (obj.name.Contains("minionInPoroSuit"))
			{
				((MinionInPoroSuitCollisionBehavior)obj.GetComponent(typeof(MinionInPoroSuitCollisionBehavior)))
					.PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("powerup"))
			{
				((PowerupCollisionBehavior)obj.GetComponent(typeof(PowerupCollisionBehavior))).PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("extraLifePickup"))
			{
				((ExtraLifePickupCollisionBehavior)obj.GetComponent(typeof(ExtraLifePickupCollisionBehavior)))
					.PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("standBehindBraumPickup"))
			{
				((StandBehindBraumPickupCollisionBehavior)obj.GetComponent(typeof(StandBehindBraumPickupCollisionBehavior)))
					.PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("poroSnaxPickup"))
			{
				((PoroSnaxPickupCollisionBehavior)obj.GetComponent(typeof(PoroSnaxPickupCollisionBehavior)))
					.PrepSqueeze(myTransform);
			}
			else if (obj.name.Contains("pirateCoin"))
			{
				((PirateCoinCollisionBehavior)obj.GetComponent(typeof(PirateCoinCollisionBehavior)))
					.PrepSqueeze(myTransform);
			}
			else
			{
				// Anything unmatched is treated as a boss. Its z-by-y adjustment is turned off
				// before the squeeze.
				AdjustZPositionBasedOnYPosition adjustZPositionBasedOnYPosition = (AdjustZPositionBasedOnYPosition)obj.GetComponent(typeof(AdjustZPositionBasedOnYPosition));
				if (adjustZPositionBasedOnYPosition != null)
				{
					adjustZPositionBasedOnYPosition.enabled = false;
				}
				AnnieMoltenShieldBehavior annieMoltenShieldBehavior = (AnnieMoltenShieldBehavior)obj.GetComponent(typeof(AnnieMoltenShieldBehavior));
				// An active molten shield stuns the player instead of grabbing the boss.
				if (annieMoltenShieldBehavior != null && annieMoltenShieldBehavior.isOn)
				{
					stunned.enabled = true;
				}
				else
				{
					((BossCollisionBehavior)obj.GetComponent(typeof(BossCollisionBehavior)))
										.PrepSqueeze(myTransform);
					// Checked after PrepSqueeze so the end-of-fight event follows any damage it
					// applies.
					if (BossManager.instance.currentManager.currentHealth <= 0)
					{
						EventManager.instance.QueueEvent(new BossFightEndedEvent(BossManager.instance.currentBoss));
					}
				}
			}
		}
		return new int[2] { grabs, grabsFinished };
	}

	/// <summary>
	/// Runs once per cycle. Each of the grabStrength passes finishes one grab while collidedObject
	/// is set, and the object is cleared once every started grab is finished. For example, with
	/// grabStrength 2 and numGrabs 2, finished goes to 1 and then 2, and collidedObject becomes
	/// null.
	/// </summary>
	public virtual void FinishCollisions()
	{
		if (!isFinished)
		{
			for (int i = 0; i < UpgradeManager.instance.grabStrength; i++)
			{
				if (collidedObject != null)
				{
					numGrabsFinished = FinishSingleCollision(numGrabs, numGrabsFinished, collidedObject);
					if (numGrabsFinished >= numGrabs)
					{
						collidedObject = null;
					}
				}
			}
			// Set even when nothing finished, so a second call before Init is ignored.
			isFinished = true;
		}
	}

	protected int FinishSingleCollision(int grabs, int grabsFinished, GameObject obj)
	{
		// Only a cycle that reached grabStrength grabs finishes anything; each call finishes at
		// most one grab.
		if (grabs >= UpgradeManager.instance.grabStrength && grabsFinished < grabs)
		{
			grabsFinished++;
			if (mesh.enabled && obj.name.Contains("poro(Clone)"))
			{
				PoroCollisionBehavior poro = (PoroCollisionBehavior)obj.GetComponent(typeof(PoroCollisionBehavior));
				BarrieredPoroBehavior barrier = poro.barrier;
				// A poro whose barrier is active is left alone.
				if (!barrier.isActive)
				{
					if (grabbedArmor == null && grabbedIce == null && grabbedShield == null)
					{
						poro.SqueezeSelf();
						// Only the last finished grab hands the poro to the boss movement logic.
						if (grabsFinished == grabs)
						{
							BossManager.instance.GrabPoroForMovement();
						}
					}
					else
					{
						// Clears each stripped-layer record whose recorded grab number matches
						// this finish, so the next cycle can squeeze the poro.
						if (grabbedArmor != null && grabbedArmorIndex == grabsFinished)
						{
							grabbedArmor = null;
							grabbedArmorIndex = 0;
						}
						if (grabbedIce != null && grabbedIceIndex == grabsFinished)
						{
							grabbedIce = null;
							grabbedIceIndex = 0;
						}
						if (grabbedShield != null && grabbedShieldIndex == grabsFinished)
						{
							grabbedShield = null;
							grabbedShieldIndex = 0;
						}
					}
				}
			}
			else if (obj.name.Contains("minionInPoroSuit"))
			{
				((MinionInPoroSuitCollisionBehavior)obj.GetComponent(typeof(MinionInPoroSuitCollisionBehavior)))
					.SqueezeSelf();
			}
			else if (obj.name.Contains("powerup"))
			{
				((PowerupCollisionBehavior)obj.GetComponent(typeof(PowerupCollisionBehavior))).SqueezeSelf();
			}
			else if (obj.name.Contains("extraLifePickup"))
			{
				((ExtraLifePickupCollisionBehavior)obj.GetComponent(typeof(ExtraLifePickupCollisionBehavior)))
					.SqueezeSelf();
			}
			else if (obj.name.Contains("standBehindBraumPickup"))
			{
				((StandBehindBraumPickupCollisionBehavior)obj.GetComponent(typeof(StandBehindBraumPickupCollisionBehavior)))
					.SqueezeSelf();
			}
			else if (obj.name.Contains("poroSnaxPickup"))
			{
				((PoroSnaxPickupCollisionBehavior)obj.GetComponent(typeof(PoroSnaxPickupCollisionBehavior)))
					.SqueezeSelf();
			}
			else if (obj.name.Contains("pirateCoin"))
			{
				((PirateCoinCollisionBehavior)obj.GetComponent(typeof(PirateCoinCollisionBehavior))).SqueezeSelf();
			}
			else
			{
				((BossCollisionBehavior)obj.GetComponent(typeof(BossCollisionBehavior))).SqueezeSelf();
			}
		}
		return grabsFinished;
	}

	/// <summary>
	/// Spawns a pooled hit flash at the object, lets it unspawn itself when its animation ends, and
	/// gives the cameras a short shake.
	/// </summary>
	protected void ShowHitFlash(GameObject armor)
	{
		GameObject gameObject = hitFlashPool.Spawn(armor.transform.position);
		((UnspawnAfterAnimationCompleteBehavior)gameObject.GetComponent(typeof(UnspawnAfterAnimationCompleteBehavior)))
			.enabled = true;
		float intensity = 0.01f;
		CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, intensity, 0f, 0.1f, intensity, false, false, false);
	}

	public virtual bool ShouldCheckForward(Transform t)
	{
		// True only for players without "nautilus" in their name, and only when t has at most one
		// child.
		return !player.name.Contains("nautilus") && t.childCount <= 1;
	}
}
