// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the classification of a question.
namespace Devart.SytaTor.Copilot.Client
{
	public class ModerationResult
	{
		public bool Flagged { get; set; }
	}
}
