// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): a documentation search request.
namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class DocSearchRequest
	{
		public string Query { get; set; }

		public string Product { get; set; }
	}
}
