/*
 * Chat message with the role "system" and the given text.
 */
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class SystemChatMessage : ChatMessage
	{
		public SystemChatMessage(string text)
			: base("system", text)
		{
		}
	}
}
