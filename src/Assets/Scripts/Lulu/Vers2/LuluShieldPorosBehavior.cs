/*
 * Picks moving poros from the lane spawners and turns on their shield behaviour, then asks the
 * boss manager for a new action and disables itself. OnEnable builds a fresh selection, and each
 * soft update tops the list up until it reaches numPoros. After that the shields are activated.
 * EndSelf switches the selected poros' shields off and disables this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuluShieldPorosBehavior : MonoBehaviour{

    public int numPoros;

    public int numShields;

    /// <summary>
    /// When true, the update recomputes the selection and runs activation again even after shields
    /// have already been activated.
    /// </summary>
    public bool refreshList;

    public List<GameObject> shieldedPoros;

    private SpawnManager[] spawns;

    public bool canActivateShields;
    private bool hasActivatedShields;

    private void Awake ()
    {
        spawns = LaneManager.instance.spawns;
    }

    private void OnEnable ()
    {
        canActivateShields = false;
        hasActivatedShields = false;

        shieldedPoros = new List<GameObject> ();
        DeterminePoros ();

        SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable ()
    {
        SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate (GameObject dispatcher)
    {
        // The component keeps searching until enough candidates exist. With too few eligible poros
        // in the lanes, it stays enabled and retries on every update.
        if (shieldedPoros.Count <= numPoros){
            if (!hasActivatedShields || refreshList){
                DeterminePoros ();
            }
            
        }
        if (shieldedPoros.Count >= numPoros){
            canActivateShields = true;
        }

        if (canActivateShields){
            if (!hasActivatedShields || refreshList){
                ActivateShields (true);
                LuluBossManager.instance.SetNewAction ();
                enabled = false;
            }
        }
    }

    private void DeterminePoros ()
    {
        List<GameObject> potentialPoros = new List<GameObject> ();

        for (int i = 0; i < spawns.Length; i++){

            List<GameObject> laneContents = spawns[ i ].laneContents;

            for (int j = 0; j < laneContents.Count; j++){

                GameObject thisPoro = laneContents[ j ];

                // Only pooled poros are considered. Static and mage speed types are excluded, and
                // so are poros whose shield behaviour reports they cannot be shielded.
                if (thisPoro.name.Contains ("poro(Clone)")){

                    Enums.PoroSpeed speedType = thisPoro.GetComponent <RunAwayFromPlayerBehavior> ().speedType;

                    if (speedType != Enums.PoroSpeed.Static && speedType != Enums.PoroSpeed.Mage
                        && thisPoro.GetComponent <ShieldedPoroBehavior> ().canBeShielded){
                        potentialPoros.Add (laneContents[ j ]);
                    }
                }
            }
        }

        // Poros that are already selected are dropped from the candidates, so a top-up never adds
        // the same poro twice.
        for (int i = 0; i < shieldedPoros.Count; i++){
            potentialPoros.Remove (shieldedPoros[ i ]);
        }

        potentialPoros.Sort ( delegate (GameObject poro1, GameObject poro2) 
                                {
                                    return Random.Range (-1, 2);
                                });

        // Candidates are appended until the list holds numPoros. For example, with numPoros 3, two
        // already selected and five candidates, one poro is added.
        for (int i = 0; i < potentialPoros.Count; i++){
            GameObject poro = potentialPoros[ i ];
            shieldedPoros.Add (poro);
            if (shieldedPoros.Count >= numPoros){
                break;
            }
        }

        for (int i = numPoros; i < shieldedPoros.Count; i++){
            shieldedPoros.RemoveAt (i);
        }
    }

    private void ActivateShields (bool activated)
    {
        for (int i = 0; i < shieldedPoros.Count; i++){

            // Only active poros with no parent are touched. An already enabled shield is left
            // alone, so its shield count is not reset.
            if (shieldedPoros[ i ].activeSelf && shieldedPoros[ i ].transform.parent == null){
                ShieldedPoroBehavior poro = shieldedPoros[ i ].GetComponent <ShieldedPoroBehavior> ();

                if (activated){
                    if (!poro.enabled){
                        poro.numShields = numShields;
                        poro.enabled = true;
                    }
                } else {
                    poro.enabled = false;
                }
            }
        }

        if (activated){
            hasActivatedShields = true;
        }
    }

    public void EndSelf ()
    {
        ActivateShields (false);
        enabled = false;
    }

}
