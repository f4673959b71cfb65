using System;
using System.ComponentModel;

namespace Devart.Shell
{
	/// <summary>
	/// Runs an action on the thread of a synchronising object (the UI thread): at once when the caller is on it or there is
	/// none, else through Invoke (waiting) or BeginInvoke.
	/// </summary>
	public static class SynchronizeInvokeExtensions
	{
		public static void InvokeIfRequired (this ISynchronizeInvoke target, Action action, bool wait = true)
		{
			if (target == null || !target.InvokeRequired)
				action();
			else if (wait)
				target.Invoke(action, null);
			else
				target.BeginInvoke(action, null);
		}

		public static T InvokeIfRequired<T> (this ISynchronizeInvoke target, Func<T> func)
		{
			if (target == null || !target.InvokeRequired)
				return func();
			return (T)target.Invoke(func, null);
		}
	}
}
