/*
 * One streamed chunk: text parts, tool-call pieces and a finish reason. Both lists start empty,
 * and FinishReason stays null until a chunk names one.
 */
using System.Collections.Generic;

namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class StreamingChatCompletionUpdate
	{
		public IList<ChatMessageContentPart> ContentUpdate { get; set; } = new List<ChatMessageContentPart>();

		public IList<StreamingChatToolCallUpdate> ToolCallUpdates { get; set; } = new List<StreamingChatToolCallUpdate>();

		public ChatFinishReason? FinishReason { get; set; }
	}
}
