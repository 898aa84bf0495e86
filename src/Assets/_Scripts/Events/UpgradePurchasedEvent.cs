//	An upgrade was bought. Queued through EventManager.
public class UpgradePurchasedEvent : IEvent
{
	public string GetName()
	{
		return "UpgradePurchasedEvent";
	}

	public object GetData()
	{
		return null;
	}
}
