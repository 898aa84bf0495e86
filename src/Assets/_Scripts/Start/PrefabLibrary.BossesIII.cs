using UnityEngine;

public static partial class PrefabLibrary
{
	static GameObject BuildBossPrefabIII(string name)
	{
		switch (name)
		{
		}
		return null;
	}
}
