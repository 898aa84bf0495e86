using UnityEngine;

//	The boss prefabs that PrefabManager pools, each by its name.
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
