/*
 * Builds a wall between two pillars placed at the heights of topLane and bottomLane. On enable it
 * resets both pillars, hides the wall, turns all colliders off and plays the pillar and glow
 * animations. Each pillar's animation-complete handler sets an arrival flag. Once both flags are
 * set, the final soft update rotates the wall toward the bottom pillar, sizes its tiled sprite and
 * box collider to the distance between the pillars, enables the colliders and raises OnWallSet.
 * topLane and bottomLane must be set before enabling, because OnEnable reads them.
 */
using UnityEngine;

public class EventHorizonDrawWallBehavior : MonoBehaviour
{
    public int topLane;
    public int bottomLane;

    public delegate void EventHandler(GameObject e);
    /// <summary>
    /// Raised when the wall is finished, with this game object as the argument;
    /// VeigarEventHorizonBehavior unsubscribes inside its handler.
    /// </summary>
    public event EventHandler OnWallSet;

    private Transform myTransform;
    private Transform topPillar;
    private Transform bottomPillar;
    private Transform wall;
    private MeshRenderer wallMesh;
    private tk2dTiledSprite wallSprite;
    private tk2dSpriteAnimator topPillarAnimator;
    private tk2dSpriteAnimator bottomPillarAnimator;
    private tk2dSpriteAnimator glowAnimator;
    private BoxCollider topPillarBox;
    private BoxCollider bottomPillarBox;
    private BoxCollider wallBox;
    private RunAlongTrackBehavior run;

    private bool topLaneArrived;
    private bool bottomLaneArrived;

    void Awake()
    {
        myTransform = transform;
        topPillar = myTransform.Find("top pillar");
        bottomPillar = myTransform.Find("bottom pillar");
        // The wall is a child of the top pillar, so it rotates and extends from the top pillar's
        // position.
        wall = topPillar.Find("wall");
        wallMesh = wall.GetComponent<MeshRenderer>();
        wallSprite = wall.GetComponent<tk2dTiledSprite>();
        topPillarAnimator = topPillar.GetComponent<tk2dSpriteAnimator>();
        bottomPillarAnimator = bottomPillar.GetComponent<tk2dSpriteAnimator>();
        glowAnimator = topPillar.Find("glow").GetComponent<tk2dSpriteAnimator>();
        topPillarBox = topPillar.GetComponent<BoxCollider>();
        bottomPillarBox = bottomPillar.GetComponent<BoxCollider>();
        wallBox = wall.GetComponent<BoxCollider>();
        run = GetComponent<RunAlongTrackBehavior>();
    }

    void OnEnable()
    {   
        topPillar.localPosition = new Vector3(topPillar.localPosition.x, 0, topPillar.localPosition.z);
        bottomPillar.localPosition = new Vector3(bottomPillar.localPosition.x, 0, bottomPillar.localPosition.z);
        topLaneArrived = false;
        bottomLaneArrived = false;
        wallMesh.enabled = false;
        run.enabled = false;
        topPillarBox.enabled = false;
        bottomPillarBox.enabled = false;
        wallBox.enabled = false;
        topPillar.position = new Vector3(topPillar.position.x, LaneManager.instance.lanes[topLane].transform.position.y, topPillar.position.z);
        bottomPillar.position = new Vector3(bottomPillar.position.x, LaneManager.instance.lanes[bottomLane].transform.position.y, bottomPillar.position.z);

        topPillarAnimator.AnimationCompleted += OnTopPillarAnimationComplete;
        bottomPillarAnimator.AnimationCompleted += OnBottomPillarAnimationComplete;
        topPillarAnimator.PlayFrom("event_horizon_pillar", 0);
        bottomPillarAnimator.PlayFrom("event_horizon_pillar", 0);
        glowAnimator.PlayFrom("event_horizon_glow", 0);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (topLaneArrived && bottomLaneArrived)
        {
            // Using the absolute x difference keeps the angle between -90 and 90 degrees. Example:
            // top at (0, 1) and bottom at (0.3, 0.7) give atan2(-0.3, 0.3), which is -45 degrees.
            float angle = Mathf.Atan2(bottomPillar.position.y - topPillar.position.y, Mathf.Abs(bottomPillar.position.x - topPillar.position.x)) * Mathf.Rad2Deg;
            wall.transform.rotation = Quaternion.Euler(0, 0, angle);

            // Example: the same pillars are about 0.424 units apart, and the sprite width is that
            // length in pixels halved.
            float dist = Mathf.Sqrt(Mathf.Pow((bottomPillar.position.x - topPillar.position.x), 2f) + Mathf.Pow((bottomPillar.position.y - topPillar.position.y), 2f));
            wallSprite.dimensions = new Vector2(PixelPerfect.ToPixels(dist, Camera.main) / 2f, wallSprite.dimensions.y);
            wallMesh.enabled = true;

            // Centring the box at half the length makes it run from the top pillar to the bottom
            // one along the rotated wall.
            wallBox.center = new Vector3(dist / 2, wallBox.center.y, wallBox.center.z);
            wallBox.size = new Vector3(dist, wallBox.size.y, wallBox.size.z);
            topPillarBox.enabled = true;
            bottomPillarBox.enabled = true;
            wallBox.enabled = true;

            if(OnWallSet != null)
            {
                OnWallSet(gameObject);
            }

            // Disabling after raising the event means the wall is built only once per enable.
            run.enabled = false;
            enabled = false;
        }
    }

    private void OnTopPillarAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // Unsubscribing keeps a later clip on the same animator from firing this handler again.
        topPillarAnimator.AnimationCompleted -= OnTopPillarAnimationComplete;

        topLaneArrived = true;
    }

    private void OnBottomPillarAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        bottomPillarAnimator.AnimationCompleted -= OnBottomPillarAnimationComplete;
        
        bottomLaneArrived = true;
    }
}
