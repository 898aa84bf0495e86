/*
 * Pulls a grab hand, which is a child of the player, back toward the player's arm each early soft
 * update, and pulls in whatever is attached under it. Awake chooses one- or two-sided sprites and
 * hit boxes from the player's name and precomputes a speed ramp. OnEnable resets the pull flags,
 * sets the closed-hand sprite and starts the sound and pull animation. Each tick moves the hand,
 * then either runs CheckPull while objects are attached or queues a single GrabMissedEvent while
 * nothing is. The component disables itself once the hand reaches the arm's grab position, and
 * OnDisable puts the hand back, hides it and runs a last CheckPull.
 */
using UnityEngine;

public class GrabRetractBehavior : MonoBehaviour
{
	public bool pauseOnPull;
	public float powerupSlowPoint;

	Transform myTransform;

	// Parents
	Transform playerTransform;

	Transform topTransform;
	Transform bottomTransform;

	// References
	MeshRenderer mesh;
	MeshRenderer backMesh;
	float speed;

	float initialSpeed;
	float finalSpeed;
	float acceleration;
	tk2dSprite grab;
	public tk2dSprite backGrab;

	Transform grabLocation;
	GrabChainScaleBehavior chain;
	GrabCollisionBehavior collision;

	// True if it has pulled something up
	// Need this to make sure it doesn't pull stuff twice
	bool hasPulledSomething;

	bool hasPulledSomethingOnTop;
	bool hasPulledSomethingOnBottom;

	bool hasMadeText;
	bool hasSentMissedEvent;


	void Awake ()
	{
		myTransform = transform;
		playerTransform = transform.parent;

		// Names containing "thresh" or "arcade" use a front and back sprite pair; all other names
		// use a single "sprite" child.
		if (playerTransform.name.Contains("thresh") || playerTransform.name.Contains("arcade"))
		{
			Transform frontChild = myTransform.Find("sprite/front");
			Transform backChild = myTransform.Find("sprite/back");
			mesh = frontChild.GetComponent<MeshRenderer>();
			backMesh = backChild.GetComponent<MeshRenderer>();
			grab = frontChild.GetComponent<tk2dSprite>();
			backGrab = backChild.GetComponent<tk2dSprite>();
		}
		else
		{
			Transform child = myTransform.Find("sprite");
			mesh = child.GetComponent<MeshRenderer>();
			backMesh = null;
			grab = child.GetComponent<tk2dSprite>();
			backGrab = null;
		}

		// The speeds are negative, so the hand moves along negative local x. Example: a
		// TIME_TO_RETRACT_GRAB of 0.5 gives a desiredTime of -3, an initial speed of -0.375, a
		// final speed of -1.5 and an acceleration of -2.25. SoftUpdate adds the acceleration once
		// per tick, without Time.deltaTime.
		float desiredTime = -1.5f / Constants.instance.TIME_TO_RETRACT_GRAB;
		initialSpeed = desiredTime / 8.0f;
		finalSpeed = desiredTime / 2.0f;
		acceleration = (finalSpeed - initialSpeed) / Constants.instance.TIME_TO_RETRACT_GRAB; 

		grabLocation = myTransform.parent.Find("sprites/right arm/grab position");
		chain = myTransform.parent.FindChild("sprites").FindChild("chain").GetComponent<GrabChainScaleBehavior>();

		// Names containing "nautilus" use separate upper and lower hit boxes with no
		// GrabCollisionBehavior. The rest of the class uses a null collision to tell the two
		// layouts apart.
		if (!playerTransform.name.Contains("nautilus"))
		{
			collision = GetComponent<GrabCollisionBehavior>();
		}
		else
		{
			collision = null;
			topTransform = myTransform.Find("upper hit box");
			bottomTransform = myTransform.Find("lower hit box");
		}
	}

