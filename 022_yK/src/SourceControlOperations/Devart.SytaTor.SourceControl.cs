using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
namespace SourceControlOperations {

#if false // SourceControlOperations.LinkWizard stands twice: SourceControlActions.LinkWizard is the copy built
    internal class LinkWizard : Devart.SytaTor.Wizards.SytaTorWizard {
        
        #region Fields

        private CancellationTokenSource cancellationTokenSource = null;
        private Task workTask = null;
        private Exception error = null;
        private IDatabaseToVersionControlLink existingLink = null;
        private readonly LBHL viewModel;

        #endregion
        
        #region Constructors

        public LinkWizard(Devart.Shell.IIocContainer container, IDataConnectionSupport connectionSupport) : base(container) {
            Name = "LinkWizard";
            actionText = Devart.SytaTor.SourceControlSR.LinkWizardActionText;
            Caption = Devart.SytaTor.SourceControlSR.LinkWizardCaption;
            wizardResult.Description = string.Format(CultureInfo.CurrentCulture,
                                                          Devart.SytaTor.SourceControlSR.ErrorResultDescription,
                                                          Devart.SytaTor.SourceControlSR.LinkAgainButtonText);
            MinimalSizeCorrection = new Point(100, -100);
            HeaderImageId = 2701;

            
            var wizardModel = new XBT4();
            if (connectionSupport != null) 
            {
                wizardModel.TBTA(connectionSupport.DataConnectionModel);
            }

            // The repository name is matched without regard to case. If the name is not found, or
            // was never saved, the model keeps its own default repository.
            string repositoryName = LoadLastLinkedRepository();
            if (!string.IsNullOrEmpty(repositoryName))
            {
                var repositoryInfo = Devart.Shell.ServiceManager.Container.Resolve<Devart.SytaTor.VersionControl.IVersionControlService>()
                    .Repositories.FirstOrDefault(ri => string.Equals(ri.Name, repositoryName, StringComparison.InvariantCultureIgnoreCase));
                if (repositoryInfo != null)
                    wizardModel.RepositoryInfo = repositoryInfo;
            }
            
            this.viewModel = new LBHL(wizardModel);
            if (connectionSupport != null)
            {
                // Set only when a connection was passed in. With null, the view model keeps its
                // own connection state.
                GetViewModel().Connection = connectionSupport;
            }
            
            this.GetViewModel().kBx3(null);
            this.ConnectionSupport = connectionSupport;
        }
        
        #endregion
        #region Properties

        public LBHL GetViewModel() => viewModel;

        public override bool Sizable => true;
        
        public override bool IsNavigationSupported => true;
        protected override bool IsAsynchronous => true;
        
        #endregion
        #region Methods

        public override void Abort() 
        {
            // Confirmation is asked only once execution has started. If the user declines, the
            // method returns and the wizard keeps running.
            if (ExecutionStarted) 
            {
                if (!Devart.Shell.ServiceManager.Messages.AskQuestion(Window,
                    Devart.SytaTor.SourceControlSR.QuestionToAbortLinking)) {
                        return;
                }
                                
                cancellationTokenSource?.Cancel();
            }
                            
            base.Abort();
        }

        /// <summary>
        /// The view model is disposed after the base class, and only on explicit disposal, not from
        /// a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
            if (disposing) {
                GetViewModel().Dispose();
            }
        }
        
        public override bool IsPropertySupported(string propertyName)
        {
            // These two extra properties let the progress page show a plain progress bar and a
            // "link again" button.
            return propertyName == "ProgressType" || propertyName == "RepeatTextVisible" || base.IsPropertySupported(propertyName);
        }
        
        public override object GetProperty(string propertyName)
        {
            switch (propertyName)
            {
                case "ProgressType": return Devart.Shell.Wizards.ProgressType.Plain;
                case "RepeatTextVisible": return true;
                case "RepeatText": return Devart.SytaTor.SourceControlSR.LinkAgainButtonText;
                default: return base.GetProperty(propertyName);
            }
        }
        
