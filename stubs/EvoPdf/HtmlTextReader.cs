// Stand-in for EvoPdf (HTML-to-PDF renderer, not to be had): only the members the Documenter calls.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;

namespace EvoPdf
{
	/// <summary>Reads the visible text of an HTML page as words, in order.</summary>
	internal static class HtmlTextReader
	{
		private static readonly Regex Token = new Regex(@"<!--.*?-->|<![^>]*>|<(/?)([a-zA-Z0-9]+)([^>]*)>|[^<]+", RegexOptions.Singleline);

		private static readonly Regex Href = new Regex(@"href\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

		private static readonly HashSet<string> Hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "head", "script", "style", "title", "noscript", "template", "textarea" };

		private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "p", "div", "br", "tr", "li", "table", "ul", "ol", "section", "header", "footer", "h1", "h2", "h3", "h4", "h5", "h6", "pre", "hr", "dt", "dd", "caption" };

		/// <summary>
		/// Keeps only the text, bold, heading sizes, links and table cells; CSS, images and all
		/// other markup are dropped, unlike EvoPdf, which renders the page's full HTML and CSS.
		/// </summary>
		public static List<HtmlWord> Read(string html)
		{
			List<HtmlWord> words = new List<HtmlWord>();
			int hidden = 0;
			int cells = 0;
			int bold = 0;
			float size = 1f;
			string href = null;
			bool newLine = true;
			bool spaced = true;
			int tables = 0, table = 0, row = -1, column = -1;
			foreach (Match match in Token.Matches(html ?? string.Empty))
			{
				if (match.Value.StartsWith("<!", StringComparison.Ordinal))
				{
					continue;
				}
				if (match.Groups[2].Success)
				{
					string tag = match.Groups[2].Value.ToLowerInvariant();
					bool closing = match.Groups[1].Value == "/";
					if (Hidden.Contains(tag))
					{
						hidden = Math.Max(0, hidden + (closing ? -1 : 1));
						continue;
					}
					if (tag == "td" || tag == "th")
					{
						cells = Math.Max(0, cells + (closing ? -1 : 1));
						column += closing || tables != 1 ? 0 : 1;
					}
					else if (tag == "table")
					{
						tables = Math.Max(0, tables + (closing ? -1 : 1));
						if (!closing && tables == 1)
						{
							table++;
							row = -1;
						}
					}
					else if (tag == "tr" && !closing && tables == 1)
					{
						row++;
						column = -1;
					}
					spaced |= Blocks.Contains(tag) || tag == "td" || tag == "th";
					// A block inside a table cell stays in the cell's row.
					if (Blocks.Contains(tag) && (cells == 0 || tag == "tr" || tag == "table"))
					{
						newLine = true;
					}
					if (tag.Length == 2 && tag[0] == 'h' && char.IsDigit(tag[1]))
					{
						size = closing ? 1f : Math.Max(1f, 1.8f - 0.2f * (tag[1] - '0'));
						bold += closing ? -1 : 1;
					}
					else if (tag == "b" || tag == "strong" || tag == "th")
					{
						bold += closing ? -1 : 1;
					}
					else if (tag == "a")
					{
						href = null;
						if (!closing)
						{
							Match link = Href.Match(match.Groups[3].Value);
							if (link.Success)
							{
								href = HttpUtility.HtmlDecode(link.Groups[1].Success ? link.Groups[1].Value : (link.Groups[2].Success ? link.Groups[2].Value : link.Groups[3].Value));
							}
						}
					}
					bold = Math.Max(0, bold);
					continue;
				}
				if (hidden > 0)
				{
					continue;
				}
				string text = HttpUtility.HtmlDecode(match.Value);
				bool glued = !spaced && !char.IsWhiteSpace(text[0]);
				foreach (string part in text.Split(new[] { ' ', '\t', '\r', '\n', '\u00a0' }, StringSplitOptions.RemoveEmptyEntries))
				{
					words.Add(new HtmlWord { Text = part, Href = href, Bold = bold > 0, SizeFactor = size, NewLine = newLine, Glued = glued && !newLine,
						Table = tables > 0 ? table : 0, Row = Math.Max(0, row), Column = Math.Max(0, column) });
					newLine = false;
					glued = false;
				}
				spaced = char.IsWhiteSpace(text[text.Length - 1]);
			}
			return words;
		}
	}
}
