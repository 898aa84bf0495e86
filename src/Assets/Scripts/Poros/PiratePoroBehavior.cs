/*
 * Runs a pirate poro's treasure bag: it counts hits, scatters pooled coins across lanes, and keeps
 * the bag sprite placed and staged to match the poro's animation. OnEnable resets the counters and
 * registers SoftUpdate for the final soft update pass. Each HitPoro call scatters numCoinsPerHit
 * coins until totalCoins have been spawned, then advances the bag stage. SoftUpdate reads the
 * current clip name and frame to choose the bag offset and sprite name. Each coin carries this
 * poro's ID. IAmPoroBehavior prices the pirate by the coins it has not yet scattered.
 */
using System.Collections.Generic;
using UnityEngine;

public class PiratePoroBehavior : MonoBehaviour
{
    public int numHits;
    public int numCoinsPerHit;

    [HideInInspector]
    public bool shouldSpawnCoins;

    private Transform myTransform;
    private Transform bagTransform;

    private MeshRenderer bagMesh;
    private tk2dSprite bagSprite;

    private GameObjectPool coinPool;

    [HideInInspector]
    public int currentHits;

    private tk2dSprite poroSprite;
    private tk2dSpriteAnimator poroAnimator;
    private MoveToLaneBehavior moveToLane;

    /// <summary>
    /// Set to numHits * numCoinsPerHit on enable; for example, 3 hits of 2 coins give 6.
    /// </summary>
    public int totalCoins;
    public int totalCoinsSpawned;
    /// <summary>
    /// The stage is 1 after enable and currentHits + 2 after each hit. The first hit gives 3, and
    /// the value is capped at numHits + 2.
    /// </summary>
    private int stage;

    private GameObject[] laneObjects;

    private int myID;

    private void Awake() {
        myTransform = transform;
        bagTransform = myTransform.Find("pirate bag");
        bagMesh = bagTransform.GetComponent<MeshRenderer>();
        bagSprite = bagTransform.GetComponent<tk2dSprite>();

        poroSprite = GetComponent<tk2dSprite>();
        poroAnimator = GetComponent<tk2dSpriteAnimator>();
        moveToLane = GetComponent<MoveToLaneBehavior>();

        // Lanes are indexed by lane number from 1 to NUM_LANES, so this array needs more than
        // NUM_LANES entries.
        laneObjects = LaneManager.instance.lanes;
    }

    private void OnEnable() {
        if (coinPool == null) {
            coinPool = PrefabManager.instance.ObjectPool("pirateCoin");
        }

        bagMesh.enabled = true;
        currentHits = 0;

        totalCoins = (numHits * numCoinsPerHit);
        totalCoinsSpawned = 0;
        stage = 1;
        shouldSpawnCoins = true;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);

