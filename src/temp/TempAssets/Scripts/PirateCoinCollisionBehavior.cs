/*
 * Implements a grabbable pirate coin that pays out gold after a poro hit box reaches it. The first
 * OnTriggerStay with a poro hit box only marks the coin activated. Later stays collect it once its
 * x is at most the hit box's x plus its BoxCollider size.x. Collection adds gold, shows a "+gold"
 * text effect near the player, spawns a coin pickup aimed at the gold magnet anchor, queues a
 * collected event carrying the coin's pirate ID, and unspawns the coin. The grab overrides only
 * attach it to the grab point and record the pull.
 */
using UnityEngine;

public class PirateCoinCollisionBehavior : GrabbableCollisionBehavior
{
	//	VARIABLES
	//*************************************************************************************
	public bool hasStartedSqueeze;
	public bool hasBeenPulled;
	
	private Transform myTransform;
	private GameObjectPool pool;
	
	private bool hasCollided;
	private bool hasActivated;
	private bool hasFinishedActivation;
	private float currentTime;
	
	private ShadowBehavior shadow;
	
	private Transform textEffectPanel;
	private Camera mainCamera;
	private Transform cameraTransform;
	
	//	FUNCTIONS
	//*************************************************************************************
	private void Awake()
	{
		myTransform = transform;
		// Pools are keyed by prefab name, so the "(Clone)" suffix is stripped. A null result makes
		// DestroySelf use Destroy instead.
		pool = PrefabManager.instance.ObjectPool( name.Replace( "(Clone)", string.Empty ) );
		
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
		hasCollided = false;
		hasActivated = false;
		
		shadow = GetComponent<ShadowBehavior>();
		
		// A GameObject named "Text Effect Panel" must exist when the coin wakes; the text effect
		// is parented to it.
		textEffectPanel = GameObject.Find( "Text Effect Panel" ).transform;
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
	}
	
	//	--------------------------------------------------------
	private void OnTriggerStay( Collider trig )
	{
		if( trig.name.Contains( "poro hit box" ) )
		{
			// Activation and collection happen on separate stays, so a coin is never collected on
			// the same step it activates.
			if( !hasActivated )
			{
				if( !hasCollided )
				{
					hasCollided = true;
					ActivatePowerup();
				}
			}
			else
			{
				// Example: a hit box at x 2.0 whose collider has size.x 0.5 collects the coin once
				// the coin's x is 2.5 or less.
				if( myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x )
				{
					DestroySelf();
				}
			}
		}
	}
	
	//	--------------------------------------------------------
	public override void PrepSqueeze( Transform grab )
	{
		if( !hasStartedSqueeze )
		{
			hasStartedSqueeze = true;
			
			shadow.followParent = false;
			shadow.followBlitz = true;
			
			myTransform.parent = grab;
			// The coin snaps onto the grab point, offset 0.01 on z.
			myTransform.localPosition = new Vector3( 0, 0, 0.01f );
		}
	}
	
	//	--------------------------------------------------------
	public override void SqueezeSelf()
	{

	}
	
	//	--------------------------------------------------------
	public override void PullSelf( bool fromPowerup = false )
	{
		hasBeenPulled = true;
	}
	
	//	--------------------------------------------------------
	private void DestroySelf()
	{
		myTransform.parent = null;
		CurrencyManager.instance.currentGold += Constants.instance.PIRATE_COIN_GOLD;
		
		// spawn text effect
		Transform textEffect = PrefabManager.instance.ObjectPool( "plusGoldNGUI" ).Spawn(
			Vector3.zero,
			Quaternion.identity,
			Vector3.zero,
			null
		).transform;
		textEffect.parent = textEffectPanel;
		// Places the text 0.5 right of and 0.15 above the player, converted to pixels. The x
		// offset is taken relative to the camera's x.
		textEffect.localPosition = new Vector3(
			PixelPerfect.ToPixels( ( ChampionManager.instance.playerTransform.position.x + 0.5f ) - cameraTransform.position.x, mainCamera ),
			PixelPerfect.ToPixels( ChampionManager.instance.playerTransform.position.y + 0.15f, mainCamera ),
			0
		);
		
		BonusTextEffectBehavior textEffectBehavior = textEffect.GetComponent<BonusTextEffectBehavior>();
		// Turning the component off and on again makes it run its enable again on a reused pooled
		// instance.
		textEffectBehavior.enabled = false;
		textEffectBehavior.enabled = true;
		
		UILabel text = textEffect.Find( "text" ).GetComponent<UILabel>();
		// Builds "+" followed by the formatted PIRATE_COIN_GOLD amount and the localized "gold"
		// text.
		text.text = string.Format( "+{0}{1}", new object[] { NumberFormatTool.FormattedNumber( Constants.instance.PIRATE_COIN_GOLD ), Localization.Get( "gold" ) } );
		
		// spawn pickup
		GameObject pickup = PrefabManager.instance.ObjectPool( "poroGrabCoin" ).Spawn(
			new Vector3(
				ChampionManager.instance.playerTransform.position.x + 0.25f,
				ChampionManager.instance.playerTransform.position.y,
				myTransform.position.z ) - CameraManager.instance.main.transform.position,
			Quaternion.identity,
			Vector3.zero,
			null
		);
		
		// The pickup starts at the player's position plus 0.25 on x, minus the camera position. It
		// is set to 3 coins with a 0.04 stagger and the gold magnet anchor before being enabled.
		PoroGrabCoinMagnetManagerBehavior m = pickup.GetComponent<PoroGrabCoinMagnetManagerBehavior>();
		m.numCoins = 3;
		m.timeBetweenStaggers = 0.04f;
		m.magnetPoint = CameraManager.instance.goldMagnetAnchor;
		m.enabled = true;
		
		// The coin must carry a PirateGoldIDBehavior that supplies the ID for the event.
		EventManager.instance.QueueEvent( new PirateGoldCollectedEvent( GetComponent<PirateGoldIDBehavior>().pirateID ) );
		
		if( pool != null )
		{
			pool.Unspawn( gameObject );
		}
		else
		{
			Destroy( gameObject );
		}
		
		PlayerAnimationController.instance.doorState = 3;
		
		// Cleared after unspawning so that a reused coin can be grabbed and pulled again.
		hasStartedSqueeze = false;
		hasBeenPulled = false;
		
		BPRSoundManager.instance.PlaySound( Constants.instance.PIRATE_GOLD_PICKUP_SOUND, 0.25f, null );
	}
	
	//	--------------------------------------------------------
	private void ActivatePowerup()
	{
		hasActivated = true;
	}
}
