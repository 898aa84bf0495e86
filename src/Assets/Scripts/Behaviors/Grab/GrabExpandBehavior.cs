/*
 * Moves the grab head outward along x on FixedSoftUpdate, holds it there, and then hands over to
 * GrabRetractBehavior. OnEnable resets the head's position, shows its meshes, enables the chain,
 * sets open-hand sprites and initialises the collision components. These are one on this object,
 * or the upper and lower hit boxes for nautilus names. SoftUpdate accelerates the head until it
 * reaches a goal set by the player's position, facing and grab length. It then counts down the
 * wait time, closing the hand and finishing collisions at three quarters of it, and disables
 * itself while enabling the retract behaviour at zero.
 */
using UnityEngine;

public class GrabExpandBehavior : MonoBehaviour {

	/// <summary>
	/// Set in the inspector; it is copied into timeToWaitAfterMiss each time the behaviour is
	/// enabled.
	/// </summary>
	public float originalTimeToWaitAfterMiss;
	[HideInInspector]
	public float timeToWaitAfterMiss;
	
	Transform myTransform;
	Transform topTransform;
	Transform bottomTransform;
	Transform playerTransform;
	MeshRenderer mesh;
	MeshRenderer backMesh;
	GrabRetractBehavior retract;
	float speed;
	float initialSpeed;
	float finalSpeed;
	float acceleration;
	public tk2dSprite grab;
	public tk2dSprite backGrab;
	GrabCollisionBehavior collision;
	GrabCollisionBehavior topCollision;
	GrabCollisionBehavior bottomCollision;
	GrabChainScaleBehavior chain;
	public float timeLeftToEnd;
	public bool hasStartedWaiting;
	float originalYPosition;
	public bool grabFinished;

	void Awake() {
		this.myTransform = transform;
		this.playerTransform = this.myTransform.parent;
		// Thresh and arcade names use separate front and back sprites. All others use a single
		// sprite and leave backMesh and backGrab null, which later decides the "-front" suffix.
		if (this.playerTransform.name.Contains("thresh") || this.playerTransform.name.Contains("arcade")) {
			Transform frontTransform = this.myTransform.Find("sprite/front");
			Transform backTransform = this.myTransform.Find("sprite/back");
			this.mesh = frontTransform.GetComponent<MeshRenderer>();
			this.backMesh = backTransform.GetComponent<MeshRenderer>();
			this.grab = frontTransform.GetComponent<tk2dSprite>();
			this.backGrab = backTransform.GetComponent<tk2dSprite>();
		}
		else {
			Transform spriteTransform = this.myTransform.Find("sprite");
			this.mesh = spriteTransform.GetComponent<MeshRenderer>();
			this.backMesh = null;
			this.grab = spriteTransform.GetComponent<tk2dSprite>();
			this.backGrab = null;
		}
		if (this.playerTransform.name.Contains("nautilus")) {
			this.topTransform = this.myTransform.Find("upper hit box");
			this.bottomTransform = this.myTransform.Find("lower hit box");
		}
		this.retract = GetComponent<GrabRetractBehavior>();
		// With TIME_TO_SHOOT_GRAB = 0.5: relativeSpeed = 3, initialSpeed = 0.1875, finalSpeed =
		// 0.375, acceleration = 0.375. The acceleration is added once per fixed tick in
		// SoftUpdate.
		float relativeSpeed = 1.5f / Constants.instance.TIME_TO_SHOOT_GRAB;
		this.initialSpeed = relativeSpeed / 16;
		this.finalSpeed = relativeSpeed / 8;
		this.acceleration = (finalSpeed - this.initialSpeed) / Constants.instance.TIME_TO_SHOOT_GRAB;
		// Nautilus objects must have both hit box children, because OnEnable and SoftUpdate call
		// the pair whenever collision is null.
		if (!this.playerTransform.name.Contains("nautilus")) {
			this.collision = GetComponent<GrabCollisionBehavior>();
			this.topCollision = null;
			this.bottomCollision = null;
		}
		else {
			this.collision = null;
			this.topCollision = this.topTransform.GetComponent<GrabCollisionBehavior>();
			this.bottomCollision = this.bottomTransform.GetComponent<GrabCollisionBehavior>();
		}
		this.chain = this.playerTransform.Find("sprites/chain").GetComponent<GrabChainScaleBehavior>();
	}

