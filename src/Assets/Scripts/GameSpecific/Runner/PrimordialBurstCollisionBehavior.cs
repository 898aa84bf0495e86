/*
 * Returns this boss projectile to its pool when it meets a projectile hit box. The contact stuns
 * the hit box's parent and spawns a hit effect beside the player. The effect follows the camera
 * target and unspawns after its animation, and a HitByBossAttackEvent is queued for the current
 * boss.
 */
using System;
using UnityEngine;

public class PrimordialBurstCollisionBehavior : MonoBehaviour
{
	private GameObjectPool primordialBurstPool;

	private GameObjectPool hitPool;

	private Transform myTransform;

	private Transform playerTransform;

	private Transform targetTransform;

	private void Awake()
	{
		PrefabManager instance = PrefabManager.instance;
		this.primordialBurstPool = instance.ObjectPool(base.name.Replace("(Clone)", string.Empty));
		this.hitPool = instance.ObjectPool("primordialBurstHit");
		this.myTransform = base.transform;
		this.playerTransform = ChampionManager.instance.playerTransform;
		this.targetTransform = CameraManager.instance.cameraTarget;
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name.Contains("projectile hit box"))
		{
			trig.transform.parent.GetComponent<StunnedBehavior>().enabled = true;
			// The effect is placed 0.3 right of the player, at the burst's height, with z -3.
			GameObject gameObject = this.hitPool.Spawn(new Vector3(this.playerTransform.position.x + 0.3f, this.myTransform.position.y, -3f), Quaternion.identity, default(Vector3), null);
			// The x scale is 1 when the burst is at or right of the player and -1 when it is left,
			// which mirrors the effect.
			gameObject.transform.localScale = new Vector3((float)((this.myTransform.position.x >= this.playerTransform.position.x) ? 1 : -1), 1f, 1f);
			FollowTargetScript followTarget = gameObject.GetComponent<FollowTargetScript>();
			followTarget.target = this.targetTransform;
			followTarget.enabled = true;
			// This enables the effect's own unspawn after its animation ends.
			gameObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			// The burst is unspawned before the event is queued.
			this.primordialBurstPool.Unspawn(base.gameObject);
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