        /// <summary>
        /// Clears the previous run's error, state and summary. The description is rebuilt because a
        /// failed run added the error message in front of it.
        /// </summary>
        public override void ExecuteAgain()
        {
            base.ExecuteAgain();
            error = null;
            wizardResult.State = WizardResultState.OK;
            wizardResult.Summary = String.Empty;
            wizardResult.Description = string.Format(CultureInfo.CurrentCulture,
                                                     Devart.SytaTor.SourceControlSR.ErrorResultDescription,
                                                     Devart.SytaTor.SourceControlSR.LinkAgainButtonText);
        }

        /// <summary>
        /// Runs each time a page is left. existingLink is cleared first so a link found on an
        /// earlier pass is never carried over once the user changes the connection or database.
        /// </summary>
        protected override bool IsPageValid(string pageId)
        {
            existingLink = null;
            if (pageId == "LinkPageId")
            {
                if (GetViewModel().RepositoryViewModel == null)
                    throw new Devart.Shell.MessageException(Devart.SytaTor.SourceControlSR.ErrorNoRepositorySelected);

                var wizardModel = GetViewModel().rBHp();

                var service = Devart.Shell.ServiceManager.Container.Resolve<Devart.SytaTor.SourceControl.ISourceControlService>();
                var dtSvc = Devart.Shell.ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>();
                // Opens a real connection so the server's capabilities can be read. A server that
                // cannot be reached fails here, before anything is written to disk.
                IDataConnectionSupport dcs = dtSvc.CreateConnection(wizardModel.ConnectionModel, true, null, true).ConnectionSupport;
                try
                {
                dcs.Open();
                // The check is by the property's presence, not its value. A server whose
                // information does not expose "SupportsSourceControlLink" is refused.
                if (!((Devart.Shell.IPropertyProvider)dcs.ServerInformation).IsPropertySupported("SupportsSourceControlLink"))
                    throw new Devart.Shell.MessageException(Devart.SytaTor.SourceControlSR.ServerVersionNotSupported);

                // A link matches only when both are true: the login is equivalent, and the
                // database name compares equal under the provider's own object-name rules. The
                // names are not compared as plain strings.
                existingLink = service.GetLinks(dcs.Provider).FirstOrDefault(l => dcs.LoginEquivalentTo(l.ConnectionModel, null)
                    && Devart.Shell.ServiceManager.GetContainer(l.ConnectionModel.Provider).Resolve<Devart.SytaTor.ISchemaObjectNameConverter>()
                           .Compare(l.Database, wizardModel.Database, ValidateOptions.ObjectName) == 0);
                }
                finally
                {
                    (dcs as IDisposable)?.Dispose();
                }
                if (existingLink != null)
                {
                    // A matching link whose uBTT() is null may be replaced, but only after the
                    // user agrees. Any other match stops the wizard on this page.
                    if ((existingLink as XBT4).uBTT() == null)
                    {
                        if (!Devart.Shell.ServiceManager.Messages.AskQuestion(Window, Devart.SytaTor.SourceControlSR.UnusedLinkFound))
                        {
                            // Declining leaves existingLink set. The cancellation exception keeps
                            // the user on the page.
                            throw new OperationCanceledException();
                        }
                    }
                    else
                    {
                        throw new Devart.Shell.MessageException(Devart.SytaTor.SourceControlSR.DatabaseAlreadyLinked);
                    }
                }
            }
            return base.IsPageValid(pageId);
        }

        protected override void RegisterPages()
        {
            base.RegisterPage(typeof(KBJU), "LinkPageId",
                  Devart.SytaTor.SourceControlSR.LinkWizard_LinkPage_Caption,
                  Devart.SytaTor.SourceControlSR.LinkWizard_LinkPage_Description,
                  YEg4.fEgJ);
            base.RegisterPage(typeof(Devart.Shell.Wizards.ProgressPage), "PageProgress",
                  Devart.SytaTor.SourceControlSR.LinkWizard_ProgressPage_Caption,
                  Devart.SytaTor.SR.ProgressPage_Description,
                  YEg4.iEgn);
            base.RegisterPage(typeof(Devart.Shell.Wizards.FinishPage), "PageFinish",
                             Devart.SytaTor.SourceControlSR.LinkWizard_FinishPage_Caption,
                             Devart.SytaTor.SourceControlSR.LinkWizard_FinishPage_Description,
                             YEg4.HEgb);
        }