	void OnEnable() {
		this.myTransform.localPosition = ControlsManager.originalGrabPosition;
		this.mesh.enabled = true;
		if (this.backMesh != null) {
			this.backMesh.enabled = true;
		}
		this.chain.enabled = true;
		this.grabFinished = false;
		if (this.playerTransform.name.Contains("blitz")) {
			string characterName = "blitz";
			if (this.playerTransform.name.Contains("piltover")) {
				characterName = "PB";
			}
			else if (this.playerTransform.name.Contains("definitelynot")) {
				characterName = "definitelynotblitz";
			}
			else if (this.playerTransform.name.Contains("goalkeeper")) {
				characterName = "goalkeeperblitz";
			}
			else if (this.playerTransform.name.Contains("rusty")) {
				characterName = "rustyblitz";
			}
			else if (this.playerTransform.name.Contains("arcade")) {
				characterName = "blitz";
			}
			// For example, a piltover name with a back sprite gives "PB-grab-hand-open-front" and
			// "PB-grab-hand-open-back".
			this.grab.SetSprite(string.Format("{0}-grab-hand-open{1}", characterName, this.backGrab != null ? "-front" : string.Empty));
			if (this.backGrab != null) {
				this.backGrab.SetSprite(string.Format("{0}-grab-hand-open-back", characterName));
			}
		}
		else if (this.playerTransform.name.Contains("nautilus")) {
			// Names containing "astro" prefix the anchor sprite with "astro"; other names use
			// "naut-grab-anchor-out".
			this.grab.SetSprite(string.Format("{0}naut-grab-anchor-out", this.playerTransform.name.Contains("astro") ? "astro" : string.Empty));
		}
		this.speed = this.initialSpeed;
		if (this.collision != null) {
			this.collision.Init();
		}
		else {
			this.topCollision.Init();
			this.bottomCollision.Init();
		}
		this.hasStartedWaiting = false;
		this.timeToWaitAfterMiss = this.originalTimeToWaitAfterMiss;
		// The starting y is stored so SoftUpdate moves the head only horizontally, even if the
		// player moves vertically.
		this.originalYPosition = this.myTransform.position.y;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FixedSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FixedSoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate (GameObject dispatcher) {
		if (!this.hasStartedWaiting) {
			// The step's sign follows the player's x scale, so it is negative when facing left,
			// and grabSpeedFactor scales it.
			float newPosition = this.speed * Time.fixedDeltaTime * this.playerTransform.localScale.x * UpgradeManager.instance.grabSpeedFactor;
			// The goal is 1.1 units times scale and grabLength in front of the player's current x,
			// so it is recomputed each tick.
			float goalPos = this.playerTransform.position.x + 1.1f * this.playerTransform.localScale.x * UpgradeManager.instance.grabLength;

			// An overshooting step is cut so the head lands 0.001 past the goal, which makes the
			// reach test below pass. For example, x = 2.9, goal = 3.0 and step = 0.2 give a step
			// of 0.101, which ends at 3.001.
			if ((goalPos > this.myTransform.position.x) && (this.myTransform.position.x + newPosition >= goalPos)) {
				newPosition = goalPos - this.myTransform.position.x + 0.001f;
			}
			else if ((goalPos < this.myTransform.position.x) && (this.myTransform.position.x + newPosition <= goalPos)) {
				newPosition = goalPos - this.myTransform.position.x - 0.001f;
			}
			this.myTransform.position = new Vector3(this.myTransform.position.x + newPosition, this.originalYPosition, this.myTransform.position.z);
			this.speed += this.acceleration;
			if ((this.playerTransform.localScale.x > 0 && this.myTransform.position.x >= goalPos) || (this.playerTransform.localScale.x < 0 && this.myTransform.position.x <= goalPos)) {
				this.timeLeftToEnd = this.timeToWaitAfterMiss;
				this.hasStartedWaiting = true;
			}
		}
		else {
			// During the wait, the head stays put and only the timer runs.
			this.timeLeftToEnd -= Time.fixedDeltaTime;
			if (this.timeLeftToEnd <= 0) {
				this.enabled = false;
				this.retract.enabled = true;
			}
			else {
				// With a wait of 0.4, the hand closes once 0.3 or less is left, 0.1 s into the
				// wait. grabFinished makes this run once per shot.
				if (!this.grabFinished && this.timeLeftToEnd <= 3 * this.timeToWaitAfterMiss / 4) {
					this.grabFinished = true;
					if (this.playerTransform.name.Contains("blitz")) {
						string characterName = "blitz";
						if (this.playerTransform.name.Contains("piltover")) {
							characterName = "PB";
						}
						else if (this.playerTransform.name.Contains("definitelynot")) {
							characterName = "definitelynotblitz";
						}
						else if (this.playerTransform.name.Contains("goalkeeper")) {
							characterName = "goalkeeperblitz";
						}
						else if (this.playerTransform.name.Contains("rusty")) {
							characterName = "rustyblitz";
						}
						else if (this.playerTransform.name.Contains("arcade")) {
							characterName = "blitz";
						}
						this.grab.SetSprite(string.Format("{0}-grab-hand-closed{1}", characterName, this.backGrab != null ? "-front" : string.Empty));
						if (this.backGrab != null) {
							this.backGrab.SetSprite(string.Format("{0}-grab-hand-closed-back", characterName));
						}
					}
					if (this.collision != null) {
						this.collision.FinishCollisions();
					}
					else {
						this.topCollision.FinishCollisions();
						this.bottomCollision.FinishCollisions();
					}
				}
			}
		}
	}

	/// <summary>
	/// This only shortens the current hold if called during the wait, because timeLeftToEnd is
	/// overwritten when the wait begins.
	/// </summary>
	public void EndSelf() {
		this.timeLeftToEnd /= 2;
	}
}
