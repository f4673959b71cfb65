// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): an answer of the model: text, or the tool calls it asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class AssistantChatMessage : ChatMessage
	{
		public AssistantChatMessage(string text)
			: base("assistant", text)
		{
			ToolCalls = Array.Empty<ChatToolCall>();
		}

		public AssistantChatMessage(IEnumerable<ChatToolCall> toolCalls)
			: base("assistant", null)
		{
			ToolCalls = toolCalls.ToList();
		}

		public IReadOnlyList<ChatToolCall> ToolCalls { get; }
	}
}
