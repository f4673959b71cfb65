/*
 * One text piece of a message or a streamed update. CreateTextPart does the same as the
 * constructor, and ToString returns the text.
 */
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
