using System;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Shell.Common.AsyncOperation
{
	/// <summary>
	/// An operation that runs its DoWork on a worker thread (Start) or on the caller's (Invoke). Failed and Done are
	/// raised through ServiceManager.SyncInvoke while RaiseEvents is set; Done comes last, also after a failure or a
	/// cancel. IsDone is false only while a run is under way.
	/// </summary>
	public abstract class AsyncOperation : IAsyncOperation, IDisposable
	{
		private volatile bool cancelRequested;
		private volatile bool running;
		private bool hasCompleted;
		private Thread jobThread;
		private Task task;

		public event EventHandler<AsyncExceptionEventArgs> Failed;

		public event EventHandler<AsyncOperationEventArgs> Done;

		/// <summary>
		/// False silences Failed and Done (and the events a derived operation raises through RaiseEvent).
		/// </summary>
		public bool RaiseEvents { get; set; } = true;

		public bool CancelRequested
		{
			get { return cancelRequested; }
		}

		public bool IsDone
		{
			get { return !running; }
		}

		/// <summary>
		/// True when the last run's DoWork returned without an exception.
		/// </summary>
		public bool HasCompleted
		{
			get { return hasCompleted; }
		}

		/// <summary>
		/// True from Start (or Invoke) until the run is over.
		/// </summary>
		public bool IsInStartThread
		{
			get { return running; }
		}

		/// <summary>
		/// True on the thread that runs DoWork.
		/// </summary>
		public bool IsInJobThread
		{
			get { return jobThread == Thread.CurrentThread; }
		}

		public string StatusText { get; set; }

		/// <summary>
		/// Starts the work on a worker thread; with wait true, returns once it is over.
		/// </summary>
		public void Start (bool wait)
		{
			if (running)
				throw new InvalidOperationException("The operation is already running.");
			BeginRun();
			task = Task.Factory.StartNew(Run, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
			if (wait)
				task.Wait();
		}

		/// <summary>
		/// Runs the work on the calling thread and returns once it is over.
		/// </summary>
		public void Invoke ()
		{
			if (running)
				throw new InvalidOperationException("The operation is already running.");
			BeginRun();
			task = null;
			Run();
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
			if (!running || cancelRequested)
				return;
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

		/// <summary>
		/// Raises an event of the operation through the shell's SyncInvoke (unless RaiseEvents is off).
		/// </summary>
		protected void RaiseEvent<TArgs> (EventHandler<TArgs> handler, object sender, TArgs args)
		{
			if (handler != null && RaiseEvents)
				ServiceManager.SyncInvoke.Invoke(handler, new object[] { sender, args });
		}

		protected virtual void OnFailed (AsyncExceptionEventArgs e)
		{
			RaiseEvent(Failed, this, e);
		}

		protected virtual void OnDone (AsyncOperationEventArgs e)
		{
			RaiseEvent(Done, this, e);
		}

		private void BeginRun ()
		{
			cancelRequested = false;
			hasCompleted = false;
			running = true;
		}

		private void Run ()
		{
			jobThread = Thread.CurrentThread;
			try
			{
				DoWork();
				hasCompleted = true;
			}
			catch (Exception ex)
			{
				running = false;
				OnFailed(new AsyncExceptionEventArgs(this, ex));
			}
			finally
			{
				jobThread = null;
				running = false;
				OnDone(new AsyncOperationEventArgs(this));
			}
		}
	}
}
