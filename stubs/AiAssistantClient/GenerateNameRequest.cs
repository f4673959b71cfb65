// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a request to name a chat from its first question and answer.
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class GenerateNameRequest
	{
		public ChatMessage[] Messages { get; set; }
	}
}