        protected override bool CanShowPage(bool forward, string currentPageId, string nextPageId)
        {
            // With immediate execution, the only page that may be shown is the progress page.
            return (ImmediateExecution == false || nextPageId == "PageProgress");
        }

        protected override Devart.Shell.UISequenceSteps GetUISequenceStep(string pageId)
        {
            switch (pageId)
            {
                case "LinkPageId": return Devart.Shell.UISequenceSteps.AllowFinish;
                // While the work is still running, or after it failed, only Back is offered.
                // Finish appears only once the task has run to completion.
                case "PageProgress": return (workTask?.Status == TaskStatus.RanToCompletion)
                                         ? Devart.Shell.UISequenceSteps.Finish | Devart.Shell.UISequenceSteps.AllowPrev
                                         : Devart.Shell.UISequenceSteps.AllowPrev;
                case "PageFinish": return Devart.Shell.UISequenceSteps.Finish;
                default: return base.GetUISequenceStep(pageId);
            }
        }
        
        /// <summary>
        /// async void: nothing awaits this method. All outcomes must therefore be reported through
        /// HandleError and CompleteExecution, never by throwing.
        /// </summary>
        protected override async void DoExecuteInternal()
        {
            // A link the user agreed to replace is removed before the new one is prepared. If
            // preparation then fails or is cancelled, the old link is already gone.
            if (existingLink != null)
            {
                Devart.Shell.ServiceManager.Container.Resolve<Devart.SytaTor.SourceControl.ISourceControlService>().RemoveLink(existingLink);
                existingLink = null;
            }

            IRepositoryInfo repositoryInfo = GetViewModel().rBHp().RepositoryInfo;
            WriteOutput(true);
            // A fresh source per run, so a cancel from an earlier run or from ExecuteAgain does
            // not reach this one.
            cancellationTokenSource = new CancellationTokenSource();
            
            async Task Worker()
            {
                // The client lease is disposed as soon as the local repository exists.
                // LoadLinkedData runs after the lease is released.
                using (var clientLease = await Container.Resolve<Devart.SytaTor.VersionControl.IVersionControlClientManager>().LeaseClientAsync(repositoryInfo, false, cancellationTokenSource.Token))
                {
                    await clientLease.Value.InitializeLocalRepositoryAsync(cancellationTokenSource.Token);
                }

                LoadLinkedData();
            }

            // Kept in a field so GetUISequenceStep can enable Finish only after the task has run
            // to completion.
            workTask = Worker();

            try
            {
                await workTask;
            }
            catch (Exception ex)
            {
                HandleError(ex);
            }
            finally
            {
                // Always runs, on success, failure or cancel. This ensures the wizard gets its
                // execution-done notification.
                CompleteExecution();
            }
        }

        protected override void AfterWork(bool succeeded)
        {
            base.AfterWork(succeeded);
            
            // Order matters: the link is registered first, then its repository name is remembered,
            // then a document is opened for it.
            if (succeeded)
            {
                Devart.Shell.ServiceManager.Container.Resolve<Devart.SytaTor.SourceControl.ISourceControlService>()
                    .AddLink(GetViewModel().Link);
                SaveLastLinkedRepository(GetViewModel().Link.RepositoryInfo.Name);

                Devart.Shell.ServiceManager.Commands.InvokeCommand("NewSourceControlDocument", "SourceControl", GetViewModel().Link);
            }
        }
        
