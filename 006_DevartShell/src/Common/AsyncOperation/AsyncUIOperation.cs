using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Shell.Common.AsyncOperation
{
	/// <summary>
	/// An operation whose DoWork runs on a worker thread. Failed and Done are raised through
	/// ServiceManager.SyncInvoke, on the UI thread where there is one; Done comes last, also after a
	/// failure or a cancel. IsDone is false only while a run is under way.
	/// </summary>
	public abstract class AsyncUIOperation : IAsyncOperation, IDisposable
	{
		protected string name;
		private volatile bool cancelRequested;
		private volatile bool isDone = true;
		private bool hasCompleted;
		private Task task;

		public event EventHandler<AsyncExceptionEventArgs> Failed;

		public event EventHandler<AsyncOperationEventArgs> Done;

		public string Name
		{
			get { return name; }
		}

		public bool CancelRequested
		{
			get { return cancelRequested; }
		}

		public bool IsDone
		{
			get { return isDone; }
		}

		/// <summary>
		/// True when DoWork returned without an exception.
		/// </summary>
		public bool HasCompleted
		{
			get { return hasCompleted; }
		}

		public string StatusText { get; set; }

		/// <summary>
		/// Starts the work; with wait true, returns once it is over.
		/// </summary>
		public void Start (bool wait)
		{
			isDone = false;
			cancelRequested = false;
			task = Task.Factory.StartNew(Run, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
			if (wait)
			{
				task.Wait();
			}
		}

		/// <summary>
		/// Waits until the operation is over; false when the timeout passed first.
		/// </summary>
		public bool Wait (int millisecondsTimeout = Timeout.Infinite)
		{
			return task == null || task.Wait(millisecondsTimeout);
		}

		public void Cancel ()
		{
			if (isDone || cancelRequested)
			{
				return;
			}
			cancelRequested = true;
			DoCancel();
		}

		protected abstract void DoWork ();

		protected virtual void DoCancel ()
		{
		}

		public virtual void Dispose ()
		{
		}

		private void Run ()
		{
			try
			{
				DoWork();
				hasCompleted = true;
			}
			catch (Exception ex)
			{
				Raise(Failed, new AsyncExceptionEventArgs(this, ex));
			}
			finally
			{
				isDone = true;
				Raise(Done, new AsyncOperationEventArgs(this));
			}
		}

		private void Raise<TArgs> (EventHandler<TArgs> handler, TArgs args)
		{
			if (handler != null)
			{
				ServiceManager.SyncInvoke.Invoke(handler, new object[] { this, args });
			}
		}
	}
}
