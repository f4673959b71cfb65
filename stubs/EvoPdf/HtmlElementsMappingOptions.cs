// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Collections.Generic;

namespace EvoPdf
{
	public class HtmlElementsMappingOptions
	{
		public string[] HtmlElementSelectors { get; set; }

		public List<HtmlElementMapping> HtmlElementsMappingResult { get; } = new List<HtmlElementMapping>();
	}
}
