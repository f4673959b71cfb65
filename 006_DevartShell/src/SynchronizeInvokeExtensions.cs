using System;
using System.ComponentModel;

namespace Devart.Shell
{
	public static class SynchronizeInvokeExtensions
	{
		/// <summary>
		/// Runs the action on the invoker's thread: at once where the caller is on it, else through Invoke (wait) or
		/// BeginInvoke.
		/// </summary>
		public static void InvokeIfRequired(this ISynchronizeInvoke invoker, Action action, bool wait)
		{
			if (!invoker.InvokeRequired)
				action();
			else if (wait)
				invoker.Invoke(action, null);
			else
				invoker.BeginInvoke(action, null);
		}

		/// <summary>
		/// The function's result, made on the invoker's thread.
		/// </summary>
		public static T InvokeIfRequired<T>(this ISynchronizeInvoke invoker, Func<T> function)
		{
			return invoker.InvokeRequired ? (T)invoker.Invoke(function, null) : function();
		}
	}
}
