// Stand-in for NGUI (see README.md): its rects, widgets, labels, sprites and panels hold their state (colour, alpha, size, depth, text, sprite name, anchors) and draw nothing.
using UnityEngine;

// What widgets and panels share: an alpha and the four anchors of the rectangle.
public abstract class UIRect : MonoBehaviour
{
	// One side of the rectangle, anchored to a point of a target (NGUI keeps it; nothing here moves the side).
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// NGUI keeps a widget at least 2 pixels wide and high.
	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}
}

public class UILabel : UIWidget
{
	[SerializeField]
	private string mText = "";
	[SerializeField]
	private int mFontSize = 16;
	[SerializeField]
	private Color mEffectColor = Color.black;

	// Null reads back as the empty string, as in NGUI.
	public string text
	{
		get { return mText; }
		set { mText = value == null ? "" : value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Clamp(value, 0, 256); }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField]
	private string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UIPanel : UIRect
{
	[SerializeField]
	private float mAlpha = 1f;
	[SerializeField]
	private Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// How far the clipped view has been scrolled, in the panel's space; moving the panel moves it the other way.
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}
