using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// An error an operation reports to the user and goes on after.
	/// </summary>
	public class MessageErrorEventArgs : EventArgs
	{
		public MessageErrorEventArgs(string errorMessage)
		{
			ErrorMessage = errorMessage;
		}

		public string ErrorMessage { get; }
	}
}
