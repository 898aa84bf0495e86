/*
 * Draws when enabled, and then redraws on a late soft update only when radius, width or segments
 * differ from their values at the last draw. The colours come from currentStartColor and
 * currentEndColor, which Awake copies from the inspector colours, and they are applied only when
 * it draws.
 */
using UnityEngine;

//	Draws a ring of the given radius and width with its LineRenderer, in segments, from startColor to endColor.
public class CircleTool : MonoBehaviour
{
	public float radius;

	public float width;

	public int segments;

	public Color startColor = Color.white;

	public Color endColor = Color.white;

	[HideInInspector]
	public Color currentStartColor;

	[HideInInspector]
	public Color currentEndColor;

	[HideInInspector]
	public LineRenderer line;

	private float lastRadius;

	private float lastWidth;

	private int lastSegments;

	private void Awake()
	{
		line = GetComponent<LineRenderer>();
		currentStartColor = startColor;
		currentEndColor = endColor;
	}

	private void OnEnable()
	{
		Draw();
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		// Changing only the current colours starts no redraw; they show at the next change of size
		// or at the next enable.
		if (radius != lastRadius || width != lastWidth || segments != lastSegments)
		{
			Draw();
		}
	}

	private void Draw()
	{
		lastRadius = radius;
		lastWidth = width;
		lastSegments = segments;
		line.useWorldSpace = false;
		line.SetWidth(width, width);
		line.SetColors(currentStartColor, currentEndColor);
		// Segments + 1 points let the last point, at 2π, close the ring on the first: 4 segments
		// give points at 0, 90, 180, 270 and 360 degrees.
		line.SetVertexCount(segments + 1);
		for (int i = 0; i <= segments; i++)
		{
			// Max(segments, 1) keeps this from dividing by zero; with 0 segments there is a single
			// point at (radius, 0).
			float angle = 2f * Mathf.PI * i / Mathf.Max(segments, 1);
			line.SetPosition(i, new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f));
		}
	}
}
