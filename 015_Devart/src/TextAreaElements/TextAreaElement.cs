/*
 * Renders a text value either as an editable textarea or as a read-only span in which line breaks
 * become <br> tags, and IsMultiline selects the mode. Properties set beforehand supply the id,
 * text, CSS class, placeholder and row count. Build then writes the markup through an
 * HtmlTextWriter obtained from HtmlWriterHelper.
 */
using System;
using System.Web;
using System.Web.UI;
using HtmlRendering;
using Devart.SytaTor.Documenter;
using System.IO;

namespace TextAreaElements
{
    /// <summary>
    /// Creates TextArea control.
    /// </summary>
    internal class TextAreaElement : IElementBuilder
    {
        #region Fields

        private bool isMultiline;
        private int rowCount;
        private string cssClass;
        private string placeholder;

        #endregion

        #region Properties

        public bool GetIsMultiline()
        {
            return isMultiline;
        }

        public void SetIsMultiline(bool value)
        {
            isMultiline = value;
        }

        public string Id { get; set; }
        public string Text { get; set; }

        public int GetRowCount()
        {
            return rowCount;
        }

        public void SetRowCount(int value)
        {
            rowCount = value;
        }

        public string GetCssClass()
        {
            return cssClass;
        }

        public void SetCssClass(string value)
        {
            cssClass = value;
        }

        public string GetPlaceholder()
        {
            return placeholder;
        }

        public void SetPlaceholder(string value)
        {
            placeholder = value;
        }

        #endregion


        #region .ctor

        public TextAreaElement()
        {
            // A textarea built without SetRowCount therefore gets rows="1".
            SetRowCount(1);
        }

        #endregion

        #region Overrides of IElementBuilder

        public void Build(TextWriter writer)
        {
            using (var w = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                if (GetIsMultiline())
                {
                    w.WriteBeginTag("textarea");
                    // The form-control class is always present, and a custom class is appended
                    // after it, so SetCssClass("wide") yields class="form-control wide".
                    if (String.IsNullOrEmpty(GetCssClass()))
                    {
                        w.WriteAttribute("class", "form-control");
                    }
                    else
                    {
                        w.WriteAttribute("class", "form-control " + GetCssClass());
                    }
                    w.WriteAttribute("rows", GetRowCount().ToString());
                    // Id is written without encoding, unlike the placeholder on the next line,
                    // which passes true to have its value encoded.
                    w.WriteAttribute("id", Id);
                    w.WriteAttribute("placeholder", GetPlaceholder(), true);
                    // Clears the hint on focus and puts it back on blur; the placeholder text is
                    // encoded as a script string literal.
                    if (!String.IsNullOrEmpty(GetPlaceholder()))
                    {
                        w.WriteAttribute("onfocus", "this.placeholder=''");
                        // The script-encoded text is then HTML-encoded again as an attribute
                        // value, so quotes in the placeholder end neither the attribute nor the
                        // script string.
                        w.WriteAttribute("onblur", String.Format("this.placeholder='{0}'", HttpUtility.JavaScriptStringEncode(GetPlaceholder())), true);
                    }
                    w.Write('>');
                    if (!String.IsNullOrEmpty(Text))
                    {
                        // Text is HTML-encoded between the tags, so any markup in it appears
                        // literally inside the textarea.
                        w.WriteEncodedText(Text);
                    }
                    w.WriteEndTag("textarea");
                }
                else
                {
                    w.WriteBeginTag("span");
                    // In read-only mode the class is written as given, without the form-control
                    // prefix.
                    w.WriteAttribute("class", GetCssClass());
                    w.Write('>');
                    // A null Text renders an empty span in read-only mode.
                    using (var sr = new StringReader(Text ?? String.Empty))
                    {
                        // br is false only for the first line, so a break goes before each later
                        // line and never after the last one; "a\n" renders as just "a".
                        bool br = false;
                        // Stops at the end of the text; blank lines are kept as breaks,
                        // so "a\nb\n\nc" is written as "a<br>b<br><br>c".
                        while (true)
                        {
                            var line = sr.ReadLine();
                            if (line == null)
                            {
                                break;
                            }

                            if (br)
                            {
                                w.WriteFullBeginTag("br");
                            }

                            w.WriteEncodedText(line);
                            br = true;
                        }
                    }

                    w.WriteEndTag("span");
                }
            }
        }

        #endregion
    }
}
