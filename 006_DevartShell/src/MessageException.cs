using System;

namespace Devart.Shell
{
	/// <summary>
	/// An error whose message is meant for the user as it stands (no stack, no error report).
	/// </summary>
	[Serializable]
	public class MessageException : Exception
	{
		public MessageException ()
		{
		}

		public MessageException (string message)
			: base(message)
		{
		}

		public MessageException (string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// A critical message ends what raised it; a non-critical one may be shown as a warning instead.
		/// </summary>
		public bool IsCritical { get; set; } = true;
	}
}
