using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocModelOperations;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using System.Web.UI;

namespace MarkdownTables
{
	/// <summary>
	/// Writes a pipe-delimited Markdown table with one row per doc model that has at least one
	/// visible property; models with none are skipped and do not count toward the header.
	/// </summary>
	internal class MarkdownTableBuilder : IElementBuilder
	{
		private IDocNameFormatter linkResolver;
		private IHtmlImageProvider imageProvider;
		private string descriptionHeader = DocumenterSR.DescriptionColumn;
        private IEnumerable<object> list;

        public IDocNameFormatter GetLinkResolver()
        {
            return linkResolver;
        }

        public void SetLinkResolver(IDocNameFormatter value)
        {
            linkResolver = value;
        }

        public IHtmlImageProvider GetImageProvider()
        {
            return imageProvider;
        }

        public void SetImageProvider(IHtmlImageProvider value)
        {
            imageProvider = value;
        }

        public string GetDescriptionHeader()
        {
            return descriptionHeader;
        }

        public void SetDescriptionHeader(string value)
        {
            descriptionHeader = value;
        }

        /// <summary>
        /// List of values (Doc Model) for building a table
        /// </summary>
        public IEnumerable<object> List { get => list; set => list = value; }

        /// <summary>
        /// True as soon as any item has a visible property; an empty List gives false. Every item
        /// must be an IDocModel or the cast throws.
        /// </summary>
        public bool HasVisibleProperty()
        {
            foreach (IDocModel item in List)
            {
                if (item.Properties.Any(p => p.Visible))
                    return true;
            }

            return false;
        }

        public void Build(TextWriter writer)
        {
            bool firstItem = true;
            IProperty descriptionProperty = null;

            foreach (IDocModel doc in List)
            {
				var properties = doc.Properties;
				// A model with no visible property writes neither header nor row, so the header
				// comes from the first model that has one.
				if (properties.All(p => !p.Visible))
					continue;

                // Looked up per model, so each row uses its own description member; the header
                // only reflects the first written model.
                descriptionProperty = doc.GetMember("Description");

                int indexColumn = 0;

                // The header lists every visible property but the description member, which, as in
                // value rows, is appended as the last cell.
                if (firstItem)
                {
                    //fill in the table header with column names no spaces
                    foreach (IProperty p in properties)
                    {
                        if (p.Visible && p != descriptionProperty)
                        {
                            AppendTableCell(writer, p.DisplayName, indexColumn++);
                        }
                    }

                    //fill the table header by description column
                    if (descriptionProperty != null)
                    {
                        AppendTableCell(writer, this.GetDescriptionHeader(), indexColumn++);
                    }

                    // The header cells are not closed with a trailing pipe, unlike value rows.
                    writer.WriteLine();

                    firstItem = false;

                    // The delimiter row must follow the header directly, with one "---" per header
                    // cell; indexColumn holds that count here.
                    AppendDelimiterRow(writer, indexColumn);
                }

                indexColumn = 0;

                //fill the table values
                foreach (IProperty p in properties)
                {
                    // Skipping the description here keeps it from appearing twice, since it is
                    // appended as the last cell after the loop.
                    if (!p.Visible || p == descriptionProperty)
                    {
                        continue;
                    }

                    if (p.Value != null)
                    {
                        DocModel model = p.Value as DocModel;
                        if (model != null)
                        {
                            // Model values become Markdown links: the model name as text, the
                            // resolver's label as target.
                            AppendTableCell(writer, string.Format("[{0}]({1})", model.DisplayName, this.GetLinkResolver().BuildLabel(model, true)), indexColumn);
                        }
                        else
                        {
                            KeyModelReference refs = (p.Value as KeyModelReference);
                            if (refs != null)
                            {
                                // Key references share one cell: a single opening pipe, then one
                                // linked icon per key with no separator. Line breaks are stripped
                                // from the description because a newline would break the table
                                // row.
                                writer.Write("|");
                                foreach (KeyModelInfo ki in refs.Keys)
                                {
                                    // The image path goes through EscapeText before use as a
                                    // Markdown link target; the link target is an in-page anchor
                                    // named after the key member.
                                    string s = string.Format("[![{0}]({1})]({2})", ki.Description.Replace("\r\n", string.Empty), this.GetLinkResolver().EscapeText(GetImageProvider().GetImage(ki.ObjectType)), "#" + ki.KeyMember);
                                    writer.Write(s);
                                }
                            }
                            else
                            {
                                AppendTableCell(writer, p.Value.ToString(), indexColumn);
                            }
                        }
                    }
                    else
                    {
                        // A null value still writes an empty cell so later columns stay aligned.
                        writer.Write("|");
                    }

                    indexColumn++;
                }

                //fill the table row by the description field
                if (descriptionProperty != null)
                {
                    // A description member whose Value is null writes an empty cell.
                    AppendTableCell(writer, Convert.ToString(descriptionProperty.Value), indexColumn++);
                }

                // The closing pipe ends the row.
                writer.WriteLine("|");
            }
        }

        private void AppendDelimiterRow(TextWriter writer, int columnsCount)
        {
            for (int i = 0; i < columnsCount; i++)
            {
                AppendTableCell(writer, "---", i);
            }

            writer.WriteLine();
        }

        /// <summary>
        /// A pipe in the text is escaped and a line break written as &lt;br&gt;, so the cell stays in its
        /// row. A trailing backslash would escape the following pipe in Markdown, so it is doubled. The
        /// column index is not used.
        /// </summary>
        private void AppendTableCell(TextWriter writer, string valueCell, int indexColumm)
        {
            valueCell = valueCell.Replace("|", "\\|").Replace("\r\n", "<br>").Replace("\n", "<br>").Replace("\r", "<br>");
            writer.Write("|");
            writer.Write(valueCell);

            if (valueCell.EndsWith("\\"))
            {
                writer.Write("\\");
            }
        }
    }
}
