/*
 * Rebuilds complete tool calls from streamed fragments. Each update is keyed by its index and may
 * carry the call id, the tool name or a piece of the arguments text. GetToolCalls joins these per
 * index, and Clear empties all three maps so the instance can take a new stream.
 */
namespace Devart.SytaTor.Copilot.Services
{
	using Devart.SytaTor.Copilot.Data.Chat;
	using System.Collections.Generic;
	using System.Text;

	internal class ToolCallAccumulator
	{
		private readonly Dictionary<int, string>          toolCallIds  = new Dictionary<int, string>();
		private readonly Dictionary<int, string>          toolNames = new Dictionary<int, string>();
		private readonly Dictionary<int, StringBuilder> argumentBuilders = new Dictionary<int, StringBuilder>();

		public void Append(StreamingChatToolCallUpdate update)
		{
			// A later non-empty id or name for the same index replaces the earlier one; empty ones
			// are ignored, since most fragments omit them.
			if (!string.IsNullOrEmpty(update.ToolCallId))
			{
				this.toolCallIds[update.Index] = update.ToolCallId;
			}
			if (!string.IsNullOrEmpty(update.ToolName))
			{
				toolNames[update.Index] = update.ToolName;
			}
			if (!string.IsNullOrEmpty(update.ToolArgumentsUpdate))
			{
				if (!argumentBuilders.TryGetValue(update.Index, out var value))
				{
					value = new StringBuilder();
					this.argumentBuilders[update.Index] = value;
				}
				// Argument pieces are appended in arrival order; for example, "{\"q\":" followed
				// by "\"x\"}" gives {"q":"x"}.
				value.Append(update.ToolArgumentsUpdate);
			}
		}

		public IReadOnlyList<ChatToolCall> GetToolCalls()
		{
			List<ChatToolCall> list = new List<ChatToolCall>();
			// Only indices that received an id produce a call, and a missing arguments text
			// becomes empty. toolNames[item.Key] throws KeyNotFoundException if that index never
			// got a name.
			foreach (KeyValuePair<int, string> item in toolCallIds)
			{
				string arguments = string.Empty;
				if (argumentBuilders.TryGetValue(item.Key, out var value))
				{
					arguments = value.ToString();
				}
				ChatToolCall chatToolCall = new ChatToolCall(item.Value, toolNames[item.Key], arguments);
				list.Add(chatToolCall);
			}
			return list;
		}

		public void Clear()
		{
			toolCallIds.Clear();
			toolNames.Clear();
			argumentBuilders.Clear();
		}
	}
}
