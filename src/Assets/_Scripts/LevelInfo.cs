//	One area's run (set in the Inspector, on LaneManager): the objects the lanes spawn and where each lane starts in
//	that list, the rows to clear before the boss comes, and the special objects (an under construction sign, Twitch's
//	manholes) spawned in a lane (-1: any lane) from one cleared row to another (-1: to the end).
[System.Serializable]
public class LevelInfo
{
	public LaneTypeList laneTypes = new LaneTypeList();
	public int[] startIndices = new int[5];
	public int rowsToClear;

	public Enums.SpecialSpawnableObjects[] specialSpawns = new Enums.SpecialSpawnableObjects[] {};
	public int[] specialSpawnLanes = new int[] {};
	public int[] specialSpawnStartRows = new int[] {};
	public int[] specialSpawnEndRows = new int[] {};

	//	Which special objects have come this game (LaneManager resets them).
	[System.NonSerialized]
	public bool[] hasSpawnedSpecialSpawn = new bool[] {};
}
