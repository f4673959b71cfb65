/*
 * Produces the HTML start page of generated documentation in one of two forms: read-only, or an
 * edit mode that adds Bootstrap controls, editing scripts and element ids. Callers fill the
 * settings through properties and setters and then call Build. Build writes the document head,
 * then a page-wrap block holding the optional menu, the header row and the title area, then the
 * optional footer and the document end. Almost every helper reads the edit-mode flag, so it must
 * not change during Build. BeginColumn and EndColumn both depend on that flag to open and close
 * the same number of div elements.
 */
using Checkboxes;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using HtmlDocuments;
using HtmlRendering;
using Styling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using TextAreaElements;
using TextInputElements;

namespace Documenter.PageLayout
{
    /// <summary>
    /// Build only reads the settings held in these fields and writes markup, so one configured
    /// instance can be built more than once. The created date in the footer is the one part that
    /// differs between builds.
    /// </summary>
    internal class PageBuilder : IElementBuilder
    {
        #region Properties

        private bool _showMenu;
        private string _title;
        private string _description;
        private string _titleImage;
        private string _author;
        private string _copyright;
        private string _createdDateFormat;
        private string _header;
        private List<string> _styles;
        private string _mainStyle;
        private IResourceUrlProvider _resourceProvider;
        private bool _isEditMode;
        private bool _showFooter;

        public bool GetShowMenu()
        {
            return _showMenu;
        }

        public void SetShowMenu(bool showMenu)
        {
            _showMenu = showMenu;
        }

        /// <summary>
        /// Title of startpage
        /// </summary>
        public string Title { set => _title = value; get => _title; }

        /// <summary>
        /// Description of startpage
        /// </summary>
        public string Description { set => _description = value; get => _description; }

        /// <summary>
        /// Logo image of startpage
        /// </summary>
        public string TitleImage { set => _titleImage = value; get => _titleImage; }

        public string GetAuthor()
        {
            return _author;
        }

        public void SetAuthor(string author)
        {
            _author = author;
        }

        /// <summary>
        /// Copyright of startpage
        /// </summary>
        public string Copyright { set => _copyright = value; get => _copyright; }

        /// <summary>
        /// Created date format of startpage
        /// </summary>
        public string CreatedDateFormat { set => _createdDateFormat = value; get => _createdDateFormat; }

        /// <summary>
        /// Startpage header
        /// </summary>
        public string Header { set => _header = value; get => _header; }

        /// <summary>
        /// Build reads this list only outside edit mode. In edit mode it substitutes its own fixed
        /// style list, so entries added here have no effect there.
        /// </summary>
        public List<string> Styles { set => _styles = value; get => _styles; }

        public string GetMainStyle()
        {
            return _mainStyle;
        }

        public void SetMainStyle(string mainStyle)
        {
            _mainStyle = mainStyle;
        }

        public IResourceUrlProvider GetResourceProvider()
        {
            return _resourceProvider;
        }

        public void SetResourceProvider(IResourceUrlProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public bool GetIsEditMode()
        {
            return _isEditMode;
        }

        public void SetIsEditMode(bool isEditMode)
        {
            _isEditMode = isEditMode;
        }

        public bool GetShowFooter()
        {
            return _showFooter;
        }

        public void SetShowFooter(bool showFooter)
        {
            _showFooter = showFooter;
        }

        #endregion Properties

        /// <summary>
        /// Construct PageBuilder.
        /// </summary>
        public PageBuilder()
        {
            // The footer is on by default and must be turned off explicitly. Styles is preset so
            // that an unconfigured builder still references main.css, while the menu and edit mode
            // stay off.
            SetShowFooter(true);
            Styles = new List<string>
            {
                "main.css"
            };
        }

        /// <summary>
        /// Build startpage page.
        /// </summary>
        /// <param name="writer"></param>
        public void Build(TextWriter writer)
        {
            using (HtmlTextWriter html = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                string[] scripts;
                string[] styles;
                // Edit mode uses a fixed script set that includes the editing scripts and a fixed
                // style set, ignoring Styles. Read-only mode uses the Styles list and a script set
                // ending in main.js instead.
                if (_isEditMode)
                {
                    scripts = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "bootstrap-toggle.js", "startpage.js", "binding.js" };
                    styles = new string[] { "main.css", "design.css", "bootstrap-toggle.css" };
                }
                else
                {
                    styles = Styles.ToArray();
                    scripts = new string[] { "jquery-1.12.0.min.js", "bootstrap.min.js", "main.js" };
                }
                // Title and main style go into the document head, so set them before calling
                // Build.
                HtmlDocumentBuilder.WriteDocumentStart(html, Title, GetMainStyle(), GetResourceProvider(), scripts, styles);
                // The menu, header and title sit inside page-wrap. The footer is written only
                // after page-wrap closes, so it ends up outside that div.
                HtmlWriterHelper.BeginTagWithClass(html, "div", "page-wrap");
                html.Indent++;

                if (GetShowMenu())
                {
                    HtmlDocumentBuilder.WriteMenu(html);
                }

                BuildHeader(html);

                BuildTitle(html);

                // Each Indent++ after an opening tag is undone before the matching end tag, which
                // keeps the nesting of the written HTML aligned. This decrement pairs with the one
                // after page-wrap.
                html.Indent--;
                html.WriteEndTag("div");
                html.WriteLine();

                if (GetShowFooter())
                {
                    BuildFooter(html);
                }

                HtmlDocumentBuilder.WriteDocumentEnd(html);
            }
        }

