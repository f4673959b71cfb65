using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A line a comparison or synchronization writes to the output; a group message is written as it is, without the
	/// document's name before it.
	/// </summary>
	public class OutputMessageEventArgs : EventArgs
	{
		public OutputMessageEventArgs(OutputMessageType messageType, string message, bool isGroupMessage = false)
		{
			MessageType = messageType;
			Message = message;
			IsGroupMessage = isGroupMessage;
		}

		public OutputMessageType MessageType { get; }

		public string Message { get; }

		public bool IsGroupMessage { get; }
	}
}
