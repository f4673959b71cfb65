/*
 * Writes Markdown fragments for generated documentation: a bulleted list of model links, a
 * level-two heading followed by a nested element, a two-column property table, a fenced SQL block,
 * and a section that turns included models into table rows. Each builder is set up through its
 * properties and then writes to a TextWriter in Build, so those properties must be assigned before
 * Build runs. The heading builder hands off to whatever builder is set as its Body. Model link
 * targets come from CoverPageBuilder.ResolveLinkPath using the configured name formatter, and the
 * Included flag decides whether a model gets a link, a row, or is left out.
 */
using DocModelOperations;

namespace Documenter.Markdown.Links
{
    /// <summary>
    /// Writes one Markdown bullet per model in List, prefixing collections with an icon image.
    /// </summary>
    internal class ModelListBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        private System.Collections.Generic.IEnumerable<object> list;

        private IDocNameFormatter resolver;

        /// <summary>
        /// When false, every model in List is written regardless of its Included flag.
        /// </summary>
        private bool filterIncluded;

        private Devart.SytaTor.Documenter.IHtmlImageProvider imageProvider;

        public IDocNameFormatter Resolver {
            get {
                return resolver;
            }

            set {
                resolver = value;
            }
        }

        public Devart.SytaTor.Documenter.IHtmlImageProvider ImageProvider {
            get {
                return imageProvider;
            }

            set {
                imageProvider = value;
            }
        }

        public bool FilterIncluded {
            get {
                return filterIncluded;
            }

            set {
                filterIncluded = value;
            }
        }

        /// <summary>
        /// Returns true without enumerating List when filtering is off; otherwise it stops at the
        /// first included model. An empty list with filtering on gives false.
        /// </summary>
        public bool HasIncludedItems()
        {
            if (!FilterIncluded) {
                return true;
            }

            foreach (object item in List) {
                // Items are soft cast to IDocModel as in Build; an element that is not a model is
                // skipped here, since it has no Included flag.
                Devart.SytaTor.Documenter.IDocModel model = item as Devart.SytaTor.Documenter.IDocModel;
                if (model != null && ((Devart.SytaTor.Documenter.IIncludable)model).Included) {
                    return true;
                }
            }

            return false;
        }

        public System.Collections.Generic.IEnumerable<object> List {
            get {
                return list;
            }

            set {
                list = value;
            }
        }

        public void Build(System.IO.TextWriter writer)
        {
            // If Resolver is null, every item is skipped and only the trailing blank line is
            // written.
            foreach (object item in List) {
                if (Resolver != null) {
                    Devart.SytaTor.Documenter.IDocModel model = item as Devart.SytaTor.Documenter.IDocModel;
                    if (model != null) {
                        if (!FilterIncluded || ((Devart.SytaTor.Documenter.IIncludable)model).Included) {
                            // A model whose resolved link is null or empty is dropped entirely,
                            // bullet included.
                            string link = CoverPages.CoverPageBuilder.ResolveLinkPath(Resolver, model);
                            if (!string.IsNullOrEmpty(link)) {
                                writer.Write("- ");
                                // Only collections get an icon. Its type comes from the first
                                // member's ObjectType and falls back to the collection's Name when
                                // the collection is empty. For example, a collection whose first
                                // member has ObjectType "Table" gets the image for "Table".
                                Devart.SytaTor.Documenter.DocModelCollection collection = item as Devart.SytaTor.Documenter.DocModelCollection;
                                if (collection != null) {
                                    string objectType = model.Name;
                                    Devart.SytaTor.Documenter.IDocModel first = System.Linq.Enumerable.FirstOrDefault<Devart.SytaTor.Documenter.IDocModel>((System.Collections.Generic.IEnumerable<Devart.SytaTor.Documenter.IDocModel>)collection);
                                    if (first != null) {
                                        objectType = first.ObjectType;
                                    }

                                    // ImageProvider must be set whenever List can contain a
                                    // collection. Only the image path goes through EscapeText
                                    // here.
                                    writer.Write(string.Format("![{0}]({1}) ", objectType, Resolver.EscapeText(ImageProvider.GetImage(objectType))));
                                }

                                writer.WriteLine(string.Format("[{0}]({1})", model.DisplayName, link));
                            }
                        }
                    } else {
                        // An item that is not a model is written as its ToString text with no
                        // bullet. Null items produce no output.
                        if (item != null) {
                            writer.WriteLine(item);
                        }
                    }
                }
            }

            // The blank line closes the list so that following Markdown starts a new block.
            writer.WriteLine();
        }
    }
}

