using UnityEngine;

//	The hearts on the game screen: one shown for each life the player has (HealthManager.lives), a heart gained or lost
//	blinking for a moment; and the guardian angel over the hearts when it brings the player back.
//	Lives in the game screen's scene.
public class LivesUIManager : MonoBehaviour
{
	private static LivesUIManager mInstance;
	public static LivesUIManager instance { get { return mInstance; } }

	//	As many as the player can have lives, left to right.
	public UISprite[] hearts;
	public GameObject guardianAngel;
	public float blinkTime = 1f;
	public float blinkInterval = 0.1f;
	public float guardianAngelTime = 2f;

	private int shownLives;
	private int blinkFrom;
	private int blinkTo;
	private float blinkTimeLeft;
	private float guardianAngelTimeLeft;

	public int maxLives
	{
		get { return Constants.instance.MAX_LIVES; }
	}

	void Awake()
	{
		mInstance = this;
		if (guardianAngel != null)
		{
			guardianAngel.SetActive(false);
		}
	}

	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftPause);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftPause);
	}

	//	At the start of a game: the player's lives, no blinking.
	public void Init()
	{
		blinkTimeLeft = 0f;
		UpdateUI(HealthManager.instance.lives, false, false);
	}

	//	Shows the lives; gained or lost: the hearts that changed blink.
	public void UpdateUI(int lives, bool gained, bool lost)
	{
		lives = Mathf.Clamp(lives, 0, hearts.Length);
		if (gained || lost)
		{
			blinkFrom = Mathf.Min(shownLives, lives);
			blinkTo = Mathf.Max(shownLives, lives);
			blinkTimeLeft = blinkTime;
		}
		shownLives = lives;
		ShowHearts(true);
	}

	public void PlayGuardianAngelSequence()
	{
		guardianAngelTimeLeft = guardianAngelTime;
		if (guardianAngel != null)
		{
			guardianAngel.SetActive(true);
		}
	}

	void SoftUpdate(GameObject dispatcher)
	{
		int lives = Mathf.Clamp(HealthManager.instance.lives, 0, hearts.Length);
		if (lives != shownLives)
		{
			UpdateUI(lives, lives > shownLives, lives < shownLives);
		}
		SoftPause(dispatcher);
	}

	//	The blinking and the angel go on while the game is paused for the revival.
	void SoftPause(GameObject dispatcher)
	{
		if (blinkTimeLeft > 0f)
		{
			blinkTimeLeft -= Time.deltaTime;
			ShowHearts(blinkTimeLeft <= 0f || ((int)(blinkTimeLeft / blinkInterval)) % 2 == 0);
		}
		if (guardianAngelTimeLeft > 0f)
		{
			guardianAngelTimeLeft -= Time.deltaTime;
			if (guardianAngelTimeLeft <= 0f && guardianAngel != null)
			{
				guardianAngel.SetActive(false);
			}
		}
	}

	//	changedShown: whether the blinking hearts are on in this blink.
	void ShowHearts(bool changedShown)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			bool blinking = blinkTimeLeft > 0f && i >= blinkFrom && i < blinkTo;
			hearts[i].enabled = blinking ? changedShown : i < shownLives;
		}
	}
}
