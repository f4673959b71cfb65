// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a whole (not streamed) answer.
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
