// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Drawing;

namespace EvoPdf
{
	/// <summary>Where part of an HTML element landed: the page and the area on it, in points.</summary>
	public class PdfRectangle
	{
		internal PdfRectangle(PdfPage pdfPage, RectangleF rectangle)
		{
			PdfPage = pdfPage;
			Rectangle = rectangle;
		}

		public PdfPage PdfPage { get; }

		public RectangleF Rectangle { get; }
	}
}
