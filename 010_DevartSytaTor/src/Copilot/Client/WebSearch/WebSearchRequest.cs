/*
 * Web search input: only the query text, which must not be empty.
 */
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class WebSearchRequest
	{
		public string Query { get; set; }
	}
}
