/*
 * Animates Lulu's body after a punch. She drifts sideways at a speed that fades out, while the
 * height follows verticalMovementCurve over verticalMovementDuration. Landing sounds play at fixed
 * fractions of that duration. When her health is gone, petals start and a hit box is attached that
 * follows her. Time stops while LuluAnimationController is paused.
 */
using UnityEngine;

public class LuluPunchedBodyMovementBehavior : MonoBehaviour {

	public float speed;
	public AnimationCurve verticalMovementCurve;
	public float verticalMovementDuration;
	public float timeToReachZeroSpeed;

	private Transform myTransform;
	private float currentTime;
	
	private float originalYRelativeToCamera;

	private Transform petalsTransform;
	private ParticleSystem petals;

	private bool firstBounce;
	private bool secondBounce;
	private bool thirdBounce;
	private bool fourthBounce;

	private float realTime;
	private float actualSpeed;

	private GameObjectPool petalHitBoxPool;
	
	void Awake() {
		this.myTransform = this.transform;
		this.petalsTransform = this.myTransform.FindChildRecursive("petals");
		this.petals = this.petalsTransform.GetComponent<ParticleSystem>();
		this.petalHitBoxPool = PrefabManager.instance.ObjectPool("luluPetalHitBox");
	}
	
	void OnEnable() {
		this.firstBounce = false;
		this.secondBounce = false;
		this.thirdBounce = false;
		this.fourthBounce = false;

		this.currentTime = 0.0f;
		this.originalYRelativeToCamera = this.myTransform.position.y;

		this.realTime = 0.0f;
		this.actualSpeed = this.speed;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if (!LuluAnimationController.instance.isPaused) {
			this.currentTime += Time.deltaTime;

			this.realTime = this.realTime + Time.deltaTime;
			if (this.realTime >= this.verticalMovementDuration) {
				// Mathf.Lerp clamps t to 0–1. With a duration of 1 and timeToReachZeroSpeed 0.5,
				// speed stays full until 1.5 s, is halved at 1.75 s and reaches 0 at 2 s.
				this.actualSpeed = Mathf.Lerp(this.speed, 0.0f, 
				                              (this.realTime - this.verticalMovementDuration - this.timeToReachZeroSpeed) / this.timeToReachZeroSpeed);
			}


			float xPosition = this.myTransform.position.x + (this.actualSpeed * Time.deltaTime);
			float percent = this.currentTime / this.verticalMovementDuration;

			// Each bounce flag makes its sound play once per enable. The first sound is the
			// getting-up sound if the boss still has health, and a landing sound otherwise.
			if (percent >= 0.7f && !this.firstBounce) {
				this.firstBounce = true;

				if (BossManager.instance.currentManager.currentHealth > 0) {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_GETTING_UP_SOUND);
				}
				else {
					BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
				}
			}
			
			if (percent >= 1.0f && !this.secondBounce) {
				this.secondBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			
			if (percent >= 1.25f && !this.thirdBounce) {
				this.thirdBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}
			
			if (percent >= 1.4f && !this.fourthBounce) {
				this.fourthBounce = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_LANDS_SOUND, 0.8f);
			}

			// The height is the y at enable time plus the curve value at this fraction of the
			// duration.
			float yPosition = (this.originalYRelativeToCamera - 0.0f) + this.verticalMovementCurve.Evaluate(percent);

			this.myTransform.position = new Vector3(xPosition, yPosition, this.myTransform.position.z);

			// Emission stays on after this, so it also works as a once-only flag for spawning the
			// hit box.
			if (LuluBossManager.instance.currentHealth <= 0 && percent >= 0.025f && !this.petals.enableEmission) {
				this.petals.enableEmission = true;
			
				GameObject petalHitBox = this.petalHitBoxPool.Spawn(this.myTransform.FindChildRecursive("shadow").position);
				petalHitBox.transform.Translate(0.0f, -0.1f, 0.0f);
				FollowTargetScript follow = petalHitBox.GetComponent<FollowTargetScript>();
				// The follower is turned off while its target changes and then turned back on, so
				// its enable step runs with the new target.
				follow.enabled = false;
				follow.target = this.myTransform;
				follow.enabled = true;
			}
		}
	}
}
