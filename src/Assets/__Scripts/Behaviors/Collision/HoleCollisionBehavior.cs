/*
 * Reacts to objects entering a hole. The player's "hole hit box" stuns the player, plays a hit
 * sound and queues a boss-attack event. Outside Shurima, listed poros and pickups without a parent
 * play a poof and a splash and are removed.
 */
using UnityEngine;

public class HoleCollisionBehavior : MonoBehaviour
{
	private void OnTriggerEnter(Collider trig)
	{
		if (trig.name == "hole hit box")
		{
			((StunnedBehavior)ChampionManager.instance.player.GetComponent(typeof(StunnedBehavior))).enabled = true;
			BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND);
			EventManager.instance.QueueEvent(new HitByBossAttackEvent(BossManager.instance.currentBoss));
		}
		else if (BackgroundManager.instance.currentBackground != Enums.BackgroundAreas.Shurima && (trig.name == "poro(Clone)" || trig.name == "pirateCoin(Clone)" || trig.name == "extraLifePickup(Clone)" || trig.name == "standBehindBraumPickup(Clone)") && trig.transform.parent == null && ((trig.GetComponent(typeof(PoroCollisionBehavior)) == null) || (!((PoroCollisionBehavior)trig.GetComponent(typeof(PoroCollisionBehavior))).hasBeenPulled)))
		{
			// Reached only for unparented objects with those exact clone names, and for poros only
			// if they have not been pulled. Each effect comes from its own object pool.
			GameObject gameObject = PrefabManager.instance.ObjectPool("poroGrabPoof").Spawn(trig.transform.position);
			UnspawnAfterAnimationCompleteBehavior poofUnspawn = gameObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			poofUnspawn.enabled = true;
			FollowTargetScript poofFollow = gameObject.GetComponent<FollowTargetScript>();
			// Follow is turned off so the poof stays where the object vanished.
			poofFollow.enabled = false;
			gameObject.transform.Translate(0.045f, 0.025f, 0f);
			gameObject.transform.Rotate(0f, 0f, 90f);
			GameObject cannonballSplash = PrefabManager.instance.ObjectPool("cannonballSplash").Spawn(trig.transform.position);
			// Moves the splash a tiny step along negative z from the object's position.
			cannonballSplash.transform.Translate(0f, 0f, -0.0001f);
			UnspawnAfterAnimationCompleteBehavior splashUnspawn = cannonballSplash.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			// Turning it off and on again runs OnEnable even when the pooled object was left
			// enabled from an earlier use.
			splashUnspawn.enabled = false;
			splashUnspawn.enabled = true;
			// Hands the object to its boundary-removal behaviour instead of unspawning it here.
			trig.GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false, false, true);
		}
	}
}
