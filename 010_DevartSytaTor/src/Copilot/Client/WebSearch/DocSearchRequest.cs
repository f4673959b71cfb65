/*
 * Documentation search input: the query text, which must not be empty, and a product name.
 */
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class DocSearchRequest
	{
		public string Query { get; set; }

		public string Product { get; set; }
	}
}
