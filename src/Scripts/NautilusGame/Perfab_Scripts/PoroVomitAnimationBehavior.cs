/*
 * Plays a vomit sprite's start clip, then detaches it and moves it along two animation curves
 * while dropping drip sprites into its lane. The start clip's completion callback records the
 * camera-relative start point and turns on movement; SoftUpdate, registered for FinalSoftUpdate,
 * then advances time along the curves. Once the sprite is past the camera, drips and glitter stop,
 * and after the glitter lifetime it disables itself, which also returns it to the vomit pool.
 */
using UnityEngine;

public class PoroVomitAnimationBehavior : MonoBehaviour
{
	/// <summary>
	/// Seconds over which both curves go from 0 to 1; later times read the curves past 1.
	/// </summary>
	public float timeToGoOffScreen;
	public AnimationCurve xPositionCurve;
	public AnimationCurve yPositionCurve;
	public int currentLane;
	public float minTimeBetweenDrips;
	public float maxTimeBetweenDrips;
	
	private Transform myTransform;
	private tk2dSprite sprite;
	private tk2dSpriteAnimator animator;
	private GameObjectPool vomitPool;
	private FollowTargetScript follow;
	/// <summary>
	/// Stays false until the start clip finishes, so SoftUpdate does nothing before then.
	/// </summary>
	private bool shouldMove;
	private float currentTime;
	private float originalXRelativeToCamera;
	private float originalYRelativeToCamera;
	private Transform cameraTransform;
	private Transform dripPoint;
	private float nextDripTime;
	private bool shouldMakeDrips;
	private GameObjectPool dripPool;
	private ParticleSystem glitter;
	/// <summary>
	/// Zero means no end time has been chosen yet.
	/// </summary>
	private float endTime;
	
	void Awake ()
	{
		myTransform = transform;
		sprite = myTransform.GetComponent<tk2dSprite>();
		animator = myTransform.GetComponent<tk2dSpriteAnimator>();
		vomitPool = PrefabManager.instance.ObjectPool("poroVomit");
		follow = GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		cameraTransform = Camera.main.transform;
		dripPoint = myTransform.FindChild("drip point");
		dripPool = PrefabManager.instance.ObjectPool("poroVomitDrip");
		glitter = myTransform.FindChild("glitter").GetComponent<ParticleSystem>();
	}
	
	void OnEnable ()
	{
		shouldMove = false;
		currentTime = 0;
		sprite.scale = new Vector3(1f, 1f, 1f);
		animator.Play("vomit_start");
		animator.AnimationCompleted += OnAnimationComplete;
		follow.enabled = false;
		nextDripTime = 0;
		shouldMakeDrips = false;
		glitter.enableEmission = true;
		endTime = 0;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}
	
	/// <summary>
	/// Removes itself on the first completion, frees the sprite from its parent and restarts the
	/// clock at zero.
	/// </summary>
	void OnAnimationComplete (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.Play("vomit_loop");
		animator.AnimationCompleted -= OnAnimationComplete;
		myTransform.parent = null;
		follow.enabled = true;
		shouldMove = true;
		currentTime = 0;
		originalXRelativeToCamera = myTransform.position.x - cameraTransform.position.x;
		originalYRelativeToCamera = myTransform.position.y;
		nextDripTime = Random.Range(minTimeBetweenDrips, maxTimeBetweenDrips);
		shouldMakeDrips = true;
	}
	
	void OnDisable ()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		vomitPool.Unspawn(gameObject);
	}
	
	void SoftUpdate (GameObject dispatcher)
	{
		if (shouldMove)
		{
			currentTime += Time.deltaTime;
			
			if (shouldMakeDrips && currentTime >= nextDripTime)
			{
				// The next time is added to the old target, not to the current time, so drip
				// spacing does not drift with frame length.
				nextDripTime += Random.Range(minTimeBetweenDrips, maxTimeBetweenDrips);
				GameObject drip = dripPool.Spawn(dripPoint.position, Quaternion.identity, default(Vector3), null);
				MoveToLaneBehavior move = drip.GetComponent<MoveToLaneBehavior>();
				move.currentLane = currentLane;
				move.enabled = true;
				// The integer Random.Range excludes its maximum, so sprite numbers 1 to 7 are
				// used.
				drip.GetComponent<tk2dSprite>().SetSprite("poro-vomit-bit-" + Random.Range(1, 8));
			}
			
			float percentX = currentTime / timeToGoOffScreen;
			// The path spans 3 units starting 0.15 right of the start point as the camera moves; a
			// curve value of 0.5 places it 1.5 units past minX.
			float minX = originalXRelativeToCamera + cameraTransform.position.x + 0.15f;
			float maxX = minX + 3;
			float xCurveValue = xPositionCurve.Evaluate(percentX);
			float newXRelativeToCamera = (maxX - minX) * xCurveValue;
			float newX = newXRelativeToCamera + minX;
			
			float percentY = currentTime / timeToGoOffScreen;
			float originalY = originalYRelativeToCamera;
			float yCurveValue = yPositionCurve.Evaluate(percentY);
			// The y curve is an offset from the start height with no camera term.
			float newY = originalY + yCurveValue;
			
			myTransform.position = new Vector3(newX, newY, myTransform.position.z);
			
			// Past 2 units right of the camera, drips stop; the end time is set once as the
			// current time plus the glitter lifetime, so existing particles can fade before the
			// object disables itself.
			if (newX > cameraTransform.position.x + 2f)
			{
				shouldMakeDrips = false;
				
				if (endTime == 0)
				{
					endTime = currentTime + glitter.startLifetime;
					glitter.enableEmission = false;
				}
				if (currentTime >= endTime) { enabled = false; }
			}
		}
	}
}
