using UnityEngine;

public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabI(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
