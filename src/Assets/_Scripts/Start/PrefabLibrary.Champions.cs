using UnityEngine;

//	The playable champions and skins beside Blitzcrank, and their own effects, that PrefabManager pools, each by its name.
public static partial class PrefabLibrary
{
	static GameObject BuildChampionPrefab(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
