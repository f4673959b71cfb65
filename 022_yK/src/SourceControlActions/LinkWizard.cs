using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.VersionControl;
using Devart.SytaTor.Wizards;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Wizards;
using Microsoft.Win32;

namespace SourceControlActions
{
	internal class LinkWizard : SytaTorWizard
	{
		private CancellationTokenSource cancellationSource;

		private Task initializationTask;

		private Exception executionError;

		private IDatabaseToVersionControlLink existingLink;

		private readonly DatabaseLinkViewModel linkModel;

		public LinkWizard(IIocContainer container, IDataConnectionSupport connection) : base(container)
		{
			base.Name = "LinkWizard";
			this.actionText = SourceControlSR.LinkWizardActionText;
			base.Caption = SourceControlSR.LinkWizardCaption;
			this.wizardResult.Description = string.Format(CultureInfo.CurrentCulture, SourceControlSR.ErrorResultDescription, SourceControlSR.LinkAgainButtonText);
			base.MinimalSizeCorrection = new System.Drawing.Point(100, -100);
			base.HeaderImageId = new int?(2701);
			this.linkModel = this.CreateLinkModel(connection);
			if (connection != null)
			{
				this.LinkModel.Connection = connection;
			}
			this.LinkModel.SetWorkflowType(null);
			base.ConnectionSupport = connection;
		}

		public DatabaseLinkViewModel LinkModel
		{
			get
			{
				return this.linkModel;
			}
		}

		private DatabaseLinkViewModel CreateLinkModel(IDataConnectionSupport connection)
		{
			DatabaseToVersionControlLink link = new DatabaseToVersionControlLink();
			if (connection != null)
			{
				link.SetConnectionModel(connection.DataConnectionModel);
			}
			string text = this.LoadLastLinkedRepository();
			if (!string.IsNullOrEmpty(text))
			{
				// The remembered repository is matched by name, ignoring case. If no registered
				// repository has that name, the model keeps its default.
				IRepositoryInfo repositoryInfo = ServiceManager.Container.Resolve<IVersionControlService>(new object[0]).Repositories.FirstOrDefault((IRepositoryInfo ri) => string.Equals(ri.Name, text, StringComparison.InvariantCultureIgnoreCase));
				if (repositoryInfo != null)
				{
					link.RepositoryInfo = repositoryInfo;
				}
			}
			return new DatabaseLinkViewModel(link);
		}

		public override bool Sizable
		{
			get
			{
				return true;
			}
		}

		public override bool IsNavigationSupported
		{
			get
			{
				return true;
			}
		}

		protected override bool IsAsynchronous
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Once execution has started, aborting requires confirmation. If the user declines, both
		/// cancellation and the base abort are skipped.
		/// </summary>
		public override void Abort()
		{
			if (this.ExecutionStarted)
			{
				if (!ServiceManager.Messages.AskQuestion(base.Window, SourceControlSR.QuestionToAbortLinking))
				{
					return;
				}
				CancellationTokenSource cancellationTokenSource = this.cancellationSource;
				if (cancellationTokenSource != null)
				{
					cancellationTokenSource.Cancel();
				}
			}
			base.Abort();
		}

		protected override void Dispose(bool disposing)
		{
			// The base wizard is disposed before the link model, which is owned by this wizard.
			base.Dispose(disposing);
			if (disposing)
			{
				this.LinkModel.Dispose();
			}
		}

		public override bool IsPropertySupported(string name)
		{
			return name == "ProgressType" || name == "RepeatTextVisible" || base.IsPropertySupported(name);
		}

		public override object GetProperty(string name)
		{
			switch (name)
			{
			case "ProgressType":
				return Devart.Shell.Wizards.ProgressType.Marquee;
			case "RepeatTextVisible":
				return true;
			case "RepeatText":
				return SourceControlSR.LinkAgainButtonText;
			default:
				return base.GetProperty(name);
			}
		}

		public override void ExecuteAgain()
		{
			base.ExecuteAgain();
			this.executionError = null;
			this.wizardResult.State = WizardResultState.Success;
			this.wizardResult.Summary = string.Empty;
			this.wizardResult.Description = string.Format(CultureInfo.CurrentCulture, SourceControlSR.ErrorResultDescription, SourceControlSR.LinkAgainButtonText);
		}

