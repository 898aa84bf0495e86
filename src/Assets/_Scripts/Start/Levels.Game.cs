using UnityEngine;

//	The game screen's scene, and the popups of a run (pause, game over, victory).
public static partial class Levels
{
	static void BuildGamePopups(PopupCollection popups, Transform camera)
	{
	}

	static void BuildGameScreen()
	{
		MainCamera();
	}
}
