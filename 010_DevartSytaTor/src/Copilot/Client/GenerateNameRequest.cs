/*
 * Holds the messages sent when asking the service to name a chat.
 */
using Devart.SytaTor.Copilot.Data.Chat;

namespace Devart.SytaTor.Copilot.Client
{
	public class GenerateNameRequest
	{
		public ChatMessage[] Messages { get; set; }
	}
}
