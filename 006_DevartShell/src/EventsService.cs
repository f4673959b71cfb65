/*
 * Holds one shared instance per event type, created on first request under a lock so that
 * concurrent callers get the same object. It also keeps a map from event types to module types,
 * where a later MapModule replaces an earlier one and GetModule gives null for an unmapped type.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	public class EventsService : IEventsService
	{
		private readonly Dictionary<Type, object> events = new Dictionary<Type, object>();

		public TEvent GetEvent<TEvent> () where TEvent : new()
		{
			lock (events)
			{
				if (!events.TryGetValue(typeof(TEvent), out object value))
				{
					value = new TEvent();
					events.Add(typeof(TEvent), value);
				}
				return (TEvent)value;
			}
		}

		private readonly Dictionary<Type, Type> modules = new Dictionary<Type, Type>();

		public void MapModule<TEvent, TModule> ()
		{
			lock (modules)
				modules[typeof(TEvent)] = typeof(TModule);
		}

		public Type GetModule (Type eventType)
		{
			lock (modules)
				return modules.TryGetValue(eventType, out Type module) ? module : null;
		}
	}
}
