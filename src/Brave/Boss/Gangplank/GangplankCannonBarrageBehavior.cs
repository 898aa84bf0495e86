/*
 * Drives the cannon barrage attack. The first barrage in a phase shows a big marker that fades in
 * and fades out after 1.5 seconds. Once the fade-in ends, or at once on later barrages, SoftUpdate
 * spawns warning markers that each drop a cannonball. Each marker goes in a random lane at a
 * random camera-relative x offset, away from where that lane's contents are predicted to be when
 * the ball lands. When every ball is made and dropped, the component disables itself and
 * re-enables half a second later if the boss is not being hit and the phase still has barrages.
 */
using UnityEngine;
using System.Collections.Generic;

public class GangplankCannonBarrageBehavior : MonoBehaviour
{
	public int numCannonballs;
	public float timeBetweenCannonballs;
	public bool shouldChangeActionEarly;
	public bool hasShownMarker;
	
	private GameObjectPool markerPool;
	private Transform cameraTransform;
	private bool hasFadedBigMarker;
	private int numCannonballsMade;
	/// <summary>
	/// Reset on enable and never increased in this class; the barrage ends only once it reaches
	/// numCannonballs.
	/// </summary>
	public int numCannonballsDropped;
	private float currentTime;
	private GameObject bigMarker;
	private Transform[] lanes;
	private List<int> laneIndices;
	private List<float> possibleXFactors;
	private float timeBetweenSpawnAndCannonballHit;
	public int numCannonballsToSpawnFish;
	[HideInInspector]
	public int numCannonballsUntilFish;
	
	private void Awake()
	{
		this.markerPool = PrefabManager.instance.ObjectPool("cannonballMarker");
		this.cameraTransform = Camera.main.transform;
		this.lanes = new Transform[Constants.instance.NUM_LANES];
		this.laneIndices = new List<int>();
		// LaneManager lanes are numbered from 1, so lanes[i - 1] holds lane i and laneIndices
		// holds 1-based numbers, leaving 0 to mean no lane.
		for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
		{
			this.lanes[i - 1] = LaneManager.instance.lanes[i].transform;
			this.laneIndices.Add(i);
		}
		this.possibleXFactors = new List<float>();
		float start = -0.9f;
		float end = 0f;
		if (BossManager.instance.currentBoss != Enums.BossType.Gangplank)
		{
			start = -0.4f;
			end = 0.9f;
		}
		// Candidate x offsets from the camera, in 0.01 steps from start up to end. Each is rounded
		// to two decimals so later Remove calls match despite float drift.
		for (float i = start; i < end; i += 0.01f)
		{
			this.possibleXFactors.Add(i.Round(2));
		}
		GameObject markerPrefab = PrefabManager.instance.ObjectPool("cannonballMarker").GetPrefab();
		GameObject cannonballPrefab = PrefabManager.instance.ObjectPool("cannonball").GetPrefab();
		// Time from spawning a marker to its ball landing: the marker fade-in, plus the delay
		// before release, plus a free fall of sqrt(2h/g) from the ball's start height. Example: h
		// = 2 and g = 9 give about 0.67 s of fall.
		this.timeBetweenSpawnAndCannonballHit =
			markerPrefab.GetComponent<FadeInOrOutSpriteBehavior>().timeToReachEndAlpha +
			markerPrefab.GetComponent<MarkerSpawnCannonballBehavior>().timeToSpawnCannonball +
			Mathf.Sqrt((2.0F * markerPrefab.GetComponent<MarkerSpawnCannonballBehavior>().startingCannonballPosition) / cannonballPrefab.transform.Find("sprite").GetComponent<Simple2DPhysicsScript>().gravity);
		numCannonballsUntilFish = 3;
	}
	
