using UnityEngine;
using System.Collections.Generic;

//	Events are queued with QueueEvent and handed, once a frame, to every handler listening to the event's name.
public class EventManager : MonoBehaviour
{
	public delegate bool EventHandler(IEvent evt);

	private class Listener
	{
		public object owner;
		public EventHandler handler;
	}

	private static EventManager mInstance;
	public static EventManager instance { get { return mInstance; } }

	private Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();
	private Queue<IEvent> queue = new Queue<IEvent>();

	void Awake()
	{
		mInstance = this;
	}

	public void AddListener(object owner, string eventName, EventHandler handler)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			list = new List<Listener>();
			listeners[eventName] = list;
		}
		Listener listener = new Listener();
		listener.owner = owner;
		listener.handler = handler;
		list.Add(listener);
	}

	public void DetachListener(object owner, string eventName, EventHandler handler)
	{
		List<Listener> list;
		if (listeners.TryGetValue(eventName, out list))
		{
			list.RemoveAll(delegate(Listener l) { return l.owner == owner && l.handler == handler; });
		}
	}

	public void QueueEvent(IEvent evt)
	{
		queue.Enqueue(evt);
	}

	//	Hands every queued event to its listeners; events queued while handling wait for the next frame.
	void Update()
	{
		int count = queue.Count;
		for (int i = 0; i < count; i++)
		{
			IEvent evt = queue.Dequeue();
			List<Listener> list;
			if (listeners.TryGetValue(evt.GetName(), out list))
			{
				foreach (Listener l in list.ToArray())
				{
					l.handler(evt);
				}
			}
		}
	}
}
