/*
 * Slows the player for a set time. Enabling sets PlayerMovementBehavior.speedFactor to slowFactor
 * and, unless DeadlyVenomBehavior has a positive num, spawns or restarts a pooled slow effect that
 * follows the player. Each SoftUpdate reasserts the slow factor and the hit expression until
 * timeToSlowFor passes, halved with RuneOfTenacity. It then restores factor 1, hands the effect to
 * DissipateEffect, raises OnFinished and disables itself.
 */
using UnityEngine;

public class SlowPlayerBehavior : MonoBehaviour
{
    public delegate void EventHandler(GameObject e);
    public event EventHandler OnFinished;

	public float timeToSlowFor;
	public float slowFactor;
	
	Transform	myTransform;
	PlayerMovementBehavior 	movement;
	DeadlyVenomBehavior 	deadlyVenom;

	GameObjectPool			slowEffectPool;

	float			currentTime;

	GameObject 		slowEffect;

	void Awake()
	{
		myTransform = transform;
		movement = GetComponent<PlayerMovementBehavior>();
        deadlyVenom = GetComponent<DeadlyVenomBehavior>();
	}

	void OnEnable()
	{
		if (slowEffectPool == null)
		{
			slowEffectPool = PrefabManager.instance.ObjectPool("slowEffect");
		}

		currentTime = 0;
		movement.speedFactor = slowFactor;
        if (deadlyVenom.num <= 0)
        {
            // A new effect is spawned only when none is active. An active one is reused, and its
            // start animation is replayed if its unspawn step was already turned on.
            if (slowEffect == null || !slowEffect.activeSelf)
            {
                slowEffect = slowEffectPool.Spawn(Vector3.zero, Quaternion.identity);
                Transform tr = slowEffect.transform;
                tr.position = new Vector3(myTransform.position.x, myTransform.position.y + 0.2f, -3f);
                FollowTargetScript followTarget = tr.GetComponent<FollowTargetScript>();
                followTarget.enabled = false;
                followTarget.target = myTransform;
                followTarget.enabled = true;
                // Unspawning stays off while the slow lasts; DissipateEffect turns it back on to
                // end the effect.
                tr.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
                tr.GetComponent<tk2dSpriteAnimator>().Play("slow_effect_start");
				if (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Blitz)
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_STUN_SOUND, 0.5f);
				}
				else
				{
					BPRSoundManager.instance.PlaySound(Constants.instance.NAUTILUS_STUN_SOUND, 0.5f);
				}
            }
            else if (slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled)
            {
                slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
                slowEffect.GetComponent<tk2dSpriteAnimator>().Play("slow_effect_start");
            }
        }

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;

        PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Hit, Enums.ExpressionPriority.SlowedPlayer, 0f);

		// Reapplying each frame keeps the slow in force if another script changes speedFactor
		// meanwhile.
		if (movement.speedFactor != slowFactor)
		{
			movement.speedFactor = slowFactor;
		}
        // A negative timeToSlowFor never expires; e.g. 2 s with RuneOfTenacity ends at 1 s.
        if (timeToSlowFor >= 0f && 
            currentTime >= timeToSlowFor *
            (UpgradeManager.instance.UpgradesContain(Enums.UpgradeNames.RuneOfTenacity)
                ? 0.5f
                : 1f))
        {
            movement.speedFactor = 1f;
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Normal, Enums.ExpressionPriority.None, 0f);
            DissipateEffect();
            if (OnFinished != null)
            {
                OnFinished(gameObject);
            }
            enabled = false;
        }
	}

	/// <summary>
	/// This restores full speed without disabling the component, so while it stays enabled the next
	/// SoftUpdate applies slowFactor again.
	/// </summary>
	public void ResetSpeed()
	{
		movement.speedFactor = 1f;
	}

    public void DissipateEffect()
    {
        if (slowEffect != null)
        {
            slowEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
        }
    }
}
