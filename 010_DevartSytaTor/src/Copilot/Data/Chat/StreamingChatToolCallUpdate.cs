/*
 * A tool-call piece from one streamed chunk; Index is 0 when the service omits it.
 */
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
