/*
 * Moves a thrown venom cask in an arc. On enable it finds the Twitch object, by name if the
 * current boss is another one, and takes that object's shadow height as the landing y. It also
 * sets a constant x speed so the cask covers relativeLandXPos in airTime. Each soft update moves x
 * linearly and sets y to the landing height plus airCurve at the normalized time. Once airTime has
 * passed it hides the shadow and glow, spawns goop just above the cask, enables the unspawn
 * component and stops.
 */
using UnityEngine;

public class VenomCaskTossedMovementBehavior : MonoBehaviour {

    public float airTime;
    public float relativeLandXPos;
    public AnimationCurve airCurve;

    private Transform myTransform;
    private RunAlongTrackBehavior run;
    private tk2dSpriteAnimator animator;
    private UnspawnAfterAnimationCompleteBehavior unspawn;
    private Transform twitchTransform;
    private GameObjectPool venomCaskGoopPool;
    private float currentTime;
    private float airSpeed;
    private float destinationY;

    private ShadowBehavior shadow;
    private MeshRenderer shadowMesh;
    private MeshRenderer glowMesh;

    void Awake()
    {
        myTransform = transform;
        run = GetComponent<RunAlongTrackBehavior>();
        animator = GetComponent<tk2dSpriteAnimator>();
        unspawn = GetComponent<UnspawnAfterAnimationCompleteBehavior>();
        venomCaskGoopPool = PrefabManager.instance.ObjectPool("venomCaskGoop");
        shadow = GetComponent<ShadowBehavior>();
        shadowMesh = myTransform.Find("shadow").GetComponent<MeshRenderer>();
        glowMesh = myTransform.Find("glow").GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        GameObject bossObj = BossManager.instance.currentBossObject;
        if(BossManager.instance.currentBoss != Enums.BossType.Twitch)
        {
            bossObj = GameObject.Find("twitchNasher(Clone)");
        }
        twitchTransform = bossObj.transform;

        currentTime = 0;

        // Example: relativeLandXPos -0.25 and airTime 0.5 give a speed of -0.5 units per second.
        airSpeed = relativeLandXPos / airTime;

        animator.Play("venom_cask_thrown");

        shadowMesh.enabled = true;

        shadow.baseY = destinationY = twitchTransform.FindChildRecursive("shadow").position.y;

        run.enabled = true;

        BPRSoundManager.instance.PlaySound(Constants.instance.TWITCH_VENOM_CASK_SOUND);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject e)
    {
        currentTime += Time.deltaTime;

        float newX = myTransform.position.x + (airSpeed * Time.deltaTime);
        // The curve is sampled from 0 up to about 1, so its value at the end sets the height above
        // the landing y at impact.
        float newY = destinationY + airCurve.Evaluate(currentTime / airTime);

        myTransform.position = new Vector3(newX, newY, myTransform.position.z);

        if (currentTime >= airTime)
        {
            unspawn.enabled = true;
            shadowMesh.enabled = false;
            glowMesh.enabled = false;
            venomCaskGoopPool.Spawn(new Vector3(myTransform.position.x, myTransform.position.y + 0.05f, 0.001f));
            run.enabled = false;
            enabled = false;
        }
    }
}
