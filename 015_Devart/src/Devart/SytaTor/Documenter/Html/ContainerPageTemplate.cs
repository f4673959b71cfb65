/*
 * Writes a complete frameset page: a head with a UTF-8 meta tag and an encoded title, then two
 * side-by-side frames. The left frame is 280 pixels wide, named "TREE" and loads TreeSource; the
 * right frame takes the remaining width, loads DataSource and carries DataFrameName as its name.
 * The four properties are read only during Build, so they must be set first.
 */
using System.IO;
using HtmlRendering;
using System.Web.UI;

namespace Devart.SytaTor.Documenter.Html
{
    public class ContainerPageTemplate : IElementBuilder
    {
        private string title;
        private string dataSource;
        private string dataFrameName;
        private string treeSource;

        public string Title { get => title; set => title = value; }
        public string DataSource { get => dataSource; set => dataSource = value; }
        public string DataFrameName { get => dataFrameName; set => dataFrameName = value; }
        public string TreeSource { get => treeSource; set => treeSource = value; }

        public void Build(TextWriter writer)
        {
            using (HtmlTextWriter htmlWriter = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                // WriteLineNoTabs keeps the doctype free of indentation tabs.
                htmlWriter.WriteLineNoTabs("<!DOCTYPE HTML>");
                htmlWriter.WriteBeginTag("html");
                htmlWriter.WriteAttribute("lang", "en");
                htmlWriter.WriteAttribute("style", "background-color: #f0f0f0");
                htmlWriter.WriteLine(HtmlTextWriter.TagRightChar);
                htmlWriter.WriteFullBeginTag("head");
                htmlWriter.WriteLine();
                htmlWriter.WriteBeginTag("meta");
                htmlWriter.WriteAttribute("http-equiv", "content-type");
                htmlWriter.WriteAttribute("content", "text/html;charset=utf-8");

                // WriteBeginTag leaves the meta tag open, so it is closed here as a self-closing
                // tag with no separate end tag.
                htmlWriter.WriteLine(" />");

                htmlWriter.WriteFullBeginTag("title");
                htmlWriter.WriteEncodedText(Title);
                htmlWriter.WriteEndTag("title");

                htmlWriter.WriteEndTag("head");
                htmlWriter.WriteLine();
                // "280,*" gives the first column 280 pixels and lets the second column take all
                // the remaining width.
                HtmlWriterHelper.BeginTagWithAttribute(htmlWriter, "frameset", "cols", "280,*");
                htmlWriter.Indent++;

                // frameset
                WriteFrame(htmlWriter, TreeSource, 5, "TREE");
                // The data frame gets a 10-pixel margin, twice the tree frame's 5.
                WriteFrame(htmlWriter, DataSource, 10, DataFrameName);

                htmlWriter.Indent--;
                htmlWriter.WriteEndTag("frameset");
                htmlWriter.WriteEndTag("html");
            }
        }

        /// <summary>
        /// The margin is written both as marginwidth and as marginheight. frameborder "0" hides the
        /// frame border, and the element gets an explicit end tag.
        /// </summary>
        private void WriteFrame(HtmlTextWriter writer, string source, int margin, string name)
        {
            writer.WriteBeginTag("frame");
            writer.WriteAttribute("src", source);
            writer.WriteAttribute("marginwidth", margin.ToString());
            writer.WriteAttribute("marginheight", margin.ToString());
            writer.WriteAttribute("frameborder", "0");
            writer.WriteAttribute("name", name);
            writer.Write(HtmlTextWriter.TagRightChar);
            writer.WriteEndTag("frame");
            writer.WriteLine();
        }
    }
}
