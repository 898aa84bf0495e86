using UnityEngine;

public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabII(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
