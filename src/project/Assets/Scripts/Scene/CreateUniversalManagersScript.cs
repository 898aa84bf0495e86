/*
 * Bootstraps a scene by creating any missing named panel and manager objects from prefabs. It then
 * waits in Update until the manager singletons exist and initializes each one once. After the
 * prefab, sound and save-data managers have started, analytics has a value and the splash screens
 * finish, it stops polling. It then starts the transition in, and when that finishes it enables
 * the preloader's check to load the game. The component disables itself right away when the
 * managers already existed, or when it created them outside the preloader screen.
 */
using UnityEngine;

public class CreateUniversalManagersScript : MonoBehaviour
{
	public GameObject universalManagersPrefab;
	public GameObject notificationCardPrefab;
	public GameObject debugPanelPrefab;
	public GameObject transitionPanelPrefab;
	
	private bool hasStartedPrefabs;
	private bool hasStartedSounds;
	private bool hasStartedSaveData;
	
	private SplashScreenTransitionBehavior splashScreenTransition;
	
	private float currentTime;
	
	private void Awake () 
	{
		Transform panels = GameObject.Find("UI Root").transform.Find("Camera");
		
		GameObject notification = GameObject.Find("Notification Card Panel");
		
		// Objects are looked up by name, so each is created under that exact name to keep it from
		// being duplicated later.
		if (notification == null) 
		{
			GameObject not = Instantiate(notificationCardPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			not.name = "Notification Card Panel";
			not.transform.parent = panels;
			not.transform.localScale = Vector3.one;
			not.transform.localPosition = new Vector3(0, 0, -50f);
		}
		
		GameObject debugPanel = GameObject.Find("Debug Panel");
		
		if (debugPanel == null) 
		{
			GameObject obj = Instantiate(debugPanelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.name = "Debug Panel";
			obj.transform.parent = panels;
			obj.transform.localScale = Vector3.one;
		}
		
		GameObject transition = GameObject.Find("Transition Panel");
		
		if (transition == null) 
		{
			GameObject trans = Instantiate(transitionPanelPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			trans.name = "Transition Panel";
		}
		
		GameObject managers = GameObject.Find("_UniversalManagers");
		
		if (managers == null) 
		{
			GameObject man = Instantiate(universalManagersPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			man.name = "_UniversalManagers";
			
			// Only the preloader screen keeps this component enabled to run the startup sequence
			// below.
			if (ScreenManager.instance.currentLevelIndex == Constants.instance.PRELOADER_SCREEN_INDEX) 
			{
				GetComponent<ExpansionFileManager>().enabled = true;
			}
			else 
			{
				this.enabled = false;
			}
		}
		else 
		{
			this.enabled = false;
		}
	}
	
	private void Start () 
	{
		splashScreenTransition = GameObject.Find("Splashscreens").GetComponent<SplashScreenTransitionBehavior>();
	}
	
	private void OnEnable () 
	{
		hasStartedPrefabs = false;
		hasStartedSounds = false;
		hasStartedSaveData = false;
		
		currentTime = 0;
	}
	
	private void Update () 
	{
		currentTime += Time.deltaTime;
		
		// Each singleton is polled every frame until it exists, and its flag makes sure its
		// initializer runs only once.
		if (PrefabManager.instance != null && !hasStartedPrefabs) 
		{
			hasStartedPrefabs = true;
			PrefabManager.instance.Initialize();
		}
		
		if (BPRSoundManager.instance != null && !hasStartedSounds) 
		{
			hasStartedSounds = true;
			BPRSoundManager.instance.InitializeDictionaries();
		}
		
		if (SaveDataManager.instance != null && !hasStartedSaveData) 
		{
			hasStartedSaveData = true;
			SaveDataManager.instance.LoadSaveData(true, true);
		}
		
		if (hasStartedPrefabs && hasStartedSounds && hasStartedSaveData && 
			AnalyticsManager.instance.hasSetValue && splashScreenTransition.isComplete && 
			ScreenManager.instance != null) 
		{
			// Disabling first stops Update from repeating the transition start on the next frame.
			this.enabled = false;
			ScreenManager.instance.transitionManager.OnTransitionInFinished += StartLoadingProcess;
			ScreenManager.instance.transitionManager.StartTransitionIn();
			SocialGamingManager.instance.Initialize();
		}
	}
	
	private void StartLoadingProcess () 
	{
		// The handler unsubscribes itself, so the load step runs only once per transition.
		ScreenManager.instance.transitionManager.OnTransitionInFinished -= StartLoadingProcess;
		GetComponent<PreloaderCheckToLoadGameBehavior>().enabled = true;
	}
}
