/*
 * Counts down hits on a shield under a potion object. OnEnable turns the box on, refills the hit
 * count and lets the grandparent potion start its countdown. Each OnShieldHit takes 2 for Thresh
 * and 1 otherwise, clamped to between 0 and numHitsToDestroy; for example, 3 left with Thresh
 * leaves 1.
 */
using UnityEngine;

public class SingedShieldCollisionBehavior : MonoBehaviour
{
	public int numHitsToDestroy;

	public int numHitsLeft;

	private BoxCollider box;

	private SingedInsanityPotionBehavior insanityPotion;

	private ParticleSystem particles;

	private void Awake()
	{
		this.box = base.GetComponent<BoxCollider>();
		this.insanityPotion = base.transform.parent.parent.GetComponent<SingedInsanityPotionBehavior>();
		this.particles = base.transform.Find("particles").GetComponent<ParticleSystem>();
	}

	private void OnEnable()
	{
		this.box.enabled = true;
		this.numHitsLeft = this.numHitsToDestroy;
		this.insanityPotion.isReadyToCountdown = true;
	}

	public void OnShieldHit()
	{
		this.numHitsLeft = Mathf.Clamp(this.numHitsLeft - ((ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Thresh) ? 1 : 2), 0, this.numHitsToDestroy);
		// An emptied shield emits 80 particles; any other hit emits 20.
		this.particles.Emit((this.numHitsLeft <= 0) ? 80 : 20);
		SingedAnimationController.instance.UpdateShield();
		string key = Constants.instance.SINGED_SHIELD_CRACK_SOUND;
		float volume = 0.275f;
		// At zero the box turns off, so further hits stop, and the louder shatter sound replaces
		// the crack.
		if (this.numHitsLeft <= 0)
		{
			this.box.enabled = false;
			key = Constants.instance.SINGED_SHIELD_SHATTER_SOUND;
			volume = 0.5f;
		}
		BPRSoundManager.instance.PlaySound(key, volume, null);
	}
}
