/*
 * Writes a documentation model out as a folder of Markdown pages, one file per included model,
 * plus an optional start page. The constructor fixes the destination folder, optionally with a
 * timestamp added. Run then validates that folder, creates it, copies the image assets and walks
 * the Servers collection twice. The first pass registers a relative file path for every page in a
 * shared RelativePathResolver. The second pass builds each page through a CoverPageBuilder
 * wrapping a DocumentBuilder, so every path is registered before any builder receives the
 * resolver.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

using App.Documentation.Utilities;
using CoverPages;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Repository;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using DocumentElementBuilders;
using OptionGroups;
using PathResolution;
using ProjectTitles;
using GenerationWorkflow;

namespace DocumentationGenerator
{
    internal class MarkdownDocumentationGenerator : IGenerationRunner
    {
        /// <summary>
        /// Supplies the image provider resolved in Run and is handed to every DocumentBuilder.
        /// </summary>
        private IIocContainer _container;
        private readonly GenerationOptions _options;
        
        private string _destinationPath;
        /// <summary>
        /// Replaced at the start of each Run and shared by every page built in it; GenerateMarkdown
        /// re-points its owner for each page.
        /// </summary>
        private RelativePathResolver _pathResolver;
        private DocumentOptionGroup _theme;
        private IHtmlImageProvider _imageProvider;

        public MarkdownDocumentationGenerator(IIocContainer container, GenerationOptions options)
        {
            _options = options;
            _container = container;
            // Run treats this value as a folder to create, not as a file.
            DestPath = options.FileName;
            if (options.AppendTimestamp && !string.IsNullOrEmpty(DestPath))
            {
                // A FileName of Docs becomes Docs plus an underscore and the local time in this
                // pattern, so repeated runs write to separate folders; invariant culture keeps the
                // digits fixed whatever the user's locale.
                DestPath = options.FileName + DateTime.Now.ToString("_yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            }
        }

        private string DestPath
        {
            get { return _destinationPath; }
            set { _destinationPath = value; }
        }

        private RelativePathResolver PathResolver
        {
            get { return _pathResolver; }
            set { _pathResolver = value; }
        }

        public DocumentOptionGroup GetTheme()
        {
            return _theme;
        }

        public void SetTheme(DocumentOptionGroup theme)
        {
            _theme = theme;
        }

        private IHtmlImageProvider ImageProvider
        {
            get { return _imageProvider; }
            set { _imageProvider = value; }
        }

        public void Reset()
        {
            // startpage.md is the file that Run maps the root and cover models to.
            if (_options.OpenAfterGeneration && Directory.Exists(DestPath))
            {
                DocumentationUtils.StartProcess(Path.Combine(DestPath, "startpage.md"));
            }
        }

        public Task RunAsync(IDocModel rootModel, IProgress progress)
        {
            // Exceptions from Run surface through the returned task, while cancellation is
            // swallowed inside Run, so a cancelled run completes the task normally.
            return Task.Factory.StartNew(() => Run(rootModel, progress));
        }

        public void Run(IDocModel rootModel, IProgress progress)
        {
            progress.StartProgress(DocumenterSR.Generating);
            try
            {
                // These cover settings feed every page's header and footer, not only the start
                // page.
                GenerationModel coverModel = rootModel.GetPropertyValue<GenerationModel>("CoverPage");

                PathResolver = new RelativePathResolver();

                ImageProvider = _container.Resolve<IHtmlImageProvider>();
                
                // Validation happens before anything touches the disk.
                if (!ValidateDocumentationPath(DestPath))
                {
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid);
                }

                try
                {
                    if (!Directory.Exists(DestPath))
                    {
                        Directory.CreateDirectory(DestPath);
                    }

                    // Stock images shipped beside the executing assembly are copied with overwrite
                    // into DestPath\Images, where the cover page later refers to the title image
                    // by file name alone.
                    string source = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Html", "Images");
                    string target = Path.Combine(DestPath, "Images");
                    DocumentationUtils.CopyDirectory(source, target, true);
                    // Only a non-default title image that exists on disk is copied; a missing file
                    // is skipped without error.
                    if (coverModel.TitleImage != GenerationModel.ProjectLogoDefault && File.Exists(coverModel.TitleImage))
                    {
                        File.Copy(coverModel.TitleImage, Path.Combine(target, Path.GetFileName(coverModel.TitleImage)), true);
                    }
                }
                catch (IOException ex)
                {
                    // Disk failures while preparing the folder are reported as the same
                    // invalid-path error, with the original exception kept as the inner one.
                    throw new DocumenterException(DocumenterSR.ErrorDocumentationPathInvalid, ex);
                }

                if (coverModel.Included)
                {
                    // The root and the cover model both map to startpage.md, so the root resolves
                    // to the cover page's file.
                    PathResolver.RegisterPath(rootModel, "startpage.md");
                    PathResolver.RegisterPath(coverModel, "startpage.md");
                }

                var servers = rootModel.GetMemberValue<DocModelCollection>("Servers");
                progress.CurrentValue = 0;
                progress.StartValue = 0;
                
                CalculateProgress(servers, coverModel, progress);
                // First pass: paths are registered for the Servers page, then for each included
                // server and every included model the visitor reaches below it; no file is written
                // yet.
                GenerateCollection(servers, coverModel, progress);
                foreach (DocModel docItem in servers)
                {
                    // Cancellation is checked between servers; the exception thrown here is caught
                    // below.
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (docItem.Included)
                    {
                        GenerateCollection(docItem, coverModel, progress);
                        DocumentationUtils.VisitIncludedModels(docItem, coverModel, progress, GenerateCollection);
                    }
                }

                if (coverModel.Included)
                {
                    // Written after all paths are registered and before any model page.
                    GenerateCoverPage(coverModel);
                }

                // Second pass, in the same order as the first, writes one file and advances
                // progress by one per model.
                GenerateItem(servers, coverModel, progress);
                foreach (DocModel docItem in servers)
                {
                    progress.CancellationToken.ThrowIfCancellationRequested();
                    if (docItem.Included)
                    {
                        GenerateItem(docItem, coverModel, progress);
                        DocumentationUtils.VisitIncludedModels(docItem, coverModel, progress, GenerateItem);
                    }
                }
            }
            catch (DocumenterException ex)
            {
                progress.SetMessage(ex);
                // Reports the error to the progress sink and rethrows so that callers still see
                // the failure.
                throw;
            }
            catch (Exception ex)
            {
                // TaskCanceledException derives from OperationCanceledException; cancellation is
                // reported and not rethrown, and files already written stay on disk.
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

        private void CalculateProgress(IEnumerable<IDocModel> models, GenerationModel coverModel, IProgress progress)
        {
            // MaxValue is recomputed: one step for the Servers page, one for each included server's
            // page and one step per included model visited under it, as GenerateItem takes them.
            progress.MaxValue = 1;
            // Example: two included servers, one with three included models below it and one with
            // none, give 1 + 2 + 3 = 6 steps; excluded servers add nothing.
            foreach (var docItem in models)
            {
                if (((DocModel)docItem).Included)
                {
                    progress.MaxValue++;
                    DocumentationUtils.VisitIncludedModels((DocModel)docItem, coverModel, progress, CalculateDocProcessed);
                }
            }
        }

        private void GenerateCollection(DocModel collectionModel, GenerationModel coverModel, IProgress progress)
        {
            // Registration only; the file itself is written later by GenerateItem.
            PathResolver.RegisterPath(collectionModel, GetRelativePath(collectionModel));
        }

        private string GetRelativePath(DocModel model)
        {
            var pathBuilder = new StringBuilder(20);
            // A model that is a collection, or holds one among its members, gets a folder of its
            // own, and its page sits inside that folder.
            bool isCollection = model is DocModelCollection || model.Members.Any(m => m.Value is DocModelCollection);

            if (isCollection)
            {
                pathBuilder.Append(DocumentationUtils.SanitizeName(model.Name) + '/');
            }

            // Prepends each owner's name until reaching an owner whose ObjectType is Root, whose
            // own name is left out; a chain that never reaches such an owner ends by dereferencing
            // a null owner.
            for (var parent = model.Owner; parent.ObjectType != "Root"; parent = parent.Owner)
            {
                pathBuilder.Insert(0, DocumentationUtils.SanitizeName(parent.Name) + '/');
            }

            // Example: a plain Orders under Tables under Db1 under the root gives
            // Db1/Tables/Orders.md, and a collection Tables under Db1 gives Db1/Tables/Tables.md,
            // with every segment passed through SanitizeName.
            pathBuilder.Append(DocumentationUtils.SanitizeName(model.Name) + ".md");

            return pathBuilder.ToString();
        }

        private void CalculateDocProcessed(DocModel item, GenerationModel coverModel, IProgress progress)
        {
            // Each visited model adds one step.
            progress.MaxValue++;
        }

        private void GenerateItem(DocModel item, GenerationModel coverModel, IProgress progress)
        {
            // Advanced before the file is written, so the message names the page being generated.
            progress.CurrentValue++;
            progress.SetMessage(string.Format(DocumenterSR.GenerationProgress, item.DisplayName));
            GenerateMarkdown(item, coverModel);
        }

        private void GenerateMarkdown(DocModel itemModel, GenerationModel coverModel)
        {
            using (StreamWriter writer = CreateFile(itemModel, DestPath))
            {
                DocumentBuilder descriptionBuilder = new DocumentBuilder(_container);
                descriptionBuilder.SetImageProvider(ImageProvider);
                descriptionBuilder.SetStyleSheet(PathResolver);
                descriptionBuilder.Model = itemModel;
                // The shared resolver is pointed at this page before either builder runs.
                PathResolver.SetOwner(itemModel);

                CoverPageBuilder pageBuilder = new CoverPageBuilder();
                pageBuilder.SetShowTrial(ServiceManager.Shell.ProductInfo.IsTrial());
                pageBuilder.SetAuthor(coverModel.Author);
                pageBuilder.Copyright = coverModel.Copyright;
                // Formatted at write time in the current culture, so pages written moments apart
                // can show different times.
                pageBuilder.SetCreatedDate(DateTime.Now.ToString(coverModel.CreatedDateFormat));
                pageBuilder.Title = itemModel.DisplayName;
                pageBuilder.TitleImage = ImageProvider.GetImage(itemModel.ObjectType);
                pageBuilder.EnableBreadcrumbs = coverModel.EnableBreadcrumbs;
                pageBuilder.Header = coverModel.Header;
                // Breadcrumbs list the model's ancestors followed by the model itself.
                pageBuilder.SetBreadcrumbModels(DocumentationUtils.GetAncestorsAndSelf(itemModel));
                pageBuilder.SetPathResolver(PathResolver);
                pageBuilder.SetContentBuilder(descriptionBuilder);
                pageBuilder.Build(writer);
            }
        }

        private void GenerateCoverPage(GenerationModel coverModel)
        {
            using (StreamWriter writer = CreateFile(coverModel, DestPath))
            {
                ProjectTitleBuilder titleBuilder = new ProjectTitleBuilder();
                titleBuilder.SetShowTrial(ServiceManager.Shell.ProductInfo.IsTrial());
                titleBuilder.Title = coverModel.Title;
                titleBuilder.Description = coverModel.Description;
                // Only the file name is given because Run copied any custom title image into the
                // Images folder under that name.
                titleBuilder.TitleImage = Path.GetFileName(coverModel.TitleImage);
                titleBuilder.Header = coverModel.Header;
                titleBuilder.SetAuthor(coverModel.Author);
                titleBuilder.Copyright = coverModel.Copyright;
                // This builder receives the format string itself, whereas model pages get an
                // already formatted date.
                titleBuilder.CreatedDateFormat = coverModel.CreatedDateFormat;
                titleBuilder.SetPathResolver(PathResolver);
                titleBuilder.Build(writer);
            }
        }

        private string GetReferenceToRoot(DocModel itemModel)
        {
            // Counts one .. per owner below Root, plus one for a collection's own folder, matching
            // the depth that GetRelativePath produces: Orders under Tables under Db1 gives ../..,
            // and a plain page directly under the root gives an empty string.
            bool isCollection = itemModel is DocModelCollection || itemModel.Members.Any(m => m.Value is DocModelCollection);
            IDocModel item = itemModel.Owner;
            var builder = new StringBuilder(10);
            for (; item.ObjectType != "Root"; item = item.Owner)
            {
                if (builder.Length > 0)
                {
                    builder.Append("/");
                }
                builder.Append("..");
            }

            if (isCollection)
            {
                if (builder.Length > 0)
                {
                    builder.Append("/");
                }
                builder.Append("..");
            }

            return builder.ToString();
        }

        private StreamWriter CreateFile(DocModel itemModel, string basePath)
        {
            // The resolver's label is treated as a slash-separated path: every segment except the
            // last is a folder under basePath, and the last segment is the file name.
            string filename = PathResolver.BuildLabel(itemModel, false);
            string[] parsedFilename = filename.Split('/');

            var path = basePath;
            // Example: Db1/Tables/Orders.md creates basePath\Db1 and basePath\Db1\Tables if
            // missing, then opens Orders.md; a label with no slash lands directly in basePath.
            for (int folderCounter = 0; folderCounter < parsedFilename.Length - 1; folderCounter++)
            {
                string folder = parsedFilename[folderCounter];
                path = Path.Combine(path, folder);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            // File.CreateText overwrites any existing file with UTF-8 text, and the caller owns
            // the writer and must dispose it.
            return File.CreateText(Path.Combine(path, parsedFilename[parsedFilename.Length - 1]));
        }

        private bool ValidateDocumentationPath(string path)
        {
            if (string.IsNullOrEmpty(path) || !FileUtils.IsFileOrFolderPathValid(path))
            {
                return false;
            }

            // A relative path such as Docs has an empty root, so only a bare root like C:\ reaches
            // the drive check, and deeper paths are accepted without checking that their drive
            // exists.
            string root = Path.GetPathRoot(path);
            if (root == path)
            {
                var drives = DriveInfo.GetDrives();
                foreach (var drive in drives)
                {
                    // Exact string comparison, so the root must match a drive name as DriveInfo
                    // reports it, including its trailing separator.
                    if (drive.Name == root)
                    {
                        return true;
                    }
                }
                return false;
            }
            return true;
        }
    }
}
