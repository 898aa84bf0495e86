/*
 * Counts poros caught in the current run across sixteen kinds, plus a persisted high score. Every
 * counter change also feeds a running nextLifePoros tally: each setter adds the difference between
 * the new and old count, so raising a count by one adds one and lowering it subtracts. Counters
 * are reset on enable and on each level load. The high score is read from SaveDataManager once in
 * Awake and written back on every set.
 */
using UnityEngine;

public class PoroManager : MonoBehaviour
{
	private static PoroManager mInstance = null;
	public static PoroManager instance
	{
		get
		{
			return mInstance;
		}
	}
	
	/// <summary>
	/// Grows or shrinks by the delta of every counter set below.
	/// </summary>
	public int nextLifePoros = 0;
	
	private int _whitePorosCaught = 0;
	private int _tanPorosCaught = 0;
	private int _brownPorosCaught = 0;
	private int _armoredPorosCaught = 0;
	private int _magePorosCaught = 0;
	private int _firePorosCaught = 0;
	private int _whiteGraffitiPorosCaught = 0;
	private int _tanGraffitiPorosCaught = 0;
	private int _brownGraffitiPorosCaught = 0;
	private int _ghostPorosCaught = 0;
	private int _piratePorosCaught = 0;
	private int _warMagePorosCaught = 0;
	private int _trapPorosCaught = 0;
	private int _fatPorosCaught = 0;
	private int _poisonPorosCaught = 0;
	private int _angelPorosCaught = 0;
	
	/// <summary>
	/// Reset along with the catch counters, but not added into numPorosCaught or nextLifePoros.
	/// </summary>
	public int numRowsBumped = 0;

	public int whitePorosCaught
	{
		get { return _whitePorosCaught; }
		set
		{
			// The delta is taken from the stored count: going from 4 to 5 adds 1 to nextLifePoros,
			// and setting 0 from 5 subtracts 5. The other fifteen setters follow the same rule.
			int numPorosCaught = value - _whitePorosCaught;
			nextLifePoros += numPorosCaught;
			_whitePorosCaught = value;
		}
	}
	
	public int tanPorosCaught
	{
		get { return _tanPorosCaught; }
		set
		{
			int numPorosCaught = value - _tanPorosCaught;
			nextLifePoros += numPorosCaught;
			_tanPorosCaught = value;
		}
	}
	
	public int brownPorosCaught
	{
		get { return _brownPorosCaught; }
		set
		{
			int numPorosCaught = value - _brownPorosCaught;
			nextLifePoros += numPorosCaught;
			_brownPorosCaught = value;
		}
	}
	
	public int armoredPorosCaught
	{
		get { return _armoredPorosCaught; }
		set
		{
			int numPorosCaught = value - _armoredPorosCaught;
			nextLifePoros += numPorosCaught;
			_armoredPorosCaught = value;
		}
	}
	
	public int magePorosCaught
	{
		get { return _magePorosCaught; }
		set
		{
			int numPorosCaught = value - _magePorosCaught;
			nextLifePoros += numPorosCaught;
			_magePorosCaught = value;
		}
	}
	
	public int firePorosCaught
	{
		get { return _firePorosCaught; }
		set
		{
			int numPorosCaught = value - _firePorosCaught;
			nextLifePoros += numPorosCaught;
			_firePorosCaught = value;
		}
	}
	
	public int whiteGraffitiPorosCaught
	{
		get { return _whiteGraffitiPorosCaught; }
		set
		{
			int numPorosCaught = value - _whiteGraffitiPorosCaught;
			nextLifePoros += numPorosCaught;
			_whiteGraffitiPorosCaught = value;
		}
	}
	
	public int tanGraffitiPorosCaught
	{
		get { return _tanGraffitiPorosCaught; }
		set
		{
			int numPorosCaught = value - _tanGraffitiPorosCaught;
			nextLifePoros += numPorosCaught;
			_tanGraffitiPorosCaught = value;
		}
	}
	
	public int brownGraffitiPorosCaught
	{
		get { return _brownGraffitiPorosCaught; }
		set
		{
			int numPorosCaught = value - _brownGraffitiPorosCaught;
			nextLifePoros += numPorosCaught;
			_brownGraffitiPorosCaught = value;
		}
	}
	
