// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Drawing;

namespace EvoPdf
{
	/// <summary>A clickable area that leads to a page of the same document.</summary>
	public class InternalLinkElement : PageElement
	{
		public InternalLinkElement(RectangleF linkRectangle, ExplicitDestination linkDestination)
		{
			LinkRectangle = linkRectangle;
			LinkDestination = linkDestination;
		}

		public RectangleF LinkRectangle { get; }

		public ExplicitDestination LinkDestination { get; }
	}
}
