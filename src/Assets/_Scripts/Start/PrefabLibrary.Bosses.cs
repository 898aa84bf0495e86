using UnityEngine;

//	The boss prefabs that PrefabManager pools, each by its name: the machinery and Singed, Jinx, Lulu and Lissandra (I),
//	Veigar, Gangplank, Twitch and Vel'Koz (II), Annie, Katarina and Baron Nashor (III).
public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefab(string name)
	{
		GameObject prefab = BuildBossPrefabI(name);
		if (prefab == null)
		{
			prefab = BuildBossPrefabII(name);
		}
		if (prefab == null)
		{
			prefab = BuildBossPrefabIII(name);
		}
		return prefab;
	}
}
