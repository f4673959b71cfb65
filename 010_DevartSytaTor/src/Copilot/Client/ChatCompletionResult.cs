/*
 * Pairs a finished answer with the token balance the service sent, which may be null.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class ChatCompletionResult
	{
		public ChatCompletion ChatCompletion { get; set; }

		public Devart.SytaTor.Copilot.Data.TokenBalance Balance { get; set; }
	}
}
