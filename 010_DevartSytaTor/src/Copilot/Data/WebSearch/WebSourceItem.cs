/*
 * Immutable link, title and snippet of one web search hit.
 */
namespace Devart.SytaTor.Copilot.Data.WebSearch {
    public class WebSourceItem {
        public WebSourceItem(string link, string title, string snippet) {
            Link = link;
            Title = title;
            Snippet = snippet;
        }

        public string Link { get; }

        public string Title { get; }

        public string Snippet { get; }
    }
}
