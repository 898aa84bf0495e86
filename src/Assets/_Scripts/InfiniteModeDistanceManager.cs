using UnityEngine;

public class InfiniteModeDistanceManager : MonoBehaviour 
{
	private static InfiniteModeDistanceManager mInstance = null;
	public static InfiniteModeDistanceManager instance
	{
		get
		{
			return mInstance;
		}
	}

	//	Current lap champion is running; triggers background changes
	//	Beware:	Breakthroughs are counted towards lap count; this variable tracks total number of rows a champion runs on laptop / loading screen
	public int currentLap = 0;

	//	When the number of rows cleared exceeds a certain number, trigger next background change
	public int numRowsClearedAtBackgroundChange = 0;

	void Awake()
	{
		mInstance = this;
	}

	void OnEnable()
	{
		// The lap count restarts at 1, not 0, each time this component is enabled.
		currentLap = 1;
	}
}
