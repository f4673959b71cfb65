using System;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A repository could not be reached or refused an operation.
	/// </summary>
	[Serializable]
	public class VersionControlException : Exception
	{
		public VersionControlException(string message)
			: base(message)
		{
		}

		public VersionControlException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
