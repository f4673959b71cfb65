/*
 * Assistant reply holding either text or tool calls. The tool-call form has no text part and
 * copies the calls into its own list; the text form has an empty call list.
 */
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
