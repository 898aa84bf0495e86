/*
 * Lets the Baron summon another boss onto the track. If no active copy exists, it spawns the boss
 * from its pool just off the left edge of the camera. It then has the boss move to a point
 * relative to this object and arms an arrival callback. Regardless of whether a boss was spawned,
 * the first soft update asks the Baron's manager for a new action and disables this component. The
 * Baron therefore does not wait for the boss to arrive. On arrival, the boss's attacks and
 * boundary removal are switched on and its entrance sound plays.
 */
using UnityEngine;

public class BaronNasherSummonBossBehavior : MonoBehaviour 
{
	public Enums.BossType boss;

	public float timeToAppear;
	public Vector3 relativeDestination;
	private Transform myTransform;
	private Transform cameraTransform;
	
	private void Awake()
	{
		myTransform = transform;
		cameraTransform = Camera.main.transform;
	}
	
	private void OnEnable()
	{
		// For example, Lulu gives the pool and object name "luluNasher".
		string bossName = boss.ToString().ToLower() + "Nasher";
		
		// The lookup uses the "(Clone)" suffix Unity gives instantiated copies. GameObject.Find
		// only sees active objects, so a pooled but inactive boss does not count.
		if(GameObject.Find(bossName + "(Clone)") == null)
		{
			GameObjectPool pool = PrefabManager.instance.ObjectPool(bossName);
			// Spawns 2 units left of the camera, plus any extra aspect-ratio distance, at y
			// -0.075.
			GameObject bossObject = pool.Spawn(new Vector3(cameraTransform.position.x - 2 - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, -0.075f, 0), Quaternion.identity, Vector3.zero);
			// Kept off during the entrance and switched on again in OnBossArrival.
			bossObject.GetComponent<RemovePastBoundaryBehavior>().enabled = false;
			bossObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			MoveToPositionRelativeToTargetBehavior move = bossObject.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			move.target = myTransform;
			move.relativeDestination = relativeDestination;
			move.timeToArriveAtDestination = timeToAppear;
			move.OnArrival += OnBossArrival;
			// Only x is driven toward the destination, because moveY is false.
			move.moveY = false;
			move.enabled = true;
			
			if(boss == Enums.BossType.Lulu)
			{
				GameObject pix = PrefabManager.instance.ObjectPool("pix").Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
				pix.transform.parent = bossObject.transform;
				pix.transform.localPosition = new Vector3(.15f, .2f, -0.01f);
				PixAnimationController.instance.enabled = true;
				LuluAnimationController.instance.SetPixInfo();
				LuluAnimationController.instance.enabled = true;
			}
			else if(boss == Enums.BossType.Annie)
			{
				GameObject tibbers = PrefabManager.instance.ObjectPool("tibbers").Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
				tibbers.transform.parent = bossObject.transform;
				tibbers.transform.localPosition = new Vector3(0.15613250f, 0.11264220f, 0.03f);
				AnnieAnimationController.instance.enabled = true;
				TibbersAnimationController.instance.enabled = true;
			}
		}

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		BaronNasherBossManager.instance.SetNewAction();
		this.enabled = false;
	}
	
	private void OnBossArrival(GameObject l_boss)
	{
		// Unsubscribes first, so a pooled boss reused by a later summon does not carry a stale
		// handler.
		l_boss.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBossArrival;
		l_boss.GetComponent<BossAttackManager>().enabled = true;
		l_boss.GetComponent<RemovePastBoundaryBehavior>().enabled = true;

		string audioToPlay = string.Empty;
		switch(boss)
		{
			case Enums.BossType.Jinx:
				audioToPlay = Constants.instance.JINX_TITLE_CARD_ENTRANCE;
				break;
			case Enums.BossType.Lissandra:
				audioToPlay = Constants.instance.LISSANDRA_FREEZE_SOUND;
				break;
			case Enums.BossType.Lulu:
				audioToPlay = Constants.instance.LULU_TITLE_CARD_ENTRANCE_SOUND;
				break;
			case Enums.BossType.Annie:
				audioToPlay = Constants.instance.ANNIE_THIS_IS_FUN_SOUND;
				break;
			case Enums.BossType.Gangplank:
				audioToPlay = Constants.instance.GANGPLANK_TITLE_CARD_SOUND;
				break;
			case Enums.BossType.Veigar:
				audioToPlay = Constants.instance.VEIGAR_INTRO_SOUND;
				break;
			case Enums.BossType.Twitch:
				audioToPlay = Constants.instance.TWITCH_INTRO_SOUND;
				break;
			case Enums.BossType.Katarina:
				audioToPlay = Constants.instance.KATARINA_INTRO_SOUND;
				break;
		}
		// Boss types not listed keep the initial value, and it is still passed to PlaySound.
		BPRSoundManager.instance.PlaySound(audioToPlay, 0.5f);
	}
}
