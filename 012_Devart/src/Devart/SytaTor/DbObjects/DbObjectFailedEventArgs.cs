using System;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// A reading that failed as a whole; with Rethrow the caller gets the exception.
	/// </summary>
	public class DbObjectFailedEventArgs : EventArgs
	{
		public DbObjectFailedEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; }

		public bool Rethrow { get; set; }
	}
}
