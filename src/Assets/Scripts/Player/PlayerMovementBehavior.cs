/*
 * Turns MoveUp and MoveDown calls into a vertical step per frame, which BoundedMovement applies.
 * Callers invoke MoveUp or MoveDown during a frame, which changes currentSpeed and sets
 * movedThisFrame. SoftUpdate, registered with SoftPauseScript while the component is enabled, then
 * writes currentSpeed times speedFactor times deltaTime into bounds.amountToMove and clears the
 * flag. On normal ground currentSpeed is zeroed after each SoftUpdate, so motion stops as soon as
 * input stops. On frozen ground the speed carries over, ramps toward plus or minus baseSpeed while
 * input continues, and decays toward zero when input stops.
 */
using UnityEngine;

[RequireComponent(typeof(BoundedMovement))]
public class PlayerMovementBehavior : MonoBehaviour
{
	private bool _groundIsFrozen;

	private bool _isOnFire;

	private float _grabSpeedFactor;

	public float frozenAcceleration;

	public float frozenDeceleration;

	public bool lastDirectionWasUp;

	private BoundedMovement bounds;

	private float baseSpeed;

	private float currentSpeed;

	public bool movedThisFrame;

	public float speedFactor;

	public bool groundIsFrozen
	{
		get
		{
			return _groundIsFrozen;
		}
		set
		{
			_groundIsFrozen = value;
			// Setting the flag also switches the background's ice display, so gameplay and visuals
			// change together.
			BackgroundManager.instance.SetIceEnabled(value);
		}
	}

	public bool isOnFire
	{
		get
		{
			return _isOnFire;
		}
		set
		{
			_isOnFire = value;
		}
	}

	public float grabSpeedFactor
	{
		get
		{
			return _grabSpeedFactor;
		}
		private set
		{
			_grabSpeedFactor = value;
		}
	}

	private void Awake()
	{
		bounds = GetComponent<BoundedMovement>();
		grabSpeedFactor = 1f;
	}

	private void OnEnable()
	{
		bounds.enabled = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		speedFactor = 1f;
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (bounds != null)
		{
			bounds.enabled = false;
		}
	}

	private void SoftUpdate(GameObject e)
	{
		// With frozen ground and no input this frame, speed decays toward zero and is clamped so
		// it never changes sign. For example, speed 0.05 with deceleration 2 and deltaTime 0.033
		// gives 0.05 - 0.066, which is clamped to 0.
		if (groundIsFrozen && !movedThisFrame)
		{
			if (currentSpeed > 0f)
			{
				currentSpeed -= frozenDeceleration * Time.deltaTime;
				currentSpeed = Mathf.Max(currentSpeed, 0f);
			}
			else if (currentSpeed < 0f)
			{
				currentSpeed += frozenDeceleration * Time.deltaTime;
				currentSpeed = Mathf.Min(currentSpeed, 0f);
			}
		}
		// amountToMove is written before the non-frozen reset below, so input added this frame is
		// applied exactly once before it is cleared.
		bounds.amountToMove = currentSpeed * speedFactor * Time.deltaTime;
		if (!groundIsFrozen)
		{
			currentSpeed = 0f;
		}
		movedThisFrame = false;
	}

	public void MoveUp(float multiplier = 1f)
	{
		// baseSpeed is read from UpgradeManager on the first move and cached; a cached value of
		// zero causes it to be read again.
		if (baseSpeed == 0f)
		{
			baseSpeed = UpgradeManager.instance.movementSpeed;
		}
		if (!groundIsFrozen)
		{
			// On normal ground each call adds a full step, so two calls in one frame double that
			// frame's movement.
			currentSpeed += baseSpeed * multiplier;
		}
		else
		{
			// On ice, speed grows by frozenAcceleration per second and is capped at baseSpeed. The
			// multiplier is ignored here.
			currentSpeed += frozenAcceleration * Time.deltaTime;
			currentSpeed = Mathf.Min(currentSpeed, baseSpeed);
		}
		if (TutorialSequenceBehavior.instance.enabled && !TutorialSequenceBehavior.instance.hasShownLeft)
		{
			TutorialSequenceBehavior.instance.hasMoved = true;
		}
		movedThisFrame = true;
		lastDirectionWasUp = true;
	}

	public void MoveDown(float multiplier = 1f)
	{
		if (baseSpeed == 0f)
		{
			baseSpeed = UpgradeManager.instance.movementSpeed;
		}
		if (!groundIsFrozen)
		{
			currentSpeed -= baseSpeed * multiplier;
		}
		else
		{
			currentSpeed -= frozenAcceleration * Time.deltaTime;
			currentSpeed = Mathf.Max(currentSpeed, 0f - baseSpeed);
		}
		if (TutorialSequenceBehavior.instance.enabled && !TutorialSequenceBehavior.instance.hasShownLeft)
		{
			TutorialSequenceBehavior.instance.hasMoved = true;
		}
		movedThisFrame = true;
		lastDirectionWasUp = false;
	}

	public void ResetCurrentSpeed()
	{
		currentSpeed = 0f;
		movedThisFrame = false;
	}
}
