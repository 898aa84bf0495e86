/*
 * Tree stump obstacle with two ways to break. A ground obstacle hit box stuns its owner and calls
 * DestroyObstacle, which plays the break clip, counts the hit and enables the component. While
 * enabled, SoftUpdate counts down timeToDelayExplosion, then spawns a lane-specific explosion and
 * disables itself. An active powerup wave instead plays the break clip, and when a clip completes,
 * removes the stump from its lane and returns it to its pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TreeStumpCollisionBehavior : MonoBehaviour
{
    public float timeToDelayExplosion;

    private Transform myTransform;

    private tk2dSpriteAnimator animator;

    /// <summary>
    /// Seconds left before the explosion; reset from timeToDelayExplosion each time the component
    /// is enabled.
    /// </summary>
    private float timeUntilExplosion;

    private void Awake()
    {
        this.myTransform = base.transform;
        this.animator = base.GetComponent<tk2dSpriteAnimator>();
    }

    private void OnTriggerEnter(Collider trig)
    {
        if (trig.name.Contains("ground obstacle hit box"))
        {
            trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
            this.DestroyObstacle();
        }
        else if (trig.name.Contains("powerup wave"))
        {
            MoveWaveAlongScreenBehavior wave = trig.GetComponent<MoveWaveAlongScreenBehavior>();
            if (wave.hasStartedWave)
            {
                this.animator.AnimationCompleted += this.OnPowerupWaveDestruction;
                this.animator.Play("stump_break");
            }
        }
    }

    void OnPowerupWaveDestruction(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.AnimationCompleted -= this.OnPowerupWaveDestruction;
        // Frees the stump's lane slot, spawning a new row if the lane is now empty, then unspawns
        // to the pool named after the object without "(Clone)".
        SpawnManager spawnManager = LaneManager.instance.spawns[base.GetComponent<MoveToLaneBehavior>().currentLane];
        spawnManager.laneContents.Remove(base.gameObject);
        if (spawnManager.laneContents.Count <= 0)
        {
            spawnManager.SpawnNewRow(false, false, false);
        }
        PrefabManager.instance.ObjectPool(base.gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(base.gameObject);
    }

    public void DestroyObstacle()
    {
        // Avoids restarting the break clip when a clip with "break" in its name is already
        // playing.
        if (!this.animator.CurrentClip.name.Contains("break"))
        {
            this.animator.Play("stump_break");
        }

        string statKey = StatisticsManager.numTreeStumpsHitKey;
        StatisticsManager.IncrementStatistic(statKey, false);
        // OnEnable, with its countdown reset and handler registration, only runs if the component
        // was disabled at this point.
        base.enabled = true;
    }

    private void OnEnable()
    {
        this.timeUntilExplosion = this.timeToDelayExplosion;
        // Ticks come from the soft-pause handler instead of Update; OnDisable removes the handler,
        // so disabling also stops the countdown.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispacther)
    {
        this.timeUntilExplosion -= Time.deltaTime;
        if ( this.timeUntilExplosion <= 0f )
        {
            int explosionLevel = base.GetComponent<MoveToLaneBehavior>().currentLane;

            // The pool name is built from the lane, so lane 3 gives "treeStumpLane3Explosion". The
            // explosion takes the stump's x and y, with z fixed at -12.
            GameObject explosionObj = PrefabManager.instance.ObjectPool("treeStumpLane" + explosionLevel + "Explosion").Spawn(new Vector3(this.myTransform.position.x, this.myTransform.position.y, -12f), Quaternion.identity, new Vector3(), null);

            // Emit particles
            ParticleSystem particle = explosionObj.GetComponent<ParticleSystem>();
            particle.Emit(60);

            // Disabling stops further SoftUpdate calls, so the explosion spawns once per enable.
            base.enabled = false;
        }
    }
}
