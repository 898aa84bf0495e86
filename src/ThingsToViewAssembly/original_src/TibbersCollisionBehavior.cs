/*
 * Boss collision for Tibbers during a grab. PrepSqueeze attaches him to the grab, halts the Annie
 * boss's attacks and narrows his collider, and PullSelf plays the pulled clip. The next poro hit
 * box contact while grabbed calls TossSelf. That call returns him under the current boss object,
 * restores the collider width, plays the toss and the player's uppercut, and clears every flag so
 * the cycle can repeat. The collider stays off after a toss until ReenableBox is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/*TibbersCollisionBehavior instance method logic:
 * 
 *      If tibbers squeezed
 *          Assign parent to grab
 *          Update box
 *      
 *      If something slides onto tibbers when squeezed
 *          Update position and give him an uppercut
 *          
 *      On collide
 *          If tibbers squeezed
 *              Turn off collider
 *              Toss forward
*/

public class TibbersCollisionBehavior : BossCollisionBehavior
{
    public bool hasStartedSqueeze;

    public bool hasBeenSqueezed;

    public bool hasBeenPulled;

    private Transform myTransform;

    private Transform playerTransform;

    private BoxCollider box;

    /// <summary>
    /// Collider width captured in Awake so TossSelf can undo PrepSqueeze's shrink to 0.4.
    /// </summary>
    private float originalBoxSize;

    /// <summary>
    /// Latch against repeat tosses during one contact; it is cleared on exit from the poro hit box
    /// and inside TossSelf.
    /// </summary>
    private bool hasCollided;

    private ShadowBehavior shadow;

    private void Awake()
    {
        this.myTransform = base.transform;
        this.playerTransform = ChampionManager.instance.playerTransform;
        this.box = base.GetComponent<BoxCollider>();
        this.originalBoxSize = this.box.size.x;
        this.hasCollided = false;
        this.hasStartedSqueeze = false;
        this.hasBeenSqueezed = false;
        this.hasBeenPulled = false;
        this.shadow = base.GetComponent<ShadowBehavior>();
    }

    private void OnTriggerStay( Collider trig )
    {
        if ( trig.name.Contains("poro hit box"))
        {
            // TossSelf clears hasStartedSqueeze, so later stay frames cannot toss again until a
            // new PrepSqueeze.
            if ( this.hasStartedSqueeze && !this.hasCollided)
            {
                this.hasCollided = true;
                this.TossSelf();
                this.box.enabled = false;                
            }
        }
    }

    private void OnTriggerExit(Collider trig)
    {
        if (trig.name.Contains("poro hit box"))
        {
            this.hasCollided = false;
        }
    }

    /// <summary>
    /// Runs once per grab. It marks the Annie boss as being hit and stops its attacks before
    /// attaching Tibbers at 0.01 on z under the grab and shrinking the collider width to 0.4.
    /// </summary>
    public override void PrepSqueeze(Transform grab)
    {
        if (!this.hasStartedSqueeze)
        {
            hasStartedSqueeze = true;

            AnnieBossManager.instance.isBeingHit = true;
            AnnieBossManager.instance.StopAttacks();

            TibbersAnimationController.instance.PlayGrabbedBigAnimation();
            AnnieAnimationController.instance.PlayTurnHeadAnimation();

            this.shadow.followParent = false;
            this.shadow.followBlitz = true;

            this.myTransform.parent = grab;
            this.myTransform.localPosition = new Vector3(0, 0, 0.01f);

            this.box.size = new Vector3(0.4f, this.box.size.y, this.box.size.z);
        }
    }

    public override void SqueezeSelf()
    {
        // Only records the squeeze; TossSelf clears it.
        if ( !this.hasBeenSqueezed )
        {
            this.hasBeenSqueezed = true;
        }
    }

    public override void PullSelf( bool fromPowerup = false )
    {
        this.hasBeenPulled = true;
        TibbersAnimationController.instance.PlayPulledBigAnimation();
    }

    protected override void TossSelf()
    {
        // When the player's name contains "nautilus", Tibbers first takes the same local offset
        // under the player's "grab" child. Because parent assignment keeps world position, the
        // reparent to the boss below carries that moved position over.
        if ( this.playerTransform.name.Contains("nautilus") )
        {
            Vector3 localPos = this.myTransform.localPosition;
            this.myTransform.parent = this.playerTransform.Find("grab");
            this.myTransform.localPosition = localPos;
        }

        // Parent assignment keeps world position; local z is then lowered by 0.01.
        this.myTransform.parent = BossManager.instance.currentBossObject.transform;
        this.myTransform.localPosition = new Vector3( this.myTransform.localPosition.x, this.myTransform.localPosition.y, this.myTransform.localPosition.z - 0.01f );

        this.shadow.followParent = false;
        this.shadow.followBlitz = false;
        // Shadow is detached from both parent and grabber and placed at the y that ShadowY(false)
        // returns.
        this.shadow.baseY = PlayerAnimationController.instance.ShadowY(false);

        this.box.size = new Vector3(this.originalBoxSize, this.box.size.y, this.box.size.z);
        // The collider is turned off here and again by OnTriggerStay after this returns;
        // ReenableBox turns it back on.
        this.box.enabled = false;
        this.hasCollided = false;

        TibbersAnimationController.instance.PlayTossedBigAnimation();

        SpeedManager.instance.ResetSpeed();
        PlayerAnimationController.instance.ResumeAllAnimations();
        // The uppercut receives a list holding only this object.
        List<GameObject> bosses = new List<GameObject>();
        bosses.Add(base.gameObject);
        PlayerAnimationController.instance.PlayBossUppercutAnimation(bosses);

        this.hasCollided = false;
        this.hasStartedSqueeze = false;
        this.hasBeenSqueezed = false;
        this.hasBeenPulled = false;
    }

    /// <summary>
    /// Does nothing if no collider was cached.
    /// </summary>
    public override void ReenableBox()
    {
        if (this.box != null)
        {
            this.box.enabled = true;
        }
    }
}
