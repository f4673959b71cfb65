/*
 * Pairs one streamed update with the token balance that came with it, which may be null.
 */
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class ChatStreamingResult
	{
		public StreamingChatCompletionUpdate Update { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
