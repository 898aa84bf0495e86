/*
 * Plays a coin-burst effect and pulls the coins toward a target point. On enable it emits numCoins
 * particles, scatters them around initialPoints and registers SoftUpdate with the soft-pause
 * dispatcher, which moves them through three timed phases: slowing to a stop along a curve,
 * drifting while waiting, then being placed along a curve toward magnetPoint. Coins whose alpha is
 * zero are made visible one at a time on a stagger schedule. When the magnet phase starts, a
 * pooled trail is spawned for each coin and the sparkle emission rate changes. Once no particles
 * remain, the trails go back to their pool and the component disables itself, which unregisters it
 * and returns this object to its pool.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class PoroGrabCoinMagnetManagerBehavior : MonoBehaviour {
    // Public variables
	public int numCoins;
    public float timeToComeToStop;
    public float timeToWaitBeforeMagnet;
    public float timeToArriveAtUI;
    public float minXDrift;
    public float minYDrift;
    public Transform magnetPoint;
    public AnimationCurve slowDownSpeedCurve;
    public AnimationCurve magnettingSpeedCurve;
    public Vector3[] initialPoints;
    public float startPositionRandomness;
    public bool debugPrintValues = false;
    public float timeBeforeFirstStagger;
    public float timeBetweenStaggers;
    public int initialSparkleEmissionRate;
    public int trailSparkleEmissionRate;

    // Private variables
    float currentTime;
    ParticleSystem coins;
    ParticleSystem sparkles;
    Vector3[] startSpeeds;
    Vector3[] startPositions;
    Transform myTransform;
    Transform cameraTransform;
    Vector3 lastPosition;
    int numColored;
    List<GameObject> trails;
    float trailTime;
	
	/// <summary>
	/// Awake runs before OnEnable, so these cached references exist before the first emit.
	/// </summary>
	void Awake() {
        coins = GetComponent<ParticleSystem>();

        sparkles = transform.FindChild("sparkles").GetComponent<ParticleSystem>();

        myTransform = transform;

        cameraTransform = Camera.main.transform;
	}
    
    void OnEnable() {
        currentTime = 0.0f;

        // Lifetime is the sum of the three phase lengths plus a 0.05s margin, so coins outlive the
        // magnet phase slightly: with phases of 0.5, 1 and 0.75 seconds they live 2.3s.
        coins.startLifetime = timeToComeToStop + timeToWaitBeforeMagnet + timeToArriveAtUI + 0.05f;

        coins.Emit(numCoins);

        // Both arrays are cleared so the first update of each phase captures fresh per-particle
        // values when this pooled object is reused.
        startSpeeds = null;

        startPositions = null;

        // The particles just emitted are read back so PlaceInitialParticles can move them and
        // write them back.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
        coins.GetParticles(particles);
        PlaceInitialParticles(particles);

        numColored = 0;
                
        sparkles.emissionRate = initialSparkleEmissionRate;

        trailTime = 0.0f;

        // Motion is driven by the soft-update event instead of Update, so the effect follows the
        // game's soft pause.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
	}

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));

        if(coins != null) {
            coins.Clear();
        }

        if(sparkles != null) {
            sparkles.Clear();
        }

        // The pool is looked up by the object's name with the "(Clone)" suffix removed.
        if(PrefabManager.instance != null) {
            PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
        }
    }

    /// <summary>
    /// Each call reads all particles, changes them for the current phase and writes them back. The
    /// phase is chosen only from time elapsed since OnEnable, and the else-if order decides the
    /// shared boundary times.
    /// </summary>
    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if(coins != null) {
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[coins.particleCount];
            coins.GetParticles(particles);

            if(particles != null && particles.Length > 0) {
                // The nth coin is revealed once time reaches timeBeforeFirstStagger + n *
                // timeBetweenStaggers, for example 0.2 + 2 * 0.1 = 0.4s for the third. At most one
                // coin is revealed per update.
                if(numColored < numCoins && currentTime >= timeBeforeFirstStagger + (numColored * timeBetweenStaggers)) {
                    int index = -1;

                    // Among the particles with zero alpha, the one with the greatest x is chosen.
                    // On equal x the earlier index is kept.
                    for(int count = 0; count < particles.Length; count++) {
                        ParticleSystem.Particle p = particles[count];

                        if(p.color.a <= 0) {
                            if(index >= 0) {
                                if(p.position.x > particles[index].position.x) {
                                    index = count;
                                }
                            }
                            else {
                                index = count;
                            }
                        }
                    }

                    if(index >= 0) {
                       // Only alpha changes, so the coin keeps its color.
                       particles[index].color = new Color32(particles[index].color.r, particles[index].color.g, particles[index].color.b, 255);
                        numColored++;
                    }                        
                }
                
                if(currentTime <= timeToComeToStop) {
                    // Velocities are captured once, on the first update of this phase, and then
                    // used as the fixed starting values.
                    if(startSpeeds == null) {
                        startSpeeds = new Vector3[particles.Length];
                        for(int count = 0; count < particles.Length; count++) {
                            startSpeeds[count] = particles[count].velocity;
                        }
                    }


                    if(startSpeeds != null && slowDownSpeedCurve != null) {
                        // Lerp between the initial velocity and the final velocity, according to the curve
                        for(int count = 0; count < particles.Length; count++) {
                            Vector3 start = startSpeeds[count];
                            Vector3 end = Vector3.zero;
                            // Velocity is interpolated from its start value toward zero by the
                            // curve value, and z is forced to 0. For example, a start of (4,2)
                            // with a curve value of 0.5 gives (2,1).
                            float percent = currentTime / timeToComeToStop;
                            float curvePercent = slowDownSpeedCurve.Evaluate(percent);

                            particles[count].velocity = new Vector3((end.x - start.x) * curvePercent + start.x,
                                                                    (end.y - start.y) * curvePercent + start.y,
                                                                    0.0f);
                        }
                    }
                }
                else if(currentTime >= timeToComeToStop && currentTime <= (timeToComeToStop + timeToWaitBeforeMagnet)) {
                    // While waiting these specified number of seconds, keep the particle staying still in the middle of its arc
                    for(int count = 0; count < particles.Length; count++) {
                        // With debugPrintValues on, positions are logged and velocities are left
                        // unchanged instead of being set to the drift.
                        if(debugPrintValues) {
                            Debug.Log("particles[" + count + "].position = " + particles[count].position);
                        }
                        else {
                            particles[count].velocity = new Vector3(minXDrift, minYDrift, 0.0f);
                        }
                    }
                }
                else if(currentTime >= (timeToComeToStop + timeToWaitBeforeMagnet) && currentTime <= (timeToComeToStop + timeToWaitBeforeMagnet + timeToArriveAtUI)) {
                    // Lerp the coins from their independent starting positions towards the magnet point, according to the curve
                    if(startPositions == null) {
                        // On the first update of the magnet phase, the current positions become
                        // the interpolation starts, and each coin gets a trail placed at its
                        // position minus the camera position.
                        startPositions = new Vector3[particles.Length];

                        trails = new List<GameObject>();
                        for(int count = 0; count < particles.Length; count++) {
                            startPositions[count] = particles[count].position;
                            GameObject g = PrefabManager.instance.ObjectPool("coinTrail").Spawn((Vector3)particles[count].position - cameraTransform.position, Quaternion.identity, default(Vector3), null);
                            trails.Add(g);
                        }

                        if(trails != null && trails.Count > 0) {
                            // The first trail's fade time is stored and later delays the return of
                            // the trails to the pool.
                            trailTime = trails[0].GetComponent<TrailRenderer>().time;
                        }
                        else {
                            trailTime = 0.0f;
                        }

                        if(sparkles != null) {
                            sparkles.emissionRate = trailSparkleEmissionRate;
                        }
                    }
                        

                    if(startPositions != null && magnettingSpeedCurve != null) {
                        for(int count = 0; count < particles.Length; count++) {
                            // Velocity is zeroed so that only the position written below moves the
                            // coin.
                            particles[count].velocity = Vector3.zero;

                            // Vector from the start point of the coin
                            Vector3 start = startPositions[count];

                            // Vector towards the end point
                            Vector3 end = magnetPoint.position - myTransform.position;

                            // Progress runs from 0 to 1 across the phase: with phases of 0.5, 1
                            // and 0.75 seconds, a time of 1.875 gives (1.875 - 1.5) / 0.75 = 0.5.
                            float percent = (currentTime - (timeToComeToStop + timeToWaitBeforeMagnet)) / timeToArriveAtUI;
                            float curvePercent = magnettingSpeedCurve.Evaluate(percent);

                            particles[count].position = new Vector3((end.x - start.x) * curvePercent + start.x,
                                                                    (end.y - start.y) * curvePercent + start.y,
                                                                     start.z);
                        }
                    }
                }

                // Commit changes
                coins.SetParticles(particles, particles.Length);
            }
            else if(currentTime >= (coins.startLifetime + trailTime) && currentTime <= (coins.startLifetime + sparkles.startLifetime)) {
                // This is reached once every particle has expired and the trail time has passed.
                // Replacing the list makes later updates skip the unspawn.
                if(trails != null && trails.Count > 0) {
                    for(int count = 0; count < trails.Count; count++) {
                        GameObjectPool pool = PrefabManager.instance.ObjectPool(trails[count].name.Replace("(Clone)", string.Empty));
                        if(pool != null) {
                            pool.Unspawn(trails[count]);
                        }
                    }
                    trails = new List<GameObject>();
                }
            }
            else if(currentTime >= (coins.startLifetime + sparkles.startLifetime)) {
                // Disabling fires OnDisable, which unregisters this handler and returns the object
                // to its pool.
                enabled = false;
            }
        }
        else {
            enabled = false;
        }
    }

    void PlaceInitialParticles(ParticleSystem.Particle[] particles) {
        // Positions are applied only when initialPoints has at least one entry per particle.
        // Otherwise the positions the emitter gave are kept.
        if(initialPoints.Length > 0 && particles.Length > 0 && initialPoints.Length >= particles.Length) {
            for(int count = 0; count < particles.Length; count++) {
                // x and y each get a uniform offset within ±startPositionRandomness, and z is
                // taken exactly from the point.
                particles[count].position = new Vector3(initialPoints[count].x + UnityEngine.Random.Range(-startPositionRandomness, startPositionRandomness),
                                                        initialPoints[count].y + UnityEngine.Random.Range(-startPositionRandomness, startPositionRandomness),
                                                        initialPoints[count].z);
            }

            coins.SetParticles(particles, particles.Length);
        }
    }
}
