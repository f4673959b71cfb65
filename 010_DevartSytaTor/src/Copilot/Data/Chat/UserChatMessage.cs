/*
 * Chat message with the role "user" and the given text.
 */
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class UserChatMessage : ChatMessage
	{
		public UserChatMessage(string text)
			: base("user", text)
		{
		}
	}
}
