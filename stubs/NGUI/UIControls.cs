// Stand-in for NGUI (see README.md): its buttons, toggles, sliders and sprite animations hold their state and set the colour and sprite name of their widgets as NGUI does; nothing is drawn or clicked.
using System.Collections.Generic;
using UnityEngine;

// A button colours its target widget (its own object's by default) by state and, when that widget is a sprite, gives it the state's sprite.
// isEnabled switches its collider too, as in NGUI, so clicks no longer reach it. A click runs its onClick delegates (set in the Inspector), as in NGUI.
public class UIButton : MonoBehaviour
{
	private enum State
	{
		Normal,
		Disabled,
	}

	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField]
	private bool mIsEnabled = true;

	// As in NGUI, the default colour is the widget's colour when the button first looks at it.
	private bool mInitDone = false;
	private Color mDefaultColor = Color.white;
	private UIWidget mWidget;

	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
			UpdateColor(true);
		}
	}

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (isEnabled != value)
			{
				mIsEnabled = value;
				EnableCollider(gameObject, value);
				UpdateColor(true);
			}
		}
	}

	protected void OnEnable()
	{
		UpdateColor(true);
	}

	protected void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}

	// Gives the target widget the colour (and sprite) of the button's state at once; NGUI fades to it unless instant.
	public void UpdateColor(bool instant)
	{
		Init();
		State state = isEnabled ? State.Normal : State.Disabled;
		if (mWidget != null)
		{
			mWidget.color = state == State.Normal ? mDefaultColor : disabledColor;
		}
		SetSprite(state == State.Normal ? normalSprite : disabledSprite);
	}

	private void Init()
	{
		if (mInitDone)
		{
			return;
		}
		mInitDone = true;
		if (tweenTarget == null)
		{
			tweenTarget = gameObject;
		}
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null)
		{
			mDefaultColor = mWidget.color;
		}
		UISprite sprite = mWidget as UISprite;
		if (sprite != null && string.IsNullOrEmpty(normalSprite))
		{
			normalSprite = sprite.spriteName;
		}
	}

	// NGUI's UICamera presses and clicks only an object whose collider is on.
	public static void EnableCollider(GameObject button, bool value)
	{
		Collider collider = button.GetComponent<Collider>();
		if (collider != null)
		{
			collider.enabled = value;
		}
	}

	private void SetSprite(string name)
	{
		UISprite sprite = mWidget as UISprite;
		if (sprite != null && !string.IsNullOrEmpty(name))
		{
			sprite.spriteName = name;
		}
	}
}

// Shows normalSprite on its target sprite (the first below it by default) while enabled, disabledSprite when not.
// isEnabled switches its collider too, as UIButton's does.
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField]
	private bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			if (mIsEnabled != value)
			{
				mIsEnabled = value;
				UIButton.EnableCollider(gameObject, value);
				UpdateImage();
			}
		}
	}

	protected void OnEnable()
	{
		UpdateImage();
	}

	private void UpdateImage()
	{
		if (target == null)
		{
			target = GetComponentInChildren<UISprite>();
		}
		string name = mIsEnabled ? normalSprite : disabledSprite;
		if (target != null && !string.IsNullOrEmpty(name))
		{
			target.spriteName = name;
		}
	}
}

// Toggles of the same non-zero group are exclusive: turning one on turns the others off, and one cannot be turned off directly.
// A click flips it; a change runs its onChange delegates (set in the Inspector), as in NGUI.
public class UIToggle : MonoBehaviour
{
	// The enabled toggles, among which a group is looked for.
	private static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (group == 0 || value)
			{
				Set(value);
			}
		}
	}

	protected void OnEnable()
	{
		list.Add(this);
	}

	protected void OnDisable()
	{
		list.Remove(this);
	}

	protected void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}

	private void Set(bool state)
	{
		if (mIsActive == state)
		{
			return;
		}
		if (group != 0 && state)
		{
			UIToggle[] toggles = list.ToArray();
			for (int i = 0; i < toggles.Length; i++)
			{
				if (toggles[i] != this && toggles[i] != null && toggles[i].group == group)
				{
					toggles[i].Set(false);
				}
			}
		}
		mIsActive = state;
		UIToggle previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField]
	protected float mValue = 1f;

	// From 0 to 1.
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIScrollBar : UISlider
{
}

// Steps its sprite through the frames at fps, on unscaled time as NGUI does. NGUI finds the frames in the atlas
// by the sprite-name prefix; there being no atlas here, they are held as a list of sprite names.
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField]
	protected int mFPS = 30;
	[SerializeField]
	protected bool mLoop = true;
	[SerializeField]
	protected List<string> mSpriteNames = new List<string>();

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;

	protected void Start()
	{
		mSprite = GetComponent<UISprite>();
	}

	protected void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
		{
			return;
		}
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / mFPS;
		if (rate < mDelta)
		{
			mDelta = rate > 0f ? mDelta - rate : 0f;
			mIndex++;
			if (mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			if (mActive)
			{
				ShowFrame();
			}
		}
	}

	// Back to the first frame, playing again.
	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		ShowFrame();
	}

	private void ShowFrame()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		if (mSprite != null && mIndex < mSpriteNames.Count)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
		}
	}
}
