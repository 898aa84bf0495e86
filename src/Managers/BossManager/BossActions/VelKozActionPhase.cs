/*
 * Wraps a serializable array of VelKozActions and exposes it like an array: the indexer, Length
 * and LongLength all go straight to that array.
 */
using System;
using Enums;

[System.Serializable]
public class VelKozActionPhase
{
	public Enums.VelKozActions[] actions = new Enums.VelKozActions[] {};
	
	public VelKozActions this[int index]
	{
		get { return actions[index]; }
		set { actions[index] = value; }
	}
	
	public int Length
	{
		get { return actions.Length; }
	}
	
	public long LongLength
	{
		get { return actions.LongLength; }
	}
	
	/// <summary>
	/// Linear scan; false when the array is empty.
	/// </summary>
	public bool Contains(Enums.VelKozActions action)
	{
		for(int i = 0; i < actions.Length; i++)
		{
			if(actions[i] == action) { return true; }
		}
		return false;
	}
}
