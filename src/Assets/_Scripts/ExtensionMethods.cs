using UnityEngine;
using System.Collections.Generic;

//	Extension methods the scripts call on Unity and system types.
public static class ExtensionMethods
{
	//	The first descendant (depth first) with the given name, or null.
	public static Transform FindChildRecursive(this Transform transform, string name)
	{
		// Depth first: a match anywhere under an earlier child wins over a later direct child.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = child.FindChildRecursive(name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	//	The root of the transform's hierarchy (the transform itself if it has no parent).
	public static Transform FindUppermostParent(this Transform transform)
	{
		Transform t = transform;
		while (t.parent != null)
		{
			t = t.parent;
		}
		return t;
	}

	public static List<int> ShuffleIntList(this List<int> list)
	{
		return Shuffle(list);
	}

	public static List<float> ShuffleFloatList(this List<float> list)
	{
		return Shuffle(list);
	}

	//	Shuffles the list in place and returns it.
	public static List<T> Shuffle<T>(List<T> list)
	{
		// Random.Range on ints excludes its maximum, so i + 1 lets an item stay put; every order
		// is equally likely.
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
		return list;
	}

	//	The value rounded to the given number of decimals.
	public static float Round(this float value, int decimals)
	{
		// Halves round to even: 0.125f with 2 decimals gives 0.12. decimals outside 0..15 throws.
		return (float)System.Math.Round(value, decimals);
	}

	public static int Sum(this int[] array)
	{
		int sum = 0;
		for (int i = 0; i < array.Length; i++)
		{
			// Overflow wraps around without an error.
			sum += array[i];
		}
		return sum;
	}

	//	The index of the largest value (the first one if several are equal).
	public static int MaxIndex(this int[] array)
	{
		// An empty array gives 0.
		int index = 0;
		for (int i = 1; i < array.Length; i++)
		{
			if (array[i] > array[index])
			{
				index = i;
			}
		}
		return index;
	}
}
