// Stand-in for DevExpress.XtraEditors.HtmlContentControl (DevExpress WinForms is not served): a scrollable panel
// that holds its HTML template, images and data context. The template is drawn plainly (its CSS is not applied): its
// elements (id, class) stand under the root, block elements (as HtmlPlainText names them) start a line, the others and
// text flow along it; an <input name="..."> places the child control of that name there, as wide as the rest of the
// line; an element whose class names button is framed; a disabled element's text is grey (the control draws again when
// an element's Disabled changes). A click raises
// ElementMouseClick for the innermost element under the mouse (none while it or a parent is disabled). An element
// asked for by an id the template lacks is made under the root; a ${Field} in its text is that property of the
// DataContext. CustomFieldValue is asked for a field's value. The
// content is as high as the laid-out template (without one, as its child controls), and the control is made at least
// that high when the template is laid out or a child is added.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Html;

namespace DevExpress.XtraEditors
{
	public class HtmlContentControl : XtraScrollableControl
	{
		public HtmlContentControl ()
		{
			Root.Changed = Invalidate;
		}

		public HtmlTemplate HtmlTemplate { get; } = new HtmlTemplate();

		public object HtmlImages { get; set; }

		public object DataContext { get; set; }

		public ToolTipController ToolTipController { get; set; }

		/// <summary>The root of the template: the elements asked for by id.</summary>
		public DxHtmlRootElement Root { get; } = new DxHtmlRootElement();

		public event EventHandler<HtmlElementMouseEventArgs> ElementMouseClick;

		public event EventHandler<CustomFieldValueEventArgs> CustomFieldValue;

		private static readonly Regex Attribute = new Regex("([\\w-]+)\\s*=\\s*['\"]([^'\"]*)['\"]");
		private const int ButtonPadding = 4;

		private readonly List<Tuple<string, Rectangle, DxHtmlElement>> texts = new List<Tuple<string, Rectangle, DxHtmlElement>>();
		private readonly Dictionary<DxHtmlElement, string> inputs = new Dictionary<DxHtmlElement, string>();
		private string parsedTemplate = string.Empty;
		private int contentHeight;
		private int x, y, lineHeight;

		public DxHtmlElement FindElementById (string id)
		{
			Parse();
			DxHtmlElement element = Root.FindElementById(id);
			if (element == null)
			{
				element = new DxHtmlElement("div") { Id = id };
				Root.AppendChild(element);
			}
			return element;
		}

