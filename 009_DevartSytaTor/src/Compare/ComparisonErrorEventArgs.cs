/*
 * Carries an exception to an event's handlers; it is set once, at construction.
 */
using System;

namespace Devart.SytaTor.Compare
{
	public class ComparisonErrorEventArgs : EventArgs
	{
		public ComparisonErrorEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; }
	}
}
