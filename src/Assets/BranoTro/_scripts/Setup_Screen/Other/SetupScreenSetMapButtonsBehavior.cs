/*
 * Highlights the one map button that matches the chosen background area and passes that area to
 * the advance button. Awake stores the singleton reference, caches the eleven map button
 * components by exact child name, and finds the advance button anywhere in the scene, so SetArea
 * can only run after Awake. SetArea sets each button's frame highlight to whether hasArea is true
 * and that button's area matches, then hands the area to the bottom button and re-enables it
 * according to the window manager's showMap flag.
 */
using UnityEngine;

public class SetupScreenSetMapButtonsBehavior : MonoBehaviour
{
	// singleton
	private static SetupScreenSetMapButtonsBehavior mInstance;
	public static SetupScreenSetMapButtonsBehavior instance
	{
		get { return mInstance; }
	}

	// buttons
	private SetupScreenSetUpMapButtonBehavior summonersRiftButton,
											  piltoverButton,
											  gladeButton,
											  freljordButton,
											  bandleCityButton,
											  bilgewaterButton,
											  zaunButton,
											  voidButton,
											  twistedTreelineButton,
											  noxusButton,
											  shurimaButton;

	// misc
	private SetupScreenBottomButtonBehavior bottomButton;

	void Awake ()
	{
		// The singleton is assigned here, so the last instance to run Awake is the one callers
		// reach.
		mInstance = this;

		Transform root = transform;

		// Transform.Find returns null when no child has exactly this name, and the following
		// GetComponent call would then throw, so every child name must match the hierarchy.
		summonersRiftButton = root.Find ("SummonersRift").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		piltoverButton = root.Find ("Piltover").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		gladeButton = root.Find ("Glade").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		freljordButton = root.Find ("Freljord").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		bandleCityButton = root.Find ("BandleCity").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		bilgewaterButton = root.Find ("Bilgewater").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		zaunButton = root.Find ("Zaun").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		voidButton = root.Find ("Void").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		twistedTreelineButton = root.Find ("TwistedTreeline").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		noxusButton = root.Find ("Noxus").GetComponent<SetupScreenSetUpMapButtonBehavior> ();
		shurimaButton = root.Find ("Shurima").GetComponent<SetupScreenSetUpMapButtonBehavior> ();

		// GameObject.Find searches the whole scene and finds only active objects, so the advance
		// button must be active when this Awake runs.
		bottomButton = GameObject.Find ("advance button").GetComponent<SetupScreenBottomButtonBehavior> ();
	}

	public void SetArea (bool hasArea, Enums.BackgroundAreas selectedArea)
	{
		// Each button receives its own test. For example, SetArea(true, Zaun) highlights only
		// zaunButton, while hasArea false clears all eleven highlights whatever selectedArea
		// holds.
		summonersRiftButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.SummonersRift);
		piltoverButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Piltover);
		gladeButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Glade);
		freljordButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Freljord);
		bandleCityButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.BandleCity);
		bilgewaterButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Bilgewater);
		zaunButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Zaun);
		voidButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Void);
		twistedTreelineButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.TwistedTreeline);
		noxusButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Noxus);
		shurimaButton.SetFrameHighlighted (hasArea && selectedArea == Enums.BackgroundAreas.Shurima);
		
		// The area is stored even when hasArea is false, so the bottom button always holds the
		// last value passed in.
		bottomButton.selectedArea = selectedArea;
		bottomButton.SetButtonEnabled (SetupScreenWindowManager.showMap, true);
	}
}
