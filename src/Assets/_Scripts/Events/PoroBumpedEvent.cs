using System.Collections.Generic;

//	A row of poros was bumped. Queued through EventManager.
public class PoroBumpedEvent : IEvent
{
	public int lane;
	public Enums.SpecialPoroType type;
	public List<int> IDs;

	public PoroBumpedEvent(int l_lane, Enums.SpecialPoroType l_type, List<int> l_IDs)
	{
		lane = l_lane;
		type = l_type;
		IDs = l_IDs;
	}

	public string GetName()
	{
		return "PoroBumpedEvent";
	}

	public object GetData()
	{
		return this;
	}
}
