/*
 * Renders a text value either as a single-line input or, when UseInput is off, as a read-only span
 * of HTML-encoded text. The CSS class is merged with form-control only for the input.
 */
using System;
using System.Web;
using System.Web.UI;
using HtmlRendering;
using Devart.SytaTor.Documenter;
using System.IO;

namespace TextInputElements
{
	/// <summary>
	/// Creates TextBox control.
	/// </summary>
	internal class TextInputElement : IElementBuilder
	{
		private bool useInput;
		private string cssClass;
		private string auxiliaryText;

		public bool GetUseInput()
		{
			return useInput;
		}

		public void SetUseInput(bool value)
		{
			useInput = value;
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

		public string Text { get; set; }

		public string GetAuxiliaryText()
		{
			return auxiliaryText;
		}

		public void SetAuxiliaryText(string value)
		{
			auxiliaryText = value;
		}

		public void Build(TextWriter writer)
		{
			using (var w = HtmlWriterHelper.CreateHtmlWriter(writer))
			{
				if (GetUseInput())
				{
					w.WriteBeginTag("input");
					w.WriteAttribute("id", Id);
					w.WriteAttribute("type", "text");
					// A null Text leaves out the value attribute; otherwise the text is
					// attribute-encoded here because this WriteAttribute overload does not encode.
					if (Text != null)
					{
						w.WriteAttribute("value", HttpUtility.HtmlAttributeEncode(Text));
					}
					if (String.IsNullOrEmpty(GetCssClass()))
					{
						w.WriteAttribute("class", "form-control");
					}
					else
					{
						w.WriteAttribute("class", "form-control " + GetCssClass());
					}
					w.WriteAttribute("aria-describedby", "basic-addon1");
					// The input element is void, so no end tag follows.
					w.Write('>');
				}
				else
				{
					w.WriteBeginTag("span");
					if (!String.IsNullOrEmpty(GetCssClass()))
					{
						w.WriteAttribute("class", GetCssClass());
					}

					w.Write('>');
					// HtmlEncode returns null for a null Text, which writes nothing and leaves an
					// empty span.
					w.Write(HttpUtility.HtmlEncode(Text));
					w.WriteEndTag("span");
				}
			}
        }


	}
}
