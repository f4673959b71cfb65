/*
 * Event data that adds an exception to the asynchronous operation its base class carries; both are
 * fixed at construction.
 */
using System;

namespace Devart.Shell.Common.AsyncOperation
{
	public class AsyncExceptionEventArgs : AsyncOperationEventArgs
	{
		public AsyncExceptionEventArgs (IAsyncOperation asyncOperation, Exception exception)
			: base(asyncOperation)
		{
			Exception = exception;
		}

		public Exception Exception { get; }
	}
}
