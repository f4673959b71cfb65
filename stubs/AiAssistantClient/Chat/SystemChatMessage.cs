// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a system message.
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
