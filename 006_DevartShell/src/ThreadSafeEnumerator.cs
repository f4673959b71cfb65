using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace Devart.Shell
{
	/// <summary>
	/// Enumerates a collection under its lock: the lock is taken when the enumerator is made and let go when it is
	/// disposed, so no other thread changes the collection meanwhile.
	/// </summary>
	public sealed class ThreadSafeEnumerator<T> : IEnumerator<T>
	{
		private readonly IEnumerator<T> inner;
		private readonly object syncRoot;
		private bool locked;

		public ThreadSafeEnumerator (IEnumerator<T> inner, object syncRoot)
		{
			this.inner = inner;
			this.syncRoot = syncRoot;
			Monitor.Enter(syncRoot);
			locked = true;
		}

		public T Current
		{
			get { return inner.Current; }
		}

		object IEnumerator.Current
		{
			get { return inner.Current; }
		}

		public bool MoveNext ()
		{
			return inner.MoveNext();
		}

		public void Reset ()
		{
			inner.Reset();
		}

		public void Dispose ()
		{
			if (!locked)
				return;
			locked = false;
			inner.Dispose();
			Monitor.Exit(syncRoot);
		}
	}
}
