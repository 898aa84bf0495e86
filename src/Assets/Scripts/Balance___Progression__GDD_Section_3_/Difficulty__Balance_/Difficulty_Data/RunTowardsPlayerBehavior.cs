/*
 * Moves an object along x each SoftUpdate at a speed derived from its type's screen time and the
 * world speed, switching to GAME_OVER_SPEED (or 0 for Static) when no lives remain. While a boss
 * is being hit it runs the other way and flips its sprite. Once it is past the camera's left edge,
 * it leaves its lane list and returns to its object pool.
 */
using UnityEngine;

public class RunTowardsPlayerBehavior : MonoBehaviour
{
    public Enums.PoroSpeed  speedType;
    Transform               myTransform;
    tk2dSprite              sprite;

    public float            speed;
    float                   time;
    public bool             shouldRemoveOffScreenRight;

    void Awake()
    {
        myTransform = transform;
        sprite = GetComponent<tk2dSprite>();

        speed = 0f;
    }

    void OnEnable()
    {
        time = 0;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }
    
    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        time = 0f;
    }

    void SoftUpdate(GameObject dispatcher)
    {
        float additionalTime = SpeedManager.instance.currentSpeed;
        float baseTime = SpeedManager.instance.baseSpeed;
        // time is zeroed on enable, so the type's screen time is loaded on the first pass; a type
        // without a case keeps 0.
        if (time == 0)
        {
            switch (speedType)
            {
                case Enums.PoroSpeed.Static:
                    time = Constants.instance.STATIC_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Slow:
                    time = Constants.instance.SLOW_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Medium:
                    time = Constants.instance.MEDIUM_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Fast:
                    time = Constants.instance.FAST_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Armor:
                    time = Constants.instance.ARMORED_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Fire:
                    time = Constants.instance.FIRE_TIME_ON_SCREEN;
                    break;
                case Enums.PoroSpeed.Mage:
                    time = Constants.instance.MAGE_TIME_ON_SCREEN;
                    break;
            }
        }

        // With lives left, speed is the world speed plus 3 / time scaled by current/base; e.g.
        // time 3, current 2 and base 1 give 2 + 2 = 4.
        speed = (HealthManager.instance.lives > 0
            ? ((3 / time) * (additionalTime / baseTime)) + additionalTime
            : (speedType == Enums.PoroSpeed.Static
                ? 0f
                : Constants.instance.GAME_OVER_SPEED));

        if (BossManager.instance.bossIsBeingHit)
        {
            // This overrides the computed speed with a negative one, so the object moves left
            // faster than the world scrolls.
            speed = -(Constants.instance.GAME_OVER_SPEED + additionalTime);
        }

        myTransform.Translate(speed * Time.deltaTime, 0f, 0f);

        if (BossManager.instance.bossIsBeingHit)
        {
            sprite.scale = new Vector3(-1f, 1f, 1f);

            if (myTransform.position.x <= CameraManager.instance.main.transform.position.x - 1.75f)
            {
                SpawnManager spawn = LaneManager.instance.spawns[GetComponent<MoveToLaneBehavior>().currentLane];
                spawn.laneContents.Remove(gameObject);
                // The pool name is the object name without the "(Clone)" suffix, so it has to
                // match a pool name held by PrefabManager.
                PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
            }
        }
    }
}