	private void OnEnable()
	{
		this.hasFadedBigMarker = false;
		this.numCannonballsMade = 0;
		this.numCannonballsDropped = 0;
		this.currentTime = 0;
		// The big marker is shown once per phase, because the boss manager's IncrementPhase clears
		// hasShownMarker.
		if (!this.hasShownMarker)
		{
			this.bigMarker = this.markerPool.Spawn(Vector3.zero, Quaternion.identity, default(Vector3));
			this.bigMarker.transform.Translate(0, -0.075f, 0);
			FollowTargetScript follow = this.bigMarker.GetComponent<FollowTargetScript>();
			follow.enabled = false;
			follow.target = CameraManager.instance.cameraTarget;
			follow.enabled = true;
			Transform dotTransform = this.bigMarker.transform;
			dotTransform.position = new Vector3(this.cameraTransform.position.x - 0.1F, this.cameraTransform.position.y, 0.00001F);
			FadeInOrOutSpriteBehavior fade = this.bigMarker.GetComponent<FadeInOrOutSpriteBehavior>();
			fade.enabled = false;
			fade.playInReverse = false;
			fade.OnFinished += OnBigMarkerFadeInFinished;
			fade.enabled = true;
			this.bigMarker.GetComponent<MarkerSpawnCannonballBehavior>().enabled = false;
			this.hasShownMarker = true;
			Invoke ("FadeBigMarkerOut", 1.5F);
			GangplankAnimationController.instance.PlayCannonBarrageAnimation();
		}
		else
		{
			// Later barrages in the same phase skip the big marker and start spawning at once.
			OnBigMarkerFadeInFinished(null);
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnBigMarkerFadeInFinished(GameObject e)
	{
		if (this.enabled)
		{
			if (e != null)
			{
				e.GetComponent<FadeInOrOutSpriteBehavior>().OnFinished -= OnBigMarkerFadeInFinished;
			}
			this.hasFadedBigMarker = true;
			if (this.shouldChangeActionEarly)
			{
				// Lets the boss schedule its next action while the barrage keeps running.
				GangplankBossManager.instance.SetNewAction();
			}
		}
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject e)
	{
		if (this.hasFadedBigMarker)
		{
			this.currentTime -= Time.deltaTime;
			// If SpawnMarker finds no place, currentTime stays at or below zero, so it is retried
			// every frame.
			if (this.numCannonballsMade < this.numCannonballs)
			{
				if (this.currentTime <= 0)
				{
					SpawnMarker();
				}
			}
			else if (this.numCannonballsDropped >= this.numCannonballs && this.currentTime <= 0)
			{
				// Ends only when every ball was made and dropped and the last spacing delay has
				// run out.
				this.enabled = false;
				Invoke ("Reenable", 0.5F);
			}
		}
	}
	
	private void Reenable()
	{
		// A barrage that ends during a hit, or after a change to a phase without barrages, stays
		// off.
		if (!GangplankBossManager.instance.isBeingHit && GangplankBossManager.instance.CurrentPhaseContains(Enums.GangplankActions.CannonBarrage))
		{
			this.enabled = true;
		}
	}
	
	private void FadeBigMarkerOut()
	{
		FadeInOrOutSpriteBehavior fade = this.bigMarker.GetComponent<FadeInOrOutSpriteBehavior>();
		fade.enabled = false;
		fade.playInReverse = true;
		fade.OnFinished += OnBigMarkerFadeOutFinished;
		fade.enabled = true;
	}
	
	private void SpawnMarker()
	{
		GangplankAnimationController.instance.PlayCannonBarrageAnimation();
		int lane = 0;
		int tries = 0;
		laneIndices.ShuffleIntList();
		List<float> usedXFactors = new List<float>();
		// Lanes are tried in shuffled order until one keeps a free offset; lane stays 0 if every
		// lane is blocked.
		while (lane == 0 && tries < this.laneIndices.Count)
		{
			usedXFactors.Clear();
			for (int i = 0; i < this.possibleXFactors.Count; i++)
			{
				usedXFactors.Add(this.possibleXFactors[i]);
			}
			int j = this.laneIndices[tries];
			List<GameObject> laneContents = LaneManager.instance.spawns[j].laneContents;
			for (int i = 0; i < laneContents.Count; i++)
			{
				float approximateXPosition = LaneManager.instance.ApproximateFutureXPosition(laneContents[i], this.timeBetweenSpawnAndCannonballHit);
				float approximateXPositionRounded = approximateXPosition.Round(2);
				// Removes offsets within 0.25 of the rounded prediction. Example: a prediction of
				// -0.5 removes about -0.75 through -0.26.
				for (float k = approximateXPositionRounded - 0.25F; k < approximateXPositionRounded + 0.25F; k += 0.01F)
				{
					usedXFactors.Remove(k.Round(2));
				}
			}
			if (usedXFactors.Count > 0)
			{
				lane = j;
			}
			tries++;
		}
		// Only a successful placement resets the spacing timer and counts a ball.
		if (lane != 0 && usedXFactors.Count > 0)
		{
			this.currentTime = timeBetweenCannonballs;
			this.numCannonballsMade++;
			GameObject cannonballMarker = this.markerPool.Spawn(Vector3.zero, Quaternion.identity, default(Vector3));
			FollowTargetScript follow = cannonballMarker.GetComponent<FollowTargetScript>();
			follow.enabled = false;
			follow.target = CameraManager.instance.cameraTarget;
			follow.enabled = true;
			usedXFactors.ShuffleFloatList();
			cannonballMarker.transform.position = new Vector3(this.cameraTransform.position.x + usedXFactors[0], this.lanes[lane - 1].position.y, 0);
			FadeInOrOutSpriteBehavior fade = cannonballMarker.GetComponent<FadeInOrOutSpriteBehavior>();
			fade.playInReverse = false;
			fade.enabled = false;
			cannonballMarker.GetComponent<tk2dSprite>().color = new Color(1F, 1F, 1F, 0F);
			MarkerSpawnCannonballBehavior cannonball = cannonballMarker.GetComponent<MarkerSpawnCannonballBehavior>();
			cannonball.lane = lane;
			cannonball.enabled = false;
			cannonball.enabled = true;
		}
	}
	
	private void OnBigMarkerFadeOutFinished(GameObject e)
	{
		// The big marker is returned to the pool only if the barrage is disabled when the fade-out
		// ends.
		if (!this.enabled)
		{
			e.GetComponent<FadeInOrOutSpriteBehavior>().OnFinished -= OnBigMarkerFadeOutFinished;
			this.markerPool.Unspawn(bigMarker);
			this.bigMarker = null;
		}
	}
}
