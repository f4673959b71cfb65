/*
 * Message with the role "tool" that carries a call id; Elapsed is kept locally and is not sent to
 * the service.
 */
using System;

namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class ToolChatMessage : ChatMessage
	{
		public ToolChatMessage(string toolCallId, string text)
			: base("tool", text)
		{
			ToolCallId = toolCallId;
		}

		public string ToolCallId { get; }

		public TimeSpan Elapsed { get; set; }
	}
}
