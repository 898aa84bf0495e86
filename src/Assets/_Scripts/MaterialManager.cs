using UnityEngine;

//	Holds the shared materials the scripts swap onto renderers.
public class MaterialManager : MonoBehaviour
{
	private static MaterialManager mInstance;
	public static MaterialManager instance { get { return mInstance; } }

	public Material armorBits;

	public Material warMageArmorBits;

	private void Awake()
	{
		mInstance = this;
	}
}
