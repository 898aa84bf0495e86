//	A poro's armor was bumped off. Queued through EventManager.
public class ArmorBumpedOffEvent : IEvent
{
	public string GetName()
	{
		return "ArmorBumpedOffEvent";
	}

	public object GetData()
	{
		return null;
	}
}
