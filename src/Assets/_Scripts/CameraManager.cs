using UnityEngine;

//	The game screen's cameras: the main camera, the target it follows along the track, the anchor that picked-up gold
//	flies to, and the screen shakes and white flashes. Lives in the game screen's scene; its fields are set there.
public class CameraManager : MonoBehaviour
{
	private static CameraManager mInstance;
	public static CameraManager instance { get { return mInstance; } }

	public Camera main;
	public Transform cameraTarget;
	public Transform goldMagnetAnchor;

	//	A white sprite over the whole screen, hidden but for a flash.
	public UISprite screenFlash;

	private Vector3 shakeAmount;
	private Vector3 shakeEndAmount;
	private Vector3 shakeOffset;
	private float shakeDelay;
	private float shakeDuration;
	private float shakeTime;
	private bool isShaking;
	private bool shakeWhilePaused;

	private float flashDuration;
	private float flashTime;

	void Awake()
	{
		mInstance = this;
		if (main == null)
		{
			main = Camera.main;
		}
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftPause);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftPause);
	}

	//	Shakes the main camera on the chosen axes after the delay, for the duration: each axis by its amount at the
	//	start, going over to endAmount at the end. A new shake takes the place of the one going on.
	//	shakeWhilePaused: the shake goes on while the game is soft paused.
	public void ShakeCameras(float delay, bool shakeX, bool shakeY, bool shakeZ, float xAmount, float yAmount, float zAmount,
		float duration, float endAmount, bool stopCurrentShake = false, bool shakeWhilePaused = false, bool fadeOut = false)
	{
		StopShake();
		shakeAmount = new Vector3(shakeX ? xAmount : 0f, shakeY ? yAmount : 0f, shakeZ ? zAmount : 0f);
		shakeEndAmount = new Vector3(shakeX ? endAmount : 0f, shakeY ? endAmount : 0f, shakeZ ? endAmount : 0f);
		if (fadeOut)
		{
			shakeEndAmount = Vector3.zero;
		}
		shakeDelay = delay;
		shakeDuration = duration;
		shakeTime = 0f;
		this.shakeWhilePaused = shakeWhilePaused;
		isShaking = true;
	}

	//	Shows the white flash, fading out over the given seconds.
	public void FlashScreen(float time)
	{
		flashDuration = time;
		flashTime = 0f;
		if (screenFlash != null)
		{
			screenFlash.enabled = true;
			screenFlash.alpha = 1f;
		}
	}

	void SoftUpdate(GameObject dispatcher)
	{
		UpdateShake();
		UpdateFlash();
	}

	void SoftPause(GameObject dispatcher)
	{
		if (shakeWhilePaused)
		{
			UpdateShake();
		}
		UpdateFlash();
	}

	void UpdateShake()
	{
		if (!isShaking)
		{
			return;
		}
		shakeTime += Time.deltaTime;
		if (shakeTime < shakeDelay)
		{
			return;
		}
		float t = shakeDuration > 0f ? (shakeTime - shakeDelay) / shakeDuration : 1f;
		if (t >= 1f)
		{
			StopShake();
			return;
		}
		//	Back and forth, a side each frame.
		Vector3 amount = Vector3.Lerp(shakeAmount, shakeEndAmount, t);
		Vector3 newOffset = shakeOffset.x > 0f || shakeOffset.y > 0f || shakeOffset.z > 0f ? -amount : amount;
		main.transform.position += newOffset - shakeOffset;
		shakeOffset = newOffset;
	}

	void StopShake()
	{
		if (main != null)
		{
			main.transform.position -= shakeOffset;
		}
		shakeOffset = Vector3.zero;
		isShaking = false;
	}

	void UpdateFlash()
	{
		if (screenFlash == null || !screenFlash.enabled)
		{
			return;
		}
		flashTime += Time.deltaTime;
		if (flashTime >= flashDuration)
		{
			screenFlash.alpha = 0f;
			screenFlash.enabled = false;
		}
		else
		{
			screenFlash.alpha = 1f - flashTime / flashDuration;
		}
	}
}
