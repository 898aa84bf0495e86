/*
 * An ice shot projectile. When it touches the player's "projectile hit box", it freezes the player
 * from behind and spawns a hit effect that follows the camera target. It also stops any existing
 * ice shot particles and lets them destroy themselves, then returns the shot to its pool and
 * queues a boss-attack event.
 */
using UnityEngine;

public class IceShotCollisionBehavior : MonoBehaviour
{
	private GameObjectPool shotPool;

	private GameObjectPool hitPool;

	private Transform myTransform;

	private Transform targetTransform;

	private void Awake()
	{
		PrefabManager instance = PrefabManager.instance;
		// Finds its own pool by stripping "(Clone)" from the spawned name, so the pool name must
		// equal the prefab name.
		shotPool = instance.ObjectPool(base.name.Replace("(Clone)", string.Empty));
		hitPool = instance.ObjectPool("iceShotHit");
		myTransform = base.transform;
		// The hit effect follows this camera target, not the player.
		targetTransform = CameraManager.instance.cameraTarget;
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("projectile hit box"))
		{
			((FrozenBehavior)trig.transform.parent.GetComponent(typeof(FrozenBehavior))).fromBehind = true;
			((FrozenBehavior)trig.transform.parent.GetComponent(typeof(FrozenBehavior))).enabled = true;
			GameObject gameObject = hitPool.Spawn(myTransform.position);
			// Shifts the effect 3 units along negative z from the shot's position.
			gameObject.transform.Translate(0f, 0f, -3f);
			FollowTargetScript followTargetScript = (FollowTargetScript)gameObject.GetComponent(typeof(FollowTargetScript));
			followTargetScript.target = targetTransform;
			followTargetScript.enabled = true;
			((UnspawnAfterAnimationCompleteBehavior)gameObject.GetComponent(typeof(UnspawnAfterAnimationCompleteBehavior)))
				.enabled = true;
			((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).scale = new Vector3(-1f, 1f, 1f);
			// GameObject.Find returns only one active match, so at most one particle object is
			// shut down per hit.
			GameObject iceShotParticles = GameObject.Find("iceShotParticles(Clone)");
			if (iceShotParticles != null)
			{
				((FollowTargetScript)iceShotParticles.GetComponent(typeof(FollowTargetScript))).enabled = false;
				((ParticleSystem)iceShotParticles.GetComponent(typeof(ParticleSystem))).enableEmission = false;
				((DestroyAfterDelayBehavior)iceShotParticles.GetComponent(typeof(DestroyAfterDelayBehavior))).enabled = true;
			}
			// Unspawning returns the shot to the pool it was looked up from in Awake.
			shotPool.Unspawn(base.gameObject);
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
