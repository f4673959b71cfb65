/*
 * Wraps web search items and renders them as prompt text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Copilot.Data.WebSearch {
    public class WebSearchResult {
        public WebSearchResult() {
        }

        public WebSearchResult(IEnumerable<WebSourceItem> items) {
            this.Items = items;
        }

        public IEnumerable<WebSourceItem> Items { get; private set; }

        /// <summary>
        /// Writes one line per item with its title, link and snippet. Null Items, as the
        /// parameterless constructor leaves them, give an empty string.
        /// </summary>
        public string FormatResults() {
            StringBuilder builder = new StringBuilder();
            foreach (WebSourceItem item in Items ?? Enumerable.Empty<WebSourceItem>()) {
                builder.AppendLine("Web-Search Result(real-time): '" + item.Title + "' from '" + item.Link + "' " + item.Snippet);
            }

            return builder.ToString();
        }
    }
}