namespace Documenter.Markdown.Headings
{
    /// <summary>
    /// Writes "## Title", optionally followed by the anchor as an italic code span, then delegates
    /// to Body. For example, Title "Columns" and Anchor "cols" give "## Columns _`cols`_".
    /// </summary>
    internal class HeadingBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        private string title;

        private string anchor;

        private IDocNameFormatter resolver;

        private Devart.SytaTor.Documenter.IElementBuilder body;

        public string Title {
            get {
                return title;
            }

            set {
                title = value;
            }
        }

        public string Anchor {
            get {
                return anchor;
            }

            set {
                anchor = value;
            }
        }

        public IDocNameFormatter Resolver {
            get {
                return resolver;
            }

            set {
                resolver = value;
            }
        }

        public Devart.SytaTor.Documenter.IElementBuilder Body {
            get {
                return body;
            }

            set {
                body = value;
            }
        }

        public void Build(System.IO.TextWriter writer)
        {
            writer.Write("## ");
            writer.Write(Title);
            if (!string.IsNullOrEmpty(Anchor)) {
                writer.Write(string.Format(" _`{0}`_", Anchor));
            }

            writer.WriteLine();
            // Body must be set. The heading line is always finished before the body starts.
            Body.Build(writer);
        }
    }
}

namespace Documenter.Markdown.Tables
{
    /// <summary>
    /// Writes a two-column Markdown table with one row per visible, non-excluded property: display
    /// name first, rendered value second.
    /// </summary>
    internal class PropertyTableBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        private IDocNameFormatter resolver;

        private System.Collections.Generic.IEnumerable<object> list;

        private Devart.SytaTor.Documenter.IHtmlImageProvider imageProvider;

        private string firstHeader;

        private string secondHeader;

        private string title;

        public IDocNameFormatter Resolver {
            get {
                return resolver;
            }

            set {
                resolver = value;
            }
        }

        public Devart.SytaTor.Documenter.IHtmlImageProvider ImageProvider {
            get {
                return imageProvider;
            }

            set {
                imageProvider = value;
            }
        }

        public System.Collections.Generic.IEnumerable<object> List {
            get {
                return list;
            }

            set {
                list = value;
            }
        }

        public string FirstHeader {
            get {
                return firstHeader;
            }

            set {
                firstHeader = value;
            }
        }

        public string SecondHeader {
            get {
                return secondHeader;
            }

            set {
                secondHeader = value;
            }
        }

        public string Title {
            get {
                return title;
            }

            set {
                title = value;
            }
        }

        public bool HasVisibleProperties()
        {
            // Cast throws if any element of List is not an IProperty. Any stops at the first
            // visible property.
            return System.Linq.Enumerable.Any<Devart.SytaTor.Documenter.IProperty>(System.Linq.Enumerable.Cast<Devart.SytaTor.Documenter.IProperty>((System.Collections.IEnumerable)List), property => property.Visible);
        }

        public void Build(System.IO.TextWriter writer)
        {
            // The header and separator rows are written even when no data rows follow.
            writer.Write("|");
            writer.Write(FirstHeader);
            writer.Write("|");
            writer.Write(SecondHeader);
            writer.WriteLine("|");
            writer.Write("|");
            writer.Write("---");
            writer.Write("|");
            writer.Write("---");
            writer.WriteLine("|");
            // The foreach casts every element to IProperty, so List must hold only properties.
            foreach (Devart.SytaTor.Documenter.IProperty property in List) {
                if (!IsHidden(property)) {
                    writer.Write("|");
                    writer.Write(property.DisplayName);
                    writer.Write("|");
                    string text = string.Empty;
                    // A null value leaves the cell empty. An included model becomes a link, an
                    // excluded model becomes its plain display name, and any other value uses
                    // ToString.
                    if (property.Value != null) {
                        Devart.SytaTor.Documenter.IDocModel model = property.Value as Devart.SytaTor.Documenter.IDocModel;
                        if (model != null) {
                            if (((Devart.SytaTor.Documenter.IIncludable)model).Included) {
                                text = string.Format("[{0}]({1})", model.DisplayName, CoverPages.CoverPageBuilder.ResolveLinkPath(Resolver, model));
                            } else {
                                text = model.DisplayName;
                            }
                        } else {
                            text = property.Value.ToString();
                        }
                    }

                    writer.Write(text);
                    // A trailing backslash would escape the closing pipe and merge cells. Doubling
                    // it keeps the cell boundary, so "C:\" is written as "C:\\|".
                    if (text.EndsWith("\\")) {
                        writer.Write("\\");
                    }

                    writer.WriteLine("|");
                }
            }

            writer.WriteLine();
        }

