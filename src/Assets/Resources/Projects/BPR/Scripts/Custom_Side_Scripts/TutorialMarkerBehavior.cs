/*
 * Fades a tutorial marker and its shadow in, keeps them faded by how close the player is
 * vertically, and fades them out and back into their pool after EndSelf. SoftUpdate picks one of
 * three phases each frame (fade in, distance fade or fade out) and applies the same alpha to both
 * sprites.
 */
using UnityEngine;

public class TutorialMarkerBehavior : MonoBehaviour
{
	public float timeToFadeIn;
	public float timeToFadeOut;
	public float distanceFromPlayerToStartAlphaTween;
	public float distanceFromPlayerToBeInvisible;

	private Transform myTransform;
	private Transform playerTransform;
	private tk2dSprite markerSprite;
	private tk2dSprite shadowSprite;
	private TweenRotation markerRotation;

	private bool isFadingIn;
	private float alpha;
	private GameObjectPool myPool;
	private bool isBeingDestroyed;
	private float currentTime;
	private float startAlpha;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		myTransform = transform;
		playerTransform = ChampionManager.instance.playerTransform;

		Transform markerTransform = myTransform.Find("marker");
		markerSprite = markerTransform.GetComponent<tk2dSprite>();
		shadowSprite = myTransform.Find("shadow").GetComponent<tk2dSprite>();
		markerRotation = markerTransform.GetComponent<TweenRotation>();
		// Finds its pool by the object name with the clone suffix removed, so the pool key must
		// match the prefab name.
		myPool = PrefabManager.instance.ObjectPool(myTransform.name.Replace("(Clone)", string.Empty));
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		isFadingIn = true;
		isBeingDestroyed = false;
		currentTime = 0;
		markerSprite.color = new Color(markerSprite.color.r, markerSprite.color.g, markerSprite.color.b, 0);
		shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, 0);

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// On Update, does all the fading stuff.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		alpha = 1;
		
		if (isFadingIn)
		{
			currentTime += Time.deltaTime;
			alpha = Mathf.Lerp(0, 1, currentTime / timeToFadeIn);
			
			// The exact comparison works because Mathf.Lerp clamps its factor, so alpha reaches 1
			// exactly once currentTime passes timeToFadeIn.
			if (alpha == 1)
			{
				isFadingIn = false;
			}
		}
		else if (!isBeingDestroyed)
		{
			float diff = Mathf.Abs(myTransform.position.y - playerTransform.position.y);
			if (diff < distanceFromPlayerToBeInvisible)
			{
				alpha = 0;
			}
			else if (diff > distanceFromPlayerToStartAlphaTween)
			{
				alpha = 1;
			}
			else
			{
				// Example: invisible within 1 and fully shown past 3; a vertical gap of 2 gives
				// alpha 0.5.
				alpha = Mathf.Lerp(0, 1, (diff - distanceFromPlayerToBeInvisible) / (distanceFromPlayerToStartAlphaTween - distanceFromPlayerToBeInvisible));
			}
		}
		else
		{
			currentTime += Time.deltaTime;
			alpha = Mathf.Lerp(startAlpha, 0, currentTime / timeToFadeOut);

			// Unspawns when the fade-out ends at 0, which takes timeToFadeOut whatever alpha it
			// started from.
			if (alpha <= 0)
			{
				myPool.Unspawn(gameObject);
			}
		}
		
		markerSprite.color = new Color(markerSprite.color.r, markerSprite.color.g, markerSprite.color.b, alpha);
		shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, alpha);
	}

	/// <summary>
	/// Resets the rotation.
	/// </summary>
	public void ResetRotation()
	{
		markerRotation.ResetToBeginning();
		markerRotation.PlayForward();
	}

	public void EndSelf()
	{
		isBeingDestroyed = true;
		currentTime = 0;
		// The fade-out starts from the alpha of the last frame, so a partly hidden marker does not
		// flash back to full before fading. It only begins once any fade-in has finished, since
		// that branch is checked first.
		startAlpha = alpha;
	}
}
