//	A boss fight's lanes (set in the Inspector, on LaneManager): the objects the lanes spawn and where each lane starts in that list.
[System.Serializable]
public class BossInfo
{
	public LaneTypeList laneTypes = new LaneTypeList();
	public int[] startIndices = new int[5];
}
