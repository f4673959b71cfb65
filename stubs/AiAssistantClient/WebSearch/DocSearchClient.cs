// Stand-in for the AI Assistant service client (the maker's AI service cannot be had): the documentation search client. No search service is reachable, so a search finds nothing.
using System;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class DocSearchClient
	{
		public DocSearchClient(string serviceUrl, string token)
		{
			ServiceUrl = serviceUrl;
			Token = token;
		}

		public string ServiceUrl { get; }

		public string Token { get; }

		public Task<WebSearchResult> SearchAsync(DocSearchRequest request)
		{
			if (request == null || string.IsNullOrEmpty(request.Query))
				throw new ArgumentException("A search needs a query.", nameof(request));
			return Task.FromResult(new WebSearchResult { Items = Array.Empty<WebSearchResultItem>() });
		}
	}
}
