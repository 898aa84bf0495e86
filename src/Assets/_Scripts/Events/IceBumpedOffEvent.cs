//	A poro's ice was bumped off. Queued through EventManager.
public class IceBumpedOffEvent : IEvent
{
	public string GetName()
	{
		return "IceBumpedOffEvent";
	}

	public object GetData()
	{
		return null;
	}
}
