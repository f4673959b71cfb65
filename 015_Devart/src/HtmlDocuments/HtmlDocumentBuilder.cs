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
    /// <summary>
    /// Builds one complete HTML page: head with scripts and styles, an optional watermark, the
    /// header with breadcrumbs and title, the body from the content builder, and an optional
    /// footer. Build writes the tags in a fixed order, so every open tag must be closed before the
    /// method that opened it returns.
    /// </summary>
    internal class HtmlDocumentBuilder : IElementBuilder
    {
        private IResourceUrlProvider resourceProvider = default(IResourceUrlProvider);

        public IResourceUrlProvider GetResourceProvider()
        {
            return resourceProvider;
        }
        public void SetResourceProvider(IResourceUrlProvider b)
        {
            resourceProvider = b;
        }

        private bool showTrialWatermark = false;

        public bool GetShowTrialWatermark()
        {
            return showTrialWatermark;
        }
        public void SetShowTrialWatermark(bool b)
        {
            showTrialWatermark = b;
        }

        private bool isDesignMode = false;

        public bool GetIsDesignMode()
        {
            return isDesignMode;
        }
        public void SetIsDesignMode(bool b)
        {
            isDesignMode = b;
        }

        public string TitleImage { get; set; }

        public string Title { get; set; }

        public string Autor { get; set; }

        public string Copyright { get; set; }

        private string createdDate;

        public string GetCreatedDate()
        {
            return createdDate;
        }
        public void SetCreatedDate(string b)
        {
            createdDate = b;
        }

        public bool EnableBreadcrumbs { get; set; }

        public string Header { get; set; }

        public List<string> Styles { get; set; }

        private string mainStyle;

        public string GetMainStyle()
        {
            return mainStyle;
        }
        public void SetMainStyle(string b)
        {
            mainStyle = b;
        }

        private IElementBuilder contentBuilder;

        public IElementBuilder GetContentBuilder()
        {
            return contentBuilder;
        }
        public void SetContentBuilder(IElementBuilder b)
        {
            contentBuilder = b;
        }

        private IDocModel[] models;

        public IDocModel[] GetModels()
        {
            return models;
        }
        public void SetModels(IDocModel[] b)
        {
            models = b;
        }

        private bool showFooter = true;

        public bool GetShowFooter()
        {
            return showFooter;
        }
        public void SetShowFooter(bool b)
        {
            showFooter = b;
        }

        private bool showActions = true;

        public bool GetShowActions()
        {
            return showActions;
        }
        public void SetShowActions(bool b)
        {
            showActions = b;
        }

        /// <summary>
        /// Footer and actions are on by default, and main.css is the only default style, so a page
        /// that sets nothing gets the standard look. In design mode Build ignores this list.
        /// </summary>
        public HtmlDocumentBuilder()
        {
            SetShowFooter(true);
            SetShowActions(true);
            Styles = new List<string>();
            Styles.Add("main.css");
        }

        /// <summary>
        /// When no provider is given, the name passes through unchanged and is used as a relative
        /// path.
        /// </summary>
        public static string ResolveImage(IHtmlImageProvider b, string c)
        {
            if (b != null)
            {
                return b.GetImage(c);
            }
            else
            {
                return c;
            }
        }

        public static string ResolveResource(IResourceUrlProvider b, ResourceType c, string e)
        {
            if (b != null)
            {
                return b.ResolveUrl(c, e);
            }
            else
            {
                return e;
            }
        }

        /// <summary>
        /// Without a provider the model's Name is used as the link target, so c must not be null
        /// here.
        /// </summary>
        public static string ResolveDocUrl(IResourceUrlProvider b, IDocModel c)
        {
            if (b != null)
            {
                return b.GetDisplayName(c);
            }
            else
            {
                return c.Name;
            }
        }

        /// <summary>
        /// The design-mode lists add the editing scripts and styles (binding, toggles, mutation
        /// events) that the static page does not need. Scripts are written before styles inside
        /// head.
        /// </summary>
        public void Build(TextWriter b)
        {
            using (var c = HtmlWriterHelper.CreateHtmlWriter(b))
            {
                string[] e = null;
                string[] i = null;
                if (GetIsDesignMode())
                {
                    e = new string[] { "main.css", "design.css", "icons.css", "bootstrap-toggle.css" };
                    i = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "clipboard.min.js", "main.js", "binding.js", "objectpage.js", "bootstrap-toggle.js", "mutate.events.js", "mutate.min.js" };
                }
                else
                {
                    e = Styles.ToArray();
                    i = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "clipboard.min.js", "main.js" };
                }
                // WriteDocumentStart leaves body open and its indent raised, and WriteDocumentEnd
                // undoes both, so these two calls must stay paired around everything else.
                WriteDocumentStart(c, Title, GetMainStyle(), GetResourceProvider(), i, e);
                HtmlWriterHelper.BeginTagWithClass(c, "div", "page-wrap");
                c.Indent++;
                if (GetShowTrialWatermark())
                {
                    WriteTrialWatermark(c);
                }
                WriteHeader(c);
                WriteBody(c);
                // The page-wrap div closes here, before the footer, so the footer sits outside the
                // wrapped page content.
                c.WriteLine();
                c.Indent--;
                c.WriteEndTag("div");
                c.WriteLine();
                if (GetShowFooter())
                {
                    WriteFooter(c);
                }
                WriteDocumentEnd(c);
            }
        }

        /// <summary>
        /// The indent is lowered before closing body to balance the increment made at the end of
        /// WriteDocumentStart.
        /// </summary>
        public static void WriteDocumentEnd(HtmlTextWriter b)
        {
            b.Indent--;
            b.WriteEndTag("body");
            b.WriteLine();
            b.WriteEndTag("html");
        }

        /// <summary>
        /// The menu of a trial's cover page: the product it was made with.
        /// </summary>
        public static void WriteMenu(HtmlTextWriter b)
        {
            HtmlWriterHelper.BeginTagWithClass(b, "div", "menu");
            b.Write(string.Format("{0} Trial", ServiceManager.Shell.ProductInfo.GetString(Devart.Shell.ProductInfoString.ProductName)));
            b.WriteEndTag("div");
            b.WriteLine();
        }

        public static void WriteTrialWatermark(HtmlTextWriter b)
        {
            HtmlWriterHelper.BeginTagWithClass(b, "div", "watermark");
            // The product name comes from the shell's product info.
            b.Write(string.Format("{0} Trial", ServiceManager.Shell.ProductInfo.GetString(Devart.Shell.ProductInfoString.ProductName)));
            b.WriteEndTag("div");
            b.WriteLine();
        }

        /// <summary>
        /// Renders the header (html, head and body tags).
        /// </summary>
        public static void WriteDocumentStart(HtmlTextWriter b, string c, string e, IResourceUrlProvider i, string[] m, string[] n)
        {
            // Written without tabs so the doctype always starts at column zero, whatever the
            // current indent.
            b.WriteLineNoTabs("<!DOCTYPE HTML>");
            HtmlWriterHelper.BeginTagWithAttribute(b, "html", "lang", "en");
            b.WriteFullBeginTag("head");
            b.WriteLine();
            b.WriteBeginTag("meta");
            b.WriteAttribute("http-equiv", "content-type");
            b.WriteAttribute("content", "text/html;charset=utf-8");
            b.WriteLine(" />");
            b.WriteFullBeginTag("title");
            b.WriteEncodedText(c);
            b.WriteEndTag("title");
            b.WriteLine();
            WriteScripts(b, i, m);
            // The main style is linked first and the others follow, so the later sheets can
            // override rules in the main one.
            WriteStyles(b, e, i, n);
            b.WriteEndTag("head");
            b.WriteLine();
            b.WriteFullBeginTag("body");
            b.WriteLine();
            b.Indent++;
        }

        /// <summary>
        /// Renders the document's header.
        /// </summary>
        private void WriteHeader(HtmlTextWriter b)
        {
            HtmlWriterHelper.BeginTagWithClass(b, "div", "header");
            b.Indent++;
            HtmlWriterHelper.BeginTagWithClass(b, "div", "row");
            b.Indent++;
            if (EnableBreadcrumbs)
            {
                // The breadcrumbs take the full row unless a header text shares it, in which case
                // they get 8 of the 12 grid columns and the header gets the remaining 4.
                HtmlWriterHelper.BeginTagWithClass(b, "div", string.IsNullOrEmpty(Header) ? "col-xs-12" : "col-xs-8");
                b.Indent++;
                HtmlWriterHelper.BeginTagWithClass(b, "ol", "breadcrumb");
                b.Indent++;
                // write home element
                if (GetModels().Length > 0)
                {
                    IDocModel doc = GetModels()[0];
                    // Outside design mode the home item links only when the first model's
                    // CoverPage is included. Otherwise it is shown as muted text with no link.
                    if (GetIsDesignMode() || doc.GetPropertyValue<IIncludable>("CoverPage").Included)
                    {
                        b.WriteFullBeginTag("li");
                        b.WriteBeginTag("a");
                        b.WriteAttribute("href", ResolveDocUrl(GetResourceProvider(), doc), true);
                        b.WriteAttribute("data-mapping-enabled", "true");
                        b.Write('>');
                        b.WriteEncodedText(doc.DisplayName);
                        b.WriteEndTag("a");
                    }
                    else
                    {
                        b.WriteBeginTag("li");
                        b.WriteAttribute("class", "text-muted");
                        b.Write('>');
                        b.WriteEncodedText(doc.DisplayName);
                    }
                    b.WriteEndTag("li");

                    b.WriteLine();
                }
                // write breadcrumbs except the last one
                for (int i = 1; i < GetModels().Length - 1; i++)
                {
                    b.WriteFullBeginTag("li");
                    b.WriteBeginTag("a");
                    b.WriteAttribute("href", ResolveDocUrl(GetResourceProvider(), GetModels()[i]), true);
                    b.WriteAttribute("data-mapping-enabled", "true");
                    b.Write('>');
                    b.WriteEncodedText(GetModels()[i].DisplayName);
                    b.WriteEndTag("a");
                    b.WriteEndTag("li");

                    b.WriteLine();
                }
                // write last element
                if (GetModels().Length > 1)
                {
                    b.WriteBeginTag("li");
                    b.WriteAttribute("class", "active");
                    b.Write('>');
                    b.WriteEncodedText(GetModels().Last().DisplayName);
                    b.WriteEndTag("li");

                    b.WriteLine();
                }
                b.Indent--;
                b.WriteEndTag("ol");
                b.WriteLine();
                b.Indent--;
                b.WriteEndTag("div");
                b.WriteLine();
            }
            // Without breadcrumbs the header column is always written, even when it is empty, so
            // the row keeps its height.
            if (!string.IsNullOrEmpty(Header) || !EnableBreadcrumbs)
            {
                // write user text
                b.WriteBeginTag("div");
                b.WriteAttribute("class", EnableBreadcrumbs ? "align-right col-xs-4" : "align-center col-xs-12");
                b.Write('>');

                if (!EnableBreadcrumbs && string.IsNullOrEmpty(Header))
                {
                    // A figure-space entity stands in as filler when there is no header text.
                    b.Write("&#8199;");
                }
                else
                {
                    // The header is written raw, not encoded, so any markup it holds is rendered
                    // as HTML.
                    b.Write(Header);
                }
                b.WriteEndTag("div");
                b.WriteLine();
            }
            b.Indent--;
            b.WriteEndTag("div");
            b.WriteLine();
            HtmlWriterHelper.BeginTagWithClass(b, "div", "row");
            b.Indent++;
            HtmlWriterHelper.BeginTagWithClass(b, "div", "title col-xs-12");
            b.Indent++;
            b.WriteFullBeginTag("div");
            b.Indent++;
            // write title image
            b.WriteBeginTag("img");
            b.WriteAttribute("class", "inline-middle image-large");
            b.WriteAttribute("src", ResolveResource(GetResourceProvider(), ResourceType.Image, TitleImage));
            // The third argument asks the writer to HTML-encode the title attribute. The h1 text
            // below is encoded separately.
            b.WriteAttribute("title", Title, true);
            b.WriteLine(" />");

            // write the title itself
            b.WriteBeginTag("h1");
            b.WriteAttribute("class", "inline-middle");
            b.Write('>');
            b.WriteEncodedText(Title);
            b.WriteEndTag("h1");
            b.WriteLine();
            // These ids (CollapseAll, ExpandAll and so on) are the hooks for the page scripts, so
            // renaming them needs a matching change in the script files.
            if (GetShowActions())
            {
                // write collapse all/ expand all menu
                HtmlWriterHelper.BeginTagWithClass(b, "div", "dropdown actions-btn-wrap");
                b.Indent++;
                b.WriteBeginTag("button");
                b.WriteAttribute("type", "button");
                b.WriteAttribute("class", "btn btn-default actions-btn");
                b.WriteAttribute("data-toggle", "dropdown");
                b.Write('>');
                b.WriteBeginTag("span");
                b.WriteAttribute("class", "icon-actions icon-small actions-btn-span");
                b.Write('>');
                b.WriteEndTag("span");
                b.WriteEndTag("button");
                b.WriteLine();
                HtmlWriterHelper.BeginTagWithClass(b, "ul", "dropdown-menu dropdown-menu-right");
                b.Indent++;
                WriteMenuItem(b, "CollapseAll", Devart.SytaTor.DocumenterSR.CollapseAll);
                WriteMenuItem(b, "ExpandAll", Devart.SytaTor.DocumenterSR.ExpandAll);
                // write IncludeAll/ ExcludeAll menu
                if (GetIsDesignMode())
                {
                    DocumentElementBuilder a = GetContentBuilder() as DocumentElementBuilder;
                    // Include and Exclude all are offered only when the content builder is a
                    // DocumentElementBuilder whose model is not a collection.
                    if (a != null && !(a.Model is IDocModelCollection))
                    {
                        b.WriteBeginTag("li");
                        b.WriteAttribute("class", "divider");
                        b.Write('>');
                        b.WriteEndTag("li");
                        b.WriteLine();
                        // create include all menu item
                        WriteMenuItem(b, "IncludeAll", Devart.SytaTor.DocumenterSR.IncludeAll);
                        // create exclude all menu item
                        WriteMenuItem(b, "ExcludeAll", Devart.SytaTor.DocumenterSR.ExcludeAll);
                    }
                }
                b.Indent--;
                b.WriteEndTag("ul");
                b.WriteLine();
                b.Indent--;
                b.WriteEndTag("div");
                b.WriteLine();
            }
            // These four closings match, in order, the inner div, the title column, the row and
            // the header div. Each indent decrement pairs with an increment above.
            b.Indent--;
            b.WriteEndTag("div");
            b.WriteLine();
            b.Indent--;
            b.WriteEndTag("div");
            b.WriteLine();
            b.Indent--;
            b.WriteEndTag("div");
            b.WriteLine();
            b.Indent--;
            b.WriteEndTag("div");
            b.WriteLine();
        }

        /// <summary>
        /// Renders a page's body markup
        /// </summary>
        private void WriteBody(HtmlTextWriter b)
        {
            if (GetContentBuilder() != null)
            {
                GetContentBuilder().Build(b);
            }
        }

        /// <summary>
        /// Writes information about authors and copyright.
        /// </summary>
        private void WriteFooter(HtmlTextWriter b)
        {
            FooterBuilder footer = new FooterBuilder();
            footer.Autor = Autor;
            footer.Copyright = Copyright;
            footer.SetCreatedDate(GetCreatedDate());

            footer.Build(b);
        }

        private static void WriteScripts(HtmlTextWriter b, IResourceUrlProvider c, string[] e)
        {
            foreach (string i in e)
            {
                string m = ResolveResource(c, ResourceType.Script, i);

                HtmlWriterHelper.WriteScriptReference(b, m);
            }
        }

        private static void WriteStyles(HtmlTextWriter b, string c, IResourceUrlProvider e, string[] i)
        {
            HtmlWriterHelper.WriteStylesheetReference(b, ResolveResource(e, ResourceType.Style, c));
            foreach (string m in i)
            {
                HtmlWriterHelper.WriteStylesheetReference(b, ResolveResource(e, ResourceType.Style, m));
            }
        }

        private static void WriteMenuItem(HtmlTextWriter b, string c, string e)
        {
            b.WriteBeginTag("li");
            // The WriteBeginTag call leaves the tag open, so the closing bracket has to be written
            // by hand. The href is "#" so the link does not navigate and only its id matters.
            b.Write('>');
            b.WriteBeginTag("a");
            b.WriteAttribute("id", c);
            b.WriteAttribute("href", "#");
            b.Write('>');
            b.WriteEncodedText(e);
            b.WriteEndTag("a");
            b.WriteEndTag("li");
            b.WriteLine();
        }
    }
}
