/*
 * Runs a documentation search for a user query. It checks its arguments, then resolves the client
 * factory from the container to create a search client with the token. It sends the query together
 * with the product name and maps the returned items into the application's own WebSearchResult.
 */
namespace Devart.SytaTor.Copilot.Services
{
	using Devart.ComponentModel;
	using Devart.SytaTor.Copilot.Data;
	using Devart.SytaTor.Copilot.Data.WebSearch;
	using Devart.Shell;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using CopilotWebSearchResult = Devart.SytaTor.Copilot.Client.WebSearch.WebSearchResult;
	using CopilotWebSearchResultItem = Devart.SytaTor.Copilot.Client.WebSearch.WebSearchResultItem;

	internal class DocumentationSearchService
	{
		private readonly IIocContainer container;

		public DocumentationSearchService(IIocContainer container)
		{
			this.container = Argument.VerifyNotNull<IIocContainer>(container, "container");
		}

		public async Task<WebSearchResult> SearchAsync(string userQuery, IProductInfo productInfo, string jwtToken)
		{
			// The query, token and product info are checked before any client is created or
			// request sent.
			Argument.VerifyNotNullOrEmpty(userQuery, "userQuery");
			Argument.VerifyNotNullOrEmpty(jwtToken, "jwtToken");
			Argument.VerifyNotNull<IProductInfo>(productInfo, "productInfo");

			CopilotWebSearchResult webSearchResult = await container.Resolve<AiAssistantClientFactory>().CreateDocSearchClient(jwtToken).SearchAsync(new Devart.SytaTor.Copilot.Client.WebSearch.DocSearchRequest
			{
				Query   = userQuery,
				Product = productInfo.GetString("ProductName")
			});
			// When the response has no items, items is null and is passed on as-is. Otherwise each
			// item keeps its link, title and snippet. Select is lazy, so the mapping runs only
			// when the result is enumerated.
			IEnumerable<Devart.SytaTor.Copilot.Data.WebSearch.WebSourceItem> items = webSearchResult.Items?.Select((CopilotWebSearchResultItem i) => new Devart.SytaTor.Copilot.Data.WebSearch.WebSourceItem(i.Link, i.Title, i.Snippet));
			
			return new WebSearchResult(items);
		}
	}
}
