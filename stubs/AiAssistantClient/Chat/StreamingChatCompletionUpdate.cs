// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): one streamed update of an answer.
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
