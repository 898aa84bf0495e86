/*
 * Drives a falling cannonball's child trigger. If it reaches its own lane's ground trigger, it
 * leaves a hole and a splash. If it hits the cannonball hit box, it stuns the player and queues a
 * boss-hit event. Both paths end in DestroyCannonball, which returns the parent to its pool, plays
 * an explosion and a camera shake, and counts the drop on the shared barrage behavior. Outside
 * Shurima, the barrage's countdown also decides when a fish jumps from the hole.
 */
using UnityEngine;

public class CannonballCollisionBehavior : MonoBehaviour {
	/// <summary>
	/// Lane index matched against the ground trigger's name; for example, lane 2 reacts only to
	/// "lane 2 trigger ground". It also picks the LaneManager lane whose z the fish takes.
	/// </summary>
	public int lane;
	GameObjectPool cannonballPool;
	GameObjectPool explosionPool;
	GameObjectPool holePool;
	GameObjectPool splashPool;
	GameObjectPool fishPool;
	GangplankCannonBarrageBehavior barrage;
	Transform myTransform;

	void Awake() {
		cannonballPool = PrefabManager.instance.ObjectPool("cannonball");
		explosionPool = PrefabManager.instance.ObjectPool("cannonballExplosion");
		holePool = PrefabManager.instance.ObjectPool("hole");
		splashPool = PrefabManager.instance.ObjectPool("cannonballSplash");
		fishPool = PrefabManager.instance.ObjectPool("cannonballFish");
		GameObject obj = BossManager.instance.currentBossObject;
		// When Gangplank is not the current boss, the barrage is found on the gangplankNasher
		// clone by name instead.
		if(BossManager.instance.currentBoss != Enums.BossType.Gangplank) {
			obj = GameObject.Find("gangplankNasher(Clone)");
		}
		barrage = obj.GetComponent<GangplankCannonBarrageBehavior>();
		// myTransform is the parent cannonball, not this trigger object, so spawn positions, the
		// shadow lookup and unspawning all use the parent.
		myTransform = transform.parent;
	}
	
	void OnTriggerEnter(Collider trig) {
		if(trig.name == "lane " + lane.ToString() + " trigger ground") {
			GameObject go = holePool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero);
			Transform goTransform = go.transform;
			tk2dSprite sprite = goTransform.Find("sprite").GetComponent<tk2dSprite>();
			// Outside Shurima a random hole sprite from 1 to 3 is chosen, since Random.Range with
			// ints excludes its maximum.
			sprite.SetSprite("gangplank-cannonbarrage-hole-" + (BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima ? Random.Range(1, 4).ToString() : "shurima-1"));
			// The hole gets a fixed z, and the splash is moved a further 0.0001 in z, so the two
			// sprites do not share a depth.
			goTransform.position = new Vector3(goTransform.position.x, goTransform.position.y, -0.00001f);
			GameObject splash = splashPool.Spawn(goTransform.position, Quaternion.identity, Vector3.zero);
			splash.transform.Translate(0f, 0f, -0.0001f);
			UnspawnAfterAnimationCompleteBehavior unspawn = splash.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			// The unspawn behavior is disabled while its clip is changed and then re-enabled, so
			// it restarts with the clip for the current background.
			unspawn.enabled = false;
			if(BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima) {
				unspawn.clip = "cannonball_splash";
			} else {
				unspawn.clip = "cannonball_splash_shurima";
			}
			unspawn.enabled = true;

			if(BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima) {
				// Example: with numCannonballsToSpawnFish at 5, the fifth ground hit since the
				// last reset spawns a fish and sets the countdown back to 5.
				barrage.numCannonballsUntilFish -= 1;
				if(barrage.numCannonballsUntilFish <= 0) {
					GameObject fish = fishPool.Spawn(goTransform.position, Quaternion.identity, Vector3.zero);
					Transform fishTransform = fish.transform;
					// The fish takes the lane's z rather than the hole's.
					fishTransform.position = new Vector3(fishTransform.position.x, fishTransform.position.y, LaneManager.instance.lanes[lane].transform.position.z);
					fish.GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
					fish.GetComponent<tk2dSpriteAnimator>().Play();
					// The animation and the curve movement are both restarted because the fish
					// comes from a pool.
					fish.GetComponent<MoveAlongCurveBehavior>().enabled = false;
					fish.GetComponent<MoveAlongCurveBehavior>().enabled = true;
					barrage.numCannonballsUntilFish = barrage.numCannonballsToSpawnFish;
				}
			}

			DestroyCannonball();
		} else if(trig.name == "cannonball hit box") {
			ChampionManager.instance.player.GetComponent<StunnedBehavior>().enabled = true;
			DestroyCannonball();
			BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND, 1f);
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}

	void DestroyCannonball() {
		// The parent's shadow is shrunk to 0.1 scale before the cannonball goes back to its pool.
		myTransform.Find("shadow").GetComponent<tk2dSprite>().scale = new Vector3(0.1f, 0.1f, 1f);
		cannonballPool.Unspawn(transform.parent.gameObject);
		GameObject cannonballExplosion = explosionPool.Spawn(myTransform.position, Quaternion.identity, Vector3.zero);
		cannonballExplosion.transform.Translate(-0.02f, -0.1f, -0.5f);
		FollowTargetScript follow = cannonballExplosion.GetComponent<FollowTargetScript>();
		// The explosion is given the camera as a target but its follow stays off, so it stays
		// where it spawned.
		follow.target = Camera.main.transform;
		follow.enabled = false;
		cannonballExplosion.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		if(BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima) {
			ParticleSystem particles = cannonballExplosion.transform.Find("particles").GetComponent<ParticleSystem>();
			particles.enableEmission = true;
			particles.Emit(30);
		}

		CameraManager.instance.ShakeCameras(0f, false, true, false, 0f, 0.025f, 0f, 0.2f, 0.025f);
		BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_CANNON_BARRAGE_SOUND, 1f);
		// The drop count rises on both paths, whether the cannonball hit the ground or the player.
		barrage.numCannonballsDropped += 1;
	}
}
