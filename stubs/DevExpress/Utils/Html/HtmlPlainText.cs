// Part of the DevExpress WinForms stand-in (DevExpress WinForms is not served): draws the HTML of a template plainly,
// in place of DevExpress's HTML-CSS renderer. Block elements (div, p, br, li, headings, pre, tr) break the line, text
// inside code or pre (or an element whose class names code) is drawn in a fixed-width font, an inline style's color
// colours the text and the first element's background-color fills the item; the CSS of the template is not applied.
// ${Field} in a template takes the row's value of that field. The elements (id, class, their text) stand under Root; once
// drawn, each has the bounds of its words, an element of class button is framed and a disabled one's text is grey; the
// words drawn can be selected (from one word to another, highlighted) and their text read, without the buttons'.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.Utils.Html
{
	internal sealed class HtmlPlainText
	{
		internal static readonly Regex Token = new Regex("<(/?)([a-zA-Z0-9]+)([^>]*)>|<!--.*?-->|([^<]+)", RegexOptions.Singleline);
		private static readonly Regex Color = new Regex("(?<![-\\w])color\\s*:\\s*([#\\w]+)", RegexOptions.IgnoreCase);
		private static readonly Regex Background = new Regex("background(?:-color)?\\s*:\\s*([#\\w]+)", RegexOptions.IgnoreCase);
		private static readonly Regex Class = new Regex("class\\s*=\\s*['\"]([^'\"]*)['\"]", RegexOptions.IgnoreCase);
		private static readonly Regex Id = new Regex("(?<![-\\w])id\\s*=\\s*['\"]([^'\"]*)['\"]", RegexOptions.IgnoreCase);
		internal static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "div", "p", "br", "li", "ul", "ol", "pre", "tr", "table", "h1", "h2", "h3", "h4", "h5", "h6", "hr", "blockquote" };
		internal static readonly HashSet<string> Empty = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "br", "hr", "img", "input", "meta", "link" };

		private readonly List<List<Run>> lines = new List<List<Run>>();
		private readonly List<Tuple<Rectangle, DxHtmlElement, string, int>> words = new List<Tuple<Rectangle, DxHtmlElement, string, int>>();

		private struct Run
		{
			public string Text;
			public bool Code;
			public Color? Color;
			public DxHtmlElement Element;
		}

		private struct State
		{
			public string Tag;
			public bool Code;
			public Color? Color;
		}

		public HtmlPlainText (string html)
		{
			List<Run> line = new List<Run>();
			Stack<State> states = new Stack<State>();
			State state = new State();
			bool skip = false;
			DxHtmlElement parent = Root;
			foreach (Match match in Token.Matches(html ?? string.Empty))
			{
				if (match.Groups[4].Success)
				{
					if (skip)
						continue;
					for (DxHtmlElement open = parent; open != null; open = open.ParentElement)
						open.InnerText += WebUtility.HtmlDecode(match.Value);
					string text = Regex.Replace(WebUtility.HtmlDecode(match.Value).Replace("\u200E", string.Empty), "[ \\t\\r\\n]+", " ").Replace('\u00A0', ' ');
					if (line.Count == 0)
						text = text.TrimStart();
					if (text.Length > 0)
						line.Add(new Run { Text = text, Code = state.Code, Color = state.Color, Element = parent });
					continue;
				}
				if (!match.Groups[2].Success)
					continue;
				string tag = match.Groups[2].Value;
				if (tag.Equals("style", StringComparison.OrdinalIgnoreCase) || tag.Equals("script", StringComparison.OrdinalIgnoreCase))
					skip = match.Groups[1].Length == 0;
				if (Blocks.Contains(tag) && line.Count > 0)
				{
					lines.Add(line);
					line = new List<Run>();
				}
				if (match.Groups[1].Length > 0)
				{
					for (DxHtmlElement open = parent; open != Root; open = open.ParentElement)
						if (string.Equals(open.NodeName, tag, StringComparison.OrdinalIgnoreCase))
						{
							parent = open.ParentElement;
							break;
						}
				}
				else
				{
					Match id = Id.Match(match.Groups[3].Value), names = Class.Match(match.Groups[3].Value);
					DxHtmlElement element = new DxHtmlElement(tag.ToLowerInvariant()) { Id = id.Success ? id.Groups[1].Value : null, ClassName = names.Success ? names.Groups[1].Value : null };
					parent.AppendChild(element);
					if (!Empty.Contains(tag) && !match.Groups[3].Value.TrimEnd().EndsWith("/"))
						parent = element;
				}
				if (Empty.Contains(tag) || match.Groups[3].Value.TrimEnd().EndsWith("/"))
					continue;
				if (match.Groups[1].Length > 0)
				{
					while (states.Count > 0)
					{
						State closed = states.Pop();
						state = closed;
						if (string.Equals(closed.Tag, tag, StringComparison.OrdinalIgnoreCase))
							break;
					}
					continue;
				}
				string attributes = match.Groups[3].Value;
				if (BackColor == null && lines.Count == 0 && line.Count == 0 && states.Count == 0)
					BackColor = ParseColor(Background.Match(attributes));
				states.Push(new State { Tag = tag, Code = state.Code, Color = state.Color });
				Match cssClass = Class.Match(attributes);
				state.Code = state.Code || tag.Equals("code", StringComparison.OrdinalIgnoreCase) || tag.Equals("pre", StringComparison.OrdinalIgnoreCase)
					|| cssClass.Success && cssClass.Groups[1].Value.IndexOf("code", StringComparison.OrdinalIgnoreCase) >= 0;
				state.Color = ParseColor(Color.Match(attributes)) ?? state.Color;
			}
			if (line.Count > 0)
				lines.Add(line);
		}

		private static readonly Regex Field = new Regex("\\$\\{(\\w+)\\}");

		/// <summary>The template with each ${Field} replaced by the row's value of that field.</summary>
		public static string Bind (string template, object row)
		{
			return Field.Replace(template ?? string.Empty, m => Convert.ToString(System.ComponentModel.TypeDescriptor.GetProperties(row)[m.Groups[1].Value]?.GetValue(row)));
		}

		/// <summary>The template's elements; one asked for by an id it lacks is made (not drawn).</summary>
		public DxHtmlRootElement Root { get; } = new DxHtmlRootElement { MakesMissingElements = true };

		/// <summary>The innermost element of the word drawn at the point; null off the words.</summary>
		public DxHtmlElement ElementAt (Point point)
		{
			return words.LastOrDefault(w => w.Item1.Contains(point))?.Item2;
		}

		/// <summary>
		/// The index of the drawn word at the point, or of the last word before it (rows above, or left of it on its row);
		/// -1 before the first.
		/// </summary>
		public int WordAt (Point point)
		{
			int found = -1;
			for (int i = 0; i < words.Count; i++)
			{
				Rectangle word = words[i].Item1;
				if (word.Top > point.Y || word.Bottom > point.Y && word.Left > point.X)
					break;
				found = i;
			}
			return found;
		}

		/// <summary>The text of the drawn words from one index to the other (a line break between lines), buttons left out.</summary>
		public string SelectedText (int from, int to)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			int line = -1;
			for (int i = Math.Max(0, from); i <= to && i < words.Count; i++)
			{
				if (IsButton(words[i].Item2))
					continue;
				if (line >= 0 && words[i].Item4 != line)
					text.Append(Environment.NewLine);
				line = words[i].Item4;
				text.Append(words[i].Item3);
			}
			return text.ToString().Trim();
		}

		/// <summary>Highlights the drawn words from one index to the other.</summary>
		public void Highlight (Graphics graphics, int from, int to)
		{
			using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(96, SystemColors.Highlight)))
				for (int i = Math.Max(0, from); i <= to && i < words.Count; i++)
					if (!IsButton(words[i].Item2))
						graphics.FillRectangle(brush, words[i].Item1);
		}

		private static bool IsButton (DxHtmlElement element)
		{
			for (; element != null; element = element.ParentElement)
				if (element.ClassName != null && element.ClassName.Split(' ').Contains("button"))
					return true;
			return false;
		}

		internal static bool IsDisabled (DxHtmlElement element)
		{
			for (; element != null; element = element.ParentElement)
				if (element.Disabled)
					return true;
			return false;
		}

		/// <summary>The background-color of the template's first element, if it has one.</summary>
		public Color? BackColor { get; }

		/// <summary>The text without tags, a line for each block.</summary>
		public string Text => string.Join(Environment.NewLine, lines.Select(l => string.Concat(l.Select(r => r.Text))));

		private static Color? ParseColor (Match match)
		{
			if (!match.Success)
				return null;
			try
			{
				return ColorTranslator.FromHtml(match.Groups[1].Value);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Draws the lines into bounds (wrapped at words to its width, the words of a row on one baseline); returns the
		/// height they take.
		/// </summary>
		public int Draw (Graphics graphics, Rectangle bounds, Font font, Color foreColor, bool measureOnly)
		{
			using (Font code = new Font(FontFamily.GenericMonospace, font.Size, font.Style, font.Unit))
			{
				const TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoClipping;
				int y = bounds.Top, lineIndex = 0;
				List<Tuple<string, Font, Color, Rectangle, DxHtmlElement>> row = new List<Tuple<string, Font, Color, Rectangle, DxHtmlElement>>();
				Action endRow = () =>
				{
					int height = row.Count == 0 ? TextRenderer.MeasureText(graphics, " ", font, Size.Empty, flags).Height : row.Max(w => w.Item4.Height);
					if (!measureOnly)
						foreach (Tuple<string, Font, Color, Rectangle, DxHtmlElement> word in row)
						{
							Rectangle bounds = new Rectangle(word.Item4.X, y + height - word.Item4.Height, word.Item4.Width, word.Item4.Height);
							TextRenderer.DrawText(graphics, word.Item1, word.Item2, bounds.Location, IsDisabled(word.Item5) ? SystemColors.GrayText : word.Item3, flags);
							words.Add(Tuple.Create(bounds, word.Item5, word.Item1, lineIndex));
							for (DxHtmlElement element = word.Item5; element != null; element = element.ParentElement)
								element.AbsoluteBounds = element.AbsoluteBounds.IsEmpty ? bounds : Rectangle.Union(element.AbsoluteBounds, bounds);
						}
					y += height;
					row.Clear();
				};
				foreach (List<Run> line in lines)
				{
					int x = bounds.Left;
					foreach (Run run in line)
					{
						Font runFont = run.Code ? code : font;
						foreach (string word in Regex.Split(run.Text, "(?<= )"))
						{
							if (word.Length == 0)
								continue;
							// The measure leaves out a trailing space: it is added as the width "a a" has over "aa".
							Size size = TextRenderer.MeasureText(graphics, word.TrimEnd(' '), runFont, Size.Empty, flags);
							if (word.EndsWith(" "))
								size.Width += TextRenderer.MeasureText(graphics, "a a", runFont, Size.Empty, flags).Width - TextRenderer.MeasureText(graphics, "aa", runFont, Size.Empty, flags).Width;
							if (x > bounds.Left && x + size.Width > bounds.Right && word.Trim().Length > 0)
							{
								endRow();
								x = bounds.Left;
							}
							row.Add(Tuple.Create(word, runFont, run.Color ?? foreColor, new Rectangle(new Point(x, 0), size), run.Element));
							x += size.Width;
						}
					}
					endRow();
					lineIndex++;
				}
				if (!measureOnly)
					foreach (DxHtmlElement button in Root.Descendants().Where(d => d.ClassName != null && d.ClassName.Split(' ').Contains("button") && !d.AbsoluteBounds.IsEmpty))
						graphics.DrawRectangle(SystemPens.ControlDark, button.AbsoluteBounds.X - 2, button.AbsoluteBounds.Y, button.AbsoluteBounds.Width + 3, button.AbsoluteBounds.Height - 1);
				return y - bounds.Top;
			}
		}
	}
}
