/*
 * Charges a plasma fission shot. On enable it spawns a reticle just ahead of the player's x, at
 * this object's height, and plays the reticle's animation from the start. It then counts
 * timeToCharge down in soft-update time. When the count runs out it disables itself and enables
 * the fire behavior on the same object.
 */
using LegendaryTools;
using UnityEngine;
using System.Xml.Serialization;

public class VelKozChargePlasmaFissionBehavior : MonoBehaviour
{
	public float timeToCharge;

	private Transform myTransform;
	private Transform playerTransform;
	private VelKozFirePlasmaFissionBehavior shot;

	private GameObject reticle;
	private GameObjectPool reticlePool;

	private float timeSpentCharging;

	private void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;
		shot = GetComponent<VelKozFirePlasmaFissionBehavior> ();
		reticlePool = PrefabManager.instance.ObjectPool ("plasmaFissionReticle");
	}

	private void OnEnable()
	{
		timeSpentCharging = timeToCharge;

		reticle = reticlePool.Spawn (new Vector3 (playerTransform.position.x + 0.25f, myTransform.position.y + 0.13f, -0.9f));
		// Automatic unspawn is turned off while the shot charges and turned back on once the shot
		// is enabled, so the reticle stays up for the whole charge.
		reticle.GetComponent<UnspawnAfterAnimationCompleteBehavior> ().enabled = false;
		reticle.GetComponent<tk2dSpriteAnimator> ().PlayFrom ("plasma_fission_reticle", 0.0f);

		SoftPauseScript.instance.AddToHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler (Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0.0f) {
			enabled = false;
			shot.enabled = true;
			reticle.GetComponent<UnspawnAfterAnimationCompleteBehavior> ().enabled = true;
		}
	}
}
