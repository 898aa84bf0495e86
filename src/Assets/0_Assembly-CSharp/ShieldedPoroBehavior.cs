/*
 * Gives a poro a stack of pooled shields while enabled. OnEnable spawns numShields shield children
 * with staggered loop animations, plus a follow effect when there is at least one shield. Callers
 * read the top shield, step the top index down with RemoveTopShield, and break shields with
 * DestroyShield. Breaking the last one disables the component. OnDisable returns the shields and
 * starts a timer that sets canBeShielded again after timeToReenableShieldability seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Enums;

public class ShieldedPoroBehavior : MonoBehaviour
{
	public bool canBeShielded;
	public float timeToReenableShieldability;
	public int numShields;
	public List<GameObject> shields;

	private int topShieldIndex;
	private Transform poroTransform;
	private MeshRenderer shieldBubble;
	private GameObjectPool shieldPool;
	private GameObjectPool effectPool;

	private float currentTime;

	public GameObject topShield
	{
		get
		{
			// Returns null when there are no shields or the index has gone below zero.
			if (numShields <= 0 || topShieldIndex < 0 || shields == null || shields.Count <= 0)
				return null;
			return shields[topShieldIndex];
		}
	}

	private void Awake()
	{
		poroTransform = transform;
		shieldBubble = poroTransform.FindChild("shield bubble").GetComponent<MeshRenderer>();
	}

	private void OnEnable()
	{
		if (shieldPool == null)
			shieldPool = PrefabManager.instance.ObjectPool("poroShield");
		if (effectPool == null)
			effectPool = PrefabManager.instance.ObjectPool("luluShieldEffect");

		if (numShields > 0)
		{
			GameObject effect = effectPool.Spawn(poroTransform.position, Quaternion.identity, default(Vector3));
			effect.transform.Translate(0.0f, 0.0f, -3.1f);
			FollowTargetScript followScript = effect.GetComponent<FollowTargetScript>();
			followScript.target = poroTransform;
			followScript.enabled = false;
			// Turning the component off and on makes its OnEnable run again with the new target,
			// even on a pooled object that was already enabled.
			followScript.enabled = true;
			effect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
		}

		shields = new List<GameObject>();

		for (int i = 0; i < numShields; ++i)
		{
			GameObject shield = shieldPool.Spawn(poroTransform.position, Quaternion.identity, default(Vector3));
			Transform shieldTransform = shield.transform;
			shieldTransform.parent = poroTransform;
			shieldTransform.localPosition = new Vector3(0.0f, 0.0f, -0.00001f);
			shieldTransform.GetComponent<MeshRenderer>().enabled = true;
			shieldTransform.localScale = Vector3.one;

			tk2dSpriteAnimator shieldAnimator = shield.GetComponent<tk2dSpriteAnimator>();
			// Start frames are staggered over 12 frames by integer division. With 3 shields the
			// step is 4, giving 0, 4 and 8. With 5 shields the step is 2, giving 0, 2, 4, 6 and 8.
			shieldAnimator.PlayFromFrame("shield_loop", i*(12/numShields));

			shields.Add(shield);
		}

		shieldBubble.enabled = true;
		// A shielded poro cannot be shielded again until the timer started in OnDisable runs out.
		canBeShielded = false;

		// The last shield added is the top one.
		topShieldIndex = shields.Count-1;
	}

	private void OnDisable()
	{
		for (int i = 0; i < shields.Count; ++i)
			shieldPool.Unspawn(shields[i]);

		shields = new List<GameObject>();
		shieldBubble.enabled = false;

		currentTime = 0.0f;
		// The timer unregisters itself once it fires.
		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, ShieldabilityTimer);
	}

	private void ShieldabilityTimer (GameObject e)
	{
		currentTime += Time.deltaTime;

		if (currentTime >= timeToReenableShieldability)
		{
			currentTime = 0.0f;
			canBeShielded = true;
			SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, ShieldabilityTimer);
		}
	}

	public GameObject GrabTopShield (Transform grab)
	{
		return topShield;
	}

	public GameObject RemoveTopShield()
	{
		GameObject theShield = topShield;
		// This only moves the index down; the object stays in shields until DestroyShield removes
		// it.
		--topShieldIndex;
		return theShield;
	}

	public void DestroyShield (GameObject shield)
	{
		shield.transform.parent = null;
		shields.Remove(shield);
		shieldPool.Unspawn(shield);

		GameObject shieldExplosion = PrefabManager.instance.ObjectPool("poroShieldExplosion").Spawn(shield.transform.position, Quaternion.identity, default(Vector3));
		shieldExplosion.GetComponent<RunAwayFromPlayerBehavior>().SetType(GetComponent<IAmPoroBehavior>().poroType, false);
		shieldExplosion.GetComponent<ParticleSystem>().Emit(20);
		shieldExplosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;

		// Each break plays the break sound, and the last break also disables the component.
		if (shields.Count <= 0)
			this.enabled = false;

		BPRSoundManager.instance.PlaySound (Constants.instance.PORO_SHIELD_BREAK_SOUND);
	}
}