        /// <summary>
        /// Build title.
        /// </summary>
        /// <param name="html"></param>
        private void BuildTitle(HtmlTextWriter html)
        {
            // Nests the content-cover-page, project-title, logo-area and title-image panel divs,
            // each raising the indent. They are closed in reverse order: the last two at the end
            // of the image region, the first two at the end of the method.
            HtmlWriterHelper.BeginTagWithClass(html, "div", "content-cover-page"); // MAIN STARTPAGE CLASS
            html.Indent++;

            HtmlWriterHelper.BeginTagWithClass(html, "div", "project-title");
            html.Indent++;

            #region Title Image

            HtmlWriterHelper.BeginTagWithClass(html, "div", "logo-area");
            html.Indent++;

            HtmlWriterHelper.BeginTagWithClass(html, "div", "title-image panel");
            html.Indent++;

            // The close button above the image and the browse button below it are span elements
            // with role="button". No inline handlers are written; they carry only the ids
            // ButtonClear and ButtonBrowse and their classes.
            if (_isEditMode)
            {
                HtmlWriterHelper.BeginTagWithClass(html, "div", "title-image-buttons title-image-buttons-top");
                html.Indent++;

                html.WriteBeginTag("span");
                html.WriteAttribute("id", "ButtonClear");
                html.WriteAttribute("class", "btn btn-danger btn-xs btn-close");
                html.WriteAttribute("role", "button");
                html.Write(HtmlTextWriter.TagRightChar);
                html.Write("×");
                html.WriteEndTag("span"); //TitleImage button close
                html.WriteLine();

                html.Indent--;
                html.WriteEndTag("div"); // Top button panel
                html.WriteLine();
            }

            // In edit mode the image is always emitted, with id TitleImage and the raw TitleImage
            // value as src, even when that value is the default logo. Outside edit mode the
            // default logo is left out entirely, and any other value is turned into a URL by
            // ResolveResource with the resource provider.
            if (_isEditMode)
            {
                html.WriteBeginTag("img");
                html.WriteAttribute("id", "TitleImage");
                html.WriteAttribute("class", "image-logo");
                html.WriteAttribute("src", TitleImage);
                html.WriteLine(HtmlTextWriter.TagRightChar);
            }
            else if (TitleImage != GenerationModel.ProjectLogoDefault)
            {
                html.WriteBeginTag("img");
                html.WriteAttribute("class", "image-logo");
                html.WriteAttribute("src", HtmlDocumentBuilder.ResolveResource(GetResourceProvider(), ResourceType.Image, TitleImage));
                html.WriteLine(HtmlTextWriter.TagRightChar);
            }
            if (_isEditMode)
            {
                HtmlWriterHelper.BeginTagWithClass(html, "div", "title-image-buttons title-image-buttons-bottom");
                html.Indent++;

                html.WriteBeginTag("span");
                html.WriteAttribute("id", "ButtonBrowse");
                html.WriteAttribute("class", "btn btn-primary btn-browse");
                html.WriteAttribute("role", "button");
                html.Write(HtmlTextWriter.TagRightChar);
                html.Write(DocumenterSR.Browse);
                html.WriteEndTag("span"); //TitleImage button browse
                html.WriteLine();

                html.Indent--;
                html.WriteEndTag("div"); // Bottom button panel
                html.WriteLine();
            }

            html.Indent--;
            html.WriteEndTag("div"); // Image Panel
            html.WriteLine();

            html.Indent--;
            html.WriteEndTag("div"); // Logo area panel
            html.WriteLine();

            #endregion

            #region Title and description

            // Under HTML rules, spellcheck="false" on this wrapper is inherited by the title and
            // description text areas inside it.
            HtmlWriterHelper.WriteOpenTag(html, "div", new Tuple<string, string>[] { Tuple.Create("class", "title-area"), Tuple.Create("spellcheck", "false") });
            html.Indent++;

            TextAreaElement title = new TextAreaElement();
            // Both text areas receive the edit flag through SetIsMultiline, so they switch form
            // together with the page mode. The description also asks for four rows.
            title.SetIsMultiline(_isEditMode);
            title.Id = "Title";
            title.SetCssClass("title-main");
            title.SetPlaceholder(DocumenterSR.Title);
            title.Text = Title;
            title.Build(html);
            html.WriteLine();

            TextAreaElement description = new TextAreaElement();
            description.SetIsMultiline(_isEditMode);
            description.Id = "Description";
            description.SetRowCount(4);
            description.SetCssClass("title-description");
            description.SetPlaceholder(DocumenterSR.ProjectDescription);
            description.Text = Description;
            description.Build(html);
            html.WriteLine();

            html.Indent--;
            html.WriteEndTag("div"); // Title Area
            html.WriteLine();

            #endregion

            html.Indent--;
            html.WriteEndTag("div"); // Title Project
            html.WriteLine();

            html.Indent--;
            html.WriteEndTag("div"); // Main Startpage
            html.WriteLine();
        }

