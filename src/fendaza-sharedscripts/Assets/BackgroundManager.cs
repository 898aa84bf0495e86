/*
 * Builds a looping strip of four background chunks at startup, picks the area they show, and moves
 * the area forward one step at a time during a run. Awake creates the chunks, links them into a
 * ring for looping, restores or records the starting area through StartingGameInfoManager, and
 * caches four pipe transforms per chunk. TransitionToNextBackground repaints the rightmost chunk
 * as a blend from the old area to the new one and starts counting. Each later
 * UpdateBackgroundChunk call, found by chunk name, repaints one more chunk until the count passes
 * the number of chunks. While the component is enabled, a soft-update timer counts down to turning
 * lane spawning back on.
 */
using UnityEngine;
using System;

public class BackgroundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken manager is the one `instance` returns.
    /// </summary>
    private static BackgroundManager mInstance;

    public GameObject backgroundChunkPrefab;

    public Enums.BackgroundAreas currentBackground;
    public bool isTransitioning;

    public SetBackgroundChunkBehavior[] backgroundChunks;

    public BackgroundInfo summonersInfo;
    public BackgroundInfo piltoverInfo;
    public BackgroundInfo gladeInfo;
    public BackgroundInfo freljordInfo;
    public BackgroundInfo bandleCityInfo;
    public BackgroundInfo bilgewaterInfo;
    public BackgroundInfo zaunInfo;
    public BackgroundInfo voidInfo;
    public BackgroundInfo twistedInfo;
    public BackgroundInfo noxusInfo;
    public BackgroundInfo shurimaInfo;

    public tk2dSpriteCollectionData debugCollection;
    public tk2dSpriteCollectionData backgroundCollection;
    public tk2dSpriteCollectionData backgroundGladeCollection;
    public tk2dSpriteAnimation backgroundAnims;

    public float timeToSpawnPoros;

    /// <summary>
    /// Every enum value as returned by Enum.GetValues, sorted by value; only the last element is
    /// read, as the point where the area sequence wraps.
    /// </summary>
    private Enums.BackgroundAreas[] backgrounds;
    /// <summary>
    /// Counts UpdateBackgroundChunk calls since the last transition; it drives both the cover count
    /// and the end of isTransitioning.
    /// </summary>
    private int numBackgroundsUpdated;

    private float currentSpawnTime;

    /// <summary>
    /// Holds four entries per chunk (sixteen in all), in the order left pipe 1, left pipe 2, right
    /// pipe 1, right pipe 2.
    /// </summary>
    private Transform[] zaunPipes;

    public SetBackgroundChunkBehavior parallaxSourceChunk;

    public static BackgroundManager instance
    {
        get { return mInstance; }
    }

    private void Awake()
    {
        mInstance = this;

        backgrounds = (Enums.BackgroundAreas[])Enum.GetValues(typeof(Enums.BackgroundAreas));
        // The chunk count is fixed at four here; the later loops read Length instead.
        backgroundChunks = new SetBackgroundChunkBehavior[4];

        for (int i = 1; i <= 4; i++)
        {
            GameObject chunkObject = Instantiate(backgroundChunkPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            chunkObject.transform.parent = transform;
            // Chunks sit 3 units apart on local x: chunk 1 at -3, chunk 2 at 0, chunk 3 at 3 and
            // chunk 4 at 6, each pushed back to z 0.1.
            chunkObject.transform.localPosition = new Vector3((i - 1) * 3 - 3, 0, 0.1f);
            // UpdateBackgroundChunk parses this name back into an array index, so the "chunk N"
            // format must stay as it is.
            chunkObject.name = "chunk " + i;

            backgroundChunks[i - 1] = chunkObject.GetComponent<SetBackgroundChunkBehavior>();
        }

        // Each chunk links to the chunk before it, and chunk 1 links to chunk 4, closing the loop.
        backgroundChunks[0].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[3].transform;
        backgroundChunks[1].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[0].transform;
        backgroundChunks[2].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[1].transform;
        backgroundChunks[3].gameObject.GetComponent<BackgroundLoopBehavior>().backgroundToLink = backgroundChunks[2].transform;

        // A fresh start keeps the area set in the inspector and saves it as the starting area;
        // otherwise the saved area is restored before painting.
        if (ScreenManager.instance.previousLevelIndex <= 0)
        {
            SetInitialBackground(true);
            StartingGameInfoManager.startingBackground = currentBackground;
        }
        else
        {
            currentBackground = StartingGameInfoManager.startingBackground;
            SetInitialBackground(true);
        }

        zaunPipes = new Transform[backgroundChunks.Length * 4];
        int ctr = 0;
        for (int i = 0; i < backgroundChunks.Length; i++)
        {
            zaunPipes[ctr] = backgroundChunks[i].transform.Find("background/left/zaunPipe1");
            ctr++;
            zaunPipes[ctr] = backgroundChunks[i].transform.Find("background/left/zaunPipe2");
            ctr++;
            zaunPipes[ctr] = backgroundChunks[i].transform.Find("background/right/zaunPipe1");
            ctr++;
            zaunPipes[ctr] = backgroundChunks[i].transform.Find("background/right/zaunPipe2");
            ctr++;
        }
    }

    /// <summary>
    /// Paints every chunk with the current area on both sides, hides ice, then sets the camera
    /// colour from chunk 0 after it has been painted. Glade instead borrows Piltover's mid colour.
    /// Speed is reset at the end.
    /// </summary>
    private void SetInitialBackground(bool setAreas = true)
    {
        if (setAreas)
        {
            for (int i = 0; i < backgroundChunks.Length; i++)
            {
                backgroundChunks[i].SetBackground(currentBackground, currentBackground, 1, true, true);
            }
        }

        SetIceEnabled(false);

        Camera.main.backgroundColor = currentBackground == Enums.BackgroundAreas.Glade ?
            piltoverInfo.midColor : backgroundChunks[0].midColor;

        SpeedManager.instance.InitSpeed();
    }

    public void TransitionToNextBackground(bool spawnPoros = true)
    {
        Enums.BackgroundAreas oldBackground = currentBackground;
        // Steps the enum by one. Past the highest value it wraps to SummonersRift, and in infinite
        // mode that wrap counts as one more lap.
        currentBackground++;
        if ((int)currentBackground > (int)backgrounds[backgrounds.Length - 1])
        {
            currentBackground = Enums.BackgroundAreas.SummonersRift;
            if (GameManager.instance.isInfiniteMode)
            {
                InfiniteModeDistanceManager.instance.currentLap++;
            }
        }

        // Chooses the chunk with the largest world x, because chunks move and their array order no
        // longer matches their on-screen order.
        int rightmostChunkIndex = 0;
        for (int i = 1; i < backgroundChunks.Length; i++)
        {
            if (backgroundChunks[i].transform.position.x > backgroundChunks[rightmostChunkIndex].transform.position.x)
            {
                rightmostChunkIndex = i;
            }
        }

        // Only this chunk gets the old-to-new blend, with 4 passed as the cover count; the other
        // chunks are repainted later through UpdateBackgroundChunk.
        backgroundChunks[rightmostChunkIndex].SetBackground(oldBackground, currentBackground, 4, true, false);
        backgroundChunks[rightmostChunkIndex].SetUnderConstructionSign(true);
        backgroundChunks[rightmostChunkIndex].SetUnderConstructionSign(false);

        isTransitioning = true;
        numBackgroundsUpdated = 0;

        Camera.main.backgroundColor = (currentBackground == Enums.BackgroundAreas.Glade ?
            piltoverInfo.midColor : backgroundChunks[rightmostChunkIndex].midColor);

        // Enabling the component runs OnEnable, which resets the spawn timer and registers
        // SoftUpdate.
        if (!GameManager.instance.isInfiniteMode && spawnPoros)
        {
            this.enabled = true;
        }

        StartingGameInfoManager.startingNextBoss = BossManager.instance.nextBoss;
        // Infinite mode saves enum value 0 as the starting area, so a restart begins from the
        // first area; otherwise it resumes at the new one.
        StartingGameInfoManager.startingBackground = GameManager.instance.isInfiniteMode ? 0 : currentBackground;
        StartingGameInfoManager.startingSummonBoss = false;

        // Speed is left untouched only outside infinite mode while Baron Nashor is the current
        // boss.
        if (GameManager.instance.isInfiniteMode || BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
        {
            SpeedManager.instance.InitSpeed();
        }

        BPRSoundManager.instance.InitializeDictionaries();

        // The end event goes out before the start event, in that order.
        AnalyticsManager.instance.SendEndLevelEvent(oldBackground);
        AnalyticsManager.instance.SendStartLevelEvent(currentBackground);
    }

    public void UpdateBackgroundChunk(string name)
    {
        // The name gives the index: "chunk 3" becomes 2. A name that doesn't fit the pattern makes
        // int.Parse throw.
        int numToGet = int.Parse(name.Replace("chunk ", string.Empty)) - 1;
        // The cover count is 3 minus the calls so far, clamped to 1..4: 3 on the first call, 2 on
        // the second, then 1 from the third call on.
        int chunksToCover = Mathf.Clamp(3 - numBackgroundsUpdated, 1, 4);
        backgroundChunks[numToGet].SetBackground(currentBackground,
            currentBackground, chunksToCover, true, false);

        numBackgroundsUpdated++;
        // Stays true through the fourth call; the fifth makes it false and clears
        // parallaxSourceChunk.
        isTransitioning = numBackgroundsUpdated <= backgroundChunks.Length ? true : false;
        if (!isTransitioning)
        {
            parallaxSourceChunk = null;
        }
    }

    private void OnEnable()
    {
        // Each enable restarts the countdown, and updates come from SoftPauseScript's SoftUpdate
        // handler rather than Unity's Update.
        currentSpawnTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    /// <summary>
    /// Adds frame time until timeToSpawnPoros is reached, spawns once, then disables itself;
    /// OnDisable unregisters the handler, so the timer fires once per enable.
    /// </summary>
    private void SoftUpdate(GameObject dispatcher)
    {
        currentSpawnTime += Time.deltaTime;

        if (currentSpawnTime >= timeToSpawnPoros)
        {
            SpawnNewPoros();

            this.enabled = false;
        }
    }

    /// <summary>
    /// Does nothing when no LaneManager exists; in infinite mode it also clears the boss-summoning
    /// flag before enabling lanes.
    /// </summary>
    public void SpawnNewPoros()
    {
        if (LaneManager.instance != null)
        {
            if (GameManager.instance.isInfiniteMode)
            {
                GameManager.instance.isSummoningBoss = false;
            }
            LaneManager.instance.enabled = true;
        }
    }

    public void SetIceEnabled(bool enabled)
    {
        for (int i = 0; i < backgroundChunks.Length; i++)
        {
            backgroundChunks[i].SetIceEnabled(enabled);
        }
    }

    /// <summary>
    /// Returns the pipe with the smallest x that is strictly greater than origin x plus
    /// bufferDistance. For example, with origin 2, buffer 1 and pipes at 2.5, 4 and 7, the result
    /// is the pipe at 4. If no pipe is past that point, the index stays -1 and the array access
    /// throws.
    /// </summary>
    public Transform closestZaunPipe(Transform origin, float bufferDistance = 0f)
    {
        int closestZaunPipeIndex = -1;
        // returns the closest Zaun Transform
        for (int i = 0; i < zaunPipes.Length; i++)
        {
            // if pipe is behind origin, ignore
            if (zaunPipes[i].position.x > origin.position.x + bufferDistance)
            {
                if (closestZaunPipeIndex >= 0)
                {
                    // if pipe is closer than previous pipe, set pipe to closest
                    if (zaunPipes[i].position.x < zaunPipes[closestZaunPipeIndex].position.x) 
                    {
                        closestZaunPipeIndex = i;
                    }
                }
                else
                {
                    // if first pipe found, set pipe to closest
                    closestZaunPipeIndex = i;
                }
            }
        }
        return zaunPipes[closestZaunPipeIndex];
    }

    public string NautilusMudColor()
    {
        // Areas not listed here, SummonersRift among them, get "dark".
        switch (currentBackground)
        {
            case Enums.BackgroundAreas.Piltover:
            case Enums.BackgroundAreas.Glade:
            case Enums.BackgroundAreas.Freljord:
            case Enums.BackgroundAreas.Shurima:
                return "light";
            case Enums.BackgroundAreas.Void:
                return "purple";
            case Enums.BackgroundAreas.Bilgewater:
                return "blue";
            default:
                return "dark";
        }
    }

    public BackgroundInfo InfoForArea(Enums.BackgroundAreas area)
    {
        switch(area)
        {
            // The default case shares this label, so any area without its own case gets
            // summonersInfo.
            case Enums.BackgroundAreas.SummonersRift:
            default:
                return summonersInfo;
            case Enums.BackgroundAreas.Freljord:
                return freljordInfo;
            case Enums.BackgroundAreas.Piltover:
                return piltoverInfo;
            case Enums.BackgroundAreas.Glade:
                return gladeInfo;
            case Enums.BackgroundAreas.Zaun:
                return zaunInfo;
            case Enums.BackgroundAreas.Noxus:
                return noxusInfo;
            case Enums.BackgroundAreas.BandleCity:
                return bandleCityInfo;
            case Enums.BackgroundAreas.Bilgewater:
                return bilgewaterInfo;
            case Enums.BackgroundAreas.TwistedTreeline:
                return twistedInfo;
            case Enums.BackgroundAreas.Void:
                return voidInfo;
            case Enums.BackgroundAreas.Shurima:
                return shurimaInfo;
        }
    }
}
