//	Something was bought in the shop. Queued through EventManager.
public class PurchasedEvent : IEvent
{
	public string GetName()
	{
		return "PurchasedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
