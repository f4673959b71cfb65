// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the pages a search found.
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class WebSearchResult
	{
		public WebSearchResultItem[] Items { get; set; }
	}
}
