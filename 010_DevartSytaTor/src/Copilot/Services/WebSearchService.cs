/*
 * Runs a two-step web search. The WebSearch assistant first turns the user query, with the product
 * name as system context, into a completion. The completion's text then becomes the query for the
 * web search client, and the hits are mapped to WebSourceItems.
 */
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Data.Chat;
using Devart.SytaTor.Copilot.Data.WebSearch;
using Devart.Shell;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Devart.SytaTor.Copilot.Services {
    internal class WebSearchService {
        private readonly IIocContainer container;

        public WebSearchService(IIocContainer container) {
            this.container = Devart.ComponentModel.Argument.VerifyNotNull<IIocContainer>(container, "container");
        }

        public async Task<WebSearchResult> SearchAsync(string userQuery, Guid conversationId, IProductInfo productInfo, string jwtToken) {
            // Throws before any request is made if the query or the token is empty, or if product
            // info is missing.
            Devart.ComponentModel.Argument.VerifyNotNullOrEmpty(userQuery, "userQuery");
            Devart.ComponentModel.Argument.VerifyNotNullOrEmpty(jwtToken, "jwtToken");
            Devart.ComponentModel.Argument.VerifyNotNull<IProductInfo>(productInfo, "productInfo");
            string productName = productInfo.GetString("ProductName");
            AiAssistantClientFactory clientFactory = IocContainerExtentions.Resolve<AiAssistantClientFactory>(this.container, Array.Empty<object>());
            var chatRequest = new Client.ChatRequest {
                Assistant = "WebSearch",
                ProductName = productName,
                ConversationId = conversationId,
                Messages = new ChatMessage[] { new SystemChatMessage("Product: " + productName), new UserChatMessage(userQuery) }
            };

            // Both clients are built on each call from the JWT token. The ToString output of the
            // completion becomes the search query.
            Client.ChatCompletionResult chatResult = await clientFactory.CreateChatClient(jwtToken).CompleteChatAsync(chatRequest);
            var webSearchRequest = new Client.WebSearch.WebSearchRequest { Query = chatResult.ChatCompletion.ToString() };
            Client.WebSearch.WebSearchResultItem[] items = (await clientFactory.CreateWebSearchClient(jwtToken).SearchAsync(webSearchRequest)).Items;
            // A null Items array gives a result with null Items, which FormatResults renders as an
            // empty string.
            return new WebSearchResult(items?.Select((Client.WebSearch.WebSearchResultItem item) => new WebSourceItem(item.Link, item.Title, item.Snippet)));
        }
    }
}