		protected override bool IsPageValid(string pageId)
		{
			// The existing link is cleared on every validation. DoExecuteInternal therefore only
			// removes a link that was confirmed on the link page during this pass.
			this.existingLink = null;
			if (pageId == "LinkPageId")
			{
				if (this.LinkModel.RepositoryViewModel == null)
				{
					throw new MessageException(SourceControlSR.ErrorNoRepositorySelected);
				}
				DatabaseToVersionControlLink linkData = this.LinkModel.BuildLink();
				ISourceControlService sourceControlService = ServiceManager.Container.Resolve<ISourceControlService>(new object[0]);
				IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
				IDataConnectionSupport connection = service.FindConnection(linkData.ConnectionModel, null)?.ConnectionSupport ?? linkData.GetDataConnectionSupport();
				// The connection is opened here so the server's capability can be checked before
				// any link is removed or a folder is created.
				connection.Open();
				if (!connection.ServerInformation.IsPropertySupported("SupportsSourceControlLink"))
				{
					throw new MessageException(SourceControlSR.ServerVersionNotSupported);
				}
				// A link matches when its login is equivalent and the database name compares equal
				// under the provider's name converter, ignoring case. Only the first match is
				// used.
				this.existingLink = sourceControlService.GetLinks(connection.Provider).FirstOrDefault((IDatabaseToVersionControlLink l) => connection.LoginEquivalentTo(l.ConnectionModel, null) && ServiceManager.GetContainer(l.ConnectionModel.Provider).Resolve<ISchemaObjectNameConverter>(new object[0]).Compare(l.Database, linkData.Database, ValidateOptions.Default | ValidateOptions.CaseInsensitive) == 0);
				if (this.existingLink != null)
				{
					// A matching link is replaced only when z7W returns null and the user agrees.
					// Declining throws OperationCanceledException, which keeps the wizard on this
					// page. Any other matching link blocks linking.
					if (((DatabaseToVersionControlLink)this.existingLink).GetDataConnectionSupport() == null)
					{
						if (!ServiceManager.Messages.AskQuestion(base.Window, SourceControlSR.UnusedLinkFound))
						{
							throw new OperationCanceledException();
						}
					}
					else
					{
						throw new MessageException(SourceControlSR.DatabaseAlreadyLinked);
					}
				}
			}
			return base.IsPageValid(pageId);
		}

		protected override void RegisterPages()
		{
			base.RegisterPage(typeof(LinkPage), "LinkPageId", SourceControlSR.LinkWizard_LinkPage_Caption, SourceControlSR.LinkWizard_LinkPage_Description, SourceControlOperations.SourceControlHelpKeywords.LinkWizardLinkPage);
			base.RegisterPage(typeof(ProgressPage), "PageProgress", SourceControlSR.LinkWizard_ProgressPage_Caption, SR.ProgressPage_Description, SourceControlOperations.SourceControlHelpKeywords.LinkWizardProgressPage);
			base.RegisterPage(typeof(FinishPage), "PageFinish", SourceControlSR.LinkWizard_FinishPage_Caption, SourceControlSR.LinkWizard_FinishPage_Description, SourceControlOperations.SourceControlHelpKeywords.LinkWizardFinishPage);
		}

		protected override bool CanShowPage(bool isSkip, string currentId, string nextId)
		{
			// In immediate execution, only the move to the progress page is shown. All other pages
			// are skipped.
			return !base.ImmediateExecution || (nextId == "PageProgress");
		}

		protected override UISequenceSteps GetUISequenceStep(string pageId)
		{
			switch (pageId)
			{
			case "LinkPageId":
				return UISequenceSteps.Required;
			case "PageProgress":
			{
				// Finish is offered on the progress page only after initialization ran to
				// completion. Faulted or canceled tasks allow only Next.
				Task task = this.initializationTask;
				if (task != null && task.Status == TaskStatus.RanToCompletion)
				{
					return UISequenceSteps.Finish | UISequenceSteps.Next;
				}
				return UISequenceSteps.Next;
			}
			case "PageFinish":
				return UISequenceSteps.Finish;
			default:
				return base.GetUISequenceStep(pageId);
			}
		}

