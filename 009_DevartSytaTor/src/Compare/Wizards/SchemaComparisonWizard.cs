/*
 * Drives the schema comparison wizard. Three pages choose the source and target, the options and
 * the object mapping; on execute, the configured SchemaComparison is handed to a comparison
 * document or copied into one, and its run is started. A memento of sides, options and mapping is
 * taken when the comparison is assigned and after each save, and a fresh memento is compared with
 * it to decide whether the document is marked modified. Each page validation asks the controller
 * to widen the set of operations to redo and then records the current settings. Until execute
 * hands the comparison to the document, the wizard cancels, clears and disposes it itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.Resources;
using Devart.ComponentModel;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Wizards;
using Devart.SytaTor.DbObjects;
using Devart.Shell;
using System;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;

namespace Devart.SytaTor.Compare.Wizards
{
    public class SchemaComparisonWizard : SytaTorWizard, ISchemaComparisonWizard
    {
        /// <summary>
        /// Storage kinds that CompareWithScripts treats as script input; when either side uses one,
        /// the mapping page is not offered.
        /// </summary>
        private readonly StorageTypes[] UnsupportedStorageTypesForCmd = { StorageTypes.ScriptFolder, StorageTypes.ScriptFile };

        /// <summary>
        /// Set by TryInitializeComparison to whether the source/target check passed. While it is
        /// true and no document exists yet, Abort always asks before closing.
        /// </summary>
        private bool isExecuteStage;
        /// <summary>
        /// Path of the last successful save. DoExecuteInternal uses it to name the document and to
        /// treat that document as not new.
        /// </summary>
        private string comparisonFileName;
        private SchemaComparison schemaComparison;
        private SchemaComparisonTableMappingPage comparisonTableMappingPage;
        private SchemaComparisonSourceTargetPage pageComparisonSourceTarget;
        private SchemaComparisonWizardMemento savedMemento;
        /// <summary>
        /// Set when DoExecuteInternal had to create the document, which makes AfterWork start the
        /// comparison regardless of its other checks.
        /// </summary>
        private bool momentarily;
        private SchemaComparisonWizardController controller;
        private SchemaSynchronization schemaSynchronization;
        private ComparisonDocument<SchemaComparisonObject> document;
        private SchemaComparisonObject selectedObject;

        /// <exclude/>
        public SchemaComparisonWizard(IIocContainer container)
            : base(container)
        {
            Tracer.WriteInfoLine("SchemaComparisonWizard: Create.");

            // The controller receives this wizard before any page is validated, because its
            // command-line export casts the wizard to reach its window.
            this.controller = container.Resolve<SchemaComparisonWizardController>();
            controller.Initialize(this);

            Caption = Devart.SytaTor.CompareSR.SchemaComparisonWizardNewCaption;
            actionText = Devart.SytaTor.CompareSR.Comparison_StartText;
            Name = "SchemaComparisonWizard";
            HeaderImageId = 1830;
            MinimalSizeCorrection = new System.Drawing.Point(190, 14);
        }

        public SchemaComparisonWizardController Controller
        {
            get { return this.controller; }
            private set { this.controller = value; }
        }

        public SchemaComparison SchemaComparison
        {
            get { return this.schemaComparison; }
            set
            {
                // A comparison can be assigned only while none is held; otherwise
                // InvalidOperationException is thrown.
                if (this.schemaComparison != null)
                    throw new InvalidOperationException();

                this.schemaComparison = value;
                // The baseline memento is taken right away, so later changes made on the pages
                // show up as differences in DoExecuteInternal.
                this.savedMemento = CreateMemento();
            }
        }

        public SchemaSynchronization SchemaSynchronization
        {
            get { return schemaSynchronization; }
            set { schemaSynchronization = value; }
        }

        public ComparisonDocument<SchemaComparisonObject> Document
        {
            get { return this.document; }
            set { this.document = value; }
        }

        public override bool Sizable
        {
            get { return true; }
        }

        protected override bool AllowSaveDocument
        {
            get { return true; }
        }

        protected override bool AllowSaveToCommandLine
        {
            get { return ServiceManager.Features.IsAvailable("SchemaComparerCmd"); }
        }

        protected override void Abort(bool closing)
        {
            // While describing is still running, or execution has started and no document exists
            // yet, the user is always asked. Otherwise the question is asked only when the wizard
            // is modified.
            if (IsDescribingStarted || (isExecuteStage && Document == null))
            {
                if (ServiceManager.Messages.AskQuestion(Window, DbStringsRes.AbortWizard))
                {
                    // A confirmed abort cancels a running comparison before the base wizard
                    // closes.
                    DisposeSchemaComparison();
                    base.Abort(closing);
                }
            }
            else if (!Modified || ServiceManager.Messages.AskQuestion(Window, DbStringsRes.AbortWizard))
            {
                DisposeSchemaComparison();
                Abort();
            }
        }

        /// <summary>
        /// Prefers the synchronization's options and falls back to the comparison's. An options
        /// container yields its nested synchronization group; any other group is returned as it is.
        /// ArgumentException is thrown when the chosen group is null.
        /// </summary>
        protected internal virtual IOptionGroup GetSynchronizationOptions()
        {
            // SchemaSynchronization can be null at this point

            IOptionGroup options = this.SchemaSynchronization != null ? this.SchemaSynchronization.Options : this.SchemaComparison.Options;
            if (options == null)
                throw new ArgumentException("Options cannot be null");

            // Synchronization options may be stored in the Options property as well
            ComparisonOptionsContainer gc = options as ComparisonOptionsContainer;
            return gc == null ? options : gc.SynchronizationOptions;
        }

        /// <summary>
        /// Only the Option1 button gets a custom hint and text, both for saving the arguments;
        /// every other button returns null.
        /// </summary>
        protected override string GetButtonHint(WizardButtons wizardButton)
        {
            if (wizardButton == WizardButtons.Option1)
                return Devart.SytaTor.CompareSR.SaveArgumentsHint;
            return null;
        }

        protected override string GetButtonText(WizardButtons wizardButton)
        {
            if (wizardButton == WizardButtons.Option1)
                return Devart.SytaTor.CompareSR.SaveArguments;
            return null;
        }

        protected override void SaveDocument()
        {
            SaveAndCheckPage();
            
            // On the source/target page, the sides and connections must also pass before anything
            // is saved; a failed check has already shown its error.
            if (CurrentPageId == "PageSchemaComparisonSourceTarget" && !TryInitializeComparison())
                return;

            // With a document already open, a fresh copy of the comparison is swapped into it for
            // the Save As. On success the old comparison is disposed and the file name kept; on
            // failure the old one is restored and the copy disposed, so the document ends up
            // holding one live comparison.
            if (Document != null)
            {
                // The resolved ISchemaComparison is cast to DatabaseComparison, so a registration
                // of another type throws InvalidCastException here.
                var newComparison = (DatabaseComparison)Container.Resolve<ISchemaComparison>();

                schemaComparison.CopyTo(newComparison);

                var comparison = Document.Comparison;

                Document.Comparison = newComparison;
                if (ServiceManager.Documents.SaveDocument(Document, SaveOptions.SaveAs, null))
                {
                    this.comparisonFileName = Document.Name;
                    comparison.Dispose();
                }
                else
                {
                    Document.Comparison = comparison;
                    newComparison.Dispose();
                }

                return;
            }

            var fileName = this.comparisonFileName;

            // Without a previous file name, a name is generated from the comparison. Otherwise
            // only the bare file name is kept, e.g. "C:\db\a.scomp" becomes "a".
            fileName = string.IsNullOrEmpty(fileName)
                ? (Document != null)
                    ? Path.GetFileNameWithoutExtension(Document.FileName)
                    : (fileName = schemaComparison.ProviderSpecifics.GenerateComparisonFileName(this.schemaComparison))
                : Path.GetFileNameWithoutExtension(fileName);

            // Without an open document, a temporary one carries the wizard's comparison through
            // Save As and is then closed and disposed.
            var document = CreateDocument(fileName);

            try
            {
                document.Comparison = schemaComparison;

                // A known file name replaces the moniker-generated name, so Save As starts from
                // the previous path.
                if(!String.IsNullOrEmpty(this.comparisonFileName))
                {
                    document.Name = document.FileName = comparisonFileName;
                }
                else if(Document != null)
                {
                    document.Name = document.FileName = Document.FileName;
                }

                if (ServiceManager.Documents.SaveDocument(document, SaveOptions.SaveAs, null))
                    this.comparisonFileName = document.Name;

                ServiceManager.Documents.CloseDocument(document, SaveOptions.DontSave);
                // The memento is refreshed after the save attempt, so DoExecuteInternal judges
                // modification against this point.
                savedMemento = CreateMemento();
            }
            finally
            {
                if (document != null)
                    document.Dispose();
            }
        }

        /// <summary>
        /// Always true in this class, which makes AfterWork start the comparison on every
        /// successful run; the setter stores nothing.
        /// </summary>
        public virtual bool NeedDescribe
        {
            get
            {
                return true;
            }
            set
            {
                
            }
        }

        public SchemaComparisonObject SelectedObject
        {
            get
            {
                return this.selectedObject;
            }
            set
            {
                this.selectedObject = value;
            }
        }

        /// <summary>
        /// The sides, options and mapping the wizard was handed with its comparison (or last saved); the mapping page
        /// shows the mapping made while the sides are these.
        /// </summary>
        internal SchemaComparisonWizardMemento SavedMemento
        {
            get { return this.savedMemento; }
        }

        protected virtual bool SupportsMapping
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True only while the comparison has a describer that has not finished.
        /// </summary>
        private bool IsDescribingStarted
        {
            get { return this.SchemaComparison != null
                && this.SchemaComparison.Describer != null
                && !this.SchemaComparison.Describer.IsDone; }
        }
        /// <summary>
        /// Providers are rebuilt from the source/target page's current destinations, so the
        /// exported command line reflects what the page shows rather than the comparison's own
        /// providers.
        /// </summary>
        public override void SaveAsCommandLine()
        {
            IMetadataProvider sourceProvider;
            IMetadataProvider targetProvider;

            GetProviders(out sourceProvider, out targetProvider);

            controller.SaveAsCommandLine(Document, SchemaComparison, sourceProvider, targetProvider);
        }

        /// <summary>
        /// Uses the same provider lookup as SaveAsCommandLine, but writes to the given arguments
        /// file.
        /// </summary>
        public void SaveArgumentsFile(string fileName)
        {
            IMetadataProvider sourceProvider;
            IMetadataProvider targetProvider;

            GetProviders(out sourceProvider, out targetProvider);

            controller.SaveArgumentsFile(fileName, Document, SchemaComparison, sourceProvider, targetProvider);
        }

        /// <summary>
        /// When the finish group is enabled, it is switched off again if either side uses a storage
        /// kind that IsStorageSupportedInCmdLine rejects. Before the source/target page is known,
        /// both storages are null and pass. Option2 follows the Finish button's state.
        /// </summary>
        protected override void ButtonsChanged(WizardButtons buttons, bool enabled)
        {
            if (enabled && (buttons & WizardButtons.FinishGroup) != 0)
            {
                if (!IsStorageSupportedInCmdLine(pageComparisonSourceTarget?.SourceTargetControl.SourceStorageType)
                    || !IsStorageSupportedInCmdLine(pageComparisonSourceTarget?.SourceTargetControl.TargetStorageType))
                {
                    SetButtonsState(WizardButtons.FinishGroup, false);
                }
            }
            if ((buttons & WizardButtons.Finish) != 0)
                SetButtonsState(WizardButtons.Option2, enabled);
            base.ButtonsChanged(buttons, enabled);
        }

        /// <summary>
        /// Null means no storage is chosen and counts as supported. Only ScriptFile and Project are
        /// rejected, e.g. ScriptFolder returns true.
        /// </summary>
        protected bool IsStorageSupportedInCmdLine(StorageTypes? storage)
        {
            return !(storage.HasValue && (storage == StorageTypes.ScriptFile || storage == StorageTypes.Project));
        }

        protected override void RegisterPages()
        {
            RegisterPage(typeof(SchemaComparisonSourceTargetPage), "PageSchemaComparisonSourceTarget",
                         Devart.SytaTor.CompareSR.ComparisonSourceTargetPageCaption, Devart.SytaTor.CompareSR.ComparisonSourceTargetPageDescription, DbHelpKeywords.SchemaComparisonSourceTargetPage);
            RegisterPage(typeof(SchemaComparisonOptionsPage), "PageSchemaComparisonOptions",
                         SytaTor.CompareSR.SchemaComparisonOptionsPageCaption, SytaTor.CompareSR.SchemaComparisonOptionsPageDescription, DbHelpKeywords.SchemaComparisonOptionsPage);
            RegisterPage(typeof(SchemaComparisonTableMappingPage), "PageSchemaComparisonMapping",
                         SytaTor.CompareSR.SchemaComparisonMappingPage_Caption, SytaTor.CompareSR.SchemaComparisonMappingPage_Description, DbHelpKeywords.SchemaComparisonMappingPage);
        }

        /// <summary>
        /// In immediate execution no page is shown. With a preselected object and no current page,
        /// only the page with id PageSchemaComparisonTableMapping may open. Otherwise source/target
        /// and options always show, and mapping shows only when neither side is a script storage.
        /// </summary>
        protected override bool CanShowPage(bool forward, string currentPageId, string candidateId)
        {
            if (!this.ImmediateExecution)
            {
                if (this.SelectedObject != null && this.CurrentPage == null)
                    return candidateId == "PageSchemaComparisonTableMapping";
                switch (candidateId)
                {
                    case "PageSchemaComparisonSourceTarget":
                        return true;
                    case "PageSchemaComparisonOptions":
                        return true;
                    case "PageSchemaComparisonMapping":
                        return !CompareWithScripts();
                    default:
                        return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// False until the source/target page has been handed in through SetProperty.
        /// </summary>
        protected bool CompareWithScripts()
        {
            return pageComparisonSourceTarget != null && (UnsupportedStorageTypesForCmd.Contains(pageComparisonSourceTarget.SourceTargetControl.SourceDestination.Type)
                || UnsupportedStorageTypesForCmd.Contains(pageComparisonSourceTarget.SourceTargetControl.TargetDestination.Type));
        }

        /// <summary>
        /// Order matters: the controller compares the comparison with the settings stored at the
        /// previous validation before StoreSettings overwrites them. Reversed, every check would
        /// compare the settings with themselves. The connection check runs only when the
        /// source/target page is the current page.
        /// </summary>
        protected override bool IsPageValid(string pageId)
        {
            if (!base.IsPageValid(pageId))
                return false;

            Controller.UpdateCompareChanges(schemaComparison);
            Controller.StoreSettings(schemaComparison);

            if (this.CurrentPageId == pageId && pageId == "PageSchemaComparisonSourceTarget")
                return TryInitializeComparison();

            return true;
        }

        private bool TryInitializeComparison()
        {
            // Reload the mapping page if it exists
            // because SchemaComparison may change the order for mapping collection
            ForcePagesReload("PageSchemaComparisonMapping");

            // The page's own validity is checked first, and the connections only when it is OK. A
            // result that is neither OK nor an error skips the connection check and still
            // succeeds; an error is shown over the page and clears isExecuteStage.
            IResult result = ((SchemaComparisonSourceTargetPage)this.CurrentPage).Validity;

            result = result.Severity.IsOK() ? CheckConnectionsValid() : result;

            if (result.Severity.IsError())
            {
                ServiceManager.Messages.ShowError(this.CurrentPage as IWin32Window, result.Description);
                return isExecuteStage = false;
            }

            return isExecuteStage = true;
        }

        /// <summary>
        /// Immediate execution shows only progress; the page with id
        /// PageSchemaComparisonTableMapping gets both the result and progress steps.
        /// </summary>
        protected override UISequenceSteps GetUISequenceStep(string pageId)
        {
            if (pageId == "PageSchemaComparisonTableMapping")
                return UISequenceSteps.Result | UISequenceSteps.Progress;
            else
                return this.ImmediateExecution ? UISequenceSteps.Progress : base.GetUISequenceStep(pageId);
        }


        protected override void DoExecuteInternal()
        {
            // newDocument is true when a file name from an earlier save exists. For example,
            // "C:\db\a.scomp" creates a document named "a", then sets its Name and FileName to the
            // full path, with IsNew false. With no saved name, a name is generated and the
            // document stays new.
            var newDocument = !string.IsNullOrEmpty(comparisonFileName);
            
            var documentName = newDocument
                                   ? comparisonFileName
                                   : SchemaComparison.ProviderSpecifics.GenerateComparisonFileName(SchemaComparison);

            if (this.Document == null)
            {
                Document = CreateDocument(newDocument ? Path.GetFileNameWithoutExtension(documentName) : documentName);
                Document.IsNew = !newDocument;

                this.momentarily = true;

                if(newDocument)
                {
                    Document.FileName = documentName;
                    Document.Name = documentName;
                }
            }
            else
            {
                // An existing document that was never saved gets a fresh moniker when its file
                // name no longer matches the computed name.
                if (Document.IsNew && !string.Equals(Path.GetFileNameWithoutExtension(Document.FileName), documentName))
                {
                    documentName = DocumentUtils.GenerateMoniker(documentName, ".scomp");

                    Document.FileName = documentName;
                    Document.Name = documentName;
                }
            }

            // From here on, comparison errors are reported through the document.
            this.SchemaComparison.ErrorProvider = Document;

            // The document counts as modified when it is new, was already modified, or the sides,
            // options or mapping differ from the saved memento.
            var optionsChanged = !CreateMemento().Equals(this.savedMemento);
            Document.SetModified(Document.IsNew || Document.Modified || optionsChanged);

            // When the document already holds another comparison, the wizard's settings are copied
            // into it, first notifying the synchronization when options changed. The wizard keeps
            // its own instance and disposes it later.
            if (Document.Comparison != null && Document.Comparison != SchemaComparison)
            {
                if (optionsChanged && Document.Synchronization != null)
                {
                    Document.Synchronization.OnComparisonChanged(Document.Comparison, SchemaComparison);
                }

                SchemaComparison.CopyTo(Document.Comparison);

            }
            else
            {
                Document.Comparison = SchemaComparison;
                // Clearing the field hands ownership to the document, so Dispose leaves alone the
                // comparison the document now uses.
                schemaComparison = null;
            }

            // The mapping page, if one was handed in, is unsubscribed once execution has set up
            // the document.
            if (comparisonTableMappingPage != null)
                comparisonTableMappingPage.Unsubscribe();
        }

        protected override void AfterWork(bool success)
        {
            base.AfterWork(success);

            if (success && Document != null)
            {
                // The comparison runs when NeedDescribe or momentarily is set. Otherwise, with a
                // document comparison, it runs when the wizard's result has no objects, or when
                // the document's describer is absent or was canceled. Without a document
                // comparison it does not run.
                var runComparison = NeedDescribe || this.momentarily
                                        ? true
                                        : Document.Comparison != null
                                            ? this.SchemaComparison.Result.ComparisonObjects.Count != 0
                                                ? Document.Comparison.Describer != null && Document.Comparison.Describer.Canceled
                                                    ? true
                                                    : Document.Comparison.Describer == null
                                                : true
                                            : false;

                Document.StartComparison(runComparison);

                // A window is created only for a document that has none yet.
                if (Document.Window == null)
                    ServiceManager.Windows.CreateDocumentWindow(Document);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only a comparison still owned by the wizard is cleared and disposed; after a
            // hand-over the field is null.
            if (schemaComparison != null)
            {
                schemaComparison.Clear();
                schemaComparison.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Providers are kept by reference and the options are replaced by an ICloneable clone. The
        /// mapper is copied only once mapping is done; otherwise the memento's Mapper stays unset.
        /// The result is compared with Equals in DoExecuteInternal.
        /// </summary>
        protected virtual SchemaComparisonWizardMemento CreateMemento()
        {
            var memento = new SchemaComparisonWizardMemento(Container);

            memento.SourceProvider = this.SchemaComparison.SourceProvider;
            memento.TargetProvider = SchemaComparison.TargetProvider;
            memento.Options = (IOptionGroup)((ICloneable)SchemaComparison.Options).Clone();

            if (this.SchemaComparison.Mapper.MappingDone)
            {
                memento.Mapper = (IComparisonObjectMapper)Container.Resolve<SchemaComparisonObjectMapper>();
                SchemaComparison.Mapper.CopyTo(memento.Mapper);
            }

            return memento;
        }

        public virtual void SetMemento(SchemaComparisonWizardMemento memento)
        {
            // The options are assigned as the memento's own group, not a clone of it.
            this.SchemaComparison.SourceProvider = memento.SourceProvider;
            this.SchemaComparison.TargetProvider = memento.TargetProvider;
            this.SchemaComparison.Options = memento.Options;

            // A memento taken before mapping has no mapper, so the mapping is copied back only
            // when the memento holds one.
            if (this.SchemaComparison.Mapper.MappingDone && memento.Mapper != null)
                memento.Mapper.CopyTo(this.SchemaComparison.Mapper);
        }

        /// <summary>
        /// The moniker gets the .scomp extension and the document opens in the Compare view. A
        /// created document of another type yields null through the as cast.
        /// </summary>
        private ComparisonDocument<SchemaComparisonObject> CreateDocument(string fileName)
        {
            return ServiceManager.Documents.CreateDocument(
                DocumentUtils.GenerateMoniker(fileName, ".scomp"),
                new DocumentData { View = "Compare" }) as ComparisonDocument<SchemaComparisonObject>;
        }

        /// <summary>
        /// Overridable hook for the connection check that TryInitializeComparison runs once the
        /// page itself is valid.
        /// </summary>
        protected virtual IResult CheckConnectionsValid()
        {
            return this.SchemaComparison.ValidateMetadataProviders();
        }

        #region IPropertyProvider Members

        /// <exclude/>
        public override bool IsPropertySupported(string propertyName)
        {
            // Only these three names are added here; all others defer to the base wizard.
            switch (propertyName)
            {
                case "Database":
                    return true;
                case "SourceDataConnectionSupport":
                    return true;
                case "TargetDataConnectionSupport":
                    return true;
                default:
                    return base.IsPropertySupported(propertyName);
            }
        }

        /// <exclude/>
        public override void SetProperty(string propertyName, object value)
        {
            switch (propertyName)
            {
                // Each data connection becomes a database metadata provider for its side.
                case "SourceDataConnectionSupport":
                    var dataConnectionSupportSource = (IDataConnectionSupport)value;
                    var providerSource = MetadataProviderFactory.CreateDatabaseProvider(Container, dataConnectionSupportSource, null);
                    this.SchemaComparison.SourceProvider = providerSource;
                    return;

                case "TargetDataConnectionSupport":
                    var dataConnectionSupportDestination = (IDataConnectionSupport)value;
                    var providerDestination = MetadataProviderFactory.CreateDatabaseProvider(Container, dataConnectionSupportDestination, null);
                    this.SchemaComparison.TargetProvider = providerDestination;
                    return;

                // The side's provider must already be a database provider, because the cast to
                // IDatabaseMetadataProvider throws otherwise.
                case "SourceSchema":
                    ((IDatabaseMetadataProvider)this.SchemaComparison.SourceProvider).SchemaName = (string)value;
                    return;

                // Goes through the SchemaComparison setter, so it throws if a comparison is
                // already held, and it takes the baseline memento.
                case "Comparison":
                    this.SchemaComparison = (SchemaComparison)value;
                    this.SchemaComparison.StatusBarProvider = new ComparisonStatusBarProvider();
                    break;

                case "TargetSchema":
                    ((IDatabaseMetadataProvider)this.SchemaComparison.TargetProvider).SchemaName = (string)value;
                    break;

                // A project fills the target side when none is set; once a target exists, a
                // project fills the source side.
                case "Project":
                    if (this.SchemaComparison.TargetProvider == null)
                    {
                        this.SchemaComparison.TargetProvider = new Compare.MetadataProviders.ProjectMetadataProvider((IDbProject)value);
                    }
                    else
                    {
                        this.SchemaComparison.SourceProvider = new Compare.MetadataProviders.ProjectMetadataProvider((IDbProject)value);
                    }
                    return;

                case "Caption":
                    Caption = (string)value;
                    break;

                // The page references handed in here are what CompareWithScripts, ButtonsChanged
                // and DoExecuteInternal consult.
                case "PageComparisonMapping":
                    comparisonTableMappingPage = (SchemaComparisonTableMappingPage)value;
                    break;

                case "PageSchemaComparisonSourceTarget":
                    pageComparisonSourceTarget = (SchemaComparisonSourceTargetPage)value;
                    break;

                case "SelectedObject":
                    SelectedObject = (SchemaComparisonObject) value;
                    break;

                default:
                    base.SetProperty(propertyName, value);
                    break;
            }
        }

        /// <summary>
        /// Only cancels a comparison that is running; clearing and disposal happen in Dispose.
        /// </summary>
        private void DisposeSchemaComparison()
        {
            if ((schemaComparison != null) && schemaComparison.IsRunning)
                schemaComparison.Cancel();
        }

        /// <summary>
        /// Reads the registered source/target page and asks it for a provider for each of its
        /// current destinations.
        /// </summary>
        private void GetProviders(out IMetadataProvider sourceProvider, out IMetadataProvider targetProvider)
        {
            SchemaComparisonSourceTargetPage page = (SchemaComparisonSourceTargetPage)GetPage("PageSchemaComparisonSourceTarget");

            IDestination sourceDestination = page.SourceTargetControl.SourceDestination;
            IDestination targetDestination = page.SourceTargetControl.TargetDestination;

            sourceProvider = page.GetProvider(sourceDestination);
            targetProvider = page.GetProvider(targetDestination);
        }

        #endregion
    }
}
