/*
 * Event data carrying one asynchronous operation, which the constructor sets and which stays
 * read-only afterwards.
 */
using System;

namespace Devart.Shell.Common.AsyncOperation
{
	public class AsyncOperationEventArgs : EventArgs
	{
		public AsyncOperationEventArgs (IAsyncOperation asyncOperation)
		{
			AsyncOperation = asyncOperation;
		}

		public IAsyncOperation AsyncOperation { get; }
	}
}
