// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): one text part of a chat message.
namespace Devart.SytaTor.Copilot.Data.Chat
{
	public class ChatMessageContentPart
	{
		public ChatMessageContentPart(string text)
		{
			Text = text;
		}

		public string Text { get; }

		public static ChatMessageContentPart CreateTextPart(string text)
		{
			return new ChatMessageContentPart(text);
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
