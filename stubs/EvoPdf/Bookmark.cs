// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Collections.Generic;

namespace EvoPdf
{
	/// <summary>An entry of the document outline.</summary>
	public class Bookmark
	{
		internal Bookmark(string text, ExplicitDestination destination)
		{
			Text = text;
			Destination = destination;
		}

		public string Text { get; }

		public ExplicitDestination Destination { get; }

		internal List<Bookmark> ChildNodes { get; } = new List<Bookmark>();
	}
}
