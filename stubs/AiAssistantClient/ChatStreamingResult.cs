// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): one streamed update with the balance after it.
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class ChatStreamingResult
	{
		public StreamingChatCompletionUpdate Update { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
