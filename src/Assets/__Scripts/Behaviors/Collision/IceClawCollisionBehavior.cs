/*
 * Handles an ice claw's hits. With checkForPoros set, touching a poro turns on its ice behaviour;
 * otherwise, touching the player's ground obstacle hit box freezes the player from the front,
 * plays the claw hit animation and queues a boss-attack event. Either hit spawns a hit effect that
 * follows the target, sets the global soft pause and enables this component. Its update then
 * counts up to timeToStayPausedOnHit, lifts the pause and disables itself.
 */
using UnityEngine;

public class IceClawCollisionBehavior : MonoBehaviour
{
	public bool checkForPoros;

	public float timeToStayPausedOnHit;

	private tk2dSpriteAnimator clawAnimator;

	private GameObjectPool hitEffectPool;

	private float currentTime;

	private void Awake()
	{
		// Only objects whose name contains "New" have a claw animator; others keep it null, which
		// the check below allows.
		if (base.gameObject.name.Contains("New"))
		{
			clawAnimator = (tk2dSpriteAnimator)base.transform.FindChild("claw").GetComponent(typeof(tk2dSpriteAnimator));
		}
		hitEffectPool = PrefabManager.instance.ObjectPool("iceClawHitEffect");
	}

	private void OnEnable()
	{
		// Each enable starts a fresh pause window. Enabling an already enabled component does not
		// call OnEnable, so a second hit during a pause does not restart the timer.
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}

	private void SoftUpdate(GameObject e)
	{
		currentTime += Time.deltaTime;
		// For example, with timeToStayPausedOnHit 0.2, the pause lifts about 0.2 seconds after the
		// component was enabled.
		if (currentTime >= timeToStayPausedOnHit)
		{
			SoftPauseScript.softPaused = false;
			base.enabled = false;
		}
	}

	private void OnTriggerEnter(Collider trig)
	{
		if (checkForPoros)
		{
			if (trig.name == "poro(Clone)")
			{
				((IcePoroBehavior)trig.GetComponent(typeof(IcePoroBehavior))).enabled = true;
				CreateHitEffect(trig);
				BPRSoundManager.instance.PlaySound(Constants.instance.PORO_ICE_CLAW_HIT_SOUND);
				SoftPauseScript.softPaused = true;
				base.enabled = true;
			}
		}
		else if (trig.name.Contains("ground obstacle hit box"))
		{
			((FrozenBehavior)trig.transform.parent.GetComponent(typeof(FrozenBehavior))).fromBehind = false;
			((FrozenBehavior)trig.transform.parent.GetComponent(typeof(FrozenBehavior))).enabled = true;
			if (clawAnimator != null)
			{
				// Subscribes once per hit; the handler unsubscribes itself, so handlers do not
				// pile up.
				clawAnimator.AnimationCompleted += OnClawAnimationComplete;
				clawAnimator.Play("claw_hit");
			}
			CreateHitEffect(trig, player: true);
			BPRSoundManager.instance.PlaySound(Constants.instance.ICE_CLAW_HIT_PLAYER_SOUND);
			SoftPauseScript.softPaused = true;
			base.enabled = true;
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
	}

	private void CreateHitEffect(Collider trig, bool player = false)
	{
		GameObject gameObject = hitEffectPool.Spawn(trig.transform.position);
		// The effect is nudged 0.01 in z; a player hit also shifts it by -0.05 in x and 0.2 in y.
		gameObject.transform.Translate((!player) ? 0f : (-0.05f), (!player) ? 0f : 0.2f, 0.01f);
		FollowTargetScript followTargetScript = (FollowTargetScript)gameObject.GetComponent(typeof(FollowTargetScript));
		// Disabling before setting the target and then re-enabling reruns the follow script's
		// OnEnable with the new target on a pooled object.
		followTargetScript.enabled = false;
		followTargetScript.target = trig.transform;
		followTargetScript.enabled = true;
		// Player hits get a 2x effect, poro hits 1.5x.
		float hitEffectScale = ((!player) ? 1.5f : 2f);
		((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).scale = new Vector3(hitEffectScale, hitEffectScale, 1f);
		((UnspawnAfterAnimationCompleteBehavior)gameObject.GetComponent(typeof(UnspawnAfterAnimationCompleteBehavior)))
			.enabled = true;
	}

	private void OnClawAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		clawAnimator.AnimationCompleted -= OnClawAnimationComplete;
		// Returns the claw to idle after the hit clip.
		clawAnimator.Play("claw_idle");
	}
}
