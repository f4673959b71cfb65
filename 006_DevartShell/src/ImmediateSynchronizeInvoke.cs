using System;
using System.ComponentModel;
using System.Threading;

namespace Devart.Shell
{
	/// <summary>
	/// Runs each call at once on the calling thread: the shell's notifications where no window owns a thread.
	/// </summary>
	public sealed class ImmediateSynchronizeInvoke : ISynchronizeInvoke
	{
		public static readonly ImmediateSynchronizeInvoke Instance = new ImmediateSynchronizeInvoke();

		private sealed class Result : IAsyncResult
		{
			public object AsyncState { get; set; }

			public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);

			public bool CompletedSynchronously
			{
				get { return true; }
			}

			public bool IsCompleted
			{
				get { return true; }
			}
		}

		public bool InvokeRequired
		{
			get { return false; }
		}

		public IAsyncResult BeginInvoke (Delegate method, object[] args)
		{
			return new Result { AsyncState = method.DynamicInvoke(args) };
		}

		public object EndInvoke (IAsyncResult result)
		{
			return result.AsyncState;
		}

		public object Invoke (Delegate method, object[] args)
		{
			return method.DynamicInvoke(args);
		}
	}
}
