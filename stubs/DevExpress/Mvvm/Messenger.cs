// Stand-in for DevExpress.Mvvm.Messenger (DevExpress MVVM framework, not served): hands a message to every recipient
// registered for its type (or a base type of it), on the sender's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
	public class Messenger : IMessenger
	{
		private sealed class Registration
		{
			public object Recipient;
			public Type MessageType;
			public Action<object> Action;
		}

		private readonly List<Registration> registrations = new List<Registration>();

		public static IMessenger Default { get; set; } = new Messenger();

		public void Register<TMessage> (object recipient, Action<TMessage> action)
		{
			lock (registrations)
				registrations.Add(new Registration { Recipient = recipient, MessageType = typeof(TMessage), Action = m => action((TMessage)m) });
		}

		public void Unregister<TMessage> (object recipient)
		{
			lock (registrations)
				registrations.RemoveAll(r => r.Recipient == recipient && r.MessageType == typeof(TMessage));
		}

		public void Send<TMessage> (TMessage message)
		{
			Registration[] current;
			lock (registrations)
				current = registrations.Where(r => r.MessageType.IsInstanceOfType(message)).ToArray();
			foreach (Registration registration in current)
				registration.Action(message);
		}
	}
}
