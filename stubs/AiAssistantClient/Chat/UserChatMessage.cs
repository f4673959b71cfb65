// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a user message.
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
