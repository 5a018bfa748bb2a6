using System;
using System.Collections.Generic;

/// <summary>
/// The ids that listeners register for.
/// </summary>
public enum EventID
{
	None
}

/// <summary>
/// One shared dispatcher: PostEvent hands its value to every callback registered for that id.
/// </summary>
public class EventDispatcher
{
	private static EventDispatcher instance;
	private readonly Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

	public static EventDispatcher Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new EventDispatcher();
			}
			return instance;
		}
	}

	public void RegisterListener(EventID eventID, Action<object> callback)
	{
		listeners.TryGetValue(eventID, out var callbacks);
		listeners[eventID] = callbacks + callback;
	}

	public void PostEvent(EventID eventID, object param)
	{
		if (listeners.TryGetValue(eventID, out var callbacks))
		{
			callbacks(param);
		}
	}
}
