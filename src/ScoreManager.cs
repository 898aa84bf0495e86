/*
 * Tracks the current score and the high score; every change to score also moves nextLifeScore by
 * the same amount, and every change to the high score is saved through SaveDataManager.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	private int _score;
	public int score {
		get { 
			return _score;
		}		
		set {
			// Only the difference is added, so raising the score from 100 to 150 adds 50 to
			// nextLifeScore.
			int scoreAdded = (value - _score);
			
			_score = value;
			nextLifeScore += scoreAdded;
		}
	}
	
	
	private int _highScore;
	public int highScore {
		get { 
			return _highScore;
		}	
		set {
			_highScore = value;
			SaveDataManager.instance.SetInt(Constants.instance.HIGH_SCORE_KEY, _highScore, false, false);
		}
	}
	
	public int nextLifeScore;
	
	void Awake () {
		
	}
	
	void OnEnable () {
		Initialize();
	}
	
	void OnLevelWasLoaded (int level) {
		Initialize();
	}
	
	void Initialize () {
		// Writes the field directly, so the reset does not pass through the setter and does not
		// change nextLifeScore.
		_score = 0;		
		nextLifeScore = 0;		
	}
}