        /// <summary>
        /// Build header.
        /// </summary>
        /// <remarks> Header contains breadcrumbs switch and header text.</remarks>
        /// <param name="html"></param>
        private void BuildHeader(HtmlTextWriter html)
        {
            // Three col-xs-4 columns split the Bootstrap twelve-column row into thirds: the
            // breadcrumbs switch on the left, an empty spacer in the middle and the header text on
            // the right.
            HtmlWriterHelper.BeginTagWithClass(html, "div", "header");
            html.Indent++;

            HtmlWriterHelper.BeginTagWithClass(html, "div", "row");
            html.Indent++;

            BeginColumn(html, "col-xs-4", null);

            if (_isEditMode)
            {
                BuildLabel(html, DocumenterSR.Breadcrumbs);

                // The breadcrumbs toggle exists only in edit mode, with localized On and Off
                // texts, full size and a width of 70. In read-only mode the left column stays
                // empty.
                CheckboxElementBuilder breadCrumbsSwitch = new CheckboxElementBuilder() { Id = "EnableBreadcrumbs" };
                breadCrumbsSwitch.OnText = DocumenterSR.On;
                breadCrumbsSwitch.OffText = DocumenterSR.Off;
                breadCrumbsSwitch.Mini = false;
                breadCrumbsSwitch.ToggleWidth = 70;
                breadCrumbsSwitch.Build(html);
                html.WriteLine();
            }

            EndColumn(html); // Left panel

            // The spacer column opens and closes at once. It leaves the indent untouched and is
            // not built with BeginColumn.
            HtmlWriterHelper.BeginTagWithClass(html, "div", "col-xs-4");
            html.WriteEndTag("div");
            html.WriteLine();

            BeginColumn(html, "col-xs-4 align-right", null);
            if (_isEditMode)
            {
                BuildLabel(html, DocumenterSR.Header);
            }
            // The header value is always written; only its label depends on edit mode.
            BuildInput(html, "Header", Header);
            EndColumn(html); // Right panel

            html.Indent--;
            html.WriteEndTag("div"); // Row
            html.WriteLine();

            html.Indent--;
            html.WriteEndTag("div"); // Header
            html.WriteLine();
        }

