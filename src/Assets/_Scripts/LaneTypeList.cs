//	The objects a lane spawns, in turn (a list of its own, as the Inspector keeps no arrays of arrays).
[System.Serializable]
public class LaneTypeList
{
	public Enums.SpawnableObjects[] types = new Enums.SpawnableObjects[] {};

	public Enums.SpawnableObjects this[int index]
	{
		get { return types[index]; }
		set { types[index] = value; }
	}

	public int Length
	{
		get { return types.Length; }
	}
}
