using UnityEngine;

//	The menu prefabs that PrefabManager pools, each by its name.
public static partial class PrefabLibrary
{
	static GameObject BuildMenuPrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
