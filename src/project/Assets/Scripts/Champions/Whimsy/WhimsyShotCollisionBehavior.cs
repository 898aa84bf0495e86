/*
 * When a "projectile hit box" enters this shot, it turns on the target's transformation and plays
 * a sound. It spawns two pooled effects that follow their targets and unspawn themselves, then
 * returns the shot to its pool and reports a boss-attack hit.
 */
using UnityEngine;

public class WhimsyShotCollisionBehavior : MonoBehaviour
{
	private GameObjectPool whimsyShotPool;
	private GameObjectPool whimsyHitPool;
	private GameObjectPool transformationEffectPool;
	
	private Transform myTransform;
	private Transform targetTransform;
	
	private void Awake () 
	{
		PrefabManager instance = PrefabManager.instance;
		
		// The pool is chosen by this object's name with "(Clone)" removed, so each instance
		// returns to the pool it was spawned from.
		whimsyShotPool = instance.ObjectPool(name.Replace("(Clone)", string.Empty));
		whimsyHitPool = instance.ObjectPool("whimsyShotHit");
		transformationEffectPool = instance.ObjectPool("whimsyShotTransformationEffect");
		myTransform = transform;
		targetTransform = CameraManager.instance.cameraTarget;
	}
	
	private void OnTriggerEnter (Collider trig) 
	{
		if (trig.name.Contains("projectile hit box")) 
		{
			trig.transform.parent.GetComponent<WhimsyTransformBehavior>().enabled = true;
			
			BPRSoundManager.instance.PlaySound(Constants.instance.LULU_TRANSMOGULATE_SOUND);
			
			// The hit effect is placed at the shot's position, moved 3 units along z and made to
			// follow the camera target.
			GameObject hit = whimsyHitPool.Spawn(myTransform.position, Quaternion.identity);
			hit.transform.Translate(0, 0, -3);
			FollowTargetScript followTarget = hit.GetComponent<FollowTargetScript>();
			followTarget.target = targetTransform;
			followTarget.enabled = true;
			hit.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			// The transformation effect starts at the struck collider, shifted by (0, 0.2, -3.1),
			// and follows that collider's parent.
			GameObject effect = transformationEffectPool.Spawn(trig.transform.position, Quaternion.identity);
			effect.transform.Translate(0, 0.2f, -3.1f);
			followTarget = effect.GetComponent<FollowTargetScript>();
			followTarget.target = trig.transform.parent;
			followTarget.enabled = true;
			effect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
			
			// The shot is unspawned only after both effects have been placed, because the hit
			// effect reads this object's position.
			whimsyShotPool.Unspawn(gameObject);
			
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}
}