	public int ghostPorosCaught
	{
		get { return _ghostPorosCaught; }
		set
		{
			int numPorosCaught = value - _ghostPorosCaught;
			nextLifePoros += numPorosCaught;
			_ghostPorosCaught = value;
		}
	}
	
	public int piratePorosCaught
	{
		get { return _piratePorosCaught; }
		set
		{
			int numPorosCaught = value - _piratePorosCaught;
			nextLifePoros += numPorosCaught;
			_piratePorosCaught = value;
		}
	}
	
	public int warMagePorosCaught
	{
		get { return _warMagePorosCaught; }
		set
		{
			int numPorosCaught = value - _warMagePorosCaught;
			nextLifePoros += numPorosCaught;
			_warMagePorosCaught = value;
		}
	}
	
	public int trapPorosCaught
	{
		get { return _trapPorosCaught; }
		set
		{
			int numPorosCaught = value - _trapPorosCaught;
			nextLifePoros += numPorosCaught;
			_trapPorosCaught = value;
		}
	}
	
	public int fatPorosCaught
	{
		get { return _fatPorosCaught; }
		set
		{
			int numPorosCaught = value - _fatPorosCaught;
			nextLifePoros += numPorosCaught;
			_fatPorosCaught = value;
		}
	}
	
	public int poisonPorosCaught
	{
		get { return _poisonPorosCaught; }
		set
		{
			int numPorosCaught = value - _poisonPorosCaught;
			nextLifePoros += numPorosCaught;
			_poisonPorosCaught = value;
		}
	}
	
	public int angelPorosCaught
	{
		get { return _angelPorosCaught; }
		set
		{
			int numPorosCaught = value - _angelPorosCaught;
			nextLifePoros += numPorosCaught;
			_angelPorosCaught = value;
		}
	}

	/// <summary>
	/// Recomputed on each read as the sum of all sixteen counters; it is never stored.
	/// </summary>
	public int numPorosCaught
	{
		get
		{
			return whitePorosCaught 
				+ tanPorosCaught 
					+ brownPorosCaught 
					+ armoredPorosCaught 
					+ magePorosCaught 
					+ firePorosCaught 
					+ whiteGraffitiPorosCaught 
					+ tanGraffitiPorosCaught 
					+ brownGraffitiPorosCaught 
					+ ghostPorosCaught 
					+ piratePorosCaught 
					+ warMagePorosCaught 
					+ trapPorosCaught 
					+ fatPorosCaught 
					+ poisonPorosCaught 
					+ angelPorosCaught;
		}
	}

	private int _highScore = 0;
	public int highScore
	{
		get
		{
			return _highScore;
		}
		set
		{
			// Saves on every set, even when the value is unchanged or lower than the stored one.
			_highScore = value;
			
			SaveDataManager.instance.SetInt(Constants.instance.HIGH_SCORE_KEY, _highScore, false, true);
		}
	}

	void Awake()
	{
		mInstance = this;
		// Written to the field, not the property, so loading does not save straight back; 0 is
		// passed as the fallback.
		_highScore = SaveDataManager.instance.GetInt(Constants.instance.HIGH_SCORE_KEY, 0);
	}

	void OnEnable()
	{
		// Runs on every enable and on each level load, so counts do not carry between runs.
		Initialize();
	}

	void OnLevelWasLoaded (int level)
	{
		Initialize();
	}

	void Initialize()
	{
		nextLifePoros = 0;
		
		whitePorosCaught = 0;
		tanPorosCaught = 0;
		brownPorosCaught = 0;
		armoredPorosCaught = 0;
		magePorosCaught = 0;
		firePorosCaught = 0;
		whiteGraffitiPorosCaught = 0;
		tanGraffitiPorosCaught = 0;
		brownGraffitiPorosCaught = 0;
		ghostPorosCaught = 0;
		piratePorosCaught = 0;
		warMagePorosCaught = 0;
		trapPorosCaught = 0;
		fatPorosCaught = 0;
		poisonPorosCaught = 0;
		angelPorosCaught = 0;
		// Needed again because zeroing the counters through their setters subtracted each old
		// count. For example, 12 caught leaves nextLifePoros at -12 before this line.
		nextLifePoros = 0;
		
		numRowsBumped = 0;
	}
}
