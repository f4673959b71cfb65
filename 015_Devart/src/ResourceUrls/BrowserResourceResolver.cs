using System;
using System.Windows.Forms;
using Devart.Shell;
using WebBrowser = Devart.Cef.WebBrowser;

namespace ResourceUrls
{
    /// <summary>
    /// Catches the page's requests for the preview's own resources (app://sytator/...): the browser does not go
    /// there; ResolveResource is raised with the path instead (for example "Root[...]" when an object link is
    /// clicked).
    /// </summary>
    class BrowserResourceResolver
    {
        private const string AppScheme = "app://sytator/";

        public BrowserResourceResolver(WebBrowser browser)
        {
            browser.Navigating += Browser_Navigating;
        }

        public event EventHandler<EventArgs<string>> ResolveResource;

        /// <summary>
        /// The folder the page's local pictures (those beside the title image) are read from; the browser reads them
        /// by their file paths itself.
        /// </summary>
        public string ProbingPath { get; set; }

        private void Browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            string url = e.Url == null ? null : e.Url.OriginalString;
            if (url == null || !url.StartsWith(AppScheme, StringComparison.OrdinalIgnoreCase))
                return;
            e.Cancel = true;
            ResolveResource?.Invoke(this, new EventArgs<string>(Uri.UnescapeDataString(url.Substring(AppScheme.Length))));
        }
    }
}
