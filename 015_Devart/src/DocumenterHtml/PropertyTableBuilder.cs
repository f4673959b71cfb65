/*
 * Renders a list of properties as a bordered HTML table with a name column, a value column and,
 * when enabled, an include column holding a checkbox per row. The list is walked once: rows that
 * fail the visibility rule are skipped, and the header row is written just before the first row
 * that is kept. The table is closed after the loop. The style provider, image provider and header
 * texts are set through the accessors and read while rows are written.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using Devart.SytaTor.Documenter;
using HtmlRendering;
using Html.Tables;
using Checkboxes;
using Styling;

namespace DocumenterHtml
{
    class PropertyTableBuilder : IElementBuilder
    {
        IResourceUrlProvider _rowAttributes;
        IHtmlImageProvider _imageProvider;
        /// <summary>
        /// Set only by the constructor; no setter exists, so the column layout stays fixed for the
        /// builder's lifetime.
        /// </summary>
        bool _showCheckBoxes;
        string columnName;
        string columnValue;
        string columnCheck;
        IEnumerable<object> list;


        public PropertyTableBuilder(bool showCheckBoxes)
        {
            _showCheckBoxes = showCheckBoxes;
        }

        public IResourceUrlProvider GetStyle() => _rowAttributes;
        public void SetStyle(IResourceUrlProvider style) => _rowAttributes = style;
        public IHtmlImageProvider GetImageProvider() => _imageProvider;
        public void SetImageProvider(IHtmlImageProvider imageProvider) => _imageProvider = imageProvider;
        public bool ShowCheckBoxes { get => _showCheckBoxes; }
        public string GetNameHeader() => columnName;
        public void SetNameHeader(string header) => columnName = header;
        public string GetValueHeader() => columnValue;
        public void SetValueHeader(string header) => columnValue = header;
        public string GetIncludeHeader() => columnCheck;
        public void SetIncludeHeader(string header) => columnCheck = header;
        public IEnumerable<object> List { get => list; set => list = value; }


        public bool HasVisibleProperties()
        {
            // Looks only at Visible, not at the Included filter that BuildInternal applies when
            // checkboxes are hidden. Cast throws if an element is not an IProperty.
            return List.Cast<IProperty>().Any(p => p.Visible);
        }

        public void Build(TextWriter writer)
        {
            using (var w = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                BuildInternal(w);
            }
        }

        private void BuildInternal(HtmlTextWriter w)
        {
            // Defers the header so that a list whose items are all skipped gets no header row.
            bool firstRow = true;
            foreach (IProperty item in List)
            {
                if (IsPropertyInvisible(item))
                {
                    continue;
                }
                //column headers
                if (firstRow)
                {
                    TableElementBuilder.OpenTable(w, "table-bordered");
                    w.WriteFullBeginTag("tr");
                    w.WriteLine();
                    w.Indent++;
                    TableElementBuilder.WriteHeaderCell(w, GetNameHeader(), null);
                    TableElementBuilder.WriteHeaderCell(w, GetValueHeader(), null);
                    if (_showCheckBoxes)
                    {
                        TableElementBuilder.WriteHeaderCell(w, GetIncludeHeader(), null);
                    }
                    w.Indent--;
                    w.WriteEndTag("tr");
                    w.WriteLine();
                    firstRow = false;
                }
                //column contents
                w.WriteFullBeginTag("tr");
                w.WriteLine();
                w.Indent++;
                // The name cell gets no style provider; only the value cell below receives
                // GetStyle().
                TableElementBuilder.WriteValueCell(w, item.DisplayName, GetImageProvider(), _showCheckBoxes, null);
                TableElementBuilder.WriteValueCell(w, item.Value, GetImageProvider(), _showCheckBoxes, GetStyle());
                if (_showCheckBoxes)
                {
                    // A direct cast, so when checkboxes are shown every visible item must
                    // implement IIncludable or an InvalidCastException is thrown.
                    var includable = (IIncludable)item;
                    w.WriteBeginTag("td");
                    w.WriteAttribute("class", "check-column");
                    w.Write(HtmlTextWriter.TagRightChar);

                    // The checkbox id is the property's Name and its checked state mirrors
                    // Included.
                    var c = new CheckboxElementBuilder
                    {
                        CssClass = null,
                        Id = item.Name,
                        Checked = includable.Included
                    };
                    c.Build(w);
                    w.WriteEndTag("td");
                    w.WriteLine();
                }
                w.Indent--;
                w.WriteEndTag("tr");
                w.WriteLine();
            }
            TableElementBuilder.CloseTable(w);
        }

        /// <summary>
        /// Example: a visible IIncludable item with Included false is hidden when checkboxes are
        /// off, but is shown with an unchecked box when they are on. Items that do not implement
        /// IIncludable are filtered only by Visible.
        /// </summary>
        private bool IsPropertyInvisible(IProperty b)
        {
            if (!b.Visible)
                return true;
            if (!_showCheckBoxes)
                if (b is IIncludable item)
                    return !item.Included;
            return false;
        }
    }
}
