/*
 * Drives the documentation generation screen by building a working GenerationOptions from the
 * document's stored options and handing that one instance to the HTML, PDF and Markdown option
 * view models, so all their edits land in it. The generate command validates the output location
 * of the selected format and asks before overwriting. It then lets that format's view model write
 * its values and copies the working options back into the document. A nested command opens the
 * command-line settings editor, filling its parameters either from the saved project file or, for
 * a new document, from the current connection and generation model.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DataGenerator;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.CommadLineSettingsEditor;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Utils;
using MarkdownViews;
using OutputViews;
using Devart.ComponentModel.MVVM;

namespace DocumenterUI
{
    internal class DocumenterViewModel : ViewModelBase
    {
        private readonly DataGeneratorDocument _document;
        /// <summary>
        /// Working copy edited through the child view models; the document's stored options are
        /// updated from it in OnGenerateDocumentation.
        /// </summary>
        private GenerationOptions _options;
        private OutputOptionsViewModel _htmlDocOptions;
        private PdfExportViewModel _pdfDocOptions;
        private MarkdownOptionsViewModel _markdownDocOptions;

        private ICommand _generateCommand;
        private ICommand _settigsEditorCommand;
        /// <summary>
        /// Set on each generation to whether the working options differed from the stored ones just
        /// before they were copied back.
        /// </summary>
        private bool _isChanged;

        public DocumenterViewModel(DataGeneratorDocument documenter)
        {
            _document = documenter;

            // A separate instance keeps unapplied edits out of the document's stored options until
            // generation runs.
            _options = new GenerationOptions(documenter.Properties.GetGenerationOptions());

            SetHtmlOptions(new OutputOptionsViewModel(documenter, _options));
            SetPdfOptions(new PdfExportViewModel(documenter, _options));
            SetMarkdownOptions(new MarkdownOptionsViewModel(documenter, _options));

            // Generation runs OnGenerateDocumentation, paired with OnValidateAction for the path
            // checks and overwrite confirmation.
            SetApplyCommand(new RelayCommand(OnGenerateDocumentation, OnValidateAction));
            SetCommandLineCommand(new CommandLineCommand(documenter));
        }

        public FileFormat SelectedFormat
        {
            // Reads and writes the shared working options directly, so a format switch is seen at
            // once by validation and generation.
            get { return _options.FileFormat; }
            set
            {
                if (_options.FileFormat != value)
                {
                    _options.FileFormat = value;
                    OnPropertyChanged("SelectedFormat");
                }
            }
        }

        public OutputOptionsViewModel GetHtmlOptions()
        {
            return _htmlDocOptions;
        }

        private void SetHtmlOptions(OutputOptionsViewModel value)
        {
            _htmlDocOptions = value;
        }

        public PdfExportViewModel GetPdfOptions()
        {
            return _pdfDocOptions;
        }

        private void SetPdfOptions(PdfExportViewModel value)
        {
            _pdfDocOptions = value;
        }

        public MarkdownOptionsViewModel GetMarkdownOptions()
        {
            return _markdownDocOptions;
        }

        private void SetMarkdownOptions(MarkdownOptionsViewModel value)
        {
            _markdownDocOptions = value;
        }

        public ICommand GetApplyCommand()
        {
            return _generateCommand;
        }

        private void SetApplyCommand(ICommand value)
        {
            _generateCommand = value;
        }

        public ICommand GetCommandLineCommand()
        {
            return _settigsEditorCommand;
        }

        private void SetCommandLineCommand(ICommand value)
        {
            _settigsEditorCommand = value;
        }

        public bool GetHasChanges()
        {
            return _isChanged;
        }

        private void SetHasChanges(bool value)
        {
            _isChanged = value;
        }

        private class CommandLineCommand : CommandBase
        {
            private readonly DataGeneratorDocument _document;
            public CommandLineCommand(DataGeneratorDocument documenter)
            {
                _document = documenter;
            }

            /// <summary>
            /// Disabled when no IoC container is found for the provider, or when the container has
            /// no DocumenterCmdEditorBuilder registered, since Execute resolves the builder from
            /// it.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                var container = GetContainer();

                if (container == null || !container.IsRegistered<DocumenterCmdEditorBuilder>())
                    return false;

                return base.CanExecute(parameter);
            }

            /// <summary>
            /// Looks up the IoC container by the document's provider id. A document without one
            /// falls back to the first registered database provider, whose Guid the "D" format
            /// renders as 32 hex digits in hyphenated groups.
            /// </summary>
            private IIocContainer GetContainer()
            {
                var providerGuid = _document.GetProviderId();

                if (string.IsNullOrEmpty(providerGuid))
                {
                    var provider = ServiceManager.GetService<IDatabaseProviderService>()[0];
                    if (provider != null)
                        providerGuid = provider.Guid.ToString("D");
                }

                return ServiceManager.GetContainer(providerGuid);
            }

            public override void Execute(object parameter)
            {
                base.Execute(parameter);

                IIocContainer container = GetContainer();

                // Database names parsed from the included item keys; filled only in the
                // single-connection case below.
                var databases = new System.Collections.Generic.List<string>();

                var dlg = new CmdSettingsEditorForm(container, 3000, UISR.Documentation);

                IDataConnectionSupport connectionSupport = null;

                // Counts included items whose flag is false, despite the variable name. Database
                // names are gathered only when there are none of these and the document has
                // exactly one connection.
                int checkedDatabasesCount = _document.GetIncludedItems().Where(el => !el.Value).Count();
                if (_document.Properties.Connections.Length == 1 &&
                    checkedDatabasesCount == 0)
                {
                    // connectionSupport stays null in every other case; it is passed as the
                    // connection only for new documents.
                    connectionSupport = _document.Properties.Connections[0].ConnectionSupport;

                    const string databaseKeyWord = ".Database[";
                    const char closing = ']';

                    foreach (var item in _document.GetIncludedItems())
                    {
                        if (item.Value)
                        {
                            // The key is scanned for ".Database[" and the name runs up to the next
                            // ']'. For "Srv.Database[Sales].Table[Orders]" the start moves past
                            // the 10-character marker and "Sales" is taken. A key with no closing
                            // bracket adds nothing.
                            int monikerStart = item.Key.IndexOf(databaseKeyWord);
                            if (monikerStart != -1)
                            {
                                monikerStart += databaseKeyWord.Length;
                                for (int i = monikerStart; i < item.Key.Length; i++)
                                {
                                    if (item.Key[i] == closing)
                                    {
                                        string dbName = item.Key.Substring(monikerStart, i - monikerStart);

                                        // Several items can belong to the same database, so a name
                                        // already collected is skipped.
                                        if (databases.Contains(dbName))
                                            break;

                                        databases.Add(dbName);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Saved documents pass only the project file and leave the connection, databases
                // and title-page fields null. New documents pass those values inline and no
                // project file. Format, output file and breadcrumbs are filled in both cases.
                DocumenterCommandLineParameters param = container.Resolve<DocumenterCommandLineParameters>();
                param.ProjFile = _document.IsNew ? null : _document.FileName;
                param.Connection = !_document.IsNew ? null : connectionSupport;
                // Collected names are joined as "Sales, HR"; the result is an empty string when
                // none were found.
                param.Databases = !_document.IsNew ? null : 
                    databases.Count == 0 ? String.Empty : String.Join(", ", databases.ToArray());
                param.DocumentFormat = _document.Properties.GetGenerationOptions().FileFormat;
                param.OutputFile = _document.Properties.GetGenerationOptions().FileName;
                param.Author = !_document.IsNew ? null : 
                    _document.GetGenerationModel().Author;
                param.Copyright = !_document.IsNew ? null : 
                    _document.GetGenerationModel().Copyright;
                param.Breadcrumbs = _document.GetGenerationModel().EnableBreadcrumbs;
                param.Created = !_document.IsNew ? null : 
                    _document.GetGenerationModel().CreatedDateFormat;
                param.DocLogo = !_document.IsNew ? null : 
                    _document.GetGenerationModel().TitleImage;
                param.DocTitle = !_document.IsNew ? null : 
                    _document.GetGenerationModel().Title;
                param.DocDescription = !_document.IsNew ? null : 
                    _document.GetGenerationModel().Description;

                // The builder is resolved with the filled parameters and bound to the dialog
                // before the dialog is shown.
                DocumenterCmdEditorBuilder builder = container.Resolve<DocumenterCmdEditorBuilder>(param);

                dlg.Initialize(builder);
                dlg.SetHelpKeyword(DbHelpKeywords.IndexManagerCommandLine);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Checks the output location of the selected format. An invalid path shows an error and
        /// fails. An existing target with timestamps turned off asks the user and returns their
        /// answer. Otherwise the check passes. Any format other than PDF or Markdown is checked as
        /// HTML.
        /// </summary>
        private bool OnValidateAction()
        {
            if (SelectedFormat == FileFormat.Pdf)
            {
                if (!FileUtils.IsFileOrFolderPathValid(GetPdfOptions().FileName))
                {
                    ServiceManager.Messages.ShowError(null, string.Format(CultureInfo.CurrentCulture, ErrorsRes.FileNameHasInvalidCharacters, FileUtils.GetInvalidCharsString(false)));
                    return false;
                }

                // PDF output is a single file, so existence is tested on the name plus ".pdf".
                // With timestamps on, no prompt is shown.
                if (!GetPdfOptions().Generator.AppendTimestamp && File.Exists(GetPdfOptions().FileName + ".pdf"))
                {
                    return ServiceManager.Messages.AskQuestion(null, UtilsSR.ConfirmFileReplace, GetPdfOptions().FileName);
                }
            }
            else if (SelectedFormat == FileFormat.Markdown)
            {
                if (!FileUtils.IsFileOrFolderPathValid(GetMarkdownOptions().Directory))
                {
                    ServiceManager.Messages.ShowError(null, string.Format(CultureInfo.CurrentCulture, ErrorsRes.InvalidFolderName, FileUtils.GetInvalidCharsString(true)));
                    return false;
                }

                // Markdown output goes into a folder, so the directory itself is tested, the same
                // way as for HTML below.
                if (!GetMarkdownOptions().GetGeneralOptions().AppendTimestamp && Directory.Exists(GetMarkdownOptions().Directory))
                {
                    return ServiceManager.Messages.AskQuestion(null, UtilsSR.ConfirmReplaceExistingFolder, GetMarkdownOptions().Directory);
                }
            }
            else //Html
            {
                if (!FileUtils.IsFileOrFolderPathValid(GetHtmlOptions().Directory))
                {
                    ServiceManager.Messages.ShowError(null, string.Format(CultureInfo.CurrentCulture, ErrorsRes.InvalidFolderName, FileUtils.GetInvalidCharsString(true)));
                    return false;
                }

                if (!GetHtmlOptions().GetGeneralOptions().AppendTimestamp && Directory.Exists(GetHtmlOptions().Directory))
                {
                    return ServiceManager.Messages.AskQuestion(null, UtilsSR.ConfirmReplaceExistingFolder, GetHtmlOptions().Directory);
                }
            }
            return true;
        }

        private void OnGenerateDocumentation()
        {
            // The selected format's view model writes its directory or file name and its format
            // into the shared working options.
            if (SelectedFormat == FileFormat.Html)
                GetHtmlOptions().ApplyOptions();
            else if (SelectedFormat == FileFormat.Markdown)
                GetMarkdownOptions().ApplyOptions();
            else if (SelectedFormat == FileFormat.Pdf)
                GetPdfOptions().Apply();

            var lastOptions = _document.Properties.GetGenerationOptions();
            // Compared before copying, so HasChanges reports whether this run altered the stored
            // options.
            SetHasChanges(!_options.Equals(lastOptions));
            _options.CopyTo(lastOptions);
        }

    }
}
