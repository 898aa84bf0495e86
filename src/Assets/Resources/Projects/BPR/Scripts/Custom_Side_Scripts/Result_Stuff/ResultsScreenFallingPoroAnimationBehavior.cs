/*
 * Builds a pile of falling poro sprites on the results screen that grows along with the poro count
 * tally, or drops one Urf body instead when Urf is the current champion. OnEnable scales each
 * per-type catch count down so the pile holds at most maxNumberOfPoros, then subscribes to the
 * tally's tick and end events. Each tick adds a fractional amount to a backlog, and SoftUpdate
 * turns whole units of that backlog into one poro per call. MakePoro asks DetermineColor for the
 * next type that still has room, cycling through the types in turn, and EndPile tops the pile up
 * to its target when the tally finishes.
 */
using UnityEngine;

public class ResultsScreenFallingPoroAnimationBehavior : MonoBehaviour
{
	public int maxNumberOfPoros;
	private GameObjectPool poroPool;
	private GameObjectPool urfPool;
	private Transform myTransform;
	private TallyTextBehavior poroTally;
	/// <summary>
	/// Sizes both per-type arrays and bounds the type cycling, so it must match the sixteen cases
	/// handled in OnEnable and DetermineColor.
	/// </summary>
	private int numPoroTypes = 16;
	private int poroType;
	/// <summary>
	/// Number of poros already spawned for each type index, compared against the targets in
	/// ratioedStats.
	/// </summary>
	private int[] porosAccountedFor;
	private int[] ratioedStats;
	private float ratio;
	/// <summary>
	/// Fractional backlog of poros owed by tally ticks; SoftUpdate spends it one whole unit at a
	/// time.
	/// </summary>
	private float numToBeTallied;
	private int totalToPile;
	private ResultsScreenPoroPileShadowBehavior pileShadow;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		poroPool = PrefabManager.instance.ObjectPool("resultsScreenPoro");
		urfPool = PrefabManager.instance.ObjectPool("resultsScreenUrf");
		poroTally = myTransform.parent.FindChildRecursive("poros").GetComponent<TallyTextBehavior>();
		porosAccountedFor = new int[numPoroTypes];
		ratioedStats = new int[numPoroTypes];
		pileShadow = myTransform.Find("pileShadow").GetComponent<ResultsScreenPoroPileShadowBehavior>();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		if (PopupManager.instance.currentPopup == Enums.PopupType.GameOver)
		{
			if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf)
			{
				poroTally.OnTally += DropPoros;
				poroTally.OnEnd += EndPile;
				poroType = 0;
				// Example: maxNumberOfPoros 50 and 200 caught gives 0.25; with only 30 caught it
				// gives about 1.67, which the clamp brings to 1. With zero caught the float
				// division gives infinity for a positive maximum, and the clamp again yields 1.
				ratio = (float)maxNumberOfPoros / (float)PoroManager.instance.numPorosCaught;
				ratio = Mathf.Min(ratio, 1f);
				totalToPile = Mathf.Min(PoroManager.instance.numPorosCaught, maxNumberOfPoros);
				for (int i = 0; i < numPoroTypes; i++)
				{
					porosAccountedFor[i] = 0;
					int porosForType = 0;
					switch (i)
					{
					case 0:
						porosForType = PoroManager.instance.whitePorosCaught;
						break;
					case 1:
						porosForType = PoroManager.instance.tanPorosCaught;
						break;
					case 2:
						porosForType = PoroManager.instance.brownPorosCaught;
						break;
					case 3:
						porosForType = PoroManager.instance.whiteGraffitiPorosCaught;
						break;
					case 4:
						porosForType = PoroManager.instance.tanGraffitiPorosCaught;
						break;
					case 5:
						porosForType = PoroManager.instance.brownGraffitiPorosCaught;
						break;
					case 6:
						porosForType = PoroManager.instance.armoredPorosCaught;
						break;
					case 7:
						porosForType = PoroManager.instance.firePorosCaught;
						break;
					case 8:
						porosForType = PoroManager.instance.magePorosCaught;
						break;
					case 9:
						porosForType = PoroManager.instance.poisonPorosCaught;
						break;
					case 10:
						porosForType = PoroManager.instance.fatPorosCaught;
						break;
					case 11:
						porosForType = PoroManager.instance.trapPorosCaught;
						break;
					case 12:
						porosForType = PoroManager.instance.piratePorosCaught;
						break;
					case 13:
						porosForType = PoroManager.instance.ghostPorosCaught;
						break;
					case 14:
						porosForType = PoroManager.instance.warMagePorosCaught;
						break;
					case 15:
						porosForType = PoroManager.instance.angelPorosCaught;
						break;
					}
					// Rounds each type's share and keeps at least one for any type that was
					// caught. With ratio 0.25, a type with 3 caught gets round(0.75) = 1 and a
					// type with 1 caught gets round(0.25) = 0, raised to 1.
					ratioedStats[i] = Mathf.Max(Mathf.RoundToInt((float)porosForType * ratio), porosForType == 0 ? 0 : 1);
				}
				// Rounding and the one-per-caught-type minimum can push the targets above
				// totalToPile; this removes one at a time from the entry MaxIndex picks until the
				// sum fits.
				while (ratioedStats.Sum() > totalToPile)
				{
					ratioedStats[ratioedStats.MaxIndex()]--;
				}
				numToBeTallied = 0;
				// Registered for both the late soft update and late soft pause, so the pile keeps
				// growing under either.
				SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
				SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
			}
			else
			{
				MakeUrf();
			}
		}
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
		if (poroTally != null)
		{
			poroTally.OnTally -= DropPoros;
			poroTally.OnEnd -= EndPile;
		}
	}

	/// <summary>
	/// Drops the poros.
	/// </summary>
	/// <param name="num">Number.</param>
	private void DropPoros(int num)
	{
		// Example: with ratio 0.25, four ticks of 1 add up to one whole poro in the backlog.
		numToBeTallied += num * ratio;
	}

	/// <summary>
	/// Ends the pile.
	/// </summary>
	/// <param name="num">Number.</param>
	private void EndPile(int num)
	{
		// Counts every poro spawned so far, including extra ones from the space key, and spawns
		// only the shortfall.
		int numPiled = porosAccountedFor.Sum();
		if (numPiled < totalToPile)
		{
			for (int i = 0; i < totalToPile - numPiled; i++)
			{
				MakePoro();
			}
		}
	}

	/// <summary>
	/// Softs the update.
	/// </summary>
	/// <param name="e">The dispatcher.</param>
	private void SoftUpdate(GameObject e)
	{
		// Spends at most one unit of backlog per call, so a large tick spreads its poros over
		// several frames.
		if (numToBeTallied >= 1)
		{
			MakePoro();
			numToBeTallied--;
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			MakePoro();
		}
	}

	/// <summary>
	/// Makes a poro.
	/// </summary>
	private void MakePoro()
	{
		string poroColor = DetermineColor(0);
		// DetermineColor may have advanced poroType to a type with room, so the count is charged
		// to that type before it moves on.
		porosAccountedFor[poroType]++;
		GameObject poro = poroPool.Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
		Transform t = poro.transform;
		t.parent = myTransform;
		t.localScale = Vector3.one;
		int leftX = -240;
		int xShift = 5;
		// Spawns near x = -240 with an integer jitter from -5 to 4, above the pile at y = 50.
		t.localPosition = new Vector3(leftX + Random.Range(-xShift, xShift), 50, -0.1f);
		string playAnim = poroColor + "_results";
		tk2dSpriteAnimator anim = poro.GetComponent<tk2dSpriteAnimator>();
		// A random start frame out of 0 to 47 keeps neighbouring poros from animating in sync.
		anim.PlayFromFrame(playAnim, Random.Range(0, 48));
		// Moves to the next type so consecutive poros rotate through the types.
		IncrementPoroType();
		pileShadow.poros.Add(t);
	}

	/// <summary>
	/// Determines the color.
	/// </summary>
	/// <returns>The color.</returns>
	private string DetermineColor(int tries)
	{
		string color = string.Empty;
		// Returns white without searching once the pile is full, or after all sixteen types were
		// checked and none has room.
		if (tries < numPoroTypes && porosAccountedFor.Sum() < totalToPile)
		{
			switch (poroType)
			{
			case 0:
				color = "white";
				break;
			case 1:
				color = "tan";
				break;
			case 2:
				color = "brown";
				break;
			case 3:
				color = "white_graffiti";
				break;
			case 4:
				color = "tan_graffiti";
				break;
			case 5:
				color = "brown_graffiti";
				break;
			case 6:
				color = "armor";
				break;
			case 7:
				color = "fire";
				break;
			case 8:
				color = "mage";
				break;
			case 9:
				color = "poison";
				break;
			case 10:
				color = "fat";
				break;
			case 11:
				color = "brown";
				break;
			case 12:
				color = "pirate";
				break;
			case 13:
				color = "ghost";
				break;
			case 14:
				color = "war_mage";
				break;
			case 15:
				color = "angel";
				break;
			}
			
			// If this type has reached its target, the next type is tried with one more attempt
			// counted.
			if (porosAccountedFor[poroType] < ratioedStats[poroType])
			{
				return color;
			}
			else
			{
				IncrementPoroType();
				return DetermineColor(tries + 1);
			}
		}
		else
		{
			return "white";
		}
	}

	/// <summary>
	/// Increments the type of the poro.
	/// </summary>
	private void IncrementPoroType()
	{
		poroType++;
		if (poroType >= numPoroTypes)
		{
			poroType = 0;
		}
	}

	/// <summary>
	/// Makes an urf.
	/// </summary>
	private void MakeUrf()
	{
		// Looks up a spawned Urf by its clone name so that repeated enables do not drop a second
		// one.
		if (GameObject.Find("resultsScreenUrf(Clone)") == null)
		{
			GameObject urf = urfPool.Spawn(Vector3.zero, Quaternion.identity, Vector3.zero);
			Transform t = urf.transform;
			t.parent = myTransform;
			t.localScale = Vector3.one;
			t.Rotate(0, 0, -50);
			int leftX = -240;
			t.localPosition = new Vector3(leftX, 50, -0.1f);
			string playAnim = "results_screen_body";
			tk2dSpriteAnimator anim = urf.GetComponent<tk2dSpriteAnimator>();
			anim.PlayFromFrame(playAnim, Random.Range(0, 48));

			BPRSoundManager.instance.PlaySound(Constants.instance.URF_RESULTS_SCREEN_SOUND);

			pileShadow.urf = t;
		}
	}
}
