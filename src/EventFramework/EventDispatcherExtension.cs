/*
 * Lets any MonoBehaviour register listeners and post events through the shared EventDispatcher
 * instance. The behaviour itself is never passed on.
 */
using System;
using UnityEngine;

namespace EventFramework
{
	public static class EventDispatcherExtension
	{
		public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
		{
			EventDispatcher.Instance.RegisterListener(eventID, callback);
		}

		public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
		{
			EventDispatcher.Instance.PostEvent(eventID, param);
		}

		public static void PostEvent(this MonoBehaviour sender, EventID eventID)
		{
			EventDispatcher.Instance.PostEvent(eventID, null);
		}
	}
}
