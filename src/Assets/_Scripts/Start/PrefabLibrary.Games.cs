using UnityEngine;

//	The game prefabs that PrefabManager pools, each by its name.
public static partial class PrefabLibrary
{
	static GameObject BuildGamePrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
