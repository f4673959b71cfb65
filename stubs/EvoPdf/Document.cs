// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;

namespace EvoPdf
{
	/// <summary>
	/// A PDF document built page by page; Save writes it through PDFsharp with its pages, text,
	/// footer, outline and internal links.
	/// </summary>
	public class Document
	{
		private const float BaseFontSize = 14f;

		private static readonly object FontLock = new object();

		private readonly List<PdfPage> pages = new List<PdfPage>();

		private readonly List<Bookmark> bookmarks = new List<Bookmark>();

		private readonly XGraphics measure;

		public Document()
		{
			lock (FontLock)
			{
				if (GlobalFontSettings.FontResolver == null)
				{
					StandInFontResolver resolver = new StandInFontResolver();
					if (!resolver.HasFont)
					{
						throw new PdfDocumentException("No TrueType font was found to write the PDF with.", null);
					}
					GlobalFontSettings.FontResolver = resolver;
				}
			}
			measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
		}

		public ViewerPreferences ViewerPreferences { get; } = new ViewerPreferences();

		/// <summary>
		/// The key is stored but never read in this stub, while EvoPdf checks it to license the
		/// conversion.
		/// </summary>
		public string LicenseKey { get; set; }

		public Template Footer { get; private set; }

		public PdfPage AddPage()
		{
			PdfPage page = new PdfPage(this);
			pages.Add(page);
			return page;
		}

		public Template AddFooterTemplate(float height)
		{
			Footer = new Template(height);
			return Footer;
		}

		public Bookmark AddBookmark(string text, ExplicitDestination destination)
		{
			Bookmark bookmark = new Bookmark(text, destination);
			bookmarks.Add(bookmark);
			return bookmark;
		}

		public Bookmark AddBookmark(string text, ExplicitDestination destination, Bookmark parentBookmark)
		{
			Bookmark bookmark = new Bookmark(text, destination);
			parentBookmark.ChildNodes.Add(bookmark);
			return bookmark;
		}

		public void Save(string fileName)
		{
			try
			{
				using (PdfDocument pdf = new PdfDocument())
				{
					pdf.PageMode = ViewerPreferences.PageMode == ViewerPageMode.UseOutlines ? PdfPageMode.UseOutlines : PdfPageMode.UseNone;
					Dictionary<PdfPage, PdfSharp.Pdf.PdfPage> written = new Dictionary<PdfPage, PdfSharp.Pdf.PdfPage>();
					foreach (PdfPage page in pages)
					{
						PdfSharp.Pdf.PdfPage pdfPage = pdf.AddPage();
						pdfPage.Width = XUnit.FromPoint(page.DrawnWidth);
						pdfPage.Height = XUnit.FromPoint(page.DrawnHeight);
						using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
						{
							foreach (TextRun run in page.Runs)
							{
								// Every run is drawn in black in one font family, regular or bold,
								// unlike EvoPdf, which renders the page's CSS colours, fonts and
								// images.
								graphics.DrawString(run.Text, CreateFont(run.Size, run.Bold), XBrushes.Black, run.X, run.Y, XStringFormats.TopLeft);
							}
							DrawFooter(graphics, page);
						}
						written[page] = pdfPage;
					}
					for (int i = 0; i < pages.Count; i++)
					{
						foreach (InternalLinkElement link in pages[i].Links.Where(l => l.LinkDestination.DestPage != null && written.ContainsKey(l.LinkDestination.DestPage)))
						{
							RectangleF r = link.LinkRectangle;
							XRect area = new XRect(r.X, pages[i].DrawnHeight - r.Bottom, r.Width, r.Height);
							written[pages[i]].AddDocumentLink(new PdfSharp.Pdf.PdfRectangle(area), pages.IndexOf(link.LinkDestination.DestPage) + 1);
						}
					}
					AddOutlines(pdf.Outlines, bookmarks, written);
					pdf.Save(fileName);
				}
			}
			catch (PdfDocumentException)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw new PdfDocumentException(exception.Message, exception);
			}
		}

		public void Close()
		{
			measure.Dispose();
		}

