/*
 * Hosts a data generation document in the shell: it builds the presenter and design view, writes
 * the document's settings to an XML file and reads them back. Saving runs through
 * SerializeInternal and the shared DocumentXmlSerializer. Loading runs through ReadDocumentFile,
 * which matches each saved connection with an existing connection of the provider, asks the user
 * (or follows a given LoadMode) about any that are missing, and returns the properties, included
 * sections and cover-page settings. Cover-page settings read before a model exists wait in
 * _coverPageModel until Model is assigned. The Save commands are routed through a
 * CommandTargetHelper and are disabled while the presenter is busy.
 */
namespace DataGenerator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml;
    using Devart;
    using Devart.SytaTor;
    using Devart.SytaTor.Documenter;
    using Devart.SytaTor.Documenter.Serialization;
    using Devart.Shell;
    using Devart.Shell.Common;
    using Devart.Shell.Common.Document;
    using Devart.Shell.Core.Interfaces.Services.Command;
    using DocumenterPresentation;
    using ConnectionSelection;
    using DataConnectionSelection;
    using DocumenterUi;
    using IncludedSections;

    internal class DataGeneratorDocument : Document, IPersistFileFormat, IRestorableDocument, IErrorProvider, ICommandTarget
    {
        private IIocContainer _container;

        private CommandTargetHelper _commandTargetHelper;

        private DocumenterProperties _properties;

        private DocModel _model;

        /// <summary>
        /// Holds cover-page settings read from a file while no model has been assigned yet; the
        /// Model setter moves them into the model and clears this field.
        /// </summary>
        private GenerationModel _coverPageModel;

        private RootPresenter _presenter;

        private DocumenterDocumentView _view;

        /// <summary>
        /// Maps section uids to whether that section is included; ReadDocumentFile clears and
        /// refills it when a file is loaded.
        /// </summary>
        private IncludedSectionMap _includedItems;

        public DocModel Model
        {
            get
            {
                return this._model;
            }
            internal set
            {
                // The field is assigned before the copy so that GetGenerationModel reads the new
                // model's CoverPage property rather than returning the pending _coverPageModel
                // itself.
                this._model = value;
                if (this._coverPageModel != null)
                {
                    CopyGenerationSettings(this.GetGenerationModel(), this._coverPageModel);
                    this._coverPageModel = null;
                }
            }
        }

        /// <summary>
        /// Falls back to the pending cover-page settings while no model is set, so callers see
        /// loaded values even before the model exists.
        /// </summary>
        public GenerationModel GetGenerationModel() => this.Model == null ? this._coverPageModel : this.Model.GetPropertyValue<GenerationModel>("CoverPage");

        public IIocContainer GetContainer()
        {
            return this._container;
        }

        public RootPresenter GetPresenter()
        {
            return this._presenter;
        }

        private void SetPresenter(RootPresenter presenter)
        {
            this._presenter = presenter;
        }

        public DocumenterDocumentView GetView()
        {
            return this._view;
        }

        private void SetView(DocumenterDocumentView view)
        {
            this._view = view;
        }

        public IncludedSectionMap GetIncludedItems()
        {
            return this._includedItems;
        }

        private void SetIncludedItems(IncludedSectionMap includedItems)
        {
            this._includedItems = includedItems;
        }

        public override int ImageId
        {
            get
            {
                return 3000;
            }
        }
        public override bool CanUndo
        {
            get
            {
                return false;
            }
        }
        public override bool CanRedo
        {
            get
            {
                return false;
            }
        }


        public DataGeneratorDocument(IIocContainer container, string filename, string name)
            : base(null, null, name)
        {
            Tracer.WriteInfoLine("DataGeneratorDocument: Create.");
            this._container = container;
            this.UpdateFileName(filename);
            this.IsNew = true;
            this.SetIncludedItems(new IncludedSectionMap());
            // Marks the cover page as included by default, under the key
            // "Root[Project].CoverPage[CoverPage]" built from the three format arguments.
            this.GetIncludedItems().Add(string.Format("{0}.{1}[{2}]", "Root[Project]", "CoverPage", "CoverPage"), true);
            // The presenter is created first because the view takes it in its constructor, and the
            // presenter then needs the view for its actions.
            this.SetPresenter(new RootPresenter(this));
            this.SetView(new DocumenterDocumentView(this.GetPresenter()));
            this.GetPresenter().SetActionsView(this.GetView());
            this.GetView().Document = this;
            var view = new DocumentView("Design", GlossaryRes.Design, "DataGenerator", "DataGeneration", -1);
            view.Control = this.GetView();
            view.Visible = true;
            this.RegisterView(view);
            // The helper must exist before RegisterCommands runs, since each registration is
            // forwarded to it.
            this._commandTargetHelper = new CommandTargetHelper();
            this.RegisterCommands();
            this.GetPresenter().InitializeViews();
            // SetModified writes to the view, so this call only works after the view has been set
            // above.
            this.SetModified(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag is raised before the presenter is disposed, so code reached during that
                // disposal can tell the document is closing.
                this.IsDisposing = true;
                this.GetPresenter().Dispose();
                var errorListService = ServiceManager.TryGetService<IErrorListService>();
                if (errorListService != null)
                {
                    // Clears any error-list entries filed under this document's moniker.
                    errorListService.RemoveErrors(this.Moniker);
                }
            }
            base.Dispose(disposing);
        }

        public override void SetModified(bool val)
        {
            // The view's modified flag is updated before the base state so both agree after the
            // call.
            this.GetView().Modified = val;
            base.SetModified(val);
        }

        public override void OnClose()
        {
            this.GetPresenter().RefreshView();
            base.OnClose();
        }

        internal void UpdateFileName(string filename)
        {
            // The display name is recomputed only when the path actually changes, and takes just
            // the file-name part of it.
            if (this.FileName != filename)
            {
                this.FileName = filename;
                this.Name = Path.GetFileName(this.FileName);
            }
        }

        private void RegisterCommands()
        {
            // Save, SaveAll and SaveAs all share the same pair of handlers.
            this.RegisterCommandHandlers("Save", "Standard", new CommandHandler(this.ExecuteSaveCommand), new CommandHandler(this.QuerySaveCommand));
            this.RegisterCommandHandlers("SaveAll", "Standard", new CommandHandler(this.ExecuteSaveCommand), new CommandHandler(this.QuerySaveCommand));
            this.RegisterCommandHandlers("SaveAs", "Standard", new CommandHandler(this.ExecuteSaveCommand), new CommandHandler(this.QuerySaveCommand));
        }

        private void ExecuteSaveCommand(ICommand command, ref CommandStatus status, object parameter)
        {
            // Reports NotHandled so the save itself is left to the shell's normal handling.
            status = CommandStatus.NotHandled;
        }

        private void QuerySaveCommand(ICommand command, ref CommandStatus status, object parameter)
        {
            // When the presenter is idle the query is not handled here; while it is busy, the
            // command stays visible but is disabled and the query is marked handled.
            if (!this.GetPresenter().IsBusy())
            {
                status = CommandStatus.NotHandled;
                return;
            }
            command.Visible = true;
            command.Enabled = false;
            status = CommandStatus.Handled;
        }

        public override void GetFormatList(IList formatList, ref int defIndex)
        {
            formatList.Add(DocumenterSR.DocumenterDocumentFileFilter);
            // Makes the format just added, which is the last entry, the default choice.
            defIndex = formatList.Count - 1;
        }

        public override void Save(string fileName, int formatIndex, bool saveCopy)
        {
            Tracer.WriteInfoLine("DataGen Document: Save '{0}'", fileName);
            // The presenter is notified before writing, so the file reflects its latest state.
            this.GetPresenter().NotifyChanged();
            this.SerializeInternal(fileName);
            // With saveCopy set, the file is written as a copy and the document's name, new flag
            // and modified state are left as they are.
            if (!saveCopy)
            {
                // A real save (not a copy) makes the document no longer new and, if the path
                // changed, takes on the new file name.
                this.IsNew = false;
                if (fileName != this.FileName)
                {
                    this.UpdateFileName(fileName);
                    this.name = Path.GetFileName(fileName);

                    // Only an unmodified document with an open window gets an explicit
                    // state-change notice after a rename.
                    if (!this.Modified && this.Window != null)
                    {
                        this.Window.OnDocumentStateChanged();
                    }
                }
                this.SetModified(false);
            }
        }

        public override void Load(string fileName)
        {
            Tracer.WriteInfoLine("DataGen Document: Load '{0}'", fileName);
            // The name is set before reading because ReadDocumentFile puts this.Name into the
            // message shown for a connection that cannot be found.
            this.Name = Path.GetFileName(fileName);
            this.DeserializeInternal(fileName);
            this.IsNew = false;
            this.SetModified(false);
        }

        private void SerializeInternal(string fileName)
        {
            var serializer = DocumentXmlSerializer.GetInstance();
            // Writes UTF-8 XML with indentation, replacing any existing file at that path.
            using (var writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                serializer.WriteDocument(writer, this);
            }
        }

        /// <summary>
        /// Fills the caller's included-section map and the two ref arguments from the file. If the
        /// serializer returns null, neither ref argument is assigned and the map is not cleared. A
        /// non-null mode answers every missing-connection question without showing a dialog.
        /// </summary>
        public static void ReadDocumentFile(string fileName, string provider, LoadMode? mode, 
            string name, IncludedSectionMap includedSections, ref DocumenterProperties properties, 
            ref GenerationModel coverPage)
        {
            Guard.ArgumentNotNullOrEmpty(fileName, "fileName");
            var serializer = DocumentXmlSerializer.GetInstance();
            SerializationModel serialization = null;
            try
            {
                using (var reader = new XmlTextReader(fileName, new StreamReader(fileName)))
                {
                    // External resource resolution is turned off while the document is read.
                    reader.XmlResolver = null;
                    serialization = serializer.ReadDocument(reader);
                }
            }
            catch (XmlSerializationException e)
            {
                // Reports a malformed file as a MessageException naming the file and the line
                // number from the serializer, keeping that exception's inner exception as the
                // cause.
                throw new MessageException(
                    string.Format(CultureInfo.CurrentCulture, DocumenterSR.InvalidDdocDocumentFile,
                        Path.GetFileName(fileName), e.LineNumber), e.InnerException);
            }

            if (serialization != null)
            {
                // Determine if there are any unknown providers serialized in this document.
                if (serialization.Settings.Servers.Any(consModel => consModel.Provider != provider))
                {

                    // The error names the product of the provider the caller asked for, not the
                    // provider found in the file.
                    var productInfo = ServiceManager.GetContainer(provider).Resolve<IProductInfo>();
                    throw new MessageException(string.Format(CultureInfo.CurrentCulture,
                        DbErrorsRes.DocumentUnknownProvider, productInfo.GetString(ProductInfoString.ProductName)));
                }

                var isChanged = false;
                var newConns = new List<ConnectionEntry>();
                foreach (var conn in serialization.Settings.Servers)
                {
                    // Each saved connection is looked up by provider, connection string,
                    // connection name and category; a miss leaves null in its entry and marks the
                    // result as changed.
                    Devart.SytaTor.IDataConnection reusableConnection = ServiceManager.GetService<IDataConnectionService>().
                        FindConnection(provider, conn.ConnectionString, conn.ConnectionName, conn.CategoryId);
                    newConns.Add(new ConnectionEntry(conn, reusableConnection));
                    if (reusableConnection == null)
                    {
                        isChanged = true;
                    }
                }
                // Starts with only the connections that were found; for example, with three saved
                // and one found, the list holds one and the two missing ones go through the prompt
                // below.
                var connections = new List<Devart.SytaTor.IDataConnection>(newConns.Count);
                foreach (var pair in newConns)
                {
                    if (pair.GetConnection() != null)
                    {
                        connections.Add(pair.GetConnection());
                    }
                }
                if (isChanged)
                {
                    foreach (var pair in newConns)
                    {
                        if (pair.GetConnection() == null)
                        {
                            string message = string.Format(DbStringsRes.ConnectionNotFoundText,
                                name, pair.GetConnectionModel().ConnectionString, string.Empty);
                            // A supplied mode is reused for every missing connection; otherwise
                            // the dialog result is cast straight to LoadMode.
                            LoadMode result = mode ?? (LoadMode)ServiceManager.Messages.ShowMessage(ServiceManager.Windows.DialogOwner,
                                    message, DbStringsRes.ConnectionNotFound, new string[] {
                                        DbStringsRes.CreateNewConnectionButton,
                                        DbStringsRes.ChooseExistingConnectionButton,
                                        GlossaryRes.CancelButton
                                    }, 0, 2, MessageIcon.SystemQuestion);
                            switch (result)
                            {
                                case LoadMode.SkipConnection:
                                    // Skipping leaves the missing connection out of the list and
                                    // moves on to the next one.
                                    continue;
                                case LoadMode.CreateNewConnection:
                                    // Builds a new connection from the saved category, connection
                                    // string and name, passing the document name as well.
                                    connections.Add(SytaTorUtils.CreateConnection(provider,
                                        pair.GetConnectionModel().CategoryId, name,
                                        pair.GetConnectionModel().ConnectionString, pair.GetConnectionModel().ConnectionName,
                                        ConnectionCreationOptions.Default));
                                    break;
                                case LoadMode.ChooseExistingConnection:
                                    {
                                        // The selection dialog starts from the connections
                                        // gathered so far.
                                        var selectionModel = ConnectionSelectionViewModel.Create(ServiceManager.GetContainer(provider), connections.ToArray());
                                        var dlg = new SelectConnectionForm(selectionModel, null);
                                        if (dlg.ShowDialog(ServiceManager.MainWindow) !=
                                            System.Windows.Forms.DialogResult.Cancel)
                                        {
                                            // On confirm the whole list is replaced by the
                                            // dialog's selection, so earlier entries can be
                                            // dropped or changed, not only the missing one.
                                            connections =
                                                new List
                                                    <Devart.SytaTor.
                                                        IDataConnection>(selectionModel.GetDataConnections());
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }

                // The properties get the final connection list, with null as the second argument.
                properties = new DocumenterProperties(connections, null);
                includedSections.Clear();
                var docModelUtils = ServiceManager.GetContainer(provider).Resolve<DocModelUtils>();
                foreach (var included in serialization.IncludedSection)
                {
                    // Every saved uid goes through ValidateUidForDocModlel before it becomes a key
                    // in the included-section map.
                    includedSections.Add(docModelUtils.ValidateUidForDocModlel(included.Uid),
                        included.Included);
                }
                properties.GetGenerationOptions().FileName = serialization.Settings.FileName;
                properties.GetGenerationOptions().FileFormat = serialization.Settings.FileFormat;
                properties.GetGenerationOptions().OpenAfterGeneration = serialization.Settings.OpenAfterGeneration;
                properties.GetGenerationOptions().AppendTimestamp = serialization.Settings.AppendTimestamp;
                // Format options are loaded only when the file has them; otherwise the options
                // keep whatever values the new properties start with.
                if (serialization.Settings.FormatOptions != null)
                {
                    properties.GetGenerationOptions().FormatOptions.LoadFrom(serialization.Settings.FormatOptions);
                }
                // Collects the same nine cover-page fields that CopyGenerationSettings copies, so
                // the Model setter can later hand them to the model unchanged.
                coverPage = new GenerationModel();
                coverPage.Author = serialization.Settings.Autor;
                coverPage.Copyright = serialization.Settings.Copyright;
                coverPage.CreatedDateFormat = serialization.Settings.CreatedDateFormat;
                coverPage.Description = serialization.Settings.Description;
                coverPage.EnableBreadcrumbs = serialization.Settings.EnableBreadcrumbs;
                coverPage.Header = serialization.Settings.Header;
                coverPage.Title = serialization.Settings.Title;
                coverPage.TitleImage = serialization.Settings.TitleImage;
                coverPage.Style = serialization.Settings.Style;
            }
        }

        private void DeserializeInternal(string fileName)
        {
            // Stores the results straight into _properties and _coverPageModel; the cover page is
            // merged into the model once Model is assigned.
            ReadDocumentFile(fileName, this.GetProviderId(), null, this.Name, this.GetIncludedItems(),
                ref this._properties, ref this._coverPageModel);
            // When the file gave connections, the presenter reloads their databases; when it gave
            // none, or nothing was read, it is simply set to ready.
            if (this.Properties != null && this.Properties.Connections.Length > 0)
            {
                this.GetPresenter().ReloadDatabases();
            }
            else
            {
                this.GetPresenter().UpdateState(BusyState.Ready);
            }
        }

        /// <summary>
        /// Copies the cover-page fields from source onto target; target must be non-null, and
        /// source is left unchanged.
        /// </summary>
        public static void CopyGenerationSettings(GenerationModel target, GenerationModel source)
        {
            target.Author = source.Author;
            target.Copyright = source.Copyright;
            target.CreatedDateFormat = source.CreatedDateFormat;
            target.Description = source.Description;
            target.EnableBreadcrumbs = source.EnableBreadcrumbs;
            target.Header = source.Header;
            target.Title = source.Title;
            target.Style = source.Style;
            target.TitleImage = source.TitleImage;
        }

        public void RestoreDocument(string restoredFileName, string originalFileName)
        {
            // A restored file is loaded in full, which also sets the name and clears the new and
            // modified flags. Failing that, the original file is only deserialized, so those flags
            // stay as they are. If neither file exists, nothing happens.
            if (File.Exists(restoredFileName))
            {
                this.Load(restoredFileName);
            }
            else
            {
                if (File.Exists(originalFileName))
                {
                    this.DeserializeInternal(originalFileName);
                }
            }
        }

        /// <summary>
        /// The interface passes the original file first, so the arguments are swapped here; the
        /// work runs synchronously and an already completed task is returned.
        /// </summary>
        Task IRestorableDocument.RestoreDocument(string originalFile, string restoredFile)
        {
            this.RestoreDocument(restoredFile, originalFile);
            return Task.CompletedTask;
        }

        public bool SaveForRestore(string restoredFileName)
        {
            // Only a document that was never saved is written out for restore; the return value
            // tells the caller whether a file was produced.
            if (this.IsNew)
            {
                this.SerializeInternal(restoredFileName);
            }
            return this.IsNew;
        }

        public string GetProviderId()
        {
            // The provider id is the id of the container this document was created with, and it
            // selects the provider used when reading files.
            return _container.Id;
        }

        public bool IsDisposed()
        {
            return base.Disposed;
        }

        public DocumenterProperties Properties
        {
            get
            {
                return this._properties;
            }
            set
            {
                this._properties = value;
            }
        }

        IError IErrorProvider.AddError(ErrorCategory category, string message, string description, object data)
        {
            // This document does not accept errors added through the interface, and its errors
            // cannot be navigated to.
            throw new NotSupportedException();
        }

        bool IErrorProvider.CanNavigate(IError error)
        {
            return false;
        }

        void IErrorProvider.NavigateToError(IError error)
        {
        }

        void IErrorProvider.OnRemoveError(IError error)
        {
        }

        public CommandStatus InvokeCommand(ICommand command, object parameter)
        {
            // Command calls are forwarded to the helper that holds the handlers registered in
            // RegisterCommands.
            return this._commandTargetHelper.InvokeCommand(command, parameter);
        }

        public CommandStatus UpdateCommand(ICommand command, object parameter)
        {
            return this._commandTargetHelper.UpdateCommand(command, parameter);
        }

        public void RegisterCommandHandlers(string commandName, string categoryName, CommandHandler executeHandler, CommandHandler queryHandler)
        {
            this._commandTargetHelper.RegisterCommandHandlers(commandName, categoryName, executeHandler, queryHandler);
        }

        /// <summary>
        /// Pairs a saved connection description with the matching live connection, or with null
        /// when none was found, for the prompting pass in ReadDocumentFile.
        /// </summary>
        private class ConnectionEntry
        {
            private ConnectionSerializationModel _connectionModel;

            private Devart.SytaTor.IDataConnection _connection;

            public ConnectionEntry(ConnectionSerializationModel connectionModel, Devart.SytaTor.IDataConnection connection)
            {
                SetConnectionModel(connectionModel);
                SetConnection(connection);
            }

            public ConnectionSerializationModel GetConnectionModel()
            {
                return _connectionModel;
            }

            public void SetConnectionModel(ConnectionSerializationModel connectionModel)
            {
                _connectionModel = connectionModel;
            }

            public Devart.SytaTor.IDataConnection GetConnection()
            {
                return _connection;
            }

            public void SetConnection(Devart.SytaTor.IDataConnection connection)
            {
                _connection = connection;
            }
        }
    }
}