        protected override bool IsWizardValid()
        {
            if (!base.IsWizardValid())
            {
                return false;
            }
            
            // The link folder is created when the wizard is validated, before execution. Any IO
            // failure becomes a message to the user instead of an unhandled exception.
            string linkFolderPath = GetViewModel().rBxg();
            try
            {
                if (!Directory.Exists(linkFolderPath))
                {
                    Directory.CreateDirectory(linkFolderPath);
                }
            }
            catch (Exception ex)
            {
                throw new Devart.Shell.MessageException(ex.Message, ex);
            }
            
            return true;
        }
        #endregion
        #region Utils
        
        private void WriteOutput(bool starting) {
            if (starting)
            {
                if (IsModal)
                {
                    Devart.Shell.IWindow window = (Devart.Shell.IWindow)Devart.Shell.ServiceManager.Windows.FindToolWindow(Devart.SytaTor.ToolWindows.Output);
                    if (window != null)
                        window.Show();
                }
                Devart.Shell.ServiceManager.Output.SetScroll("General", true);
                Devart.Shell.ServiceManager.Output.OutputString("General",
                                                                string.Format(CultureInfo.CurrentCulture,
                                                                              Devart.SytaTor.SourceControlSR.InitializingRepository,
                                                                              GetViewModel().RepositoryViewModel.Name),
                                                                false);
            }
            else if (error != null)
            {
                Devart.Shell.ServiceManager.Output.OutputString("General", error.Message, false);
                wizardResult.Summary = Devart.SytaTor.SourceControlSR.LinkWizard_FailMsg;
                // The error text is put in front of the existing description, which already holds
                // the "link again" hint.
                wizardResult.Description = error.Message + Environment.NewLine + wizardResult.Description;
            }
            else if (cancellationTokenSource?.IsCancellationRequested == true)
            {
                Devart.Shell.ServiceManager.Output.OutputString("General", Devart.SytaTor.SR.UserAbort, false);
                wizardResult.Summary = Devart.SytaTor.SR.UserAbort;
            }
            else
            {
                Devart.Shell.ServiceManager.Output.OutputString("General",
                                                                string.Format(CultureInfo.CurrentCulture,
                                                                              Devart.SytaTor.SourceControlSR.RepositoryInitializationDone,
                                                                              GetViewModel().Link.RepositoryInfo.Name),
                                                                false);
            }
        }

        private void CompleteExecution()
        {
            bool ready = false;
            // Precedence is error first, then abort or cancel, then success. For example, an error
            // raised while cancelling still counts as Failed only if HandleError recorded it.
            if (error != null)
            {
                wizardResult.State |= WizardResultState.Failed;
            }
            else if (Aborted || cancellationTokenSource.IsCancellationRequested)
            {
                wizardResult.State |= WizardResultState.Aborted;
            }
            else
            {
                ready = true;
            }
            
            // Must follow the state update, because WriteOutput chooses its message from error and
            // the cancel flag.
            WriteOutput(false);

            OnExecutionDone(new Devart.Shell.WizardExecutionDoneEventArgs(error, ready));
            
            // Version-control errors are shown only in the wizard result and output. Other errors
            // also go to the shell's exception handler.
            if (error != null && !(error is Devart.SytaTor.VersionControl.VersionControlException))
            {
                Devart.Shell.ServiceManager.HandleException(this, error);
            }
        }

        private void HandleError(Exception ex)
        {
            // A cancellation, whether thrown or merely requested, is not recorded as an error.
            // CompleteExecution then reports it as Aborted rather than Failed.
            if (ex != null && !(ex is OperationCanceledException) && !cancellationTokenSource.IsCancellationRequested)
            {
                error = ex;
            }

            string sourceFolderPath = GetViewModel().SourceFolderPath;
            
            try
            {
                // The prepared folder is deleted only when the repository had no local folder of
                // its own. A folder the user already had is never removed here.
                if (string.IsNullOrEmpty(GetViewModel().RepositoryViewModel.RepositoryInfo.LocalFolder) && Directory.Exists(sourceFolderPath))
                {
                    Directory.Delete(sourceFolderPath, true);
                }
            }
            catch (Exception exception)
            {
                // Cleanup failures are only traced, so they cannot hide the original error.
                Devart.Shell.Common.Tracer.WriteException(exception);
            }
        }

