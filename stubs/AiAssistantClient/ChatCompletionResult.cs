// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the answer of CompleteChatAsync.
namespace Devart.SytaTor.Copilot.Client
{
	public class ChatCompletionResult
	{
		public ChatCompletion ChatCompletion { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
