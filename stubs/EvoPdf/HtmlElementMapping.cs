// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Collections.Generic;

namespace EvoPdf
{
	/// <summary>One mapped HTML element (the stand-in maps links): its attributes and where it landed.</summary>
	public class HtmlElementMapping
	{
		internal HtmlElementMapping(IDictionary<string, string> attributes, PdfRectangle[] pdfRectangles)
		{
			HtmlElementAttributes = new Dictionary<string, string>(attributes);
			PdfRectangles = pdfRectangles;
		}

		public Dictionary<string, string> HtmlElementAttributes { get; }

		public PdfRectangle[] PdfRectangles { get; }
	}
}