		/// <summary>
		/// Lays the element's text out from the top of the page at the page's width (the HTML
		/// viewer width is scaled onto it), moving on to new pages as each fills. A table's cells
		/// stand in columns (LayOutTable).
		/// </summary>
		internal void LayOut(PdfPage page, HtmlToPdfElement element)
		{
			float left = page.Margins.Left + element.X;
			float right = page.DrawnWidth - page.Margins.Right;
			float bottom = page.DrawnHeight - page.Margins.Bottom - (Footer != null ? Footer.Height : 0f);
			float scale = Math.Min(1f, (right - left) / Math.Max(1, element.HtmlViewerWidth));
			float y = page.Margins.Top + element.Y;
			float x = left;
			float lineHeight = 0f;
			List<HtmlWord> words = HtmlTextReader.Read(element.GetHtml());
			for (int i = 0; i < words.Count; i++)
			{
				HtmlWord word = words[i];
				if (word.Table != 0)
				{
					int end = words.FindIndex(i, w => w.Table != word.Table);
					end = end < 0 ? words.Count : end;
					y += lineHeight;
					page = LayOutTable(page, element, words.GetRange(i, end - i), left, right, bottom, scale, ref y);
					x = left;
					lineHeight = 0f;
					i = end - 1;
					continue;
				}
				float size = Math.Max(5f, BaseFontSize * scale * word.SizeFactor);
				XFont font = CreateFont(size, word.Bold);
				float width = (float)measure.MeasureString(word.Text + " ", font).Width;
				float height = size * 1.35f;
				if (word.Glued && x > left)
				{
					x -= (float)measure.MeasureString(" ", font).Width;
				}
				if (word.NewLine || x + width > right && x > left)
				{
					y += lineHeight == 0f && word.NewLine ? 0f : (lineHeight == 0f ? height : lineHeight);
					x = left;
					lineHeight = 0f;
				}
				if (y + height > bottom && y > page.Margins.Top)
				{
					page = NextPage(page);
					y = page.Margins.Top;
				}
				Place(page, element, word, x, y, width, size);
				x += width;
				lineHeight = Math.Max(lineHeight, height);
			}
		}

		/// <summary>
		/// Lays a table's words out row by row, each cell in a column as wide as its widest text
		/// (the columns shrunk together where the table is wider than the page, their text wrapped
		/// within them); a row that would cross the page's bottom starts the next page.
		/// </summary>
		private PdfPage LayOutTable(PdfPage page, HtmlToPdfElement element, List<HtmlWord> words, float left, float right, float bottom, float scale, ref float y)
		{
			float gap = 8f * scale;
			int columns = words.Max(w => w.Column) + 1;
			float[] natural = new float[columns], widest = new float[columns];
			foreach (IGrouping<int, HtmlWord> cell in words.GroupBy(w => w.Row * columns + w.Column))
			{
				float[] widths = cell.Select(w => (float)measure.MeasureString(w.Text + " ", CreateFont(Math.Max(5f, BaseFontSize * scale * w.SizeFactor), w.Bold)).Width).ToArray();
				int column = cell.First().Column;
				natural[column] = Math.Max(natural[column], widths.Sum() + gap);
				widest[column] = Math.Max(widest[column], widths.Max() + gap);
			}
			float room = right - left, extra = natural.Sum() - widest.Sum();
			float[] columnWidths = natural.Select((n, c) => natural.Sum() <= room ? n
				: widest.Sum() >= room ? widest[c] * room / widest.Sum() : widest[c] + (n - widest[c]) * (room - widest.Sum()) / extra).ToArray();
			foreach (IGrouping<int, HtmlWord> row in words.GroupBy(w => w.Row))
			{
				List<Tuple<HtmlWord, float, float, float, float>> placed = new List<Tuple<HtmlWord, float, float, float, float>>();
				float rowHeight = 0f;
				foreach (IGrouping<int, HtmlWord> cell in row.GroupBy(w => w.Column))
				{
					float cellLeft = left + columnWidths.Take(cell.Key).Sum(), cellRight = cellLeft + columnWidths[cell.Key] - gap;
					float x = cellLeft, top = 0f, lineHeight = 0f;
					foreach (HtmlWord word in cell)
					{
						float size = Math.Max(5f, BaseFontSize * scale * word.SizeFactor);
						XFont font = CreateFont(size, word.Bold);
						float width = (float)measure.MeasureString(word.Text + " ", font).Width;
						if (word.Glued && x > cellLeft)
						{
							x -= (float)measure.MeasureString(" ", font).Width;
						}
						if (x + width > cellRight + gap && x > cellLeft)
						{
							top += lineHeight;
							x = cellLeft;
						}
						placed.Add(Tuple.Create(word, x, top, width, size));
						x += width;
						lineHeight = Math.Max(lineHeight, size * 1.35f);
					}
					rowHeight = Math.Max(rowHeight, top + lineHeight);
				}
				if (y + rowHeight > bottom && y > page.Margins.Top)
				{
					page = NextPage(page);
					y = page.Margins.Top;
				}
				foreach (Tuple<HtmlWord, float, float, float, float> run in placed)
				{
					Place(page, element, run.Item1, run.Item2, y + run.Item3, run.Item4, run.Item5);
				}
				y += rowHeight;
			}
			return page;
		}

