/*
 * Plays the reappearing strike. On enable it records the boss's x offset from the player and its
 * current y, shifts it back by distanceBehindToStart and up by distanceAboveToStart, and spawns
 * shunpo smoke. When a completed clip's name contains "shunpo_smoke_start", StartAttack shows the
 * boss, plays the attack animation and enables physics. Each late soft update then advances x at
 * horizontalSpeed toward the recorded offset from the player. Once y falls below the recorded
 * value, it pins y there and stops physics. When both targets are held, the behavior disables
 * itself, and OnDisable restores the recorded y.
 */
using UnityEngine;

public class KatarinaShunpoMovementBehavior : MonoBehaviour {

	public float distanceAboveToStart;
	public float distanceBehindToStart;
	public float horizontalSpeed;

	Transform myTransform;
	Simple2DPhysicsScript physics;
	ShadowBehavior shadow;
	Transform playerTransform;

	float originalRelativeX;
	float originalY;

	bool startMovement;

	void Awake() {
		myTransform = transform;
		physics = GetComponent<Simple2DPhysicsScript>();
		shadow = GetComponent<ShadowBehavior>();
		playerTransform = ChampionManager.instance.playerTransform;
	}
	
	
	void OnEnable() {
		shadow.followParent = false;
		// The shadow's baseY is fixed at the current height of the descendant named "shadow",
		// taken before the body is moved up.
		shadow.baseY = myTransform.FindChildRecursive("shadow").position.y;

		originalRelativeX = myTransform.position.x - playerTransform.position.x;
		originalY = myTransform.position.y;

		// Translate with no space argument moves along the object's local axes.
		myTransform.Translate(-distanceBehindToStart, distanceAboveToStart, 0);

		// Spawn smoke
		GameObject smokeObj = KatarinaAnimationController.instance.CreateShunpoSmoke();
		// StartAttack removes itself on the first completed clip of any name. Only the start clip
		// begins the movement.
		smokeObj.GetComponent<tk2dSpriteAnimator>().AnimationCompleted += StartAttack;

		startMovement = false;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void OnDisable() {
		if(physics != null) {
			physics.enabled = false;
		}

		if(myTransform != null) {
			myTransform.position = new Vector3(myTransform.position.x, originalY, myTransform.position.z);
		}

		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	void StartAttack(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= StartAttack;

		if(clip.name.Contains("shunpo_smoke_start")) {
			KatarinaAnimationController.instance.PlayShunpoAttackAnimation();
			KatarinaAnimationController.instance.SetVisible(true);

			physics.enabled = true;
			startMovement = true;
		}
	}

	void SoftUpdate(GameObject dispatcher) {
		if(startMovement) {
			// Y movement
			float newY = myTransform.position.y;
			
			// While physics moves the body down, y is left alone. Once it drops below originalY it
			// is clamped and physics is switched off.
			if(myTransform.position.y < originalY) {
				newY = originalY;
				physics.enabled = false;
			}

			// X movement
			float desiredX = playerTransform.position.x + originalRelativeX;
			float newX = myTransform.position.x + horizontalSpeed * Time.deltaTime;

			// Cap off movement
			if(myTransform.position.x > desiredX) {
				newX = desiredX;
			}
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);

			// Finish attack
			if(newX == desiredX && newY == originalY) {
				this.enabled = false;
			}
		}
	}
}
