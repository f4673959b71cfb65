using System;

namespace Devart.SytaTor.Snapshot
{
	/// <summary>
	/// The file is not a snapshot this program can read.
	/// </summary>
	public class InvalidSnapshotException : Exception
	{
		public InvalidSnapshotException(string message, Exception innerException = null)
			: base(message, innerException)
		{
		}
	}
}