		private PdfPage NextPage(PdfPage page)
		{
			PdfPage next = page.CreateNext();
			pages.Insert(pages.IndexOf(page) + 1, next);
			return next;
		}

		/// <summary>
		/// The word's text at (x, y) on the page; a word of a link maps the link (href) to where it landed
		/// when the element's mapping options select links (a[href]).
		/// </summary>
		private static void Place(PdfPage page, HtmlToPdfElement element, HtmlWord word, float x, float y, float width, float size)
		{
			page.Runs.Add(new TextRun { Text = word.Text, X = x, Y = y, Size = size, Bold = word.Bold });
			string[] selectors = element.HtmlElementsMappingOptions.HtmlElementSelectors;
			if (!string.IsNullOrEmpty(word.Href) && word.Text.Trim().Length > 0 && selectors != null && Array.IndexOf(selectors, "a[href]") >= 0)
			{
				Dictionary<string, string> attributes = new Dictionary<string, string> { { "href", word.Href } };
				element.HtmlElementsMappingOptions.HtmlElementsMappingResult.Add(new HtmlElementMapping(attributes, new[] { new PdfRectangle(page, new RectangleF(x, y, width, size * 1.35f)) }));
			}
		}

		private void DrawFooter(XGraphics graphics, PdfPage page)
		{
			if (Footer == null)
			{
				return;
			}
			float left = page.Margins.Left;
			float top = page.DrawnHeight - page.Margins.Bottom - Footer.Height;
			foreach (HtmlToPdfElement element in Footer.Elements)
			{
				// The footer's HTML is flattened into one gray line of its words, unlike EvoPdf,
				// which renders a footer template's HTML elements as it renders page content.
				string text = string.Join(" ", HtmlTextReader.Read(element.GetHtml()).Select(w => w.Text));
				float size = Math.Max(5f, BaseFontSize * Math.Min(1f, (page.DrawnWidth - left - page.Margins.Right) / Math.Max(1, element.HtmlViewerWidth)));
				graphics.DrawString(text, CreateFont(size, false), XBrushes.Gray, left, top + (Footer.Height - size) / 2, XStringFormats.TopLeft);
			}
		}

		private static void AddOutlines(PdfOutlineCollection outlines, List<Bookmark> items, Dictionary<PdfPage, PdfSharp.Pdf.PdfPage> written)
		{
			foreach (Bookmark bookmark in items)
			{
				PdfSharp.Pdf.PdfPage target;
				if (bookmark.Destination == null || bookmark.Destination.DestPage == null || !written.TryGetValue(bookmark.Destination.DestPage, out target))
				{
					continue;
				}
				PdfOutline outline = outlines.Add(bookmark.Text ?? string.Empty, target, true);
				AddOutlines(outline.Outlines, bookmark.ChildNodes, written);
			}
		}

		private static XFont CreateFont(float size, bool bold)
		{
			return new XFont(StandInFontResolver.Family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
		}
	}
}
