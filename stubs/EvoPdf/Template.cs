// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Collections.Generic;

namespace EvoPdf
{
	/// <summary>A header or footer drawn on every page.</summary>
	public class Template
	{
		internal Template(float height)
		{
			Height = height;
		}

		public float Height { get; }

		internal List<HtmlToPdfElement> Elements { get; } = new List<HtmlToPdfElement>();

		public void AddElement(HtmlToPdfElement element)
		{
			element.GetHtml();
			Elements.Add(element);
		}
	}
}
