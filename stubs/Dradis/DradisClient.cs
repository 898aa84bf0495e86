// Stand-in for the Dradis analytics client (see README.md): builds events and sends nothing, as there is no analytics service here.
using System.Collections.Generic;

public static class DradisClient
{
	private class DradisEvent : IDradisEvent
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();

		public IDradisEvent Value(string key, int value) { values[key] = value; return this; }
		public IDradisEvent Value(string key, long value) { values[key] = value; return this; }
		public IDradisEvent Value(string key, bool value) { values[key] = value; return this; }
		public IDradisEvent Value(string key, float value) { values[key] = value; return this; }
		public IDradisEvent Value(string key, double value) { values[key] = value; return this; }
		public IDradisEvent Value(string key, object value) { values[key] = value; return this; }
		public IDradisEvent PersonalInfo(string key, object value) { return this; }

		public void Send()
		{
		}
	}

	public static IDradisEvent NewEvent(string name)
	{
		return new DradisEvent();
	}
}
