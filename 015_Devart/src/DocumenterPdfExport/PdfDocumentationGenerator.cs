/*
 * Turns a documentation model into one PDF file. Run prepares a temporary folder beside the result
 * file, copies the HTML resources into it, and writes a footer page and an optional font-scale
 * stylesheet there. It then walks the included servers and their included descendants. For each
 * model, GenerateModel (or GenerateCoverPage for the cover) writes an HTML page, and AddPdfPage
 * renders that page into a new EvoPdf page. AddPdfPage creates the document and its footer on the
 * first call and keeps three lookup tables, keyed by the resolver's name for each page, to nest
 * bookmarks and to aim internal links at pages that may only be added later. Finally the temporary
 * folder is deleted and the document is saved and closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using App.Documentation.Generation;
using App.Documentation.Utilities;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Documenter.PageLayout;
using DocumentLayout;
using EvoPdf;
using HtmlFooter;
using ResourceUrls;
using HtmlDocumentBuilder = HtmlDocuments.HtmlDocumentBuilder;
using PdfFormatOptions = PageLayoutOptions.PdfFormatOptions;

namespace DocumenterPdfExport {
    /// <summary>
    /// Holds the state that Run, GenerateModel and AddPdfPage share during a generation: the PDF
    /// document, the temporary folder, the page scale and the tables for bookmarks and links.
    /// </summary>
    internal class PdfDocumentationGenerator : DocGeneratorBase {
        #region Fields

        /// <summary>
        /// Resolves the image provider in Run and is handed to every DocumentElementBuilder.
        /// </summary>
        private IIocContainer _container;

        /// <summary>
        /// Set in Run to the ".temp" subfolder of the result file's folder; every HTML page, the
        /// footer and the styles are written here.
        /// </summary>
        private string _resultDirectory;

        private delegate void ModelProcessor(DocModel docModel, GenerationModel generationModel, IProgress progress);
        /// <summary>
        /// Name of the working subfolder, combined with the result file's directory in Run.
        /// </summary>
        private readonly string _tempFolder = ".temp";

        private GenerationOptions _options;
        /// <summary>
        /// Created by the first AddPdfPage call, then saved and closed at the end of Run.
        /// </summary>
        private EvoPdf.Document pdfDocument;
        /// <summary>
        /// Guards the footer template so it is added to the document only once, on the first page.
        /// </summary>
        private Boolean FooterCreated { get; set; } = false;

        public string PathToResultFile { get; set; }

        private IHtmlImageProvider ImageProvider { get; set; }

        /// <summary>
        /// Font scale as a percentage taken from the PDF format options; 100 means no scale.css is
        /// written or linked.
        /// </summary>
        private int Scale { get; set; }

        /// <summary>
        /// Maps each page's resolver name to its PDF page, so links added later whose href equals
        /// that name can point straight at it.
        /// </summary>
        private Dictionary<String, PdfPage> pdfPagesByHtmlPage = new Dictionary<string, PdfPage>();

        /// <summary>
        /// Bookmark per page name; a page whose owner already has an entry here gets its bookmark
        /// nested under the owner's bookmark.
        /// </summary>
        private Dictionary<String, Bookmark> PdfBookmarksByNames = new Dictionary<string, Bookmark>();

        /// <summary>
        /// Links whose target page does not exist yet, grouped by href; AddPdfPage fills them in
        /// and removes the entry when that page is added.
        /// </summary>
        private Dictionary<String, List<InternalLinkElement>> PdfLinksListByHtmlPages = new Dictionary<string, List<InternalLinkElement>>();

        #endregion

        #region Constructors

        /// <summary>
        /// The cast below throws if FormatOptions is not PdfFormatOptions. With AppendTimestamp,
        /// the local time is inserted before the extension, so "db.pdf" becomes
        /// "db_yyyy-MM-dd_HH-mm-ss.pdf" in the same folder.
        /// </summary>
        public PdfDocumentationGenerator(IIocContainer container, GenerationOptions options) {
            _options = options;
            _container = container;
            PathToResultFile = options.FileName;
            Scale = ((PdfFormatOptions)(options.FormatOptions)).GetFontScale();

            if (options.AppendTimestamp && !String.IsNullOrEmpty(PathToResultFile))
            {
                if (String.IsNullOrEmpty(options.FileName))
                {
                    PathToResultFile = null;
                    return;
                }
                // Invariant culture keeps the timestamp digits and separators the same under any
                // user locale.
                PathToResultFile = Path.Combine(Path.GetDirectoryName(options.FileName), $"{Path.GetFileNameWithoutExtension(options.FileName)}{DateTime.Now.ToString("_yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)}{Path.GetExtension(options.FileName)}");
            }
        }

        #endregion

        #region Implementation of DocGeneratorBase

        /// <summary>
        /// After a run, opens the finished PDF with the system's default handler if
        /// OpenAfterGeneration is set and the file exists.
        /// </summary>
        public override void Reset()
        {
            if (_options.OpenAfterGeneration && File.Exists(PathToResultFile))
            {
                DocumentationUtils.StartProcess(PathToResultFile);
            }

        }

        public override void Run(IDocModel documentModel, IProgress progress)
        {
            progress.StartProgress(DocumenterSR.Generating);
            try
            {
                var generationModel = documentModel.GetPropertyValue<GenerationModel>("CoverPage");
                ImageProvider = _container.Resolve<IHtmlImageProvider>();

                if (!FileUtils.IsFileOrFolderPathValid(PathToResultFile))
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid);
                try
                {
                    // A bare file name has no directory part, so the working folder goes under a
                    // temp path instead.
                    var documentationFolder = Path.GetDirectoryName(PathToResultFile);
                    if (String.IsNullOrEmpty(documentationFolder))
                    {
                        documentationFolder = FileUtils.GetTempFolderPath(true);
                    }

                    _resultDirectory = Path.Combine(documentationFolder, _tempFolder);
                    if (!Directory.Exists(_resultDirectory))
                    {
                        Directory.CreateDirectory(_resultDirectory);
                    }

                    // Copy JS, CSS, HTML resources
                    DocumentationUtils.CopyDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Html"), _resultDirectory, true);

                    // A custom title image is copied into Images, overwriting any old copy,
                    // because GenerateCoverPage refers to it by file name only.
                    if (generationModel.TitleImage != GenerationModel.ProjectLogoDefault)
                    {
                        if (File.Exists(generationModel.TitleImage))
                        {
                            File.Copy(generationModel.TitleImage, Path.Combine(_resultDirectory, "Images", Path.GetFileName(generationModel.TitleImage)), true);
                        }
                    }
                }
                catch (IOException e)
                {
                    // Any IO failure while preparing the folder is reported as an invalid
                    // documentation path.
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid, e);
                }

                // Must follow the resource copy, since it writes into the copied Styles folder.
                CreateScaleCss(_resultDirectory);

                // The resolver's base URL is the working folder, so relative links in the
                // generated HTML resolve there; both the document model and the cover model map to
                // startpage.html.
                DocWriter = new ResourceUrlResolver();
                DocWriter.SetBaseUrl(new Uri(_resultDirectory).ToString());
                DocWriter.RegisterUid(documentModel, string.Format("startpage.html"));
                DocWriter.RegisterUid(generationModel, string.Format("startpage.html"));

                // Generate footer
                var footerGenerator = new FooterBuilder();
                // footer.html is written once here, and AddPdfPage loads it as the footer template
                // shared by all PDF pages.
                using (var streamWriter = File.CreateText(Path.Combine(_resultDirectory, "footer.html")))
                {
                    footerGenerator.Autor = generationModel.Author;
                    footerGenerator.Copyright = generationModel.Copyright;
                    footerGenerator.SetCreatedDate(DateTime.Now.ToString(generationModel.CreatedDateFormat));
                    footerGenerator.WritePage(streamWriter, generationModel.Style, DocWriter);
                }

                var servers = documentModel.GetMemberValue<DocModelCollection>("Servers");
                progress.CurrentValue = 0;
                progress.StartValue = 0;

                CountProgressSteps(servers, generationModel, progress);
                // First pass writes and converts every included server and its included
                // descendants in visit order, checking for cancellation before each server. A
                // bookmark nests under its owner only if the owner's page was added earlier.
                foreach (DocModel sm in servers)
                {
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (sm.Included)
                    {
                        WriteModel(sm, generationModel, progress);
                        DocumentationUtils.VisitIncludedModels(sm, generationModel, progress, WriteModel);
                    }
                }

                // Generate home page

                if (generationModel.Included)
                {
                    // The cover page reaches AddPdfPage only after every server page has been
                    // added.
                    GenerateCoverPage(generationModel);
                }

                // Second pass walks the same included models again, this time only to report
                // progress.
                ReportModelProgress(servers, generationModel, progress);
                foreach (DocModel sm in servers)
                {
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (sm.Included)
                    {
                        ReportModelProgress(sm, generationModel, progress);
                        DocumentationUtils.VisitIncludedModels(sm, generationModel, progress, ReportModelProgress);
                    }
                }

                // Clears the page and bookmark tables once all pages are built; the document
                // itself still holds the pages.
                pdfPagesByHtmlPage.Clear();
                PdfBookmarksByNames.Clear();

                Directory.Delete(_resultDirectory, true);
                pdfDocument.Save(PathToResultFile);
                pdfDocument.Close();
            }
            catch (PdfDocumentException e)
            {
                // Library errors are wrapped as DocumenterException after being shown in the
                // progress message.
                progress.SetMessage(e);
                throw new DocumenterException(e);
            }
            catch (DocumenterException e)
            {
                progress.SetMessage(e);
                throw;
            }
            catch (Exception e)
            {
                // Cancellation is shown as a message but not rethrown, so Run returns normally
                // without saving a file; any other exception propagates. FinishProgress runs in
                // every case.
                if (e is System.Threading.Tasks.TaskCanceledException || e is OperationCanceledException)
                {
                    progress.SetMessage(e);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                progress.FinishProgress();
            }
        }

        /// <summary>
        /// Writes one model's HTML page into the working folder and then converts it. Scripts,
        /// actions, expansion and the page footer are off because the PDF is static and gets its
        /// footer from footer.html.
        /// </summary>
        protected override void GenerateModel(DocModel docModel, GenerationModel generationModel)
        {
            using (StreamWriter streamWriter = CreateFile(docModel, _resultDirectory))
            {
                var builder = new DocumentElementBuilder(_container);
                builder.ImageProvider = ImageProvider;
                builder.Style = DocWriter;
                builder.Model = docModel;
                builder.IsExpanded = false;
                builder.AreScriptsEnabled = false;

                var page = new HtmlDocumentBuilder();
                page.SetShowTrialWatermark(ServiceManager.Shell.ProductInfo.IsTrial());
                page.SetResourceProvider(DocWriter);
                page.SetShowFooter(false);
                page.Autor = generationModel.Author;
                page.Copyright = generationModel.Copyright;
                page.SetShowActions(false);
                page.SetCreatedDate(DateTime.Now.ToString(generationModel.CreatedDateFormat));
                page.Title = docModel.DisplayName;
                page.TitleImage = ImageProvider.GetImage(docModel.ObjectType);
                page.EnableBreadcrumbs = generationModel.EnableBreadcrumbs;
                page.Header = generationModel.Header;
                page.SetMainStyle(generationModel.Style);
                // The breadcrumbs are built from the model's ancestors plus the model itself.
                page.SetModels(DocumentationUtils.GetAncestorsAndSelf(docModel));
                page.SetContentBuilder(builder);
                // pdf.css is always linked; scale.css is linked only when Scale is not 100, which
                // matches the case where CreateScaleCss writes it.
                page.Styles.Add("Format/pdf.css");
                if (Scale != 100)
                {
                    page.Styles.Add("scale.css");
                }

                page.Build(streamWriter);
            }

            // Called after the using block so the HTML file is flushed and closed before
            // AddPdfPage reads it back.
            AddPdfPage(docModel);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes Styles/scale.css with a base font size of 14px times Scale percent; for example,
        /// Scale 120 gives 16.8px. Invariant culture writes "16.8" rather than "16,8". Any failure
        /// is swallowed, and the pages then link a stylesheet that does not exist.
        /// </summary>
        void CreateScaleCss(String path)
        {
            if (Scale == 100)
                return;

            try
            {
                using (StreamWriter streamWriter = System.IO.File.CreateText(Path.Combine(path, "Styles", "scale.css")))
                {
                    float fontSize = 14f * Scale / 100f;
                    streamWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "html, body {{ font-size: {0}px; }}", fontSize));

                }
            }
            catch { }
        }

        /// <summary>
        /// Renders a model's HTML page into a new PDF page, adds its bookmark, and turns every
        /// anchor that has an href into an internal link. Each link targets its page if that page
        /// exists, or is queued until the page is added.
        /// </summary>
        private void AddPdfPage(DocModel docModel)
        {
            int footerHeight = 30;
            int htmlViewerWidth = 1100;
            int htmlViewerHeight = 768;
            // Only the cover model gets a fixed viewer height; other pages flow over as many PDF
            // pages as their content needs.
            bool isCoverPage = docModel is GenerationModel;

            // Generate PDF Page

            String htmlPagePath = Path.Combine(_resultDirectory, DocumentationUtils.SanitizeName(docModel.Name) + ".html");
            // On the first call the document is created and set to show the bookmark outline when
            // opened.
            if (pdfDocument == null)
            {
                pdfDocument = new EvoPdf.Document();
                pdfDocument.ViewerPreferences.PageMode = ViewerPageMode.UseOutlines;
                pdfDocument.LicenseKey = "YOUR_EVOPDF_LICENSE_KEY";
            }

            // pageUrl is this page's key in all three tables; docName is the owner's key, and it
            // is empty for a model with no owner.
            String pageUrl = DocWriter.GetDisplayName(docModel);
            String docName = (docModel.Owner != null) ? DocWriter.GetDisplayName(docModel.Owner) : String.Empty;
            PdfFormatOptions pdfFormat = (PdfFormatOptions)_options.FormatOptions;
            PdfPage pdfPage = pdfDocument.AddPage();

            pdfPage.Orientation = pdfFormat.GetLandscape() ? PdfPageOrientation.Landscape : PdfPageOrientation.Portrait;
            pdfPage.PageSize.Width = pdfFormat.GetPaperSize().Width;
            pdfPage.PageSize.Height = pdfFormat.GetPaperSize().Height;

            pdfPage.Margins.Top = pdfFormat.GetMargins().Top;
            pdfPage.Margins.Left = pdfFormat.GetMargins().Left;
            pdfPage.Margins.Right = pdfFormat.GetMargins().Right;
            // The bottom margin is set 20 points below the configured value.
            pdfPage.Margins.Bottom = pdfFormat.GetMargins().Bottom - 20;
            // A later page with the same resolver name replaces the earlier entry.
            pdfPagesByHtmlPage[pageUrl] = pdfPage;


            // See if it exists PDF links that reference this HTML page; if it is the case assign the created PDF page as the PDF links destination page
            if (PdfLinksListByHtmlPages.ContainsKey(pageUrl))
            {
                foreach (InternalLinkElement pdfLink in PdfLinksListByHtmlPages[pageUrl])
                    pdfLink.LinkDestination.DestPage = pdfPage;

                // Linkage was done, destroy the referece
                PdfLinksListByHtmlPages.Remove(pageUrl);
            }

            // Create a URL object that has the base URL to the folder of the HTML file
            Uri htmlBaseUri = new Uri(_resultDirectory, UriKind.Absolute);
            // The footer is 30 points tall and rendered at the same 1100-pixel viewer width as the
            // pages.
            if (!FooterCreated)
            {
                pdfDocument.AddFooterTemplate(footerHeight);

                HtmlToPdfElement footerNavHtmlElement = new HtmlToPdfElement(Path.Combine(_resultDirectory, "footer.html"));
                footerNavHtmlElement.FitHeight = true;
                footerNavHtmlElement.HtmlViewerWidth = htmlViewerWidth;
                pdfDocument.Footer.AddElement(footerNavHtmlElement);

                FooterCreated = true;
            }

            // Add a HTML to PDF element having the HTML of the local file and its folder as base URL
            HtmlToPdfElement htmlToItemPdfElement = new HtmlToPdfElement(0, 0, 0, 0, System.IO.File.ReadAllText(htmlPagePath), htmlBaseUri.ToString());
            // Every page is laid out at a 1100-pixel viewer width, whatever the paper size.
            htmlToItemPdfElement.HtmlViewerWidth = htmlViewerWidth;

            htmlToItemPdfElement.ConversionDelay = 0;
            if (isCoverPage)
            {
                // Cover viewer height: 768 in landscape or 1536 in portrait, less 30 for the
                // footer, giving 738 or 1506.
                htmlToItemPdfElement.HtmlViewerHeight = pdfFormat.GetLandscape() ? htmlViewerHeight : htmlViewerHeight * 2;
                htmlToItemPdfElement.HtmlViewerHeight -= footerHeight;
            }
            else
            {
                // Non-cover pages get 10 points of spacing after their content.
                htmlToItemPdfElement.BottomSpacing = 10;
            }
            // Keeps table rows whole across page breaks, turns off automatic bookmarks because
            // bookmarks are built below, and records the position of every a[href] element so it
            // can be linked.
            htmlToItemPdfElement.AvoidHtmlElementsBreakSelectors = new string[] { "tr" };
            htmlToItemPdfElement.PdfBookmarkOptions.AutoBookmarksEnabled = false;
            htmlToItemPdfElement.HtmlElementsMappingOptions.HtmlElementSelectors = new string[] { "a[href]" };

            // Create the PDF bookmark for this element that has as destination the new PDF page
            ExplicitDestination destination = new ExplicitDestination(pdfPage);
            // Nests under the owner's bookmark when the owner has one; otherwise the bookmark goes
            // at the top level.
            if (String.IsNullOrEmpty(docName) || !PdfBookmarksByNames.ContainsKey(docName))
            {
                PdfBookmarksByNames[pageUrl] = pdfDocument.AddBookmark(docModel.Name, destination);
            }
            else
            {
                PdfBookmarksByNames[pageUrl] = pdfDocument.AddBookmark(docModel.Name, destination, PdfBookmarksByNames[docName]);
            }

            // Add the HTML to PDF element to PdfPage object
            pdfPage.AddElement(htmlToItemPdfElement);

            // Now create the PDF links based on the HTML mapping info

            foreach (HtmlElementMapping htmlElementLocationMap in htmlToItemPdfElement.HtmlElementsMappingOptions.HtmlElementsMappingResult)
            {
                // Create a link PDF element for each HTML html element mapping
                RectangleF rectangle = htmlElementLocationMap.PdfRectangles[0].Rectangle;
                // Each link first points at the current page; it is retargeted below if its href
                // names a known page, or queued until that page appears.
                ExplicitDestination destinationItem = new ExplicitDestination(pdfPage);
                InternalLinkElement pdfInternalLink = new InternalLinkElement(rectangle, destinationItem);

                // The href is compared literally with the page keys; an href that never matches
                // any later page keeps pointing at the current page.
                string hrefUrl = htmlElementLocationMap.HtmlElementAttributes["href"];
                if (pdfPagesByHtmlPage.TryGetValue(hrefUrl, out PdfPage keyPage))
                {
                    // Set the PDF page destination of the link
                    pdfInternalLink.LinkDestination.DestPage = keyPage;
                }
                else
                {
                    List<InternalLinkElement> pdfLinks;
                    if (PdfLinksListByHtmlPages.ContainsKey(hrefUrl))
                    {
                        pdfLinks = PdfLinksListByHtmlPages[hrefUrl];
                    }
                    else
                    {
                        pdfLinks = new List<InternalLinkElement>();
                        PdfLinksListByHtmlPages.Add(hrefUrl, pdfLinks);
                    }

                    pdfLinks.Add(pdfInternalLink);
                }

                // The link is added where the anchor's first rectangle lies, which can be a later
                // page when the HTML overflows; only that first fragment becomes clickable.
                htmlElementLocationMap.PdfRectangles[0].PdfPage.AddElement(pdfInternalLink);
            }
        }

        /// <summary>
        /// Builds the cover page HTML with PageBuilder from the cover settings; the title image is
        /// given by file name, matching the copy Run placed in Images.
        /// </summary>
        private void GenerateCoverPage(GenerationModel generationModel)
        {
            using (StreamWriter streamWriter = CreateFile(generationModel, _resultDirectory))
            {
                var page = new PageBuilder();

                page.SetShowMenu(ServiceManager.Shell.ProductInfo.IsTrial());
                page.SetResourceProvider(DocWriter);
                page.Title = generationModel.Title;
                page.Description = generationModel.Description;
                page.SetShowFooter(false);
                page.TitleImage = Path.GetFileName(generationModel.TitleImage);
                page.Header = generationModel.Header;
                page.SetAuthor(generationModel.Author);
                page.SetMainStyle(generationModel.Style);
                page.Copyright = generationModel.Copyright;
                page.CreatedDateFormat = generationModel.CreatedDateFormat;
                if (Scale != 100)
                {
                    page.Styles.Add("scale.css");
                }

                page.Build(streamWriter);
            }

            // Converted like any other page, except that AddPdfPage detects the cover model and
            // fixes its viewer height.
            AddPdfPage(generationModel);
        }

        /// <summary>
        /// The file name is the sanitized model name plus ".html", the same path AddPdfPage reads
        /// back; two models whose sanitized names match write to the same file, and the later one
        /// overwrites the earlier.
        /// </summary>
        private StreamWriter CreateFile(DocModel docModel, string directory)
        {
            return System.IO.File.CreateText(System.IO.Path.Combine(directory, DocumentationUtils.SanitizeName(docModel.Name) + ".html"));
        }
        #endregion
    }
}
