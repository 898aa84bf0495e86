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
			GameObject gameObject = PrefabManager.instance.ObjectPool("poroGrabPoof").Spawn(trig.transform.position);
			UnspawnAfterAnimationCompleteBehavior component = gameObject.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			component.enabled = true;
			FollowTargetScript component2 = gameObject.GetComponent<FollowTargetScript>();
			component2.enabled = false;
			gameObject.transform.Translate(0.045f, 0.025f, 0f);
			gameObject.transform.Rotate(0f, 0f, 90f);
			GameObject gameObject2 = PrefabManager.instance.ObjectPool("cannonballSplash").Spawn(trig.transform.position);
			gameObject2.transform.Translate(0f, 0f, -0.0001f);
			UnspawnAfterAnimationCompleteBehavior component3 = gameObject2.GetComponent<UnspawnAfterAnimationCompleteBehavior>();
			component3.enabled = false;
			component3.enabled = true;
			trig.GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false, false, true);
		}
	}
}
