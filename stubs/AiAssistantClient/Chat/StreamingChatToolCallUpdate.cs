// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a streamed piece of a tool call; pieces with the same Index make one call.
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class StreamingChatToolCallUpdate
	{
		public int Index { get; set; }

		public string ToolCallId { get; set; }

		public string ToolName { get; set; }

		public string ToolArgumentsUpdate { get; set; }
	}
}
