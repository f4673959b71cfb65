/*
 * Hits from both the web and documentation searches; Items may be null.
 */
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class WebSearchResult
	{
		public WebSearchResultItem[] Items { get; set; }
	}
}