        /// <summary>
        /// Build footer.
        /// </summary>
        /// <remarks> Footer contains author, copyright and created date.</remarks>
        /// <param name="html"></param>
        private void BuildFooter(HtmlTextWriter html)
        {
            // Unlike the header, the footer writes its labels in both modes.
            HtmlWriterHelper.BeginTagWithClass(html, "div", "footer");
            html.Indent++;

            HtmlWriterHelper.BeginTagWithClass(html, "div", "row");
            html.Indent++;

            BeginColumn(html, "col-xs-4", null);
            BuildLabel(html, DocumenterSR.Author);
            BuildInput(html, "Autor", GetAuthor());
            EndColumn(html); // Left panel

            BeginColumn(html, "col-xs-4 align-center", null);
            BuildLabel(html, "&copy;");
            BuildInput(html, "Copyright", Copyright);
            EndColumn(html); // Center panel

            // The extra group class applies only in edit mode, where it marks the input group as a
            // Bootstrap dropup so the format menu opens above the footer.
            BeginColumn(html, "col-xs-4 align-right", "dropup");
            BuildLabel(html, DocumenterSR.Created);
            // The created value is formatted from the local current time at build time. A null
            // format falls back to the general "G" format, and an invalid pattern makes
            // DateTime.ToString throw a FormatException.
            BuildInput(html, "CreatedDateFormat", DateTime.Now.ToString(CreatedDateFormat));

            if (_isEditMode)
            {
                // In edit mode a Bootstrap split-button dropdown follows the input. Its toggle
                // contains only a zero-width non-joiner and a caret, and the list below offers six
                // fixed format patterns.
                HtmlWriterHelper.BeginTagWithClass(html, "div", "input-group-btn");
                html.Indent++;

                html.WriteBeginTag("button");
                html.WriteAttribute("type", "button");
                html.WriteAttribute("id", "dropDownCreated");
                html.WriteAttribute("class", "btn btn-default dropdown-toggle");
                html.WriteAttribute("data-toggle", "dropdown");
                html.WriteAttribute("aria-haspopup", "true");
                html.WriteAttribute("aria-expanded", "false");
                html.Write(HtmlTextWriter.TagRightChar);
                html.Write("&zwnj;");
                html.WriteBeginTag("span");
                html.WriteAttribute("class", "caret");
                html.Write(HtmlTextWriter.TagRightChar);
                html.WriteEndTag("span");
                html.WriteEndTag("button");
                html.WriteLine();

                HtmlWriterHelper.WriteTagWithIdAndClass(html, "ul", "CreatedDateFormatComboBox", "dropdown-menu dropdown-menu-right");
                html.Indent++;

                // Each entry shows the pattern string itself, not a formatted sample. The list id
                // CreatedDateFormatComboBox and the item class item-created-format are what page
                // scripts can select them by.
                BuildFormatDateTimeCreated(html, "dd MMMM yyyy HH:mm");
                BuildFormatDateTimeCreated(html, "dd MMMM yyy");
                BuildFormatDateTimeCreated(html, "dd MMMM");
                BuildFormatDateTimeCreated(html, "yyyy/MM/dd");
                BuildFormatDateTimeCreated(html, "dd/MM/yyyy");
                BuildFormatDateTimeCreated(html, "MM/dd/yyyy");
                html.Indent--;
                html.WriteEndTag("ul");
                html.WriteLine();

                html.Indent--;
                html.WriteEndTag("div"); // Button split
                html.WriteLine();
            }

            EndColumn(html); // Right panel

            html.Indent--;
            html.WriteEndTag("div"); // Row
            html.WriteLine();

            html.Indent--;
            html.WriteEndTag("div"); // Footer
            html.WriteLine();
        }

        /// <summary>
        /// In edit mode the label becomes a Bootstrap input-group addon inside the column's input
        /// group, next to the input. In read-only mode it is a plain span.
        /// </summary>
        private void BuildLabel(HtmlTextWriter html, string text)
        {
            html.WriteBeginTag("span");
            if (_isEditMode)
            {
                html.WriteAttribute("class", "input-group-addon");
            }
            html.Write(HtmlTextWriter.TagRightChar);
            html.Write(text);
            html.WriteEndTag("span");
            html.WriteLine();
        }

        private void BuildInput(HtmlTextWriter html, string id, string text)
        {
            // SetUseInput receives the edit flag, so TextInputElement renders the same id and text
            // in a form chosen by the page mode.
            TextInputElement input = new TextInputElement() { Id = id, Text = text };
            input.SetUseInput(_isEditMode);
            input.Build(html);
            html.WriteLine();
        }

        /// <summary>
        /// Static because it reads no builder state. Each pattern is written raw inside an li and
        /// an anchor whose href is "#", so clicking it does not load another page.
        /// </summary>
        private static void BuildFormatDateTimeCreated(HtmlTextWriter html, string format)
        {
            html.WriteBeginTag("li");
            html.WriteAttribute("class", "item-created-format");
            html.Write(HtmlTextWriter.TagRightChar);
            html.WriteBeginTag("a");
            html.WriteAttribute("href", "#");
            html.Write(HtmlTextWriter.TagRightChar);
            html.Write(format);
            html.WriteEndTag("a");
            html.WriteEndTag("li");
            html.WriteLine();
        }

        /// <summary>
        /// Must mirror BeginColumn. In edit mode it first closes the inner input-group div and then
        /// the column div, removing one indent level for each.
        /// </summary>
        private void EndColumn(HtmlTextWriter html)
        {
            if (_isEditMode)
            {
                html.Indent--;
                html.WriteEndTag("div"); // Input group
                html.WriteLine();
            }
            html.Indent--;
            html.WriteEndTag("div");
            html.WriteLine();
        }

        /// <summary>
        /// Opens the column div and, in edit mode, an inner input-group div with groupClass
        /// appended when it is not null or empty. For example, "dropup" gives the class
        /// "input-group dropup". Each opened div adds one indent level for EndColumn to remove.
        /// </summary>
        private void BeginColumn(HtmlTextWriter html, string cssClass, string groupClass = null)
        {
            HtmlWriterHelper.BeginTagWithClass(html, "div", cssClass);
            html.Indent++;
            if (_isEditMode)
            {
                if (string.IsNullOrEmpty(groupClass))
                {
                    HtmlWriterHelper.BeginTagWithClass(html, "div", "input-group");
                }
                else
                {
                    HtmlWriterHelper.BeginTagWithClass(html, "div", "input-group " + groupClass);
                }
                html.Indent++;
            }
        }
    }
}
