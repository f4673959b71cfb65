/*
 * Renders a complete standalone HTML page to a TextWriter. The page has a doctype and a head with
 * script and stylesheet links, then a page-wrap div holding an optional trial watermark, a header
 * with breadcrumbs and a title block, and a body produced by another IElementBuilder, followed by
 * an optional footer. Callers set the properties and getter/setter pairs first, then call Build,
 * which reads them in a fixed order. The static Resolve helpers turn names and models into URLs
 * through an IResourceUrlProvider, falling back to the raw name when no provider is set. Design
 * mode swaps the asset lists, always links the home breadcrumb and adds include/exclude actions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using Styling;
using HtmlFooter;
using HtmlRendering;
using DocumentLayout;
using Devart.SytaTor.Documenter;
using Devart.Shell;

namespace HtmlDocuments
{
    internal class HtmlDocumentBuilder : IElementBuilder
    {
        /// <summary>
        /// May stay null; every Resolve helper then returns the bare name, so links become plain
        /// relative file names.
        /// </summary>
        private IResourceUrlProvider resourceProvider = default(IResourceUrlProvider);

        public IResourceUrlProvider GetResourceProvider()
        {
            return resourceProvider;
        }
        public void SetResourceProvider(IResourceUrlProvider value)
        {
            resourceProvider = value;
        }

        /// <summary>
        /// When true, Build writes a watermark div at the top of page-wrap, before the header.
        /// </summary>
        private bool showTrialWatermark = false;

        public bool GetShowTrialWatermark()
        {
            return showTrialWatermark;
        }
        public void SetShowTrialWatermark(bool value)
        {
            showTrialWatermark = value;
        }

        /// <summary>
        /// Design mode replaces both the stylesheet and script lists in Build, always links the
        /// home breadcrumb, and enables the include/exclude actions when the content builder allows
        /// them.
        /// </summary>
        private bool isDesignMode = false;

        public bool GetIsDesignMode()
        {
            return isDesignMode;
        }
        public void SetIsDesignMode(bool value)
        {
            isDesignMode = value;
        }

        public string TitleImage { get; set; }

        public string Title { get; set; }

        public string Autor { get; set; }

        public string Copyright { get; set; }

        /// <summary>
        /// Kept as a string and handed unchanged to the footer builder.
        /// </summary>
        private string createdDate;

        public string GetCreatedDate()
        {
            return createdDate;
        }
        public void SetCreatedDate(string value)
        {
            createdDate = value;
        }

        /// <summary>
        /// When true, WriteHeader reads GetModels().Length, so models must be set to a non-null
        /// array before Build.
        /// </summary>
        public bool EnableBreadcrumbs { get; set; }

        /// <summary>
        /// Written into the header as raw markup without encoding, unlike Title, which is encoded
        /// in the h1.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Used only outside design mode; design mode links its own fixed list instead.
        /// </summary>
        public List<string> Styles { get; set; }

        /// <summary>
        /// Linked before every entry of the style list in both modes, so its rules come first in
        /// the cascade.
        /// </summary>
        private string mainStyle;

        public string GetMainStyle()
        {
            return mainStyle;
        }
        public void SetMainStyle(string value)
        {
            mainStyle = value;
        }

        /// <summary>
        /// Supplies the page body; when null the body area is left empty.
        /// </summary>
        private IElementBuilder contentBuilder;

        public IElementBuilder GetContentBuilder()
        {
            return contentBuilder;
        }
        public void SetContentBuilder(IElementBuilder value)
        {
            contentBuilder = value;
        }

        /// <summary>
        /// Breadcrumb path in order: index 0 is the home crumb and the last entry is the active
        /// page.
        /// </summary>
        private IDocModel[] models;

        public IDocModel[] GetModels()
        {
            return models;
        }
        public void SetModels(IDocModel[] value)
        {
            models = value;
        }

        private bool showFooter = true;

        public bool GetShowFooter()
        {
            return showFooter;
        }
        public void SetShowFooter(bool value)
        {
            showFooter = value;
        }

        private bool showActions = true;

        public bool GetShowActions()
        {
            return showActions;
        }
        public void SetShowActions(bool value)
        {
            showActions = value;
        }

        public HtmlDocumentBuilder()
        {
            SetShowFooter(true);
            SetShowActions(true);
            // Non-design pages link main.css unless the caller replaces or extends this list.
            Styles = new List<string>();
            Styles.Add("main.css");
        }

        public static string ResolveImage(IHtmlImageProvider imageProvider, string objectType)
        {
            // Without a provider the object type string itself is returned as the image reference.
            if (imageProvider != null)
            {
                return imageProvider.GetImage(objectType);
            }
            else
            {
                return objectType;
            }
        }

        public static string ResolveResource(IResourceUrlProvider resourceProvider, ResourceType resourceType, string name)
        {
            // Shared by scripts, styles and the title image; with a null provider "main.js" stays
            // "main.js".
            if (resourceProvider != null)
            {
                return resourceProvider.ResolveUrl(resourceType, name);
            }
            else
            {
                return name;
            }
        }

        /// <summary>
        /// Without a provider the model's Name is used as the link target, so model must not be null
        /// here.
        /// </summary>
        public static string ResolveDocUrl(IResourceUrlProvider resourceProvider, IDocModel model)
        {
            if (resourceProvider != null)
            {
                return resourceProvider.GetDisplayName(model);
            }
            else
            {
                return model.Name;
            }
        }

        public void Build(TextWriter writer)
        {
            // The helper writer is disposed when the using block ends, so all output must be
            // written inside it.
            using (var htmlWriter = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                string[] styles = null;
                string[] scripts = null;
                if (GetIsDesignMode())
                {
                    // Design mode ignores Styles and adds the design-only styles and scripts.
                    styles = new string[] { "main.css", "design.css", "icons.css", "bootstrap-toggle.css" };
                    scripts = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "clipboard.min.js", "main.js", "binding.js", "objectpage.js", "bootstrap-toggle.js", "mutate.events.js", "mutate.min.js" };
                }
                else
                {
                    styles = Styles.ToArray();
                    scripts = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "clipboard.min.js", "main.js" };
                }
                // Leaves body open with the indent raised; WriteDocumentEnd at the end lowers it
                // and closes body and html, so the two calls must stay paired.
                WriteDocumentStart(htmlWriter, Title, GetMainStyle(), GetResourceProvider(), scripts, styles);
                HtmlWriterHelper.BeginTagWithClass(htmlWriter, "div", "page-wrap");
                // Each Indent++ in this method has a matching Indent-- before the page-wrap end
                // tag, keeping nesting aligned.
                htmlWriter.Indent++;
                if (GetShowTrialWatermark())
                {
                    WriteTrialWatermark(htmlWriter);
                }
                WriteHeader(htmlWriter);
                WriteBody(htmlWriter);
                htmlWriter.WriteLine();
                htmlWriter.Indent--;
                htmlWriter.WriteEndTag("div");
                htmlWriter.WriteLine();
                // The footer is written after page-wrap closes, so it sits outside that div.
                if (GetShowFooter())
                {
                    WriteFooter(htmlWriter);
                }
                WriteDocumentEnd(htmlWriter);
            }
        }

        public static void WriteDocumentEnd(HtmlTextWriter writer)
        {
            // Undoes the Indent++ done at the end of WriteDocumentStart.
            writer.Indent--;
            writer.WriteEndTag("body");
            writer.WriteLine();
            writer.WriteEndTag("html");
        }

        /// <summary>
        /// The menu of a trial's cover page: the product it was made with.
        /// </summary>
        public static void WriteMenu(HtmlTextWriter writer)
        {
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "menu");
            // Prints the product name followed by " Trial", the same text as the watermark.
            writer.Write(string.Format("{0} Trial", ServiceManager.Shell.ProductInfo.GetString(Devart.Shell.ProductInfoString.ProductName)));
            writer.WriteEndTag("div");
            writer.WriteLine();
        }

        public static void WriteTrialWatermark(HtmlTextWriter writer)
        {
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "watermark");
            // The product name comes from the shell's product info.
            writer.Write(string.Format("{0} Trial", ServiceManager.Shell.ProductInfo.GetString(Devart.Shell.ProductInfoString.ProductName)));
            writer.WriteEndTag("div");
            writer.WriteLine();
        }

        /// <summary>
        /// Renders the header (html, head and body tags).
        /// </summary>
        public static void WriteDocumentStart(HtmlTextWriter writer, string title, string mainStyle, IResourceUrlProvider resourceProvider, string[] scripts, string[] styles)
        {
            // Written without tabs so the doctype always starts at column zero.
            writer.WriteLineNoTabs("<!DOCTYPE HTML>");
            HtmlWriterHelper.BeginTagWithAttribute(writer, "html", "lang", "en");
            writer.WriteFullBeginTag("head");
            writer.WriteLine();
            writer.WriteBeginTag("meta");
            writer.WriteAttribute("http-equiv", "content-type");
            writer.WriteAttribute("content", "text/html;charset=utf-8");
            // WriteBeginTag leaves the tag open, so the self-closing " />" is written by hand
            // after the attributes.
            writer.WriteLine(" />");
            writer.WriteFullBeginTag("title");
            writer.WriteEncodedText(title);
            writer.WriteEndTag("title");
            writer.WriteLine();
            // Scripts are linked before styles, each resolved as ResourceType.Script.
            WriteScripts(writer, resourceProvider, scripts);
            WriteStyles(writer, mainStyle, resourceProvider, styles);
            writer.WriteEndTag("head");
            writer.WriteLine();
            writer.WriteFullBeginTag("body");
            writer.WriteLine();
            // Body content written afterwards is indented one level deeper.
            writer.Indent++;
        }

        /// <summary>
        /// Renders the document's header.
        /// </summary>
        private void WriteHeader(HtmlTextWriter writer)
        {
            // Writes a header div with two rows: breadcrumbs plus user text, then the title row
            // with image, heading and optional actions menu.
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "header");
            writer.Indent++;
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "row");
            writer.Indent++;
            if (EnableBreadcrumbs)
            {
                // Breadcrumbs take 8 of 12 grid columns when Header text will share the row at 4,
                // and all 12 otherwise.
                HtmlWriterHelper.BeginTagWithClass(writer, "div", string.IsNullOrEmpty(Header) ? "col-xs-12" : "col-xs-8");
                writer.Indent++;
                HtmlWriterHelper.BeginTagWithClass(writer, "ol", "breadcrumb");
                writer.Indent++;
                // write home element
                if (GetModels().Length > 0)
                {
                    // The first model is always the home crumb, even when it is also the last
                    // model.
                    IDocModel doc = GetModels()[0];
                    // The home crumb links only in design mode or when the cover page is included;
                    // otherwise it is shown as muted, unlinked text.
                    if (GetIsDesignMode() || doc.GetPropertyValue<IIncludable>("CoverPage").Included)
                    {
                        writer.WriteFullBeginTag("li");
                        writer.WriteBeginTag("a");
                        writer.WriteAttribute("href", ResolveDocUrl(GetResourceProvider(), doc), true);
                        writer.WriteAttribute("data-mapping-enabled", "true");
                        writer.Write('>');
                        writer.WriteEncodedText(doc.DisplayName);
                        writer.WriteEndTag("a");
                    }
                    else
                    {
                        writer.WriteBeginTag("li");
                        writer.WriteAttribute("class", "text-muted");
                        writer.Write('>');
                        writer.WriteEncodedText(doc.DisplayName);
                    }
                    writer.WriteEndTag("li");

                    writer.WriteLine();
                }
                // write breadcrumbs except the last one
                for (int i = 1; i < GetModels().Length - 1; i++)
                {
                    // Middle crumbs are links: with models A, B, C, D the loop runs i = 1 and 2,
                    // writing B and C, while A is home and D is active.
                    writer.WriteFullBeginTag("li");
                    writer.WriteBeginTag("a");
                    writer.WriteAttribute("href", ResolveDocUrl(GetResourceProvider(), GetModels()[i]), true);
                    writer.WriteAttribute("data-mapping-enabled", "true");
                    writer.Write('>');
                    writer.WriteEncodedText(GetModels()[i].DisplayName);
                    writer.WriteEndTag("a");
                    writer.WriteEndTag("li");

                    writer.WriteLine();
                }
                // write last element
                if (GetModels().Length > 1)
                {
                    // Reached only with two or more models, so a single model appears just once,
                    // as home; the active crumb is plain text.
                    writer.WriteBeginTag("li");
                    writer.WriteAttribute("class", "active");
                    writer.Write('>');
                    writer.WriteEncodedText(GetModels().Last().DisplayName);
                    writer.WriteEndTag("li");

                    writer.WriteLine();
                }
                writer.Indent--;
                writer.WriteEndTag("ol");
                writer.WriteLine();
                writer.Indent--;
                writer.WriteEndTag("div");
                writer.WriteLine();
            }
            // The user-text column is written when Header has text, or always when breadcrumbs are
            // off so the row has a full-width column.
            if (!string.IsNullOrEmpty(Header) || !EnableBreadcrumbs)
            {
                // write user text
                writer.WriteBeginTag("div");
                writer.WriteAttribute("class", EnableBreadcrumbs ? "align-right col-xs-4" : "align-center col-xs-12");
                writer.Write('>');

                if (!EnableBreadcrumbs && string.IsNullOrEmpty(Header))
                {
                    // With neither breadcrumbs nor header text, a figure space entity fills the
                    // full-width column instead of leaving it empty.
                    writer.Write("&#8199;");
                }
                else
                {
                    writer.Write(Header);
                }
                writer.WriteEndTag("div");
                writer.WriteLine();
            }
            // Closes the first header row; the title row follows.
            writer.Indent--;
            writer.WriteEndTag("div");
            writer.WriteLine();
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "row");
            writer.Indent++;
            HtmlWriterHelper.BeginTagWithClass(writer, "div", "title col-xs-12");
            writer.Indent++;
            writer.WriteFullBeginTag("div");
            writer.Indent++;
            // write title image
            writer.WriteBeginTag("img");
            writer.WriteAttribute("class", "inline-middle image-large");
            // TitleImage is resolved as an Image resource; the title attribute is encoded
            // separately.
            writer.WriteAttribute("src", ResolveResource(GetResourceProvider(), ResourceType.Image, TitleImage));
            writer.WriteAttribute("title", Title, true);
            writer.WriteLine(" />");

            // write the title itself
            writer.WriteBeginTag("h1");
            writer.WriteAttribute("class", "inline-middle");
            writer.Write('>');
            writer.WriteEncodedText(Title);
            writer.WriteEndTag("h1");
            writer.WriteLine();
            // The actions dropdown always holds collapse and expand items; include/exclude items
            // are added below a divider only in design mode.
            if (GetShowActions())
            {
                // write collapse all/ expand all menu
                HtmlWriterHelper.BeginTagWithClass(writer, "div", "dropdown actions-btn-wrap");
                writer.Indent++;
                writer.WriteBeginTag("button");
                writer.WriteAttribute("type", "button");
                writer.WriteAttribute("class", "btn btn-default actions-btn");
                writer.WriteAttribute("data-toggle", "dropdown");
                writer.Write('>');
                writer.WriteBeginTag("span");
                writer.WriteAttribute("class", "icon-actions icon-small actions-btn-span");
                writer.Write('>');
                writer.WriteEndTag("span");
                writer.WriteEndTag("button");
                writer.WriteLine();
                HtmlWriterHelper.BeginTagWithClass(writer, "ul", "dropdown-menu dropdown-menu-right");
                writer.Indent++;
                WriteMenuItem(writer, "CollapseAll", Devart.SytaTor.DocumenterSR.CollapseAll);
                WriteMenuItem(writer, "ExpandAll", Devart.SytaTor.DocumenterSR.ExpandAll);
                // write IncludeAll/ ExcludeAll menu
                if (GetIsDesignMode())
                {
                    DocumentElementBuilder documentElementBuilder = GetContentBuilder() as DocumentElementBuilder;
                    // Include/exclude items appear only when the content builder is a
                    // DocumentElementBuilder whose model is not an IDocModelCollection.
                    if (documentElementBuilder != null && !(documentElementBuilder.Model is IDocModelCollection))
                    {
                        writer.WriteBeginTag("li");
                        writer.WriteAttribute("class", "divider");
                        writer.Write('>');
                        writer.WriteEndTag("li");
                        writer.WriteLine();
                        // create include all menu item
                        WriteMenuItem(writer, "IncludeAll", Devart.SytaTor.DocumenterSR.IncludeAll);
                        // create exclude all menu item
                        WriteMenuItem(writer, "ExcludeAll", Devart.SytaTor.DocumenterSR.ExcludeAll);
                    }
                }
                writer.Indent--;
                writer.WriteEndTag("ul");
                writer.WriteLine();
                writer.Indent--;
                writer.WriteEndTag("div");
                writer.WriteLine();
            }
            // Closes, in order, the untitled inner div, the title column, the title row and
            // finally the header div.
            writer.Indent--;
            writer.WriteEndTag("div");
            writer.WriteLine();
            writer.Indent--;
            writer.WriteEndTag("div");
            writer.WriteLine();
            writer.Indent--;
            writer.WriteEndTag("div");
            writer.WriteLine();
            writer.Indent--;
            writer.WriteEndTag("div");
            writer.WriteLine();
        }

        /// <summary>
        /// Renders a page's body markup
        /// </summary>
        private void WriteBody(HtmlTextWriter writer)
        {
            // A null content builder writes nothing, leaving page-wrap with only the watermark and
            // header.
            if (GetContentBuilder() != null)
            {
                GetContentBuilder().Build(writer);
            }
        }

        /// <summary>
        /// Writes information about authors and copyright.
        /// </summary>
        private void WriteFooter(HtmlTextWriter writer)
        {
            FooterBuilder footer = new FooterBuilder();
            footer.Autor = Autor;
            footer.Copyright = Copyright;
            footer.SetCreatedDate(GetCreatedDate());

            footer.Build(writer);
        }

        private static void WriteScripts(HtmlTextWriter writer, IResourceUrlProvider resourceProvider, string[] scripts)
        {
            foreach (string script in scripts)
            {
                string url = ResolveResource(resourceProvider, ResourceType.Script, script);

                HtmlWriterHelper.WriteScriptReference(writer, url);
            }
        }

        private static void WriteStyles(HtmlTextWriter writer, string mainStyle, IResourceUrlProvider resourceProvider, string[] styles)
        {
            // The main style is linked first, then each list entry, all resolved as Style
            // resources.
            HtmlWriterHelper.WriteStylesheetReference(writer, ResolveResource(resourceProvider, ResourceType.Style, mainStyle));
            foreach (string style in styles)
            {
                HtmlWriterHelper.WriteStylesheetReference(writer, ResolveResource(resourceProvider, ResourceType.Style, style));
            }
        }

        private static void WriteMenuItem(HtmlTextWriter writer, string id, string text)
        {
            // Each item is an li wrapping an anchor whose id is its only distinguishing attribute,
            // with href "#" and encoded text.
            writer.WriteBeginTag("li");
            writer.Write('>');
            writer.WriteBeginTag("a");
            writer.WriteAttribute("id", id);
            writer.WriteAttribute("href", "#");
            writer.Write('>');
            writer.WriteEncodedText(text);
            writer.WriteEndTag("a");
            writer.WriteEndTag("li");
            writer.WriteLine();
        }
    }
}