		/// <summary>
		/// Runs as async void, so the wizard framework does not await it. Every exception from the
		/// initialization is caught here, and CompleteExecution in the finally block always reports
		/// the outcome through OnExecutionDone.
		/// </summary>
		protected override async void DoExecuteInternal()
		{
			// A link found by IsPageValid is removed before initialization starts. If
			// initialization then fails or is canceled, the old link stays removed.
			if (this.existingLink != null)
			{
				ServiceManager.Container.Resolve<ISourceControlService>(new object[0]).RemoveLink(this.existingLink);
				this.existingLink = null;
			}
			IRepositoryInfo repositoryInfo = this.LinkModel.BuildLink().RepositoryInfo;
			this.ReportProgress(true);
			// A fresh token source is created for each run, so a retry after cancellation starts
			// with an uncanceled token. Abort reads this field and cancels it only while execution
			// has started.
			this.cancellationSource = new CancellationTokenSource();
			this.initializationTask = this.InitializeRepositoryAsync(repositoryInfo);
			try
			{
				await this.initializationTask;
			}
			catch (Exception exception)
			{
				this.HandleExecutionError(exception);
			}
			finally
			{
				this.CompleteExecution();
			}
		}

		/// <summary>
		/// The link is recorded, remembered and opened only when the run succeeded. A failed or
		/// canceled run leaves no new link behind.
		/// </summary>
		protected override void AfterWork(bool result)
		{
			base.AfterWork(result);
			if (result)
			{
				ServiceManager.Container.Resolve<ISourceControlService>(new object[0]).AddLink(this.LinkModel.Link);
				this.SaveLastLinkedRepository(this.LinkModel.Link.RepositoryInfo.Name);
				ServiceManager.Commands.InvokeCommand("NewSourceControlDocument", "SourceControl", this.LinkModel.Link);
			}
		}

		protected override bool IsWizardValid()
		{
			if (!base.IsWizardValid())
			{
				return false;
			}
			// The folder from TEO is created before execution. Any I/O or access error is rethrown
			// as a MessageException, so it appears as a validation message.
			string text = this.LinkModel.GetLocalFolder();
			try
			{
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
			}
			catch (Exception ex)
			{
				throw new MessageException(ex.Message, ex);
			}
			return true;
		}

		private void ReportProgress(bool starting)
		{
			if (starting)
			{
				if (base.IsModal)
				{
					ServiceManager.Windows.FindToolWindow(ToolWindows.Output)?.Show();
				}
				ServiceManager.Output.SetScroll("General", true);
				ServiceManager.Output.OutputString("General", string.Format(CultureInfo.CurrentCulture, SourceControlSR.InitializingRepository, this.LinkModel.RepositoryViewModel.Name), false);
				return;
			}
			if (this.executionError != null)
			{
				ServiceManager.Output.OutputString("General", this.executionError.Message, false);
				this.wizardResult.Summary = SourceControlSR.LinkWizard_FailMsg;
				// The error message is prepended to the description. ExecuteAgain rebuilds that
				// description, so repeated failures do not keep stacking messages.
				this.wizardResult.Description = this.executionError.Message + Environment.NewLine + this.wizardResult.Description;
				return;
			}
			// Only reached when there is no error. Cancellation is checked before the success
			// message is written.
			CancellationTokenSource cancellationTokenSource = this.cancellationSource;
			if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
			{
				ServiceManager.Output.OutputString("General", SR.UserAbort, false);
				this.wizardResult.Summary = SR.UserAbort;
				return;
			}
			ServiceManager.Output.OutputString("General", string.Format(CultureInfo.CurrentCulture, SourceControlSR.RepositoryInitializationDone, this.LinkModel.Link.RepositoryInfo.Name), false);
			this.wizardResult.Summary = string.Format(CultureInfo.CurrentCulture, SourceControlSR.LinkWizard_SuccessMsg, this.LinkModel.Link.Database, this.LinkModel.Link.RepositoryInfo.Name);
		}

