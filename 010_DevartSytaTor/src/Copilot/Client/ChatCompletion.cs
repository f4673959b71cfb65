/*
 * Wraps the text of a finished chat answer; ToString returns that same text.
 */
namespace Devart.SytaTor.Copilot.Client
{
	public class ChatCompletion
	{
		public ChatCompletion(string text)
		{
			Text = text;
		}

		public string Text { get; }

		public override string ToString()
		{
			return Text;
		}
	}
}