	void OnEnable ()
	{
		if (playerTransform.name.Contains("blitz")) {			
			string championPrefix = "blitz";
			if (playerTransform.name.Contains("piltover")) {
				championPrefix = "PB";
			} else if (playerTransform.name.Contains("definitelynot")) {
				championPrefix = "definitelynotblitz";
			} else if (playerTransform.name.Contains("goalkeeper")) {
				championPrefix = "goalkeeperblitz";
			} else if (playerTransform.name.Contains("rusty")) {
				championPrefix = "rustyblitz";
			} else if (playerTransform.name.Contains("arcade")) {
				championPrefix = "blitz";
			}
			// Example: a parent name with "blitz" and "rusty" and no back sprite gives
			// "rustyblitz-grab-hand-closed". An arcade blitz parent, which has a back sprite,
			// gives "blitz-grab-hand-closed-front" plus "blitz-grab-hand-closed-back".
			grab.SetSprite(string.Format ("{0}-grab-hand-closed{1}", championPrefix, backGrab != null ? "-front" : string.Empty));
			if (backGrab != null) {
				backGrab.SetSprite(string.Format("{0}-grab-hand-closed-back", championPrefix));
			}
		}
		// These resets let each retract pull its objects once and report a miss once.
		speed = initialSpeed;
		hasPulledSomething = false;
		hasPulledSomethingOnTop = false;
		hasPulledSomethingOnBottom = false;

		hasMadeText = false;
		hasSentMissedEvent = false;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);

		if (ChampionManager.instance.player.name.Contains("litz"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_RETRACT_SOUND, 0.375f, null);
		}
		else if (ChampionManager.instance.player.name.Contains("hresh"))
		{
			BPRSoundManager.instance.PlaySound(Constants.instance.THRESH_RETRACT_SOUND, 0.25f, null);
		}

