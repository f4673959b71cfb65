// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.IO;

namespace EvoPdf
{
	/// <summary>
	/// HTML converted onto the page. The stand-in lays out the page's text (headings bold, table
	/// rows and blocks on their own lines) at the width of the page, flowing onto new pages, and
	/// maps each link (href) to where its text landed.
	/// </summary>
	public class HtmlToPdfElement : PageElement
	{
		private readonly string url;

		private string html;

		public HtmlToPdfElement(string url)
		{
			this.url = url;
		}

		public HtmlToPdfElement(float x, float y, float width, float height, string html, string baseUrl)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			this.html = html;
			BaseUrl = baseUrl;
		}

		public float X { get; }

		public float Y { get; }

		public float Width { get; }

		public float Height { get; }

		public string BaseUrl { get; }

		public bool FitHeight { get; set; }

		public int HtmlViewerWidth { get; set; } = 1024;

		public int HtmlViewerHeight { get; set; }

		public int ConversionDelay { get; set; }

		public float BottomSpacing { get; set; }

		public string[] AvoidHtmlElementsBreakSelectors { get; set; }

		public PdfBookmarkOptions PdfBookmarkOptions { get; } = new PdfBookmarkOptions();

		public HtmlElementsMappingOptions HtmlElementsMappingOptions { get; } = new HtmlElementsMappingOptions();

		internal string GetHtml()
		{
			// A page is read once, when first converted (its file may be gone by the time the document is saved).
			return html ?? (html = File.Exists(url) ? File.ReadAllText(url) : string.Empty);
		}
	}
}