		private void CompleteExecution()
		{
			bool flag = false;
			if (this.executionError != null)
			{
				// The state flags are ORed into the current state. ExecuteAgain resets the state
				// to Success, so flags from a previous run do not carry over.
				this.wizardResult.State = (this.wizardResult.State | WizardResultState.Error);
			}
			else
			{
				CancellationTokenSource cancellationTokenSource = this.cancellationSource;
				if ((cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested) || base.Aborted)
				{
					this.wizardResult.State = (this.wizardResult.State | WizardResultState.UserCanceled);
				}
				else
				{
					flag = true;
				}
			}
			this.ReportProgress(false);
			base.OnExecutionDone(new WizardExecutionDoneEventArgs(this.executionError, flag));
			// VersionControlException is shown only through the result page and output. Other
			// exceptions also go to the global handler.
			if (this.executionError != null && !(this.executionError is VersionControlException))
			{
				ServiceManager.HandleException(this, this.executionError);
			}
		}

		private void HandleExecutionError(Exception exception)
		{
			CancellationTokenSource cancellationTokenSource = this.cancellationSource;
			// A cancellation is not recorded as an error. This holds whether the exception is an
			// OperationCanceledException or any exception thrown after the user requested
			// cancellation. CompleteExecution then reports it as a user cancel rather than a
			// failure.
			if (exception != null && !(exception is OperationCanceledException) && (cancellationTokenSource == null || !cancellationTokenSource.IsCancellationRequested))
			{
				this.executionError = exception;
			}
			string sourceFolderPath = this.LinkModel.SourceFolderPath;
			try
			{
				// The source folder is deleted only when the repository has no local folder of its
				// own. This keeps an existing working copy from being removed after a failed or
				// canceled run.
				if (string.IsNullOrEmpty(this.LinkModel.RepositoryViewModel.RepositoryInfo.LocalFolder) && Directory.Exists(sourceFolderPath))
				{
					Directory.Delete(sourceFolderPath, true);
				}
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
			}
		}

		private void SaveLastLinkedRepository(string repositoryName)
		{
			RegistryKey registryKey = null;
			try
			{
				registryKey = Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + "Dialogs\\" + base.Name);
				if (registryKey != null)
				{
					registryKey.SetValue("LastLinkedRepository", repositoryName);
				}
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
		}

		private string LoadLastLinkedRepository()
		{
			RegistryKey registryKey = null;
			try
			{
				// CreateSubKey is used even for reading, so the key exists after the first load. A
				// missing or non-string value yields null instead of a name.
				registryKey = Registry.CurrentUser.CreateSubKey(ServiceManager.Shell.GetRegistryRoot() + "Dialogs\\" + base.Name);
				if (registryKey == null)
				{
					return string.Empty;
				}
				return registryKey.GetValue("LastLinkedRepository") as string;
			}
			catch (Exception ex)
			{
				Tracer.WriteException(ex);
				return string.Empty;
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
		}

		/// <summary>
		/// The leased client is released when this block exits, including on failure or
		/// cancellation. Static data links are loaded only after local initialization succeeds.
		/// </summary>
		private async Task InitializeRepositoryAsync(IRepositoryInfo repositoryInfo)
		{
			using (ILease<IVersionControlClient> handle = await this.Container.Resolve<IVersionControlClientManager>(new object[0]).LeaseClientAsync(repositoryInfo, false, this.cancellationSource.Token))
			{
				await handle.Value.InitializeLocalRepositoryAsync(this.cancellationSource.Token);
				this.LoadStaticDataLinks();
			}
		}

		private void LoadStaticDataLinks()
		{
			DatabaseToVersionControlLink link = this.LinkModel.Link;
			// Static data links are read from StaticData.xml in the source folder only for the
			// Forward workflow. Other workflows keep LinkedData unchanged.
			if (link.WorkflowType == DatabaseDevelopmentModelType.Forward)
			{
				link.LinkedData = StaticDataListSerializationModel.DeserializeLinkList(Path.Combine(link.SourceFolderPath, "StaticData.xml"), ServiceManager.GetContainer(link.ConnectionModel.Provider).Resolve<ISchemaObjectNameConverter>(new object[0]), false);
			}
		}
	}
}
