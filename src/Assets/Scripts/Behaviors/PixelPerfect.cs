using UnityEngine;

//	Converts between world units and screen pixels for an orthographic camera.
public static class PixelPerfect
{
	public static float ToPixels(float units, Camera camera)
	{
		return units * Screen.height / (2f * camera.orthographicSize);
	}

	public static float ToUnityUnits(float pixels, Camera camera)
	{
		return pixels * 2f * camera.orthographicSize / Screen.height;
	}
}
