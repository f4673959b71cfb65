// Stand-in for DevExpress.Mvvm.IMessenger (DevExpress MVVM framework, not served).
using System;

namespace DevExpress.Mvvm
{
	public interface IMessenger
	{
		void Register<TMessage> (object recipient, Action<TMessage> action);

		void Unregister<TMessage> (object recipient);

		void Send<TMessage> (TMessage message);
	}
}
