/*
 * Holds the player's life count and a hit-immunity flag for a run. Setup waits for the first early
 * soft update, which sets lives from ChampionManager's player name and calls LivesUIManager.Init.
 * The component then disables itself, so lives are set once per enable. LoseLife is the path here
 * that lowers lives, ends the game at zero and picks which sound to play.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
	private static HealthManager mInstance = null;
	public static HealthManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	private int _lives = 0;
	public int lives
	{
		get
		{
			return _lives;
		}
		set
		{
			_lives = value;
		}
	}

	public bool canBeHit = true;
	
	void Awake()
	{
		mInstance = this;
	}
	
	void OnEnable()
	{
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable() 
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Runs once: disabling calls OnDisable, which unregisters this handler.
	/// </summary>
	void SoftUpdate(GameObject e)
	{
		Initialize();
		enabled = false;
	}
	
	void Initialize()
	{
		canBeHit = true;

		lives = ChampionManager.instance.player.name.Contains("urf") ? Constants.instance.MAX_LIVES : Constants.instance.STARTING_LIVES;
		
		LivesUIManager.instance.Init();
	}
	
	//	Called by PoroGameObjectBehavior when lane's caught all poros.
	public void LoseLife(bool chooseNewSound = true, bool blink = false)
	{
		// While canBeHit is false, every call is ignored. Only a blinking hit clears the flag
		// here, and Initialize sets it back to true.
		if(canBeHit)
		{
			lives --;
			
			PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Sad, Enums.ExpressionPriority.MissedPoro, 2.0f, false);
			
			// Gates both choosing and playing the Baron sound, so a new one never starts while any
			// of the three is still playing.
			bool canChooseNewSound = !BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_SOUND) &&
				!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_LONG_SOUND) &&
					!BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_LONG_BURP_SOUND);
			
			string newSound = Constants.instance.BARON_EATING_PORO_SOUND;
			
			// At zero lives the roll is skipped, so the short sound plays if the gate allows it.
			if(lives <= 0) 
			{
				lives = 0;
				
				//	Game Over
				EndGameBehavior.instance.enabled = true;
			}
			else if(chooseNewSound && canChooseNewSound)
			{
				// The int overload excludes the max, so roll runs from 0 to 100. Out of 101
				// values, 40 keep the short sound, 30 pick the long one and 31 the burp.
				int roll = Random.Range(0, 101);
				
				if(roll < 40)
				{
					//	Play eating poro sound	
				}
				else if(roll < 70)
				{
					newSound = Constants.instance.BARON_EATING_PORO_LONG_SOUND;
				}
				else
				{
					newSound = Constants.instance.BARON_EATING_PORO_LONG_BURP_SOUND;
				}
			}
			
			if(blink)
			{
				canBeHit = false;
				PlayerAnimationController.instance.PlayBlinkingAnimation(0.0f, false);
			}
			
			EventManager.instance.QueueEvent(new PlayerLostLifeEvent());
			BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_LIFE_LOST_SOUND, 2.0f);
			
			if(canChooseNewSound)
			{
				BPRSoundManager.instance.PlaySound(newSound, 1.0f);
			}
		}
	}
}
