// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System.Collections.Generic;

namespace EvoPdf
{
	public class PdfPage
	{
		private readonly Document document;

		internal PdfPage(Document document)
		{
			this.document = document;
		}

		public PdfPageOrientation Orientation { get; set; }

		public PdfPageSize PageSize { get; } = new PdfPageSize();

		public Margins Margins { get; } = new Margins();

		internal List<TextRun> Runs { get; } = new List<TextRun>();

		internal List<InternalLinkElement> Links { get; } = new List<InternalLinkElement>();

		/// <summary>Width as drawn: landscape puts the longer side across.</summary>
		internal float DrawnWidth
		{
			get { return (Orientation == PdfPageOrientation.Landscape) == (PageSize.Width < PageSize.Height) ? PageSize.Height : PageSize.Width; }
		}

		internal float DrawnHeight
		{
			get { return (Orientation == PdfPageOrientation.Landscape) == (PageSize.Width < PageSize.Height) ? PageSize.Width : PageSize.Height; }
		}

		public void AddElement(PageElement element)
		{
			InternalLinkElement link = element as InternalLinkElement;
			if (link != null)
			{
				Links.Add(link);
				return;
			}
			document.LayOut(this, (HtmlToPdfElement)element);
		}

		/// <summary>A blank page of the same size, orientation and margins.</summary>
		internal PdfPage CreateNext()
		{
			PdfPage next = new PdfPage(document);
			next.Orientation = Orientation;
			next.PageSize.Width = PageSize.Width;
			next.PageSize.Height = PageSize.Height;
			next.Margins.Left = Margins.Left;
			next.Margins.Top = Margins.Top;
			next.Margins.Right = Margins.Right;
			next.Margins.Bottom = Margins.Bottom;
			return next;
		}
	}
}