        private void SaveLastLinkedRepository(string repositoryName) {
            Microsoft.Win32.RegistryKey registryKey = null;
            try
            {
                // CreateSubKey opens the key, or creates it if it is missing. A null result means
                // the key could not be opened, and nothing is saved.
                registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Devart.Shell.ServiceManager.Shell.GetRegistryRoot() + "Dialogs\\" + Name);
                if (registryKey == null)
                        return;
                registryKey.SetValue("LastLinkedRepository", repositoryName);
            }
            catch (Exception ex)
            {
                Devart.Shell.Common.Tracer.WriteException(ex);
            }
            finally
            {
                if (registryKey != null)
                    registryKey.Close();
            }
        }
        
        private string LoadLastLinkedRepository()
        {
            Microsoft.Win32.RegistryKey registryKey = null;
            try
            {
                // The key is created on read too. A missing value gives null, which the
                // constructor treats the same as empty.
                registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Devart.Shell.ServiceManager.Shell.GetRegistryRoot() + "Dialogs\\" + Name);

                return registryKey == null
                         ? string.Empty
                         : (registryKey.GetValue("LastLinkedRepository") as string);
            }
            catch (Exception ex)
            {
                Devart.Shell.Common.Tracer.WriteException(ex);
                return string.Empty;
            }
            finally
            {
                if (registryKey != null)
                    registryKey.Close();
            }
        }

        private void LoadLinkedData()
        {
            var link = GetViewModel().Link;
            // Linked data is read from StaticData.xml in the source folder, and only for the
            // LocalDb workflow.
            if (link.WorkflowType == DatabaseDevelopmentModelType.LocalDb)
            {
                link.LinkedData =
                    Devart.SytaTor.SourceControl.StaticDataListSerializationModel.DeserializeLinkList(
                        Path.Combine(link.SourceFolderPath, "StaticData.xml"),
                        Devart.Shell.ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<Devart.SytaTor.ISchemaObjectNameConverter>(),
                        false);
            }
        }

        #endregion
    }

#endif

    /// <summary>
    /// Holds the object lists and their dependency maps. The constructor creates the three object
    /// lists and the property bag as empty collections, so they start non-null. The dependency maps
    /// stay null until set.
    /// </summary>
    internal class LinkWizardModel {
        
        #region Fields

        private DatabaseToVersionControlLink link = null;
        private Devart.SytaTor.SourceControl.ISourceControlOptions options = null;
        private IList<ComparisonObjectTreeNode> newObjects;
        private IList<ComparisonObjectTreeNode> modifiedObjects;
        private IList<ComparisonObjectTreeNode> deletedObjects;
        private IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> newObjectDependencies;
        private IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> modifiedObjectDependencies;
        private IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> deletedObjectDependencies;
        private IDictionary<string, object> properties;

        #endregion
        
        #region Constructors

        public LinkWizardModel()
        {
            this.SetNewObjects(new List<ComparisonObjectTreeNode>());
            this.SetModifiedObjects(new List<ComparisonObjectTreeNode>());
            this.SetDeletedObjects(new List<ComparisonObjectTreeNode>());
            this.SetProperties(new Dictionary<string, object>());
        }

        #endregion
        
        #region Properties

        public DatabaseToVersionControlLink Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }
        
        public Devart.SytaTor.SourceControl.ISourceControlOptions Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }
        
        #endregion
        #region Methods


        public IList<ComparisonObjectTreeNode> GetNewObjects()
        {
            return newObjects;
        }

        private void SetNewObjects(IList<ComparisonObjectTreeNode> value)
        {
            newObjects = value;
        }
        
        public IList<ComparisonObjectTreeNode> GetModifiedObjects()
        {
            return modifiedObjects;
        }

        private void SetModifiedObjects(IList<ComparisonObjectTreeNode> value)
        {
            modifiedObjects = value;
        }

        public IList<ComparisonObjectTreeNode> GetDeletedObjects()
        {
            return deletedObjects;
        }

        private void SetDeletedObjects(IList<ComparisonObjectTreeNode> value)
        {
            deletedObjects = value;
        }

        public IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> GetNewObjectDependencies()
        {
            return newObjectDependencies;
        }

        public void SetNewObjectDependencies(
          IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> value)
        {
            newObjectDependencies = value;
        }

        public IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> GetModifiedObjectDependencies()
        {
            return modifiedObjectDependencies;
        }

        public void SetModifiedObjectDependencies(
          IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> value)
        {
            modifiedObjectDependencies = value;
        }

        public IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> GetDeletedObjectDependencies()
        {
            return deletedObjectDependencies;
        }

        public void SetDeletedObjectDependencies(
          IDictionary<IDbObject, IList<Devart.SytaTor.Compare.DependencyInfo>> value)
        {
            deletedObjectDependencies = value;
        }

        public IDictionary<string, object> GetProperties()
        {
            return properties;
        }

        public void SetProperties(IDictionary<string, object> value)
        {
            properties = value;
        }

        #endregion
    }
}

