// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a web search request.
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class WebSearchRequest
	{
		public string Query { get; set; }
	}
}
