/*
 * Renders a collapsible panel as nested div markup. The outer panel div holds a heading row with
 * optional expand/collapse icons, the header, a badge and a checkbox, followed by a collapse
 * wrapper that holds the body. Callers set the fields through the setters and then call Build.
 * Build reads the fields through the getters and writes everything to the given TextWriter in one
 * pass. The body comes either from a ready HTML string or from another IElementBuilder, so a panel
 * can wrap tables or other builders.
 */
using System;
using System.IO;
using System.Web.UI;
using Devart.SytaTor.Documenter;
using Checkboxes;
using HtmlRendering;
using Styling;

namespace Html.Panels
{
	internal class PanelElementBuilder : IElementBuilder
	{
		private IResourceUrlProvider context;
		private string headerTag;
		private string cssClass;
		private string headerText;
		private string badge;
		private string body;
		private IElementBuilder bodyBuilder;
		private bool isChecked;
		private string checkBoxId;
		private string checkBoxClass;
		private bool collapsed;
		private bool collapsible;

		/// <summary>
		/// The defaults give an h2 heading, the check-header checkbox class and a collapsible
		/// panel; collapsed stays false, so a new panel renders expanded.
		/// </summary>
		public PanelElementBuilder()
		{
			SetHeaderTag("h2");
			SetCheckBoxClass("check-header");
			SetCollapsible(true);
		}

		#region IElementBuilder Members

		public IResourceUrlProvider GetContext()
		{
			return context;
		}

		public void SetContext(IResourceUrlProvider value)
		{
			context = value;
		}

		public string GetHeaderTag()
		{
			return headerTag;
		}

		public void SetHeaderTag(string value)
		{
			headerTag = value;
		}

		public string Id { get; set; }

		public string GetCssClass()
		{
			return cssClass;
		}

		public void SetCssClass(string value)
		{
			cssClass = value;
		}

		public string GetHeaderText()
		{
			return headerText;
		}

		public void SetHeaderText(string value)
		{
			headerText = value;
		}

		public string GetBadge()
		{
			return badge;
		}

		public void SetBadge(string value)
		{
			badge = value;
		}

		public string GetBody()
		{
			return body;
		}

		public void SetBody(string value)
		{
			body = value;
		}

		public IElementBuilder GetBodyBuilder()
		{
			return bodyBuilder;
		}

		public void SetBodyBuilder(IElementBuilder value)
		{
			bodyBuilder = value;
		}

		public bool GetChecked()
		{
			return isChecked;
		}

		public void SetChecked(bool value)
		{
			isChecked = value;
		}

		public string GetCheckBoxId()
		{
			return checkBoxId;
		}

		public void SetCheckBoxId(string value)
		{
			checkBoxId = value;
		}

		public string GetCheckBoxClass()
		{
			return checkBoxClass;
		}

		public void SetCheckBoxClass(string value)
		{
			checkBoxClass = value;
		}

		public bool GetCollapsed()
		{
			return collapsed;
		}

		public void SetCollapsed(bool value)
		{
			collapsed = value;
		}

		public bool GetCollapsible()
		{
			return collapsible;
		}

		public void SetCollapsible(bool value)
		{
			collapsible = value;
		}

		/// <summary>
		/// Each Indent++ is matched by one Indent-- before its closing tag, so the four nesting
		/// levels (panel, heading contents, collapse wrapper, body contents) unwind back to the
		/// starting indent.
		/// </summary>
		public void Build(TextWriter sw)
		{
			using (var w = HtmlWriterHelper.CreateHtmlWriter(sw))
			{
			
				w.WriteBeginTag("div");
				if (!String.IsNullOrEmpty(Id))
				{
					w.WriteAttribute("id", Id);
				}
				// A custom class is appended to the fixed panel classes, so SetCssClass("wide")
				// yields class="panel panel-default wide".
				if (!String.IsNullOrEmpty(GetCssClass()))
				{
					w.WriteAttribute("class", "panel panel-default " + GetCssClass());
				}
				else
				{
					w.WriteAttribute("class", "panel panel-default");
				}
				w.WriteLine('>');
				w.Indent++;
				HtmlWriterHelper.BeginTagWithClass(w, "div", "panel-heading");

				w.Indent++;

				// When collapsible, both icons are written and exactly one is hidden: a collapsed
				// panel shows the right-pointing icon and an expanded one shows the downward icon.
				if (GetCollapsible())
				{
					w.WriteBeginTag("span");
					w.WriteAttribute("class", "icon-bottom inline-middle expanded icon-small");
					if (GetCollapsed())
					{
						w.WriteAttribute("style", "display:none");
					}
					w.Write('>'); w.WriteEndTag("span");
					w.WriteLine();

					w.WriteBeginTag("span");
					w.WriteAttribute("class", "icon-right inline-middle collapsed icon-small");
					if (!GetCollapsed())
					{
						w.WriteAttribute("style", "display:none");
					}
					w.Write('>'); w.WriteEndTag("span");
					w.WriteLine();
				}

				w.WriteBeginTag(GetHeaderTag());
				w.WriteAttribute("class", "inline-middle");
				w.Write('>'); 
				// The header text is HTML-encoded before it is written between the heading tags.
				w.WriteEncodedText(GetHeaderText());
				w.WriteEndTag(GetHeaderTag());
				w.WriteLine();

				if (!String.IsNullOrEmpty(GetBadge()))
				{
					w.WriteBeginTag("span");
					w.WriteAttribute("class", "badge inline-middle");
					w.Write('>');
					w.Write(GetBadge()); w.WriteEndTag("span");
					w.WriteLine();
				}

				// The checkbox is rendered only when an id is set; its class combines the
				// configured class with inline-middle (check-header inline-middle by default), and
				// it builds into the same HtmlTextWriter, which is itself a TextWriter.
				if (!String.IsNullOrEmpty(GetCheckBoxId()))
				{
					var checkBox = new CheckboxElementBuilder();
					checkBox.CssClass = GetCheckBoxClass() + " inline-middle";
					checkBox.Id = GetCheckBoxId();
					checkBox.Checked = GetChecked();
					checkBox.Build(w);
					w.WriteLine();
				}
				w.Indent--;
				w.WriteEndTag("div");
				w.WriteLine();

				w.WriteBeginTag("div");
				// Collapsed panels get class panel-collapse collapse, and expanded ones get
				// panel-collapse collapse in.
				w.WriteAttribute("class", "panel-collapse " + (GetCollapsed() ? "collapse" : "collapse in"));
				w.WriteLine('>');
				w.Indent++;
				HtmlWriterHelper.BeginTagWithClass(w, "div", "panel-body");
				w.Indent++;

				// A non-empty body string takes precedence over the body builder; with neither
				// set, the panel-body div is left empty.
				if (!String.IsNullOrEmpty(GetBody()))
				{
					w.WriteLine(GetBody());
				}
				else if (GetBodyBuilder() != null)
				{
					GetBodyBuilder().Build(w);
					w.WriteLine();
				}

				w.Indent--;
				w.WriteEndTag("div");
				w.WriteLine();

				w.Indent--;
				w.WriteEndTag("div");
				w.WriteLine();
				w.Indent--;
				w.WriteEndTag("div");
			}
		}
		#endregion
	}
}