        /// <summary>
        /// A property is hidden when it is not Visible. It is also hidden when it implements
        /// IIncludable and is not Included. Properties without IIncludable depend only on Visible.
        /// </summary>
        private bool IsHidden(Devart.SytaTor.Documenter.IProperty property)
        {
            if (!property.Visible) {
                return true;
            }

            Devart.SytaTor.Documenter.IIncludable includable = property as Devart.SytaTor.Documenter.IIncludable;
            return includable != null && !includable.Included;
        }
    }
}

namespace Documenter.Markdown.CodeBlocks
{
    /// <summary>
    /// Wraps Text in a fenced code block tagged SQL and writes Text verbatim.
    /// </summary>
    internal class CodeBlockBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        private string text;

        public string Text {
            get {
                return text;
            }

            set {
                text = value;
            }
        }

        public void Build(System.IO.TextWriter writer)
        {
            // Writing the fence and the language tag together produces the opening line "```SQL".
            writer.Write("```");
            writer.WriteLine("SQL");
            writer.WriteLine(Text);
            writer.WriteLine("```");
        }
    }
}

namespace Documenter.Markdown.Sections
{
    internal class ModelSectionBuilder : Devart.SytaTor.Documenter.IElementBuilder
    {
        private string heading;

        private System.Collections.Generic.IEnumerable<object> list;

        private IDocNameFormatter resolver;

        private string descriptionHeading;

        public ModelSectionBuilder()
        {
            // The description column header defaults to a resource string and can be replaced by
            // setting DescriptionHeading.
            DescriptionHeading = Devart.SytaTor.DocumenterSR.DescriptionColumn;
        }

        public IDocNameFormatter Resolver {
            get {
                return resolver;
            }

            set {
                resolver = value;
            }
        }

        public string Heading {
            get {
                return heading;
            }

            set {
                heading = value;
            }
        }

        public string DescriptionHeading {
            get {
                return descriptionHeading;
            }

            set {
                descriptionHeading = value;
            }
        }

        public System.Collections.Generic.IEnumerable<object> List {
            get {
                return list;
            }

            set {
                list = value;
            }
        }

        public bool HasItems()
        {
            // This checks only the first element, so a list whose first element is null reports no
            // items even if later elements exist.
            return System.Linq.Enumerable.FirstOrDefault<object>(List) != null;
        }

        public void Build(System.IO.TextWriter writer)
        {
            // The foreach casts each element to DocModel, and only included models become rows.
            // The capacity of 5 is just an initial size.
            System.Collections.Generic.List<Devart.SytaTor.Documenter.DocModel> rows = new System.Collections.Generic.List<Devart.SytaTor.Documenter.DocModel>(5);
            foreach (Devart.SytaTor.Documenter.DocModel model in List) {
                if (model.Included) {
                    // The row keeps the source model's ObjectType, so the table can treat it like
                    // the original model type.
                    ModelSectionBuilder.HashedDocModel row = new ModelSectionBuilder.HashedDocModel(model.ObjectType);
                    // Copying the source model's hash makes the row hash the same as the model it
                    // stands for.
                    row.Hash = model.GetHashCode();
                    row.Name = model.Name;
                    // The row's name property wraps the model itself, so the table can render it
                    // as a link through the resolver.
                    row.AddProperty(new Devart.SytaTor.Documenter.Property("Model", model, Devart.SytaTor.Documenter.PresentationType.Property, true, Devart.SytaTor.DocumenterSR.NameProperty));
                    // Description is copied only when the model has that member. Otherwise the row
                    // carries just the name property.
                    Devart.SytaTor.Documenter.IProperty description = model.GetMember("Description");
                    if (description != null) {
                        row.AddMember(description);
                    }

                    rows.Add(row);
                }
            }

            // Rendering is handed to MarkdownTableBuilder with the same resolver and description
            // header.
            MarkdownTables.MarkdownTableBuilder table = new MarkdownTables.MarkdownTableBuilder(){List = rows};
            table.SetLinkResolver(Resolver);
            table.SetDescriptionHeader(DescriptionHeading);
            table.Build(writer);
        }

        /// <summary>
        /// A DocModel whose hash code is a settable value instead of being computed, so rows can
        /// carry their source model's hash.
        /// </summary>
        private class HashedDocModel : Devart.SytaTor.Documenter.DocModel
        {
            private int hash;

            public HashedDocModel(string objectType) : base(objectType)
            {
            }

            public int Hash {
                get {
                    return hash;
                }

                set {
                    hash = value;
                }
            }

            public override int GetHashCode()
            {
                // Only GetHashCode is overridden here. Equals is left to the base class.
                return Hash;
            }
        }
    }
}
