using UnityEngine;

//	The special poros' and the obstacles' prefabs that PrefabManager pools, each by its name.
public static partial class PrefabLibrary
{
	static GameObject BuildPoroPrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
