using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A synchronization failed (its script could not run on the target, or be written).
	/// </summary>
	public class SynchronizationException : Exception
	{
		public SynchronizationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
