using System;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// An error on one object while reading objects; the handler picks what happens next.
	/// </summary>
	public class DbObjectErrorEventArgs : EventArgs
	{
		public DbObjectErrorEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; }

		public bool Handled { get; set; }

		public ErrorAction Action { get; set; } = ErrorAction.Abort;
	}
}
