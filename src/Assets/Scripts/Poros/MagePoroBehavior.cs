/*
 * Lets a mage poro pick other poros, tether them with beams and shield them with barriers. Each
 * early soft update it waits until RunAwayFromPlayerBehavior no longer matches the player or
 * camera. DeterminePoros then claims eligible tagged poros at random by enabling their barrier
 * child and stamping it with this mage's ID. DrawBeams keeps one pooled beam per claimed poro.
 * Once canActivateBarriers is set from outside this class, the barriers switch on. EndSelf
 * switches them off and returns the beams.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MagePoroBehavior : MonoBehaviour
{
    public float beamTime;
    public List<Transform> barrieredPoros;

    private List<MagePoroBeamBehavior> beams;
    private GameObjectPool beamPool;
    private Transform myTransform;

    private bool canSearchForPoros;
    [HideInInspector]
    public bool canActivateBarriers;
    private bool hasActivatedBarriers;
    private bool hasFoundPoros;

    private MeshRenderer bubbleMesh;

    private RunAwayFromPlayerBehavior run;
    private int numPorosToSelect;

    private IAmPoroBehavior iAmPoro;

    void Awake() {
        myTransform = transform; 
        bubbleMesh = myTransform.Find("mage bubble").GetComponent<MeshRenderer>();
        run = GetComponent<RunAwayFromPlayerBehavior>();
        iAmPoro = GetComponent<IAmPoroBehavior>();
    }

    void OnEnable() {
        if (beamPool == null) {
            beamPool = PrefabManager.instance.ObjectPool("magePoroBeam");
        }

        beams = null;
        canSearchForPoros = false;
        canActivateBarriers = false;
        hasActivatedBarriers = false;
        hasFoundPoros = false;
        barrieredPoros = new List<Transform>();
        // Two targets by default, or three on the Shurima background.
        numPorosToSelect = 2;

        if (BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima) {
            numPorosToSelect += 1;
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher) {
        if (!hasActivatedBarriers) {
            if (!canSearchForPoros) {
                // This flag only goes from false to true, so once movement matching ends the mage
                // stays allowed to search.
                canSearchForPoros = !run.matchPlayer && !run.matchCamera;
            }

            // The search repeats every update until enough poros are claimed. A claim can fill up
            // over several updates as more poros appear.
            if (canSearchForPoros && barrieredPoros.Count < numPorosToSelect && !hasFoundPoros) {
                DeterminePoros();
            }

            // Beams are not drawn until the full count is reached. Latching hasFoundPoros keeps
            // beams updating afterwards even if the count drops.
            if (hasFoundPoros || barrieredPoros.Count >= numPorosToSelect) {
                hasFoundPoros = true;

                DrawBeams();

                if (canActivateBarriers) {
                    ActivateBarriers(true);
                }
            }
        }
        else {
            DrawBeams();
        }
    }

    void DeterminePoros() {
        if (!hasActivatedBarriers) {
            GameObject[] poros = GameObject.FindGameObjectsWithTag("poro");
            List<GameObject> validPoros = new List<GameObject>();

            IAmPoroBehavior poroHelper;
            for (var i = 0; i < poros.Length; i++) {
                poroHelper = poros[i].GetComponent<IAmPoroBehavior>();
                // Skips poros already in this list and any poro marked hasBeenBarriered, which is
                // reset in IAmPoroBehavior.OnEnable. It also skips mage, war mage and static
                // types, so two mages cannot claim the same poro.
                if (poroHelper != null && !barrieredPoros.Contains(poros[i].transform) && !poroHelper.hasBeenBarriered) {
                    Enums.SpecialPoroType poroType = poroHelper.poroType;
                    if (poroType != Enums.SpecialPoroType.Mage && poroType != Enums.SpecialPoroType.WarMage && poroType != Enums.SpecialPoroType.Static) {
                        validPoros.Add(poros[i]);
                    }
                }
            }

            // Shuffling makes the choice random among eligible poros. The loop stops as soon as
            // the target count is reached.
            validPoros = ExtensionMethods.Shuffle(validPoros);
            for (var i = 0; i < validPoros.Count; i++) {
                Transform validPoro = validPoros[i].transform;
                validPoro.Find("barrier").GetComponent<BarrieredPoroBehavior> ().enabled = true;
                IAmPoroBehavior validPoroHelper = validPoro.GetComponent<IAmPoroBehavior>();
                barrieredPoros.Add(validPoro);
                validPoroHelper.hasBeenBarriered = true;

                if (barrieredPoros.Count >= numPorosToSelect) {
                    break;
                }
            }

            // Every claimed poro, including ones claimed on earlier updates, is stamped with this
            // mage's current ID.
            for (var i = 0; i < barrieredPoros.Count; i++) {
                barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>().mageID = iAmPoro.myOwnSpecialID;
            }
        }
    }

    void DrawBeams() {
        bubbleMesh.enabled = (barrieredPoros.Count > 0);

        // Beams are built once, one per claimed poro at that moment. The beam at index i belongs
        // to the poro at index i.
        if (beams == null || beams.Count <= 0) {
            beams = new List<MagePoroBeamBehavior>();

            for (var i = 0; i < barrieredPoros.Count; i++) {
                GameObject magePoroBeam = beamPool.Spawn(myTransform.position);
                MagePoroBeamBehavior behavior = magePoroBeam.GetComponent<MagePoroBeamBehavior>();
                behavior.timeToReachPoro = beamTime;
                behavior.mage = this;
                beams.Add(behavior);
            }

        }

        // The loop runs backwards so that RemoveAt leaves lower indices valid. It removes from
        // both lists at the same index, which keeps them in step; that relies on the lists having
        // the same length.
        for (var i = beams.Count - 1; i >= 0 ; i--) {
            BarrieredPoroBehavior barrierBehavior = barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>();

            // A pair is dropped when the poro is inactive, has been parented to another object, or
            // its barrier now carries another mage's ID. Dropping it unspawns the beam and
            // switches that barrier off.
            if (barrieredPoros[i].gameObject.activeSelf && barrieredPoros[i].parent == null && barrierBehavior.mageID == iAmPoro.myOwnSpecialID) {
                beams[i].position1 = new Vector3(myTransform.position.x, myTransform.position.y, 0);
                beams[i].position2 = new Vector3(barrieredPoros[i].position.x, barrieredPoros[i].position.y, 0);
                beams[i].targetID = barrieredPoros[i].GetComponent<IAmPoroBehavior>().myOwnSpecialID;
            }
            else {
                beams[i].gameObject.SetActive(false);
                beamPool.Unspawn(beams[i].gameObject);
                beams.RemoveAt(i);
                barrierBehavior.ActivateSelf(false);
                barrieredPoros.RemoveAt(i);
            }
        }
    }

	/// <summary>
	/// Only active, unparented poros are toggled. Activating latches hasActivatedBarriers, after
	/// which SoftUpdate only redraws beams. Deactivating also forgets every claimed poro.
	/// </summary>
	void ActivateBarriers(bool activated) {
		for (var i = 0; i < barrieredPoros.Count; i++) {
            if (barrieredPoros[i].gameObject.activeSelf && barrieredPoros[i].parent == null) {
                BarrieredPoroBehavior barrierBehavior = barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>();

                if (activated){
                    barrierBehavior.ActivateSelf(true);
				} 
				else {
					barrierBehavior.ActivateSelf(false);
				}
			}
		}

		if (activated) {
			hasActivatedBarriers = true;
		}
		else {
			barrieredPoros = new List<Transform>();
		}
	}

    public void DeactivateBeams() {
        if (beams != null) {
            for (var i = 0; i < beams.Count; i++) {
                beams[i].gameObject.SetActive(false);
                beamPool.Unspawn(beams[i].gameObject);
            }
        }
        // Clearing the list lets a later DrawBeams call rebuild beams from scratch.
        beams = null;
        bubbleMesh.enabled = false;
    }

	/// <summary>
	/// Barriers are released before the beams are returned. Disabling the component unregisters
	/// SoftUpdate.
	/// </summary>
	public void EndSelf() {
		if (barrieredPoros != null) {
            ActivateBarriers(false);
		}

        DeactivateBeams();

        this.enabled = false;
	}
}
