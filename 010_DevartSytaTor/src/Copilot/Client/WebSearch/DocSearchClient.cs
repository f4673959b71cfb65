/*
 * Sends a documentation search to the service. A null request or empty query throws
 * ArgumentException before any call is made, and a null response becomes a WebSearchResult whose
 * Items is null.
 */
using System;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Client.WebSearch
{
	public class DocSearchClient : AiServiceClient
	{
		public DocSearchClient(string serviceUrl, string token)
			: base(serviceUrl, token)
		{
		}

		public async Task<WebSearchResult> SearchAsync(DocSearchRequest request)
		{
			if (request == null || string.IsNullOrEmpty(request.Query))
				throw new ArgumentException("A search needs a query.", nameof(request));
			return await PostAsync<WebSearchResult>("/api/docsearch", request) ?? new WebSearchResult();
		}
	}
}
