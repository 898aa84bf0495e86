/*
 * Flies a flung poro along an arc. Horizontal speed is fixed at enable so the poro ends
 * relativeLandXPos from the camera after airTime. Height is destinationY plus airCurve. Rises
 * after a fall are counted as bounces and play sounds. After landing it waits staticTime, plays
 * the land clip and disables itself, and OnDisable hands movement back to the run, z-adjust and
 * collider components.
 */
using System;
using UnityEngine;
using Enums;

public class PoroFlungMovementBehavior : MonoBehaviour 
{
	public float airTime;
	public float staticTime;
	public float relativeLandXPos;
	public AnimationCurve airCurve;
	private Transform myTransform;
	private RunAlongTrackBehavior run;
	private AdjustZPositionBasedOnYPosition adjustZ;
	private BoxCollider box;
	private tk2dSpriteAnimator animator;
	private PoroRunFramerateBehavior poroAnimation;

	private Transform cameraTransform;
	private Transform sourceTransform;

	private float currentTime;
	private float airSpeed;
	private float desiredZ;
	private float originalY;
	private float destinationY;
	private bool _hasLanded;
	
	private float lastY;
	private int numBounces;
	private bool canBounce;
	
	private bool hasLanded
	{
		get
		{
			return _hasLanded;
		}
		set
		{
			_hasLanded = value;
			// Going airborne aims the arc slightly below the source's y and takes the z for that
			// target. Landing pins both ends of the arc at the current y. Either way the timer
			// restarts, so staticTime counts from touchdown.
			if (!_hasLanded)
			{
				originalY = myTransform != null ? myTransform.position.y : 0.0f;
				destinationY = sourceTransform != null ? sourceTransform.position.y - 0.01f : 0.0f;
				desiredZ = adjustZ.CalculateZForPoint(destinationY);
			}
			else
			{
				originalY = myTransform != null ? myTransform.position.y : 0.0f;
				destinationY = originalY;
			}

			currentTime = 0.0f;
		}
	}

	public bool hasHitGround
	{
		// True once the first bounce has been counted.
		get { return numBounces >= 1; }
	}
	
	private void Awake()
	{
		myTransform = transform;
		run = GetComponent<RunAlongTrackBehavior>();
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
		box = GetComponent<BoxCollider>();
		animator = GetComponent<tk2dSpriteAnimator>();
		poroAnimation = GetComponent<PoroRunFramerateBehavior>();
		cameraTransform = Camera.main.transform;
	}
	
	private void OnEnable()
	{
		// The poro aims at the player when the player's name contains "urf", otherwise at the
		// current boss.
		if (ChampionManager.instance.player.name.Contains("urf"))
		{
			sourceTransform = ChampionManager.instance.playerTransform;
		}
		else
		{
			sourceTransform = BossManager.instance.currentBossObject.transform;
		}

		currentTime = 0.0f;
		// This is computed once, so camera movement after enable does not change the speed. With
		// relativeLandXPos 2, the poro 1 right of the camera and airTime 0.5, airSpeed is
		// (2-1)/0.5 = 2.
		airSpeed = (relativeLandXPos - (myTransform.position.x - cameraTransform.position.x)) / airTime;
		hasLanded = true;
		hasLanded = false;

		run.enabled = true;
		adjustZ.enabled = false;
		animator.Play(string.Format("{0}_fling_toss", poroAnimation.color));

		lastY = myTransform.position.y;
		numBounces = 0;
		canBounce = false;

		SoftPauseScript.instance.AddToHandler(UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(UpdateType.SoftUpdate, SoftUpdate);

		if (run != null)
			run.enabled = false;
		if (adjustZ != null)
			adjustZ.enabled = true;
		if (box != null)
			box.enabled = true;
	}
	
	private void SoftUpdate (GameObject e)
	{
		currentTime += Time.deltaTime;
		box.enabled = hasLanded;

		if (!hasLanded)
		{
			float desiredX = myTransform.position.x + airSpeed*Time.deltaTime;
			// currentTime / airTime runs from 0 at launch to 1 at landing, so the curve is read
			// over its 0..1 span.
			float desiredY = destinationY + airCurve.Evaluate(currentTime / airTime);
			myTransform.position = new Vector3(desiredX, desiredY, desiredZ);
			// The collider is on only within 0.1 above the target height. With destinationY 1.0, a
			// y of 1.05 enables it.
			box.enabled = (desiredY <= destinationY + 0.1f);

			if (currentTime >= 0.2f)
			{
				// After the first 0.2 s, a frame that does not rise arms canBounce, and the next
				// rise counts one bounce. Bounce 2 plays the second sound; bounces 1 and 3 or more
				// play the first.
				if (desiredY > lastY)
				{
					if (canBounce)
					{
						numBounces += 1;
						canBounce = false;

						string bounceSoundToPlay = Constants.instance.SINGED_FLING_FIRST_BOUNCE_SOUND;
						if (numBounces == 2)
							bounceSoundToPlay = Constants.instance.SINGED_FLING_SECOND_BOUNCE_SOUND;

						BPRSoundManager.instance.PlaySound (bounceSoundToPlay);
					}
				}
				else
				{
					canBounce = true;
				}
			}

			if (currentTime >= airTime)
			{
				hasLanded = true;
				BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_FLING_THIRD_BOUNCE_SOUND);
			}
			
			lastY = desiredY;
		}
		else if (currentTime >= staticTime)
		{
			animator.Play(string.Format("{0}_fling_land", poroAnimation.color));
			// Disabling runs OnDisable, which unregisters this update and restores the other
			// components.
			enabled = false;
		}
	}
}
