using System;
using System.Collections.Generic;
using UnityEngine;

namespace EventFramework
{
	/// <summary>
	/// Hands posted events to the callbacks registered for them. It lives in the loaded scene, so
	/// the listeners of a scene that was left go with it.
	/// </summary>
	public class EventDispatcher : MonoBehaviour
	{
		private static EventDispatcher instance;

		private Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

		public static EventDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
				}
				return instance;
			}
		}

		public void RegisterListener(EventID eventID, Action<object> callback)
		{
			Action<object> registered;
			listeners.TryGetValue(eventID, out registered);
			listeners[eventID] = registered + callback;
		}

		public void PostEvent(EventID eventID, object param)
		{
			Action<object> registered;
			if (listeners.TryGetValue(eventID, out registered) && registered != null)
			{
				registered(param);
			}
		}
	}
}
