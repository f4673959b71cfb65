/*
 * Renders one HTML button element from an id, CSS class and label that callers set before calling
 * Build. The three values live only in fields, and Build reads them back through the accessors as
 * it writes the markup.
 */
using Devart.SytaTor.Documenter;
using HtmlRendering;
using System.IO;
using System.Web.UI;

namespace Documenter.Buttons
{
    internal class ButtonBuilder : IElementBuilder
    {
        private string _id;
        private string _cssClass;
        private string _label;

        public string Id { set => _id = value; get => _id; }

        public string GetCssClass()
        {
            return _cssClass;
        }

        public void SetCssClass(string cssClass)
        {
            _cssClass = cssClass;
        }

        public string GetLabel()
        {
            return _label;
        }

        public void SetLabel(string label)
        {
            _label = label;
        }

        /// <summary>
        /// Build button.
        /// </summary>
        /// <param name="writer"></param>
        public void Build(TextWriter writer)
        {
            // The type attribute is fixed to "button" so the element does not act as a form submit
            // button, which is the HTML default when type is omitted. The label goes through
            // HtmlTextWriter.Write, which writes it without HTML encoding.
            using (HtmlTextWriter html = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                html.WriteBeginTag("button");
                html.WriteAttribute("id", Id);
                html.WriteAttribute("type", "button");
                html.WriteAttribute("class", GetCssClass());
                html.Write(HtmlTextWriter.TagRightChar);
                html.Write(GetLabel());
                html.WriteEndTag("button");
            }
        }
    }
}
