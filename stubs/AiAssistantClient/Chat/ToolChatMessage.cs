// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the result of a tool call, sent back to the model.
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