		PlayerAnimationController.instance.PlayPullAnimation();
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		if (myTransform != null)
		{
			myTransform.localPosition = ControlsManager.originalGrabPosition;
		}
		if (mesh != null)
		{
			mesh.enabled = false;
		}
		if (backMesh != null)
		{
			backMesh.enabled = false;
		}
		if (chain != null)
		{
			chain.enabled = false;
		}
		// Just in case
		if (collision != null)
		{
			// Pulling here too means anything still attached is pulled even if the retract ends
			// early.
			CheckPull (myTransform, 1);
		}
		else
		{
			CheckPull (topTransform, 0);
			CheckPull (bottomTransform, 0);
		}
	}

	void SoftUpdate (GameObject dispatcher)
	{
		// The step is scaled by both the player's x scale and UpgradeManager's grabSpeedFactor.
		float movement = speed * Time.deltaTime * playerTransform.localScale.x * UpgradeManager.instance.grabSpeedFactor;

		// This check is skipped only when all three pull flags are set.
		if (!hasPulledSomething || !hasPulledSomethingOnTop || !hasPulledSomethingOnBottom)
		{
			Transform powerup = myTransform.FindChild("powerup(Clone)");
			if (powerup != null)
			{
				float pointOne = myTransform.position.x;
				float pointTwo = pointOne + movement;
				float point = CameraManager.instance.main.transform.position.x - powerupSlowPoint;

				// If this step would cross the slow point from above, it is shortened to land
				// exactly on it. With the camera at x 0 and powerupSlowPoint 2, a hand at -1.9
				// with a step of -0.3 gets a step of -0.1 and ends at -2. Landing there puts the
				// hand inside CheckPull's 0.005 window for powerups.
				if (pointOne > point && pointTwo <= point)
				{
					movement = CameraManager.instance.main.transform.position.x - powerupSlowPoint - myTransform.position.x;
				}
			}
		}

		myTransform.Translate (movement, 0.0f, 0.0f);
		speed += acceleration;

		// The single-box hand always holds its "sprite" child, so an attached object pushes its
		// child count above 1. The split hit boxes start empty, so any child on them counts.
		if (((collision != null && myTransform.childCount > 1) || (collision == null && (topTransform.childCount > 0 || bottomTransform.childCount > 0))))
		{
			if (collision != null)
			{
				CheckPull (myTransform, 1);
			}
			else
			{
				CheckPull (topTransform, 0);
				CheckPull (bottomTransform, 0);
			}

			Transform poro = myTransform.FindChildRecursive("poro(Clone)");
			if (poro != null)
			{
				// While a poro is held, doorState is set once the hand's local x is 0.75 below the
				// camera's x, and the poro's text effects are made once at 1.0 below it.
				if ((myTransform.localPosition.x <= CameraManager.instance.main.transform.position.x - .75f))
				{
					PlayerAnimationController.instance.doorState = 1;
				}
			}

			if (myTransform.localPosition.x <= CameraManager.instance.main.transform.position.x - 1.0f && poro != null && !hasMadeText)
			{
				poro.GetComponent<PoroRunFramerateBehavior>().CreateTextEffects (false, 0.0f);
				hasMadeText = true;
			}
		}
		else
		{
			// With split boxes the single flag is never set, so a pull on either box counts as a
			// pull.
			bool pulled = hasPulledSomething;
			if (collision == null)
			{
				pulled = hasPulledSomethingOnTop || hasPulledSomethingOnBottom;
			}
			if (!hasSentMissedEvent && !pulled)
			{
				hasSentMissedEvent = true;
				EventManager.instance.QueueEvent(new GrabMissedEvent { });
			}
		}
			
		// The retract ends when the hand's local x reaches the arm's grab position; disabling here
		// also triggers OnDisable.
		if (myTransform.localPosition.x <= grabLocation.localPosition.x)
		{
			PlayerAnimationController.instance.PlayEndGrabAnimation();
			enabled = false;
		}
	}

	/// <summary>
	/// Calls PullSelf(false) on each recognised object attached to t, at most once per box per
	/// retract. count is the number of children t holds on its own. The method does nothing when t
	/// or the main camera is missing.
	/// </summary>
	void CheckPull (Transform t, int count)
	{
		if (t != null &&
			CameraManager.instance != null &&
			CameraManager.instance.main != null)
		{
			// The flag is read once before the loop, so every matching child found in this pass
			// gets pulled.
			bool pulled = hasPulledSomething;

			if (t == topTransform)
			{
				pulled = hasPulledSomethingOnTop;
			}
			else if (t == bottomTransform)
			{
				pulled = hasPulledSomethingOnBottom;
			}

			if (t.childCount > count && !pulled)
			{
				for (int i = 0; i < t.childCount; i++)
				{
					Transform child = t.GetChild (i);
					if (child.name == "poro(Clone)")
					{
						PoroCollisionBehavior pcb = child.GetComponent<PoroCollisionBehavior> ();
						if (pcb != null)
						{
							pcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
                    else if (BossManager.instance.currentBossObject != null && child.name == BossManager.instance.currentBossObject.name)
					{
						// A boss is recognised by matching the name of the current boss object.
						BossCollisionBehavior bcb = child.GetComponent<BossCollisionBehavior> ();
						if (bcb != null)
						{
							bcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (child.name == "tibbers(Clone)")
					{
						TibbersCollisionBehavior tcb = child.GetComponent<TibbersCollisionBehavior>();
						if (tcb != null)
						{
							tcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (child.name == "pix(Clone)")
					{
						PixCollisionBehavior pcb = child.GetComponent<PixCollisionBehavior>();
						if (pcb != null)
						{
							pcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (child.name == "extraLifePickup(Clone)")
					{
						ExtraLifePickupCollisionBehavior elpcb = child.GetComponent<ExtraLifePickupCollisionBehavior>();
						if (elpcb != null)
						{
							elpcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (child.name == "standBehindBraumPickup(Clone)")
					{
						StandBehindBraumPickupCollisionBehavior sbbpcb = child.GetComponent<StandBehindBraumPickupCollisionBehavior>();
						if (sbbpcb != null)
						{
							sbbpcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (child.name == "poroSnaxPickup(Clone)")
					{
						PoroSnaxPickupCollisionBehavior psxpcb = child.GetComponent<PoroSnaxPickupCollisionBehavior>();
						if (psxpcb != null)
						{
							psxpcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
					else if (myTransform.position.x <= CameraManager.instance.main.transform.position.x - powerupSlowPoint + 0.005f &&
						child.name == "powerup(Clone)")
					{
						// A powerup is pulled only once the hand is at the slow point, within
						// 0.005, or past it.
						PowerupCollisionBehavior pcb = child.GetComponent<PowerupCollisionBehavior>();
						if (pcb != null)
						{
							if (pauseOnPull)
							{
								// When pauseOnPull is set, Debug.Break pauses play mode in the
								// editor.
								Debug.Break();
							}
							pcb.PullSelf(false);
							SetHasPulled (true, t);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps a box to its flag; any other transform, including the hand itself, sets
	/// hasPulledSomething.
	/// </summary>
	void SetHasPulled (bool p, Transform t)
	{
		if (t == topTransform)
		{
			hasPulledSomethingOnTop = p;
		}
		else if (t == bottomTransform)
		{
			hasPulledSomethingOnBottom = p;
		}
		else
		{
			hasPulledSomething = p;
		}
	}
}
