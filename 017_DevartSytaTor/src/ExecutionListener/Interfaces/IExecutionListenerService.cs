using System;

namespace Devart.SytaTor.ExecutionListener.Interfaces
{
	/// <summary>
	/// Hands the shell's execution events to its listeners, in the order they were registered.
	/// </summary>
	public interface IExecutionListenerService : IDisposable
	{
		void RegistrateListener(IExecutionListener listener);
	}
}