        // Copies the ID as it stands at this moment. If IAmPoroBehavior's OnEnable has not yet run
        // for this enable, the previous ID is copied instead.
        myID = GetComponent<IAmPoroBehavior>().myOwnSpecialID;
    }

    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
        if (bagMesh != null) {
            bagMesh.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher) {
        // Clips or frames with no match leave the bag at offset (0, 0).
        float bagX = 0;
        float bagY = 0;

        if (poroAnimator.CurrentClip != null) {
            string clipName = poroAnimator.CurrentClip.name;
            string frameNumber, animNum, poroFrame, spriteNum;
            int spriteFrameNumber, num;
            string spriteName;

            // Plain run clips bob the bag with frames 0 to 3. The sprite uses 03 on clip frame 2
            // and 01 otherwise; for example, stage 3 on frame 2 gives "poro-pirate-run-stage3-03".
            if (clipName.Contains("run") && !clipName.Contains("bump")) {
                int clipFrameNumber = poroAnimator.CurrentFrame;
                switch (clipFrameNumber) {
                    case 0:
                        bagX = -0.05f;
                        bagY = 0.06875787f;
                        break;
                    case 1:
                        bagX = -0.05627251f;
                        bagY = 0.07498172f;
                        break;
                    case 2:
                        bagX = -0.05624962f;
                        bagY = 0.06249836f;
                        break;
                    case 3:
                        bagX = -0.05625153f;
                        bagY = 0.07500252f;
                        break;
                }

                spriteFrameNumber = (poroAnimator.CurrentFrame == 2) ? 3 : 1;
                frameNumber = spriteFrameNumber.ToString();
                bagSprite.SetSprite(string.Format("poro-pirate-run-stage{0}-0{1}", stage.ToString(), frameNumber));
            }
            else if (clipName.Contains("bump_run")) {
                int clipFrameNumber = poroAnimator.CurrentFrame;
                switch (clipFrameNumber) {
                    case 0:
                        bagX = -0.01874781f;
                        bagY = 0.03125811f;
                        break;
                    case 1:
                        bagX = -0.01874876f;
                        bagY = 0.03124884f;
                        break;
                    case 2:
                        bagX = -0.01874971f;
                        bagY = 0.03125241f;
                        break;
                    case 3:
                        bagX = -0.01874352f;
                        bagY = 0.03126365f;
                        break;
                }

                // Clip frames 0 to 3 map to sprite suffixes 01 to 04.
                spriteNum = (poroAnimator.CurrentFrame + 1).ToString();
                animNum = spriteNum;
                bagSprite.SetSprite(string.Format("poro-pirate-bump-run-stage{0}-0{1}", stage.ToString(), animNum));
            }
            else if (clipName.Contains("bump_jump")) {
                spriteName = poroSprite.CurrentSprite.name;
                spriteNum = spriteName.Substring(spriteName.Length - 2);
                // int.Parse throws on non-digits, so the poro sprite names in this clip must end
                // in two digits. Frames 1 and 11 use a lower bag position.
                spriteFrameNumber = int.Parse(spriteNum);

                if (spriteFrameNumber == 1 || spriteFrameNumber == 11) {
                    bagX = -0.04375076f;
                    bagY = 0.0500105f;
                }
                else {
                    bagX = -0.06250286f;
                    bagY = 0.06874537f;
                }
                bagSprite.SetSprite(string.Format("poro-pirate-bump-jump-stage{0}", stage.ToString()));
            }
            else if (clipName.Contains("nautilus")) {
                spriteName = poroSprite.CurrentSprite.name;
                spriteNum = spriteName.Substring(spriteName.Length - 2);
                // Mathf.Abs turns a name ending in "-3", which parses to -3, into frame 3.
                spriteFrameNumber = Mathf.Abs(int.Parse(spriteNum));

                switch (spriteFrameNumber) {
                    case 1:
                        bagX = -0.07500648f;
                        bagY = 0.0125037f;
                        break;
                    case 2:
                    case 3:
                        bagX = -0.0749855f;
                        bagY = 0.006251365f;
                        break;
                    case 4:
                        // Frame 4 hides the bag, and only OnEnable shows it again.
                        bagMesh.enabled = false;
                        break;
                }
                bagSprite.SetSprite("poro-grab-nautilus-pirate-bag");
            }
            else if (clipName.Contains("thresh")) {
                spriteName = poroSprite.CurrentSprite.name;
                spriteNum = spriteName.Substring(spriteName.Length - 2);
                spriteFrameNumber = Mathf.Abs(int.Parse(spriteNum));

                bagX = 0.0f;
                bagY = 0.0f;

                // The bag sits at zero offset and is formatted as two digits, so frame 5 gives
                // "poro-grab-thresh-pirate-bag-05".
                bagSprite.SetSprite(string.Format("poro-grab-thresh-pirate-bag-{0}", spriteFrameNumber.ToString("00")));
            }
            else if (clipName.Contains("squeeze")) {
                spriteFrameNumber = poroAnimator.CurrentFrame;
                switch (spriteFrameNumber) {
                    case 0:
                        bagX = -0.07500648f;
                        bagY = 0.04375605f;
                        break;
                    case 1:
                        bagX = -0.07500648f;
                        bagY = 0.06877197f;
                        break;
                    case 2:
                        bagX = -0.08123016f;
                        bagY = 0.05625372f;
                        break;
                    case 3:
                    case 4:
                        bagX = -0.08750534f;
                        bagY = 0.03750478f;
                        break;
                }
                // Squeeze always uses the stage-4 bag sprite whatever the current stage is.
                bagSprite.SetSprite("poro-pirate-squeeze-stage4-01");
            }
            else if (clipName.Contains("pull")) {
                // Clip frames 0 to 2 select stage-4 squeeze sprites 01 to 03.
                spriteNum = (poroAnimator.CurrentFrame + 1).ToString();
                poroFrame = spriteNum;

                spriteFrameNumber = poroAnimator.CurrentFrame;
                switch (spriteFrameNumber) {
                    case 0:
                        bagX = -0.05625343f;
                        bagY = 0.03750689f;
                        break;
                    case 1:
                        bagX = -0.05625916f;
                        bagY = 0.03126863f;
                        break;
                    case 2:
                        bagX = -0.07499886f;
                        bagY = 0.03749526f;
                        break;
                }
                bagSprite.SetSprite(string.Format("poro-pirate-squeeze-stage4-0{0}", poroFrame));
            }
            else if (clipName.Contains("stuff")) {
                spriteName = poroSprite.CurrentSprite.name;
                spriteNum = spriteName.Substring(spriteName.Length - 2);
                num = Mathf.Abs(int.Parse(spriteNum));
                // Integer division halves the poro's sprite number, so a name ending in 07 selects
                // bag sprite 03.
                spriteFrameNumber = num / 2;
                poroFrame = spriteFrameNumber.ToString();

                switch (poroAnimator.CurrentFrame) {
                    case 0:
                        bagX = -0.0375042f;
                        bagY = 0.07500741f;
                        break;
                    case 1:
                        bagX = -0.06876755f;
                        bagY = 0.04999286f;
                        break;
                    case 2:
                        bagX = -0.08750725f;
                        bagY = 0.03749871f;
                        break;
                }
                bagSprite.SetSprite(string.Format("poro-pirate-squeeze-stage4-0{0}", poroFrame));
            }
        }

        // Only x and y are driven; the bag's depth is kept.
        bagTransform.localPosition = new Vector3(bagX, bagY, bagTransform.localPosition.z);
    }

    public void HitPoro() {
        // Hits are capped at numHits. Coins stop once totalCoinsSpawned reaches totalCoins, which
        // takes exactly numHits calls.
        currentHits = Mathf.Min(currentHits + 1, numHits);

        if (totalCoinsSpawned < totalCoins) {
            SpawnCoins();
        }

        stage = currentHits + 2;
    }

    private void SpawnCoins() {
        List<int> lanes = new List<int>();
        for (int i = 1; i <= Constants.instance.NUM_LANES; i ++) {
            lanes.Add(i);
        }

        // After the shuffle, Remove followed by Insert moves the current lane to the front without
        // duplicating it. For example, [3,1,4,2] with current lane 4 becomes [4,3,1,2], so the
        // first coin lands in the poro's own lane. numCoinsPerHit must not exceed the number of
        // lanes.
        ExtensionMethods.ShuffleIntList(lanes);

        lanes.Remove(moveToLane.currentLane);
        lanes.Insert(0, moveToLane.currentLane);

        for (int i = 0; i < numCoinsPerHit; i++) {
            GameObject coin = coinPool.Spawn(myTransform.position);
            totalCoinsSpawned++;

            ShadowBehavior shadow = coin.GetComponent<ShadowBehavior>();
            shadow.followBlitz = false;
            shadow.followParent = true;
            shadow.baseY = -0.08695138f;

            MoveToPositionRelativeToCameraBehavior moveBehavior = coin.GetComponent<MoveToPositionRelativeToCameraBehavior>();
            // The x value grows by 2 for each coin over the pirate's whole life. With 2 coins per
            // hit, the first hit sends coins to x 2 and 4, and the second to 6 and 8. The y value
            // sits 0.1 above the chosen lane.
            moveBehavior.relativeDestination = new Vector3(2 * totalCoinsSpawned, laneObjects[lanes[i]].transform.position.y + 0.1f, 0f);
            moveBehavior.enabled = true;

            coin.GetComponent<PirateGoldIDBehavior>().pirateID = myID;
        }
        BPRSoundManager.instance.PlaySound(Constants.instance.PIRATE_GOLD_SCATTER_SOUND, 0.5f);
    }
}
