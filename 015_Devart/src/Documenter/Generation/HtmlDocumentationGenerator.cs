/*
 * Writes documentation for a model tree as a folder of linked HTML pages. Run checks and creates
 * the output folder, copies the bundled Html resources and any custom logo into it, and registers
 * the start page. It then writes pages for the server collection and for each included server and
 * its included descendants, followed by the start page, the tree page and the frame page; a second
 * pass reports progress over the same models. GenerateModel builds one object page, using
 * GetBasePath for its relative prefix and CreateDocumentationFile for its file. DocWriter, created
 * at the start of Run, resolves page names and links throughout, and Reset opens main.html
 * afterwards when asked.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using App.Documentation.Generation;
using App.Documentation.Utilities;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Html;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using DocumentLayout;
using Documenter.PageLayout;
using Documenter.TreeViewHtml;
using HtmlDocuments;
using SimpleFormats;
using ResourceUrls;

namespace Documenter.Generation
{
    class HtmlDocumentationGenerator : DocGeneratorBase
    {
        private IIocContainer container;
        private readonly GenerationOptions generationOptions;
        private SimpleFormatOptions presenter;

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlDocumentationGenerator"/> type.
        /// </summary>
        /// <param name="container">The Ioc container.</param>
        /// <param name="generationOptions">The generation options.</param>
        public HtmlDocumentationGenerator(IIocContainer container, GenerationOptions generationOptions)
        {
            this.generationOptions = generationOptions;
            this.container = container;
            // The output file name is used as the folder that receives all pages.
            OutputFolder = generationOptions.FileName;
            // With AppendTimestamp, a suffix in the invariant form _yyyy-MM-dd_HH-mm-ss is added
            // at construction, so one generator writes to one fixed folder. An empty name stays
            // empty and later fails IsTargetDirectoryValid.
            if (generationOptions.AppendTimestamp && !string.IsNullOrEmpty(OutputFolder))
                OutputFolder = generationOptions.FileName + DateTime.Now.ToString("_yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
        }

        #endregion

        #region properties

        private string OutputFolder { get; set; }

        private IHtmlImageProvider ImageProvider { get; set; }

        #endregion

        #region methods

        public SimpleFormatOptions GetPresenter()
        {
            return presenter;
        }

        public void SetPresenter(SimpleFormatOptions value)
        {
            presenter = value;
        }

        public override void Reset()
        {
            if (generationOptions.OpenAfterGeneration)
            {
                // Opens only if generation produced the folder; main.html is the frame page
                // written by GenerateTreeView.
                if (Directory.Exists(OutputFolder))
                {
                    // start generated documentation
                    DocumentationUtils.StartProcess(Path.Combine(OutputFolder, "main.html"));
                }
            }
        }

        public override void Run(IDocModel docModel, IProgress progress)
        {
            progress.StartProgress(DocumenterSR.Generating);
            try
            {
                var coverPage = docModel.GetPropertyValue<GenerationModel>("CoverPage");

                // A new resolver for each run, so page names registered by an earlier run are not
                // reused.
                DocWriter = new ResourceUrlResolver();
                ImageProvider = this.container.Resolve<IHtmlImageProvider>();

                if (!IsTargetDirectoryValid(OutputFolder))
                {
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid);
                }
                try
                {
                    if (!Directory.Exists(OutputFolder))
                    {
                        Directory.CreateDirectory(OutputFolder);
                    }
                    // The bundled Html folder next to the executing assembly is copied into the
                    // output, overwriting older copies.
                    DocumentationUtils.CopyDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Html"), OutputFolder, true);

                    // A custom logo is copied into the Images subfolder so the start page can
                    // refer to it by file name alone; a logo path that does not exist is skipped
                    // without an error.
                    if (coverPage.TitleImage != GenerationModel.ProjectLogoDefault)
                    {
                        if(File.Exists(coverPage.TitleImage))
                           File.Copy(coverPage.TitleImage, Path.Combine(OutputFolder, "Images", Path.GetFileName(coverPage.TitleImage)), true);
                    }
                }
                catch (IOException ex)
                {
                    // IO failures while preparing the folder surface as the same invalid-path
                    // DocumenterException, with the cause kept as the inner exception.
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid, ex);
                }

                if (coverPage.Included)
                {
                    // Both the root model and the cover page map to startpage.html, so links to
                    // the root land on the start page.
                    DocWriter.RegisterUid(docModel, "startpage.html");
                    DocWriter.RegisterUid(coverPage, "startpage.html");
                }

                // start generation
                var servers = docModel.GetMemberValue<DocModelCollection>("Servers");

                // Progress restarts from zero and is sized before any page is written.
                progress.CurrentValue = 0;
                progress.StartValue = 0;

                this.CountProgressSteps(servers, coverPage, progress);
                this.WriteModel(servers, coverPage, progress);

                foreach (DocModel server in servers)
                {
                    // Cancellation is checked between servers; servers not marked Included, and
                    // everything below them, get no pages.
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (server.Included)
                    {
                        this.WriteModel(server, coverPage, progress);
                        DocumentationUtils.VisitIncludedModels(server, coverPage, progress, new DocumentationUtils.ModelAction(WriteModel));
                    }
                }
                // The start page is written after the object pages, and only when the cover page
                // is included.
                if (coverPage.Included)
                    GenerateGenerationModel(coverPage);

                GenerateTreeView(coverPage, servers);
                // A second walk over the same included models reports progress, mirroring the
                // write pass.
                this.ReportModelProgress(servers, coverPage, progress);
                foreach (DocModel database in servers)
                {
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (database.Included)
                    {
                        this.ReportModelProgress(database, coverPage, progress);
                        DocumentationUtils.VisitIncludedModels(database, coverPage, progress, new DocumentationUtils.ModelAction(ReportModelProgress));
                    }
                }
            }
            catch (DocumenterException ex)
            {
                progress.SetMessage(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Cancellation is reported through the progress message and then swallowed, so Run
                // returns normally with a partly written folder; other exceptions propagate
                // unchanged.
                if (ex is TaskCanceledException || ex is OperationCanceledException)
                {
                    progress.SetMessage(ex);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, failure and cancellation alike.
                progress.FinishProgress();
            }
        }

        protected override void GenerateModel(DocModel docModel, GenerationModel generationModel)
        {
            // The base URL is cleared before the file path is taken from DocWriter, and it is set
            // to the page's relative prefix only afterwards, for the links built inside the page.
            DocWriter.SetBaseUrl(string.Empty);

            using (var sw = CreateDocumentationFile(docModel, OutputFolder))
            {
                DocWriter.SetBaseUrl(GetBasePath(docModel));

                var overviewPageContent = new DocumentElementBuilder(container);
                overviewPageContent.ImageProvider = ImageProvider;
                overviewPageContent.Style = DocWriter;
                overviewPageContent.Model = docModel;
                overviewPageContent.AreScriptsEnabled = true;

                var overviewPageTemplate = new HtmlDocumentBuilder();
                overviewPageTemplate.SetShowTrialWatermark(ServiceManager.Shell.ProductInfo.IsTrial());
                overviewPageTemplate.SetResourceProvider(DocWriter);
                overviewPageTemplate.Autor = generationModel.Author;
                overviewPageTemplate.Copyright = generationModel.Copyright;
                // The created date is the current time formatted with the cover page's format
                // string and the current culture; an invalid format string throws FormatException.
                overviewPageTemplate.SetCreatedDate(DateTime.Now.ToString(generationModel.CreatedDateFormat));
                overviewPageTemplate.Title = docModel.DisplayName;
                overviewPageTemplate.TitleImage = ImageProvider.GetImage(docModel.ObjectType);
                overviewPageTemplate.EnableBreadcrumbs = generationModel.EnableBreadcrumbs;
                overviewPageTemplate.Header = generationModel.Header;
                overviewPageTemplate.SetMainStyle(generationModel.Style);
                // The chain of ancestors is passed in for the breadcrumbs.
                overviewPageTemplate.SetModels(DocumentationUtils.GetAncestorsAndSelf(docModel));
                overviewPageTemplate.SetContentBuilder(overviewPageContent);
                overviewPageTemplate.Build(sw);
            }
        }

        /// <summary>
        /// Создает страницу со списком объектов документации.
        /// </summary>
        /// <param name="generationModel">Модель генерации.</param>
        /// <param name="servers">Коллекция серверов.</param>
        private void GenerateTreeView(GenerationModel generationModel, DocModelCollection servers)
        {
            // The frame name links the two pages: links in the tree page open in the DATA frame
            // that main.html declares.
            var dataFrameName = "DATA";
            using (StreamWriter treeSw = File.CreateText(Path.Combine(OutputFolder, "treeview.html")))
            {
                var treePage = new TreeViewHtmlBuilder();
                treePage.SetModel(generationModel);
                treePage.Servers = servers;

                treePage.SetOutputDirectory(OutputFolder);
                treePage.SetTarget(dataFrameName);
                treePage.SetResourceProvider(DocWriter);
                treePage.SetCustomStyleFileName(generationModel.Style);
                treePage.SetImageProvider(ImageProvider);
                treePage.Build(treeSw);
            }

            using (var navSw = File.CreateText(Path.Combine(OutputFolder, "main.html")))
            {
                var navPage = new ContainerPageTemplate();
                navPage.Title = generationModel.Title;
                // The data frame opens the start page when the cover page is included; otherwise
                // it starts empty.
                navPage.DataSource = generationModel.Included ? DocWriter.GetDisplayName(generationModel) : string.Empty;
                navPage.DataFrameName = dataFrameName;
                navPage.TreeSource = "treeview.html";
                navPage.Build(navSw);
            }
        }

        /// <summary>
        /// Создает страницу с информацией о модели.
        /// </summary>
        /// <param name="generationModel">Модель генерации.</param>
        private void GenerateGenerationModel(GenerationModel generationModel)
        {
            // Cleared so the start page path resolves from the folder root.
            DocWriter.SetBaseUrl(string.Empty);

            using (StreamWriter sw = CreateDocumentationFile(generationModel, OutputFolder))
            {
                var template = new PageBuilder();
                template.SetShowMenu(ServiceManager.Shell.ProductInfo.IsTrial());
                template.SetResourceProvider(DocWriter);
                template.Title = generationModel.Title;
                template.Description = generationModel.Description;
                // Only the file name is used, matching the copy Run placed in Images.
                template.TitleImage = Path.GetFileName(generationModel.TitleImage);
                template.Header = generationModel.Header;
                template.SetAuthor(generationModel.Author);
                template.SetMainStyle(generationModel.Style);
                template.Copyright = generationModel.Copyright;
                template.CreatedDateFormat = generationModel.CreatedDateFormat;
                template.Build(sw);
            }
        }

        /// <summary>
        /// Builds the relative prefix back to the output root: one .. for each owner above the
        /// model until the Root owner, plus one more when the model is a collection or has a
        /// collection member. For a model whose owner's owner is Root, the result is .., or ../..
        /// when the model holds a collection. Every model must have a Root ancestor; otherwise the
        /// walk reaches a null owner and throws.
        /// </summary>
        private string GetBasePath(DocModel model)
        {
            bool isCollection = model is DocModelCollection || model.Members.Any(p => p.Value is DocModelCollection);
            
            IDocModel parent = model.Owner;
            StringBuilder result = new StringBuilder(10);
            
            while (parent.ObjectType != "Root")
            {
                if (result.Length > 0)
                    result.Append("/");

                result.Append("..");
                parent = parent.Owner;
            }

            if (isCollection)
            {
                if (result.Length > 0)
                    result.Append("/");

                result.Append("..");
            }

            return result.ToString();
        }

        /// <summary>
        /// Splits the page name from DocWriter on the directory separator, creates each folder
        /// under rootPath, and opens the last segment for writing. For example, a\b\x.html on
        /// Windows creates a and a\b before opening x.html. File.CreateText overwrites an existing
        /// file, and the caller disposes the writer.
        /// </summary>
        private StreamWriter CreateDocumentationFile(DocModel model, string rootPath)
        {
            var filePath = DocWriter.GetDisplayName(model);
            string[] tmpPath = filePath.Split(Path.DirectorySeparatorChar);
            string dir = rootPath;
            for (int i = 0; i < tmpPath.Length - 1; i++)
            {
                string tmpFolder = tmpPath[i];
                dir = Path.Combine(dir, tmpFolder);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            return File.CreateText(Path.Combine(dir, tmpPath[tmpPath.Length - 1]));
        }

        private bool IsTargetDirectoryValid(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !FileUtils.IsFileOrFolderPathValid(directory))
                return false;

            // A bare root such as D:\ is accepted only if a drive with that name exists; any other
            // well-formed path passes, since Run creates missing folders.
            var targetRoot = Path.GetPathRoot(directory);
            if (targetRoot == directory)
            {
                foreach (var drive in DriveInfo.GetDrives())
                {
                    if (drive.Name == targetRoot)
                    {
                        return true;
                    }
                }
                return false;
            }

            return true;
        }

        #endregion
    }
}
