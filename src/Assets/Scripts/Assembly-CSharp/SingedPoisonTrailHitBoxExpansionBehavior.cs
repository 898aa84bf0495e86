/*
 * Fits a poison trail hit box's vertical extent to the trail particles that overlap it
 * horizontally. On enable it restores the original y center and size and measures once. After that
 * it re-measures every timeBetweenChecks + checkOffset seconds. trail must be assigned before the
 * component is enabled.
 */
using UnityEngine;

public class SingedPoisonTrailHitBoxExpansionBehavior : MonoBehaviour {

    public float timeBetweenChecks;
    public float checkOffset;
    public float hitBoxHeightPercentage;

    public float originalYCenter;
    public float originalYSize;

    private Transform myTransform;
    private BoxCollider box;

    public bool isTravellingUpwards;
    [HideInInspector]
    public ParticleSystem trail;

    private float currentTime;
    private float nextTimeToCheck;

    private void Awake() {
        myTransform = transform;
        box = GetComponent<BoxCollider>();
    }

    private void OnEnable() {
        box.center = new Vector3(box.center.x, originalYCenter, box.center.z);
        box.size = new Vector3(box.size.x, originalYSize, box.size.z);

        currentTime = 0;

        AdjustSize();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        if (currentTime >= timeBetweenChecks + checkOffset) {
            currentTime = 0;
            AdjustSize();
        }
    }

    /// <summary>
    /// Only particles whose width overlaps the box's x span are counted. The transform's y moves to
    /// the middle of their y range. The box height becomes that range times hitBoxHeightPercentage.
    /// Example: particle y 1 and 3 with a percentage of 0.5 give a center y of 2 and a height of 1.
    /// </summary>
    private void AdjustSize() {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[trail.particleCount];
        trail.GetParticles(particles);

        float xCenter = myTransform.position.x;
        float xHalfSize = box.size.x / 2;

        // The sentinels stay inverted when no particle overlaps.
        float maxY = -100000;
        float minY = 100000;

        for (int i = 0; i < particles.Length; i++) {
            ParticleSystem.Particle particle = particles[i];
            float particleX = particle.position.x;
            float particleSizeHalf = particle.size / 2;
            if (particleX + particleSizeHalf >= xCenter - xHalfSize && particleX - particleSizeHalf <= xCenter + xHalfSize) {
                float particleY = particle.position.y;
                maxY = Mathf.Max(maxY, particleY);
                minY = Mathf.Min(minY, particleY);
            }
        }

        // With no overlapping particles, the current position and size are kept.
        if (maxY < minY) {
            return;
        }

        float newYCenter = (maxY - minY) / 2 + minY;
        float newYSize = (maxY - minY) * hitBoxHeightPercentage;

        myTransform.position = new Vector3(myTransform.position.x, newYCenter, myTransform.position.z);
        box.size = new Vector3(box.size.x, newYSize, box.size.z);
    }

}
