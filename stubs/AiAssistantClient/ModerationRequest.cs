// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a request to classify a question.
namespace Devart.SytaTor.Copilot.Client
{
	public class ModerationRequest
	{
		public string Text { get; set; }
	}
}
