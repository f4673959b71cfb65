/*
 * Wraps any TextWriter in an HtmlTextWriter and adds extension methods that each write one
 * complete tag: opening tags, self-closing tags, and script or stylesheet references.
 * BeginTagWithClass and BeginTagWithAttribute both pass through WriteOpenTag, which writes the tag
 * name, each attribute in order, then the closing bracket and a line break.
 */
using System.IO;
using System.Web.UI;
using System;

namespace HtmlRendering
{
	internal static class HtmlWriterHelper
	{
		public static HtmlTextWriter CreateHtmlWriter(TextWriter writer)
		{
			// A writer that is already an HtmlTextWriter is returned as is, so nested builders
			// write into the same object and share its indentation state.
			var w = writer as HtmlTextWriter;
			if (w == null)
			{
				// Indents with two spaces per level and ends lines with the platform's line break.
				w = new HtmlTextWriter(writer, "  ");
                w.NewLine = Environment.NewLine;
            }
			return w;
		}

		public static void BeginTagWithClass(this HtmlTextWriter writer, string tag, string className)
        {
			writer.WriteOpenTag(tag, new Tuple<string, string>("class", className));
		}

		public static void BeginTagWithAttribute(this HtmlTextWriter writer, string tag, string attribute, string value)
        {
            writer.WriteOpenTag(tag, new Tuple<string, string>(attribute, value));
        }

        public static void WriteOpenTag(this HtmlTextWriter writer, string tag, params Tuple<string, string>[] attributes)
		{
            writer.WriteBeginTag(tag);
            // An explicit null array is skipped, so writer.WriteOpenTag("div", null) still writes
            // <div> followed by a line break.
            if (attributes != null)
            {
                foreach (var item in attributes)
                {
                    // The two-argument WriteAttribute writes the value as given, without HTML
                    // encoding.
                    writer.WriteAttribute(item.Item1, item.Item2);
                }
            }
            writer.WriteLine('>');
        }
		
		public static void WriteEmptyTag(this HtmlTextWriter writer, string tag, params Tuple<string, string>[] attributes)
		{
            writer.WriteBeginTag(tag);
            if (attributes != null)
            {
                foreach (var item in attributes)
                {
                    writer.WriteAttribute(item.Item1, item.Item2);    
                }
            }
            writer.WriteLine(" />");
		}

        public static void WriteTagWithIdAndClass(this HtmlTextWriter writer, string tag, string id, string className)
        {
            writer.WriteBeginTag(tag);
            writer.WriteAttribute("id", id);
            writer.WriteAttribute("class", className);
            writer.WriteLine('>');
        }

        public static void WriteScriptReference(this HtmlTextWriter writer, string src)
        {
            writer.WriteBeginTag("script");
            writer.WriteAttribute("src", src);
            writer.WriteAttribute("type", "text/javascript");
            writer.Write('>');
            // The script element gets an explicit end tag because HTML does not allow it to be
            // self-closed; the output is <script src="..." type="text/javascript"></script>.
            writer.WriteEndTag("script");
            writer.WriteLine();
        }

        public static void WriteStylesheetReference(this HtmlTextWriter writer, string href)
        {
            writer.WriteBeginTag("link");
            writer.WriteAttribute("rel", "stylesheet");
            writer.WriteAttribute("href", href);
            writer.WriteAttribute("type", "text/css");
            writer.Write('>');
            writer.WriteLine();
        }
    }
}
