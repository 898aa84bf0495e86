/*
 * Tracks, per grabbable object, how many grab steps have started and finished during one grab.
 * Both counts go through the base class's BaseCollisionLogic while contacts arrive, and through
 * FinishSingleCollision when FinishCollisions runs. Trigger enter and stay both route objects on
 * the grabbable layer into CheckCollision. Init clears the tallies and the finished flag; until it
 * runs again, FinishCollisions does nothing after its first run.
 */
using UnityEngine;
using System.Collections.Generic;

/*GrabCollisionBehavior instance methods logic:
 * 
 *      On collide
 *          Start grabbing process
 *          Establishes number of times to grab things
 *          
*/

public class ThreshGrabCollisionBehavior : GrabCollisionBehavior
{
    /// <summary>
    /// Started grab steps per object; its key count is the number of distinct objects touched in
    /// this grab.
    /// </summary>
    private Dictionary<GameObject, int> numGrabsForObject;
    /// <summary>
    /// Finished steps per object, written back from FinishSingleCollision.
    /// </summary>
    private Dictionary<GameObject, int> numGrabsFinishedForObject;

    private void Awake()
    {
        this.myTransform = transform;
        this.grab = GetComponent<GrabExpandBehavior>();
        this.retract = GetComponent<GrabRetractBehavior>();
        this.stunned = this.myTransform.parent.GetComponent<StunnedBehavior>();
        this.playerFire = this.myTransform.parent.GetComponent<FireBehavior>();
        Transform sprite = this.myTransform.FindChild("sprite");
        this.sprite = sprite.GetComponent<tk2dSprite>();
        // Under a parent whose name contains "thresh", visibility is read from the sprite's
        // "front" child renderer instead of the sprite's own.
        if (this.myTransform.parent.name.Contains("thresh"))
        {
            this.mesh = sprite.FindChild("front").GetComponent<MeshRenderer>();
        }
        else
        {
            this.mesh = sprite.GetComponent<MeshRenderer>();
        }
        this.hitFlashPool = PrefabManager.instance.ObjectPool("hitFlash");
        this.cameraTransform = Camera.main.transform;

        this.Init();
    }

    public override void Init()
    {
        this.numGrabsForObject = new Dictionary<GameObject, int>();
        this.numGrabsFinishedForObject = new Dictionary<GameObject, int>();

        this.isFinished = false;
    }

    private void OnTriggerEnter(Collider trig)
    {
        // Layer mask test: layer n passes when bit n of GRABBABLE_LAYER is set, so layer 9 checks
        // 1 << 9 = 512.
        if ((Constants.instance.GRABBABLE_LAYER.value & 1 << trig.gameObject.layer) != 0)
        {
            this.CheckCollision(trig.gameObject);
        }
    }

    private void OnTriggerStay(Collider trig)
    {
        if ((Constants.instance.GRABBABLE_LAYER.value & 1 << trig.gameObject.layer) != 0)
        {
            this.CheckCollision(trig.gameObject);
        }
    }

    public override void CheckCollision(GameObject trig)
    {
        // Only counts while the grab sprite renderer is enabled and GrabExpandBehavior has not set
        // grabFinished.
        if (this.mesh.enabled && !this.grab.grabFinished)
        {
            if (!this.numGrabsForObject.ContainsKey(trig))
            {
                this.numGrabsForObject.Add(trig, 0);
            }

            if (!this.numGrabsFinishedForObject.ContainsKey(trig))
            {
                this.numGrabsFinishedForObject.Add(trig, 0);
            }

            // Runs BaseCollisionLogic grabStrength times in one go, passing its returned started
            // and finished pair into each next call. With strength 2 there are two calls, and the
            // second sees the first's counts. Once the started count reaches grabStrength, later
            // stay calls skip this block.
            if (this.numGrabsForObject[trig] < UpgradeManager.instance.grabStrength)
            {
                for (int i = 0; i < UpgradeManager.instance.grabStrength; i++)
                {
                    int[] collisionValues = this.BaseCollisionLogic(this.numGrabsForObject[trig], this.numGrabsFinishedForObject[trig], trig);
                    this.numGrabsForObject[trig] = collisionValues[0];
                    this.numGrabsFinishedForObject[trig] = collisionValues[1];
                }
            }

            // Queued on every qualifying enter or stay call once two or more distinct objects are
            // tracked, not just once.
            if ( this.numGrabsForObject.Keys.Count >= 2 )
            {
                EventManager.instance.QueueEvent(new MultiplePorosCaughtEvent());
            }
        }
    }

    public override void FinishCollisions()
    {
        // Runs at most once per Init. For each tracked object it calls FinishSingleCollision
        // grabStrength times and stores each returned finished count.
        if (!this.isFinished)
        {
            foreach (KeyValuePair<GameObject, int> obj in this.numGrabsForObject)
            {
                for (int i = 0; i < UpgradeManager.instance.grabStrength; i++)
                {
                    GameObject go = obj.Key;
                    // Skips objects destroyed since they were recorded.
                    if (go != null)
                    {
                        this.numGrabsFinishedForObject[go] = this.FinishSingleCollision(this.numGrabsForObject[go],
                                                                      this.numGrabsFinishedForObject[go],
                                                                      go);
                        if (this.numGrabsFinishedForObject[go] >= this.numGrabsForObject[go])
                        {
                            go = null;
                        }
                    }
                }
            }
            this.isFinished = true;
        }
    }

    /// <summary>
    /// Declines forward checks for every transform.
    /// </summary>
    public override bool ShouldCheckForward(Transform t)
    {
        return false;
    }
}
