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
	}
}