namespace Devart.SytaTor.SourceControl {
    [CategoryInfo("Common", typeof(Devart.SytaTor.SourceControlSR), "Option_CategoryGeneral", 18)]
    [OptionGroupController(typeof(GlobalSourceControlOptionsController))]
    [OptionGroup(Name = "SourceControl", Feature = "SourceControl")]
    public class GlobalSourceControlOptions : Devart.Shell.OptionGroup {

        #region Block of System.ComponentModel.Category Domain

        private string sourceFolderRoot;
        [Persistent]

        [FullDescription(typeof(Devart.SytaTor.SourceControlSR), "Option_SourceFolderRootDescription")]
        [Category("Common")]
        [StringResource(typeof(Devart.SytaTor.SourceControlSR), "Option_SourceFolderRootCaption")]
        public string SourceFolderRoot {
            get {
                return sourceFolderRoot;
            }
            set {
                sourceFolderRoot = value;
            }
        }

        private string linkFolderRoot;
        [StringResource(typeof(Devart.SytaTor.SourceControlSR), "Option_LinkFolderRootCaption")]
        [Persistent]

        [Category("Common")]
        [FullDescription(typeof(Devart.SytaTor.SourceControlSR), "Option_LinkFolderRootDescription")]
        public string LinkFolderRoot {
            get {
                return linkFolderRoot;
            }
            set {
                linkFolderRoot = value;
            }
        }

        /// <summary>
        /// Dependencies are included unless the user turns this off.
        /// </summary>
        private bool includeDependencies = true;
        [StringResource(typeof(Devart.SytaTor.SourceControlSR), "Option_IncludeDependencies")]
        [FullDescription(typeof(Devart.SytaTor.SourceControlSR), "Option_IncludeDependenciesDescription")]
        [Category("Common")]
        [Persistent]
        [DefaultValue(true)]
        public bool IncludeDependencies {
            get {
                return includeDependencies;
            }
            set {
                includeDependencies = value;
            }
        }

        #endregion
        #region Methods

        #region Save


        public override void Save(XmlWriter xmlOut) {
            Save(new Devart.Shell.Common.ObjectSerializer.XmlStorage(xmlOut, NamingConvention), false);
        }

        #endregion

        /// <summary>
        /// Both default roots sit under the shell's settings directory, for example
        /// Settings\Repositories and Settings\SourceControl. They are also registered as the option
        /// defaults, so a value equal to them counts as default.
        /// </summary>
        public override void SetDefaults() {
            base.SetDefaults();

            SourceFolderRoot = Path.Combine(Devart.Shell.ServiceManager.Shell.GetDirectory(Devart.Shell.ShellDirectoryType.Settings), "Repositories");
            LinkFolderRoot = Path.Combine(Devart.Shell.ServiceManager.Shell.GetDirectory(Devart.Shell.ShellDirectoryType.Settings), "SourceControl");
            ChangeDefaultValue("SourceFolderRoot", SourceFolderRoot);
            ChangeDefaultValue("LinkFolderRoot", LinkFolderRoot);
        }

        #endregion
    }
}
