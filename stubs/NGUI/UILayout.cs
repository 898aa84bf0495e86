// Stand-in for NGUI (see README.md): its scroll views, grids, centring and wrapping lay out and move transforms as NGUI does, at once rather than by springs; nothing is drawn or dragged.
using System;
using System.Collections.Generic;
using UnityEngine;

// Holds the scroll bar and the drag notifications that the game listens to; with nothing dragged here, nothing raises them.
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIScrollBar verticalScrollBar;

	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	public OnDragNotification onScrollWheelStarted;
}

// Lays its children out in cells, row by row (Horizontal) or column by column (Vertical), maxPerLine to a line (0: one line);
// hidden children are skipped and, when sorted, children go by name.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;

	protected void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform t = trans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		if (sorted)
		{
			StableSort(children, delegate(Transform a, Transform b) { return string.Compare(a.name, b.name, StringComparison.InvariantCulture); });
		}

		int x = 0;
		int y = 0;
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			float depth = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
			{
				t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
			}
			else
			{
				t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, depth);
			}
			x++;
			if (maxPerLine > 0 && x >= maxPerLine)
			{
				x = 0;
				y++;
			}
		}
	}

	// Insertion sort: children that compare equal keep their order.
	internal static void StableSort(List<Transform> list, Comparison<Transform> compare)
	{
		for (int i = 1; i < list.Count; i++)
		{
			Transform item = list[i];
			int j = i - 1;
			while (j >= 0 && compare(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}
}

// Centres the scroll view above it on one of this object's children: the panel moves so that the child sits at the
// centre of its view (along the directions the scroll view moves in), and the clip offset follows, as NGUI's spring ends up.
public class UICenterOnChild : MonoBehaviour
{
	private UIScrollView mScrollView;
	private GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	protected void Start()
	{
		Recenter();
	}

	// Centres on the active child nearest the centre of the view.
	public void Recenter()
	{
		if (!FindScrollView())
		{
			return;
		}
		Transform panelTrans = mScrollView.transform;
		Vector3 center = ViewCenter();
		Transform trans = transform;
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 offset = panelTrans.InverseTransformPoint(t.position) - center;
			float sqrDist = offset.x * offset.x + offset.y * offset.y + offset.z * offset.z;
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}
		if (closest != null)
		{
			CenterOn(closest);
		}
	}

	public void CenterOn(Transform target)
	{
		if (target == null || !FindScrollView())
		{
			mCenteredObject = null;
			return;
		}
		mCenteredObject = target.gameObject;

		Transform panelTrans = mScrollView.transform;
		Vector3 offset = panelTrans.InverseTransformPoint(target.position) - ViewCenter();
		if (mScrollView.movement == UIScrollView.Movement.Vertical)
		{
			offset.x = 0f;
		}
		if (mScrollView.movement == UIScrollView.Movement.Horizontal)
		{
			offset.y = 0f;
		}
		offset.z = 0f;

		panelTrans.localPosition = panelTrans.localPosition - offset;
		UIPanel panel = mScrollView.GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = new Vector2(panel.clipOffset.x + offset.x, panel.clipOffset.y + offset.y);
		}
	}

	// The centre of the view in the panel's space: where the clip offset has scrolled it to.
	private Vector3 ViewCenter()
	{
		UIPanel panel = mScrollView.GetComponent<UIPanel>();
		if (panel == null)
		{
			return Vector3.zero;
		}
		return new Vector3(panel.clipOffset.x, panel.clipOffset.y, 0f);
	}

	private bool FindScrollView()
	{
		if (mScrollView == null)
		{
			for (Transform t = transform; t != null && mScrollView == null; t = t.parent)
			{
				mScrollView = t.GetComponent<UIScrollView>();
			}
		}
		return mScrollView != null;
	}
}

// Lines its children up itemSize apart along the scroll view's direction, in the order of their positions, when it starts.
// NGUI then keeps moving the children that scroll out of view to the other end; with nothing dragged here it does not.
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	protected void Start()
	{
		SortBasedOnScrollMovement();
	}

	private void SortBasedOnScrollMovement()
	{
		bool horizontal = true;
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIScrollView scroll = t.GetComponent<UIScrollView>();
			if (scroll != null)
			{
				horizontal = scroll.movement == UIScrollView.Movement.Horizontal;
				break;
			}
		}

		List<Transform> children = new List<Transform>();
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; i++)
		{
			children.Add(trans.GetChild(i));
		}
		if (horizontal)
		{
			UIGrid.StableSort(children, delegate(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); });
		}
		else
		{
			UIGrid.StableSort(children, delegate(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); });
		}

		for (int i = 0; i < children.Count; i++)
		{
			children[i].localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}
}
