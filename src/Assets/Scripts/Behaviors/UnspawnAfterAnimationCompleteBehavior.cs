using UnityEngine;

//	When enabled, plays its clip (if it has one) and, once its animator's clip completes,
//	puts its pooled object back into its PrefabManager pool.
public class UnspawnAfterAnimationCompleteBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);

	public event EventHandler OnUnspawn;

	public string clip;

	private tk2dSpriteAnimator animator;

	private GameObject pooledObject;

	private void Awake()
	{
		animator = GetComponent<tk2dSpriteAnimator>();
		Transform t = base.transform;
		while (t != null && !t.name.Contains("(Clone)"))
		{
			t = t.parent;
		}
		pooledObject = t != null ? t.gameObject : base.gameObject;
	}

	private void OnEnable()
	{
		animator.AnimationCompleted += OnAnimationComplete;
		if (!string.IsNullOrEmpty(clip))
		{
			animator.PlayFromFrame(clip, 0);
		}
	}

	private void OnDisable()
	{
		animator.AnimationCompleted -= OnAnimationComplete;
	}

	private void OnAnimationComplete(tk2dSpriteAnimator a, tk2dSpriteAnimationClip c)
	{
		base.enabled = false;
		if (this.OnUnspawn != null)
		{
			this.OnUnspawn(base.gameObject);
		}
		PrefabManager.instance.ObjectPool(pooledObject.name.Replace("(Clone)", string.Empty)).Unspawn(pooledObject);
	}
}
