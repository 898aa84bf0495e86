using UnityEngine;

//	One area's look (set in the Inspector, on BackgroundManager): its sky colours, its weather (each effect with its
//	colour and particle count; rain and snow take two of each), and how fast its extra top layer drifts (0: it doesn't).
[System.Serializable]
public class BackgroundInfo
{
	public Color topColor = Color.white;
	public Color midColor = Color.white;
	public Color bottomColor = Color.white;

	public Enums.WeatherEffects[] weatherEffects = new Enums.WeatherEffects[] {};
	public Color[] weatherColors = new Color[] {};
	public float[] weatherParticleCounts = new float[] {};

	public float topExtraParallaxFactor;
}
