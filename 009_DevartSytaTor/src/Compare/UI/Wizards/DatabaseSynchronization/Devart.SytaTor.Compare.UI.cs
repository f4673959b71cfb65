/*
 * Runs a wizard that configures and launches synchronization of compared database objects, plus
 * the presenter and view model behind its summary page. SetDatabaseSynchronization must be called
 * first: it attaches the synchronization, snapshots its options as a clone, hashes the resolvable
 * warnings and subscribes to progress. Page validation checks the backup folder and the output
 * file name. AfterWork then either compares the live options and warnings with the snapshot or,
 * after an Abort with closing true, puts the snapshot back. The presenter fills the view model's
 * warnings and action plan by briefly running the synchronization under the view model's options,
 * with the action plan built on a background thread.
 */
namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization {
    
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    using Devart.SytaTor.Utils;
    using Devart.SytaTor.Wizards;
    using Devart.Shell;
    using Devart.Shell.Common;
    using Devart.Shell.Common.OptionGroup;
    using Devart.Shell.Common.Utils;
    using Devart.Shell.Core.Exceptions;
    using Devart.Shell.Wizards;
    using ErrorsRes = Devart.Shell.ErrorsRes;
    using FileUtils = Devart.Shell.Common.Utils.FileUtils;
    using RegUtils = Devart.Shell.Common.Utils.RegUtils;
    
    /// <summary>
    /// Base wizard parameterized by the comparison object type. Subclasses supply the caption, and
    /// can change when the issues page and the navigation panel appear.
    /// </summary>
    public abstract class DatabaseSynchronizationWizard<TComparisonObject> : SytaTorWizard where TComparisonObject : class, IComparisonObject {
        /// <summary>
        /// Page identifiers that IsPageValid, CanShowPage and GetUISequenceStep compare against the
        /// pageId and candidateId arguments.
        /// </summary>
        const string PageDatabaseSynchronizationSummary = "PageDatabaseSynchronizationSummary";
        const string PageDatabaseSynchronizationIssues = "PageDatabaseSynchronizationIssues";
        const string PageDatabaseSynchronizationOptions = "PageDatabaseSynchronizationOptions";
        const string PageDatabaseSynchronizationOutput = "PageDatabaseSynchronizationOutput";
        
        /// <summary>
        /// Assigned only through SetDatabaseSynchronization. Most members here read it without a
        /// null check, so it must be set before they are used.
        /// </summary>
        protected Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> databaseSynchronization;
        
        /// <summary>
        /// Hash of the resolving types of the resolvable warnings, taken in
        /// SetDatabaseSynchronization. AfterWork compares a fresh hash with it to set
        /// AreWarningsChanged.
        /// </summary>
        private int warningsHash;
        /// <summary>
        /// Clone of the synchronization options made by OnOptionsSet. CheckOptionsChanged uses it
        /// as the baseline, and AfterWork restores it after an Abort with closing true.
        /// </summary>
        private IOptionGroup tempSyncOptions;
        private bool optionsChanged;
        private string defaultFilePath;
        /// <summary>
        /// Three states: null between runs, set by Abort to its closing argument, and cleared again
        /// at the end of AfterWork.
        /// </summary>
        private System.Nullable<bool> isEscOrCross;
        private ComparisonDocument<TComparisonObject> document;
        private bool hasSelectedItem;
        private bool warningsChanged;

        protected abstract string WizardCaption { get; }

        /// <summary>
        /// Starts true. When false, the output page accepts the Edit mode without checking the file
        /// name.
        /// </summary>
        private bool checkFileName = true;
        
        /// <summary>
        /// WizardCaption is read in this constructor body, so an override runs before the derived
        /// constructor's body and must not depend on fields that body sets.
        /// </summary>
        protected DatabaseSynchronizationWizard(IIocContainer container) : 
                base(container) {
            Tracer.WriteInfoLine("SynchronizationWizard: Create.");
            this.actionText = Devart.SytaTor.CompareSR.DatabaseSynchronizationWizardActionText;
            this.Caption = this.WizardCaption;
        }
        
        protected System.Nullable<bool> IsEscOrCross {
            get {
                return this.isEscOrCross;
            }
            private set {
                this.isEscOrCross = value;
            }
        }
        
        /// <summary>
        /// CanShowPage skips the issues page when this is false. By default that means there are no
        /// resolvable warnings.
        /// </summary>
        protected virtual bool ShowIssuesPage {
            get { 
                return this.DatabaseSynchronization.Warnings.Resolvable.Any(); 
            }
        }
        
        /// <summary>
        /// Unsubscribes the progress handler so the synchronization stops raising progress into a
        /// disposed wizard.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                this.databaseSynchronization.Progress -= new System.EventHandler<Devart.SytaTor.ProgressEventArgs>(this.OnSynchronizationProgress);
            }
            base.Dispose(disposing);
        }
        
        public ComparisonDocument<TComparisonObject> Document {
            get {
                return this.document;
            }
            set {
                this.document = value;
            }
        }
        
        public IOptionGroup Options {
            get { 
                return this.DatabaseSynchronization.Options; 
            }
        }
        
        public Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> 
                DatabaseSynchronization {
            get {
                return this.databaseSynchronization;
            }
        }
        
        public IMetadataProvider SourceProvider {
            get {
                return this.databaseSynchronization.SourceProvider;
            }
        }
        
        public IMetadataProvider TargetProvider {
            get {
                return this.databaseSynchronization.TargetProvider;
            }
        }
        
        public bool SourceToTargetDirection {
            get {
                return this.databaseSynchronization.SourceToTargetDirection;
            }
        }
        
        /// <summary>
        /// Hands out the synchronization object itself as the context for options.
        /// </summary>
        public object OptionsContext {
            get {
                return this.databaseSynchronization;
            }
        }
        
        public string GetSynchronizationDefaultFileName(bool appendTimestamp) {
            return this.databaseSynchronization.GetSynchronizationDefaultFileName(
                    appendTimestamp);
        }
        
        public bool CheckFileName {
            get {
                return this.checkFileName;
            }
            set {
                this.checkFileName = value;
            }
        }
        
        /// <summary>
        /// Follows NavigationPanelEnabled, which UpdateNavigationPanel sets from
        /// ShowNavigationPanel.
        /// </summary>
        protected override bool AllowNavigation {
            get {
                return base.NavigationPanelEnabled;
            }
        }
        
        public override bool IsNavigationSupported {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Builds a new list on every get. Adding or removing items in it does not change the
        /// synchronization's collection, though the objects in it are shared.
        /// </summary>
        public System.Collections.Generic.IList<IComparisonObject> ComparisonObjects {
            get {
                return this.databaseSynchronization.ComparisonObjects.Cast<IComparisonObject>().ToList();
            }
        }
        
        public override bool Sizable {
            get {
                return true;
            }
        }
        
        /// <summary>
        /// Recomputed on every read. With no document, or a new one, the application documents
        /// directory is used. Otherwise it is the folder of the document's file.
        /// </summary>
        public string DefaultFilePath 
        {
            get
            {
                if (Document == null || Document.IsNew)
                {
                    defaultFilePath = RegUtils.GetApplicationDocumentsDirectory(true);
                }
                else
                {
                    defaultFilePath = System.IO.Path.GetDirectoryName(Document.FileName);
                    // If the document's folder no longer exists, the user's Personal folder is
                    // used instead.
                    defaultFilePath = !System.IO.Directory.Exists(defaultFilePath) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : defaultFilePath;
                }
                return defaultFilePath;
            }
        }
        
        public bool HasSelectedItem {
            get {
                return this.hasSelectedItem;
            }
            private set {
                this.hasSelectedItem = value;
            }
        }
        
        public virtual bool AreOptionsChanged {
            get {
                return this.optionsChanged;
            }
        }
        
        public bool AreWarningsChanged {
            get {
                return this.warningsChanged;
            }
            private set {
                this.warningsChanged = value;
            }
        }
        
        /// <summary>
        /// Callers invoke this after the selection changes so navigation tracks
        /// ShowNavigationPanel.
        /// </summary>
        internal void UpdateNavigationPanel() {
            this.NavigationPanelEnabled = this.ShowNavigationPanel();
        }
        
        /// <summary>
        /// Order matters: the old instance is unsubscribed, the new one is stored, then its options
        /// are snapshotted and its warnings hashed. Its included objects are checked, and only then
        /// is progress subscribed. A null argument fails at the hashing step, which dereferences
        /// it.
        /// </summary>
        public virtual void SetDatabaseSynchronization(
                    Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> synchronization) {
            if (this.databaseSynchronization != null) {
                this.databaseSynchronization.Progress -= new System.EventHandler<Devart.SytaTor.ProgressEventArgs>(this.OnSynchronizationProgress);
            }
            this.databaseSynchronization = synchronization;
            this.OnOptionsSet();
            this.warningsHash = this.GetWarningsHash();
            this.HasSelectedItem = this.HasIncludedObjects();
            this.databaseSynchronization.Progress += new System.EventHandler<Devart.SytaTor.ProgressEventArgs>(this.OnSynchronizationProgress);
        }
        
        /// <summary>
        /// Saves with overwrite, and does nothing when the wizard has no document.
        /// </summary>
        protected override void SaveDocument() {
            if (Document != null)
            {
                ServiceManager.Documents.SaveDocument(Document, SaveOptions.Overrite, null);
            }
        }
        
        /// <summary>
        /// By default the panel is shown only when some object is included both in the script and
        /// in the comparison.
        /// </summary>
        protected virtual bool ShowNavigationPanel() {
            return this.HasSelectedItem;
        }
        
        /// <summary>
        /// With immediate execution every page is invalid. The options page checks the backup
        /// folder only when BackupDatabase is on. The output page accepts Synchronize and
        /// GenerateScript as they are, and checks the file name for Edit. Any other page, or
        /// another SynchronizeType value, goes to the base class.
        /// </summary>
        protected override bool IsPageValid(string pageId) {
            if (this.ImmediateExecution) {
                return false;
            }
            
            if (pageId == PageDatabaseSynchronizationOptions) {
                // A missing BackupDatabase option reads as false, so no backup folder is required.
                if (SytaTorUtils.GetOptionValue<bool>(this.Options, "BackupDatabase", false)) {
                    string text = SytaTorUtils.GetOptionValue<string>(this.Options, "BackupPathName", null);
                    if (string.IsNullOrEmpty(text)) {
                        ServiceManager.Messages.ShowWarning(null, 
                                Devart.SytaTor.CompareSR.BackupDirectoryEmpty);
                        return false;
                    }
                    if (!this.update(text, 
                            Devart.SytaTor.CompareSR.BackupFolderInvalid + " " 
                            + ErrorsRes.InvalidFolderName)) {
                        return false;
                    }
                }
                return true;
            }
            
            if (pageId == PageDatabaseSynchronizationOutput) {
                SynchronizeType synchronizeType = (SynchronizeType)this.Options.GetValue("SynchronizeType");
                switch (synchronizeType) {
                    case SynchronizeType.Synchronize:
                    case SynchronizeType.GenerateScript:
                        return true;
                    case SynchronizeType.Edit:
                        // Lets callers skip the file name checks below, for example when the name
                        // is set elsewhere.
                        if (!CheckFileName) {
                            return true;
                        }

                        string text2 = (string)this.Options.GetValue("SynchronizationFileName").ToString();
                        if (string.IsNullOrEmpty(text2)) {
                            ServiceManager.Messages.ShowWarning(null, 
                                    ErrorsRes.FileNameIsEmpty);
                            return false;
                        }
                        // Validates the characters and may ask the user before replacing an
                        // existing file or keeping a name with no extension.
                        return update(text2, 
                                Devart.SytaTor.DbErrorsRes.FolderOrFileNameHasInvalidCharacters);
                }
            }

            return base.IsPageValid(pageId);
        }
        
        /// <summary>
        /// Clones the options so later edits to the live group leave the baseline unchanged, and
        /// resets the changed flag for the new run.
        /// </summary>
        protected virtual void OnOptionsSet() {
            this.tempSyncOptions = (IOptionGroup)((ICloneable)this.databaseSynchronization.Options).Clone();
            this.optionsChanged = false;
        }
        
        /// <summary>
        /// The issues page depends only on ShowIssuesPage. Any other page may be reached going
        /// forward. Going back defers to the base class, and immediate execution blocks every page.
        /// </summary>
        protected override bool CanShowPage(
                bool forward, 
                string currentPageId, 
                string candidateId) {
            if (this.ImmediateExecution) {
                return false;
            }
            if (candidateId == PageDatabaseSynchronizationIssues) {
                return this.ShowIssuesPage;
            }
            return (forward || base.CanShowPage(forward, currentPageId, candidateId));
        }
        
        /// <summary>
        /// Immediate execution maps every page to the preview script step. The summary page has its
        /// own step, and all other pages defer to the base class.
        /// </summary>
        protected override UISequenceSteps GetUISequenceStep(string pageId) {
            if (this.ImmediateExecution) {
                return UISequenceSteps.PreviewScript;
            }
            
            if (pageId == PageDatabaseSynchronizationSummary) {
                return UISequenceSteps.SetupSynchornizationSummary;
            }

            return base.GetUISequenceStep(pageId);
        }
        
        /// <summary>
        /// Collects option metadata from the types of the snapshot's comparison and synchronization
        /// option groups, so the snapshot must be a ComparisonOptionsContainer. It skips
        /// unsupported options, deserialize-only options and SynchronizationEditorFileName, then
        /// returns true at the first value that differs from the live options.
        /// </summary>
        protected virtual bool CheckOptionsChanged()
        {
            ComparisonOptionsContainer containerOptions = (ComparisonOptionsContainer)tempSyncOptions;
            OptionGroupInfo typeComparisonOptions = OptionGroupInfo.FromType(containerOptions.ComparisonOptions.GetType());
            OptionGroupInfo typeSynchroOptions = OptionGroupInfo.FromType(containerOptions.SynchronizationOptions.GetType());
            List<OptionInfo> allOptionInfo = new List<OptionInfo>();
            allOptionInfo.AddRange(typeComparisonOptions.Options);
            allOptionInfo.AddRange(typeSynchroOptions.Options);
            foreach (OptionInfo opt in allOptionInfo)
            {
                if (tempSyncOptions.IsOptionSupported(opt.MemberInfo.Name) && !opt.IsDeserializeOnly && opt.MemberInfo.Name != "SynchronizationEditorFileName")
                {
                    // The file name is ignored when the snapshot's mode is GenerateScript.
                    if (opt.MemberInfo.Name == "SynchronizationFileName" && 
                        (SynchronizeType)tempSyncOptions.GetValue("SynchronizeType") == SynchronizeType.GenerateScript)
                    {
                        continue;
                    }
                    // The backup path counts only if either group has backup on. A missing
                    // BackupDatabase reads as true here, so the path is then still compared.
                    if (opt.MemberInfo.Name == "BackupPathName" && !SytaTorUtils.GetOptionValue<bool>(tempSyncOptions, "BackupDatabase", true) && !SytaTorUtils.GetOptionValue<bool>(databaseSynchronization.Options, "BackupDatabase", true))
                    {
                        continue;
                    }
                    object tempValue = tempSyncOptions.GetValue(opt.MemberInfo.Name);
                    object curValue = databaseSynchronization.Options.GetValue(opt.MemberInfo.Name);
                    // Exactly one null counts as a change: for example, a snapshot value "a"
                    // against a live null returns true. Both null counts as equal, and two
                    // non-null values fall through to Equals.
                    if (tempValue == null ^ curValue == null) {
                        return true;
                    }
                    if (tempValue != null && !tempValue.Equals(curValue)) 
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        protected override void DoExecuteInternal() {
            Tracer.WriteInfoLine("SynchronizationWizard: Execute.");
        }
        
        /// <summary>
        /// Records how the abort happened for AfterWork, and saves the current page's state before
        /// the base class aborts.
        /// </summary>
        protected override void Abort(bool closing) {
            this.IsEscOrCross = closing;
            base.CurrentPage.SaveState();
            base.Abort(closing);
        }
        
        /// <summary>
        /// Uses the form that handles Escape itself, defined below.
        /// </summary>
        protected override WizardForm CreateWizardForm() {
            return new SynchronizationWizardForm();
        }
        
        /// <summary>
        /// Unless Abort ran with closing true, this records whether options and warnings changed
        /// against the snapshots. After such an abort it reverts the live options to the snapshot.
        /// Clearing IsEscOrCross at the end keeps one run's abort from affecting the next.
        /// </summary>
        protected override void AfterWork(bool success) {
            base.AfterWork(success);

            if (IsEscOrCross != true)
            {
                optionsChanged = CheckOptionsChanged();
                // Only the resolving types feed the hash, so other changes to the warnings are not
                // noticed here.
                AreWarningsChanged = !(warningsHash == GetWarningsHash());
            } 
            else 
            {
                databaseSynchronization.Options = tempSyncOptions;
            }

            IsEscOrCross = null;
            Tracer.WriteInfoLine("SynchronizationWizard: AfterWork.");
        }
        
        /// <summary>
        /// Only the Cancel button gets its own text; every other button keeps the base text.
        /// </summary>
        protected override string GetButtonText(WizardButtons wizardButton) {
            if (wizardButton == WizardButtons.Cancel) {
                return Devart.SytaTor.CompareSR.SynchorizationWizardCancelButtonText;
            }
            return base.GetButtonText(wizardButton);
        }
        
        /// <summary>
        /// Returns true at the first object included in both script and comparison. A null
        /// collection or an empty one gives false.
        /// </summary>
        private bool HasIncludedObjects() {
            if (this.databaseSynchronization.ComparisonObjects == null) {
                return false;
            }
            foreach (IComparisonObject comparisonObject in this.databaseSynchronization.ComparisonObjects) {
                if (comparisonObject.IncludeInScript && comparisonObject.IncludeInComparison) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns whether the path may be used. Bad characters, or one of the listed argument,
        /// security, access or path-length exceptions, show a warning and return false. An existing
        /// file or a missing extension asks the user, and the answer decides. Any other exception
        /// is rethrown to the caller.
        /// </summary>
        private bool update(string path, string errorFormat) {
            // Check characters for paths. :, /, \, *, ?, ", <, >, and |
            if (!FileUtils.IsFileOrFolderPathValid(path)) {
                ServiceManager.Messages.ShowWarning(this.Window, 
                        string.Format(errorFormat, FileUtils.GetInvalidCharsString(false)));
                return false;
            }
            
            // Check other cases
            try {
                // With AppendTimestamp on, the name is checked in its timestamped form, using the
                // format yyyyMMddHHmm. That form is only checked here and is not written back to
                // the options.
                if (SytaTorUtils.GetOptionValue<bool>(this.Options, "AppendTimestamp", false)) {
                    path = FileUtils.AppendTimestamp(path, true, "yyyyMMddHHmm");
                }
                FileUtils.ValidateFileName(path, false, true);
            } 
            catch (FileAlreadyExistsException e) {
                return ServiceManager.Messages.AskQuestion(this.Window, 
                        (e.Message + " " + UISR.DoYouWantToReplaceExistingFile));
            } 
            catch (FileWithoutExtensionException ex) {
                return ServiceManager.Messages.AskQuestion(this.Window, 
                        (ex.Message + " " + UISR.DoYouWantToProceed));
            }
            catch (Exception ex2) {
                if (
                    ex2 is ArgumentNullException || 
                    ex2 is ArgumentException || 
                    ex2 is NotSupportedException || 
                    ex2 is System.Security.SecurityException || 
                    ex2 is UnauthorizedAccessException || 
                    ex2 is System.IO.PathTooLongException) {
                    ServiceManager.Messages.ShowWarning(this.Window, ex2.Message);
                    return false;
                }
                else {
                    throw;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Relays synchronization progress as wizard progress. A null Data becomes an empty string.
        /// </summary>
        private void OnSynchronizationProgress(object sender, Devart.SytaTor.ProgressEventArgs e) {
            this.OnProgress(new Devart.Shell.WizardProgressEventArgs(
                    (int)e.Progress, 
                    ((e.Data != null) ? e.Data.ToString() : string.Empty)));
        }
        
        /// <summary>
        /// Projects each resolvable warning to its resolving type and combines them through
        /// BuildHashCode.
        /// </summary>
        private int GetWarningsHash() {
            return this.DatabaseSynchronization.Warnings.Resolvable
                    .Select(w => w.ResolveConfiguration.ResolvingType)
                    .BuildHashCode();
        }
        
        /// <summary>
        /// Names the script's file in the options when they name none: the default the output page made.
        /// </summary>
        public void UpdateFileNameOption() {
            // Sets the name only when the option exists, holds no name yet, and a default path is
            // available. A name already present is never overwritten.
            if (this.Options.IsOptionSupported("SynchronizationFileName")
                && string.IsNullOrEmpty(this.Options.GetValue<string>("SynchronizationFileName"))
                && !string.IsNullOrEmpty(this.DatabaseSynchronization.DefaultSynchronizationFilePath)) {
                this.Options.SetValue("SynchronizationFileName", this.DatabaseSynchronization.DefaultSynchronizationFilePath);
            }
        }
        
        /// <summary>
        /// Setting CancelButton to null keeps Escape from being routed to a cancel button.
        /// ProcessDialogKey instead closes the wizard on Escape and returns true to mark the key
        /// handled.
        /// </summary>
        internal class SynchronizationWizardForm : SytaTorWizardForm {
            
            public SynchronizationWizardForm() {
                this.CancelButton = null;
            }
            
            protected override bool ProcessDialogKey(Keys keyData) {
                if (keyData == Keys.Escape) {
                    this.wizard.Close();
                    return true;
                }
                return base.ProcessDialogKey(keyData);
            }
        }
    }
}

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization {
    
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using DevExpress.XtraEditors.Controls;
    using Devart.ComponentModel;
    using Devart.Shell;
    using Devart.SytaTor;
    using Devart.SytaTor.Compare;
    
    /// <summary>
    /// Drives the summary page by filling its view model with warnings and an action plan taken
    /// from the synchronization.
    /// </summary>
    public class SummaryPagePresenter<TComparisonObject> where TComparisonObject : class, IComparisonObject {

        /// <summary>
        /// Resolved from the container on first use and then cached.
        /// </summary>
        private TypesCompatibility typesCompatibility;
        /// <summary>
        /// The worker thread started by StartBuildActionPlan. It is cleared by StopBuildActionPlan
        /// once that thread has ended.
        /// </summary>
        private Thread buildThread;
        private readonly IIocContainer container;
        private readonly SummaryViewModel viewModel;
        private readonly Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> databaseSynchronization;
        
        /// <summary>
        /// Each argument is checked for null, and the three are kept for the presenter's lifetime.
        /// </summary>
        public SummaryPagePresenter(IIocContainer container, 
                Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> 
                databaseSynchronization, 
                SummaryViewModel viewModel) {
            this.container = Argument.VerifyNotNull<IIocContainer>(
                    container, "container");
            this.databaseSynchronization = Argument.VerifyNotNull<
                    Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject>>(
                    databaseSynchronization, "databaseSynchronization");
            this.viewModel = Argument.VerifyNotNull<SummaryViewModel>(
                    viewModel, "viewModel");
        }
        
        public IIocContainer Container {
            get {
                return this.container;
            }
        }
        
        public SummaryViewModel ViewModel {
            get {
                return this.viewModel;
            }
        }
        
        public Devart.SytaTor.Compare.DatabaseSynchronization<TComparisonObject> 
                DatabaseSynchronization {
            get {
                return this.databaseSynchronization;
            }
        }
        
        public TypesCompatibility TypesCompatibility {
            get {
                return this.typesCompatibility ?? (this.typesCompatibility = 
                        this.Container.Resolve<TypesCompatibility>());
            }
        }
        
        /// <summary>
        /// Unlike BuildActionPlan, this swaps the view model's option group object in and puts the
        /// original reference back, rather than copying values between groups.
        /// </summary>
        public void BuildWarnings() {
            IOptionGroup options = this.DatabaseSynchronization.Options;
            // Warnings are refreshed and read while the view model options are applied. The finally
            // block restores the original options even when refreshing or reading throws.
            this.DatabaseSynchronization.Options = this.ViewModel.Options;
            try {
                this.DatabaseSynchronization.RefreshWarnings();
                this.ViewModel.WarningsList = 
                        this.DatabaseSynchronization.Warnings.All;
            } 
            finally {
                this.DatabaseSynchronization.Options = options;
            }
        }
        
        /// <summary>
        /// The action plan is cleared on the calling thread before the worker starts. The thread is
        /// returned so the caller can track it.
        /// </summary>
        public Thread StartBuildActionPlan(
                ImageComboBoxItemCollection imageItems, 
                EventHandler refreshDone) {
            this.ViewModel.ActionPlan.Clear();
            BackgroundWorkerArgs workerArgs2 =  
                    new BackgroundWorkerArgs
                    { 
                        imageItems = imageItems, refreshDone = refreshDone 
                    };
            this.buildThread = new Thread(new ParameterizedThreadStart(BuildActionPlanWorker));
            this.buildThread.Start(workerArgs2);
            return this.buildThread;
        }
        
        /// <summary>
        /// Does nothing unless a build is running. Otherwise it requests cancellation, then blocks
        /// the caller and polls every 5 ms until the worker exits.
        /// </summary>
        public void StopBuildActionPlan() {
            if (this.buildThread != null && this.buildThread.IsAlive) {
                this.DatabaseSynchronization.Cancel();
                while (this.buildThread.IsAlive) {
                    Thread.Sleep(5);
                }
                this.buildThread = null;
            }
        }

        /// <summary>
        /// Thread entry point: unpacks the arguments and runs the build with the refresh callback.
        /// </summary>
        private void BuildActionPlanWorker(object state) {
            BackgroundWorkerArgs args = (BackgroundWorkerArgs)state;
            BuildActionPlan(args.refreshDone);
        }
        
        /// <summary>
        /// Detaches the error provider and clones the live options, then copies the view model's
        /// values into the live group. With the plan list handed to InitializeSyncPlan, Start(true)
        /// runs. The finally block copies the saved values back, restores the provider and disposes
        /// the clone, even when Start throws. Any exception is handed to
        /// ServiceManager.HandleException instead of escaping the thread.
        /// </summary>
        private void BuildActionPlan(EventHandler refreshHandleMethod) {
            try {
                IErrorProvider errorProvider = 
                        this.DatabaseSynchronization.ErrorProvider;
                this.DatabaseSynchronization.ErrorProvider = null;
                IOptionGroup options = 
                        (IOptionGroup)((ICloneable)this.DatabaseSynchronization.Options).Clone();
                this.ViewModel.Options
                        .CopyTo(this.DatabaseSynchronization.Options);
                this.DatabaseSynchronization
                        .InitializeSyncPlan(this.ViewModel.ActionPlan);
                try {
                    this.DatabaseSynchronization.Start(true);
                }
                finally {
                    options.CopyTo(this.DatabaseSynchronization.Options);
                    this.DatabaseSynchronization.ErrorProvider = errorProvider;
                    if (options != null)
                    {
                        options.TryDispose();
                    }
                }
                
                // After a cancel, such as one from StopBuildActionPlan, the refresh callback is
                // not posted. Otherwise it is queued through SyncInvoke with the presenter as
                // sender.
                if (!this.DatabaseSynchronization.CancelRequested) {
                    ServiceManager.SyncInvoke.BeginInvoke(
                            new EventHandler(refreshHandleMethod.Invoke), 
                            new object[] { this, EventArgs.Empty });
                }
            }
            catch (Exception ex) {
                ServiceManager.HandleException(
                        this.DatabaseSynchronization, ex);
            }
        }
        
        /// <summary>
        /// Carries the start arguments into the worker thread as one object.
        /// </summary>
        private class BackgroundWorkerArgs
        {
            public ImageComboBoxItemCollection imageItems;
            public EventHandler refreshDone;
        }
    }
}

namespace Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization {
    
    using System;
    using System.Collections.Generic;
    using Devart.ComponentModel;
    using Devart.Shell;
    
    /// <summary>
    /// Holds the summary page's state: the options to preview with, the action plan filled by the
    /// presenter, and the warnings list.
    /// </summary>
    public class SummaryViewModel {
        
        private IOptionGroup options;
        /// <summary>
        /// Created once and never replaced. The presenter clears this same list and has it filled
        /// on its worker thread.
        /// </summary>
        private IList<Tuple<string, int, IList<string>>> actionPlan;
        private IEnumerable<Devart.SytaTor.WarningInfo> warningsList;
        
        /// <summary>
        /// Throws through Argument.VerifyNotNull when no options are given, and starts with an
        /// empty action plan.
        /// </summary>
        public SummaryViewModel(IOptionGroup syncOptions) {
            Argument.VerifyNotNull<IOptionGroup>(syncOptions, "syncOptions");
            this.Options = syncOptions;
            this.ActionPlan = new List<Tuple<string, int, IList<string>>>();
        }
        
        public IOptionGroup Options {
            get {
                return this.options;
            }
            private set {
                this.options = value;
            }
        }
        
        public IList<Tuple<string, int, IList<string>>> ActionPlan {
            get {
                return this.actionPlan;
            }
            private set {
                this.actionPlan = value;
            }
        }
        
        /// <summary>
        /// Set by SummaryPagePresenter.BuildWarnings to every warning of the synchronization,
        /// resolvable or not.
        /// </summary>
        public IEnumerable<Devart.SytaTor.WarningInfo> WarningsList {
            get {
                return this.warningsList;
            }
            set {
                this.warningsList = value;
            }
        }
    }
}