		/// <summary>Reads the template's elements anew when its text has changed.</summary>
		private bool Parse ()
		{
			if (HtmlTemplate.Template == parsedTemplate)
				return false;
			parsedTemplate = HtmlTemplate.Template;
			Root.ChildNodes.Clear();
			inputs.Clear();
			DxHtmlElement parent = Root;
			foreach (Match match in HtmlPlainText.Token.Matches(parsedTemplate))
			{
				if (match.Groups[4].Success)
					parent.AppendChild(new DxHtmlTextElement(WebUtility.HtmlDecode(match.Value)));
				else if (match.Groups[1].Length > 0)
				{
					for (DxHtmlElement open = parent; open != Root; open = open.ParentElement)
						if (string.Equals(open.NodeName, match.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
						{
							parent = open.ParentElement;
							break;
						}
				}
				else if (match.Groups[2].Success)
				{
					Dictionary<string, string> attributes = Attribute.Matches(match.Groups[3].Value).Cast<Match>().ToDictionary(a => a.Groups[1].Value.ToLowerInvariant(), a => a.Groups[2].Value);
					DxHtmlElement element = new DxHtmlElement(match.Groups[2].Value.ToLowerInvariant());
					string value;
					element.Id = attributes.TryGetValue("id", out value) ? value : null;
					element.ClassName = attributes.TryGetValue("class", out value) ? value : null;
					if (attributes.TryGetValue("name", out value))
						inputs[element] = value;
					parent.AppendChild(element);
					if (!HtmlPlainText.Empty.Contains(element.NodeName) && !match.Groups[3].Value.TrimEnd().EndsWith("/"))
						parent = element;
				}
			}
			return true;
		}

		/// <summary>Places the template's elements, text and input controls in the control's width.</summary>
		private void LayoutTemplate ()
		{
			texts.Clear();
			x = Padding.Left;
			y = Padding.Top;
			lineHeight = 0;
			foreach (DxHtmlNode node in Root.ChildNodes)
				Place(node, false);
			contentHeight = y + lineHeight + Padding.Bottom;
		}

		private void NewLine ()
		{
			if (x == Padding.Left)
				return;
			y += lineHeight;
			x = Padding.Left;
			lineHeight = 0;
		}

		private void Place (DxHtmlNode node, bool inButton)
		{
			int right = Math.Max(ClientSize.Width - Padding.Right, Padding.Left + 1);
			DxHtmlTextElement text = node as DxHtmlTextElement;
			if (text != null)
			{
				string value = Regex.Replace(DataContext == null ? text.Text : HtmlPlainText.Bind(text.Text, DataContext), "\\s+", " ");
				if (value.Trim().Length == 0)
				{
					if (x > Padding.Left && value.Length > 0)
						x += TextRenderer.MeasureText(" ", Font).Width / 2;
					return;
				}
				value = value.Trim();
				Size size = TextRenderer.MeasureText(value, Font, Size.Empty, TextFormatFlags.NoPadding);
				if (x > Padding.Left && x + size.Width > right)
					NewLine();
				int offset = inButton ? ButtonPadding / 2 : 0;
				texts.Add(Tuple.Create(value, new Rectangle(x, y + offset, size.Width, size.Height), (DxHtmlElement)node.ParentNode));
				x += size.Width;
				lineHeight = Math.Max(lineHeight, size.Height + 2 * offset);
				return;
			}
			DxHtmlElement element = (DxHtmlElement)node;
			if (element.Hidden)
				return;
			bool block = HtmlPlainText.Blocks.Contains(element.NodeName);
			if (block)
				NewLine();
			string name;
			Control control = element.NodeName == "input" && inputs.TryGetValue(element, out name) ? Controls[name] : null;
			if (control != null)
			{
				control.SetBounds(x, y, right - x, control.Height);
				element.AbsoluteBounds = control.Bounds;
				lineHeight = Math.Max(lineHeight, control.Height);
				x = right;
				return;
			}
			bool button = element.ClassName != null && element.ClassName.Split(' ').Contains("button");
			int left = x, top = y;
			if (button)
				x += ButtonPadding;
			foreach (DxHtmlNode child in element.ChildNodes)
				Place(child, inButton || button);
			if (button)
				x += ButtonPadding;
			element.AbsoluteBounds = y == top ? new Rectangle(left, top, x - left, lineHeight) : new Rectangle(Padding.Left, top, right - Padding.Left, y + lineHeight - top);
			if (block)
				NewLine();
		}

		private static bool IsDisabled (DxHtmlElement element)
		{
			for (; element != null; element = element.ParentElement)
				if (element.Disabled)
					return true;
			return false;
		}

		protected override void OnLayout (LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			Parse();
			if (parsedTemplate.Length == 0)
				return;
			LayoutTemplate();
			if (Height < contentHeight)
				Height = contentHeight;
			Invalidate();
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Parse())
				PerformLayout();
			foreach (DxHtmlElement element in Root.Descendants().Where(d => !d.Hidden && d.ClassName != null && d.ClassName.Split(' ').Contains("button")))
				e.Graphics.DrawRectangle(SystemPens.ControlDark, element.AbsoluteBounds.X, element.AbsoluteBounds.Y, element.AbsoluteBounds.Width - 1, element.AbsoluteBounds.Height - 1);
			foreach (Tuple<string, Rectangle, DxHtmlElement> text in texts)
				TextRenderer.DrawText(e.Graphics, text.Item1, Font, text.Item2.Location, IsDisabled(text.Item3) ? SystemColors.GrayText : ForeColor, TextFormatFlags.NoPadding);
		}

		protected override void OnMouseClick (MouseEventArgs e)
		{
			base.OnMouseClick(e);
			DxHtmlElement element = Root.Descendants().LastOrDefault(d => !d.Hidden && d.AbsoluteBounds.Contains(e.Location));
			if (element != null && !IsDisabled(element))
				ElementMouseClick?.Invoke(this, new HtmlElementMouseEventArgs(element));
		}

		public object GetFieldValue (string propertyName)
		{
			CustomFieldValueEventArgs args = new CustomFieldValueEventArgs(propertyName);
			CustomFieldValue?.Invoke(this, args);
			return args.Value;
		}

		protected override void OnControlAdded (ControlEventArgs e)
		{
			base.OnControlAdded(e);
			Height = Math.Max(Height, GetContentSize().Height);
		}

		public Size GetContentSize ()
		{
			Parse();
			if (parsedTemplate.Length > 0)
			{
				LayoutTemplate();
				return new Size(ClientSize.Width, contentHeight);
			}
			int height = Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Bottom + c.Margin.Bottom).DefaultIfEmpty(0).Max();
			return new Size(ClientSize.Width, height + Padding.Vertical);
		}
	}

	public class HtmlElementMouseEventArgs : EventArgs
	{
		public HtmlElementMouseEventArgs (DxHtmlElement element)
		{
			Element = element;
		}

		public DxHtmlElement Element { get; }

		public string ElementId
		{
			get { return Element?.Id; }
		}
	}

	public class CustomFieldValueEventArgs : EventArgs
	{
		public CustomFieldValueEventArgs (string propertyName)
		{
			PropertyName = propertyName;
		}

		public string PropertyName { get; }

		public object Value { get; set; }
	}
}
