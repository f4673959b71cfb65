/*
 * One search hit: its link, title and text snippet.
 */
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class WebSearchResultItem
	{
		public string Link { get; set; }

		public string Title { get; set; }

		public string Snippet { get; set; }
	}
}
