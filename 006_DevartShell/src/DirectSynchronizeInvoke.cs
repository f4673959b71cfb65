using System;
using System.ComponentModel;

namespace Devart.Shell
{
	/// <summary>
	/// Runs each call at once on the caller's thread: the synchronizer where no window owns a UI thread.
	/// </summary>
	internal class DirectSynchronizeInvoke : ISynchronizeInvoke
	{
		private readonly object gate = new object();

		public bool InvokeRequired
		{
			get { return false; }
		}

		public IAsyncResult BeginInvoke (Delegate method, object[] args)
		{
			throw new NotSupportedException();
		}

		public object EndInvoke (IAsyncResult result)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Calls are serialised, as they would be on one UI thread.
		/// </summary>
		public object Invoke (Delegate method, object[] args)
		{
			lock (gate)
			{
				return method.DynamicInvoke(args);
			}
		}
	}
}
