using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.UI;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using ToolTipTitleItem = DevExpress.Utils.ToolTipTitleItem;

namespace SourceControlOperations
{
	/// <summary>
	/// Controls a source-control document: picks the engine by workflow type, keeps the header
	/// panel filled and tracks whether an operation is running.
	/// </summary>
	internal class SourceControlDocumentController : IDisposable
	{
		private SourceControlActions.SourceControlDocument host;

		private SourceControlProgressPresenter taskListener;

		private SourceControlActions.QueuedOperationsManager sourceControl;

		private bool isBusy;

		private DocumentView view;

		internal SourceControlDocumentController(SourceControlActions.SourceControlDocument host, DocumentView view)
		{
			this.host = host;
			View = view;
			// Both workflows run on the built engine (the shared model's own engine YBha waits: its synchronizers are
			// defined nowhere).
			SourceControl = new LinkOperationsManager(IocContainer, Document);
			// The listener must be attached before SetErrorProvider hands the engine the host, so tasks
			// reported from then on have a receiver.
			taskListener = new SourceControlProgressPresenter(view.Progress, SourceControl);
			SourceControl.Listener = taskListener;
			SourceControl.SetErrorProvider(host);
			IDataConnectionSupport dataConnectionSupport = Document.Link.GetDataConnectionSupport();
			UpdateTopPanel(view.TopPanel, Document.Link, dataConnectionSupport);
			// The subscription lets the header be filled again once the connection opens, since a
			// closed connection gives less to show.
			dataConnectionSupport.StateChanged += OnConnectionStateChanged;
			view.AddView(SourceControlSR.ActivityViewCaption, 2707, typeof(ActivityView));
			// Busy stays set until the first refresh runs; the constructor never clears it itself.
			IsBusy = true;
			// The first refresh runs on a worker thread, which waits and then hands Refresh back
			// to the UI thread.
			Task.Factory.StartNew(RefreshDelayed);
		}

		public void Dispose()
		{
			// Unsubscribes here as well, because OnConnectionStateChanged only unsubscribes itself
			// when it fires.
			Document.Link.GetDataConnectionSupport().StateChanged -= OnConnectionStateChanged;
			// The engine is released before the host is cleared, and Document and IocContainer
			// read through the host, so nothing may use them after this.
			DisposeSourceControl();
			host = null;
		}

		/// <summary>
		/// Runs once: it unsubscribes on its first call whatever the state, so a later reopen does
		/// not update the header.
		/// </summary>
		private void OnConnectionStateChanged(object sender, EventArgs e)
		{
			IDataConnectionSupport dataConnectionSupport = Document.Link.GetDataConnectionSupport();
			dataConnectionSupport.StateChanged -= OnConnectionStateChanged;
			// The panel may already be closed by the time the connection opens, so a disposed
			// panel is left alone.
			if (dataConnectionSupport.IsOpen && !View.TopPanel.IsDisposed)
			{
				UpdateTopPanel(View.TopPanel, Document.Link, dataConnectionSupport);
			}
		}

		public IIocContainer IocContainer
		{
			get
			{
				return host.GetIocContainer();
			}
		}

		public LinkWizardModel Document
		{
			get
			{
				return host.GetModel();
			}
		}

		public SourceControlActions.QueuedOperationsManager SourceControl
		{
			get
			{
				return sourceControl;
			}
			private set
			{
				sourceControl = value;
			}
		}

		public bool IsBusy
		{
			get
			{
				return isBusy;
			}
			private set
			{
				isBusy = value;
			}
		}

		private DocumentView View
		{
			get
			{
				return view;
			}
			set
			{
				view = value;
			}
		}

		public void UpdateImages()
		{
			View.TopPanel.SourceImage = ServiceManager.Images.GetImage((Document.Link.WorkflowType == DatabaseDevelopmentModelType.Dedicated) ? 2715 : 2714, 32, 32);
			View.TopPanel.TargetImage = ServiceManager.Images.GetImage(1821, 32, 32);
		}

		/// <summary>
		/// Detaches the listener and host before Dispose, so the engine holds no references back
		/// into this controller. A second call does nothing because the field is cleared.
		/// </summary>
		private void DisposeSourceControl()
		{
			if (SourceControl != null)
			{
				SourceControl.Listener = null;
				SourceControl.SetErrorProvider(null);
				SourceControl.Dispose();
				SourceControl = null;
			}
		}

		internal void ShowOptions()
		{
			// The license is checked before the dialog is shown.
			if (ServiceManager.Shell.ProductInfo is ILicenseInfo licenseInfo)
			{
				licenseInfo.ValidateLicense(true);
			}
			// The form edits Document.Options directly, and the result is passed on to the service
			// after it closes, whatever way it closed.
			using (SourceControlDocumentOptionsForm sourceControlDocumentOptionsForm = new SourceControlDocumentOptionsForm())
			{
				sourceControlDocumentOptionsForm.Options = Document.Options;
				sourceControlDocumentOptionsForm.ShowDialog();
			}
			((SourceControlActions.SourceControlService)ServiceManager.Container.Resolve<ISourceControlService>()).SaveLinkOptions(Document.Link.Id, Document.Options);
		}

		/// <summary>
		/// The flag is passed both to the task listener and to the view.
		/// </summary>
		internal void BeginOperation(bool value)
		{
			IsBusy = true;
			taskListener.SetShowOkWhenFinished(value);
			View.StartWaiting(value);
		}

		/// <summary>
		/// Refreshes only when both listener checks pass, so an operation that ends by another path
		/// leaves the view as it is.
		/// </summary>
		internal void EndOperation()
		{
			IsBusy = false;
			View.StopWaiting();
			if (taskListener.GetShowOkWhenFinished() && taskListener.AreAllTasksCompleted())
			{
				Refresh();
			}
		}

		internal void Refresh()
		{
			View.RefreshView();
			IDataConnectionSupport connection = Document.Link.GetDataConnectionSupport();
			UpdateTopPanel(View.TopPanel, Document.Link, connection);
		}

		/// <summary>
		/// This is async void, so every failure, including those after an await, must be caught
		/// here; an uncaught one would not reach any caller.
		/// </summary>
		private async void UpdateTopPanel(Devart.SytaTor.SourceControl.Views.DocumentTopPanel panel, IDatabaseToVersionControlLink link, IDataConnectionSupport connection)
		{
			try
			{
				// Uses the name of the matching saved connection, and the connection's default
				// name when there is none.
				panel.SourceLine1 = ServiceManager.GetService<IDataConnectionService>().GetConnections().FirstOrDefault((IDataConnection c) => c.ConnectionSupport.DataConnectionModel.Id == link.ConnectionModel.Id)?.Name ?? connection.GetDefaultName();
				panel.SourceLine2 = link.Database;
				Guid categoryId = CategoryHelper.Instances[link.ConnectionModel.Provider].GetCategoryId(connection.ServerIdentity, link.Database, returnDefaultCategory: false);
				// An empty id means the database has no category, so the category image is left as
				// it is.
				if (categoryId != Guid.Empty)
				{
					panel.CategoryImage = UiUtils.GetCategoryImage(categoryId);
				}
				panel.TargetLine1 = VersionControlUtils.GetVersionControlTypeDisplayName(link.RepositoryInfo.VersionControl);
				IVersionControlPath path = VersionControlFactory.CreatePath(link.RepositoryInfo, link.SourceFolderPath);
				string serverPath = path.TranslatePath(null, RepositoryPathType.Server);
				// Falls back to the UNC form when the server path is null or empty.
				string folderPath = (string.IsNullOrEmpty(serverPath) ? path.TranslatePath(null, RepositoryPathType.Unc) : serverPath);
				string branch = null;
				using (IVersionControlClient vcClient = VersionControlFactory.CreateClient(link.RepositoryInfo))
				{
					// Only clients that support branches are connected; for the rest branch stays
					// null and the folder path is shown instead.
					if (vcClient is IBranchSupportedClient client)
					{
						await vcClient.ConnectAsync(System.Threading.CancellationToken.None);
						branch = await client.GetBranchAsync();
					}
				}
				// The panel may be closed while the awaits above run, so it is checked again
				// before any UI update.
				if (!panel.IsDisposed)
				{
					panel.TargetLine2 = branch ?? folderPath;
					UpdateImages();
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append(SourceControlSR.TopPanelToolTipDevelopmentModel).Append((link.WorkflowType == DatabaseDevelopmentModelType.Dedicated) ? SourceControlSR.Dedicated : SourceControlSR.Shared).AppendLine();
					stringBuilder.Append(CompareSR.TooltipProviderServer).Append(connection.GetDefaultName()).AppendLine();
					stringBuilder.Append(CompareSR.TooltipProviderVersion).Append(connection.ServerInformation.ServerVersion).AppendLine();
					stringBuilder.Append(CompareSR.TooltipProviderDatabase).Append(link.Database).AppendLine();
					// The category line is added only when a category provider is registered, a
					// live connection exists and the id is not empty.
					if (IocContainer.IsRegistered<ICategoryProvider>() && connection.DataConnection != null && categoryId != Guid.Empty)
					{
						ICategory category = IocContainer.Resolve<ICategoryProvider>().GetCategory(categoryId);
						if (category != null)
						{
							stringBuilder.Append(CompareSR.TooltipProviderCategory).Append(category.Name);
						}
					}
					SuperToolTip superToolTip = new SuperToolTip();
					ToolTipTitleItem toolTipTitleItem = new ToolTipTitleItem();
					ToolTipItem toolTipItem = new ToolTipItem();
					superToolTip.AllowHtmlText = DefaultBoolean.False;
					superToolTip.MaxWidth = 500;
					toolTipTitleItem.Text = SourceControlSR.TopPanelToolTipTitle;
					toolTipItem.Appearance.Image = panel.SourceImage;
					toolTipItem.Appearance.Options.UseImage = true;
					toolTipItem.LeftIndent = 6;
					toolTipItem.Text = stringBuilder.ToString();
					superToolTip.Items.Add(toolTipTitleItem);
					superToolTip.Items.Add(toolTipItem);
					panel.SourceSuperTip = superToolTip;
					// The same builder is cleared and reused for the target tooltip.
					stringBuilder.Length = 0;
					stringBuilder.Append(SourceControlSR.TopPanelToolTipDevelopmentModel).Append((link.WorkflowType == DatabaseDevelopmentModelType.Dedicated) ? SourceControlSR.Dedicated : SourceControlSR.Shared).AppendLine();
					stringBuilder.Append(SourceControlSR.TopPanelToolTipVcType).Append(panel.TargetLine1).AppendLine();
					stringBuilder.Append(SourceControlSR.TopPanelToolTipVcFolder).Append(folderPath)
						.AppendLine();
					// The branch line is left out when there is no branch.
					if (!string.IsNullOrEmpty(branch))
					{
						stringBuilder.Append(SourceControlSR.TopPanelToolTipVcBranch).Append(branch).AppendLine();
					}
					stringBuilder.Append(SourceControlSR.TopPanelToolTipRepositoryName).Append(link.RepositoryInfo.Name)
						.AppendLine();
					superToolTip = new SuperToolTip();
					toolTipTitleItem = new ToolTipTitleItem();
					toolTipItem = new ToolTipItem();
					superToolTip.AllowHtmlText = DefaultBoolean.False;
					superToolTip.MaxWidth = 500;
					toolTipTitleItem.Text = SourceControlSR.TopPanelToolTipTitle;
					toolTipItem.Appearance.Image = panel.TargetImage;
					toolTipItem.Appearance.Options.UseImage = true;
					toolTipItem.LeftIndent = 6;
					toolTipItem.Text = stringBuilder.ToString();
					superToolTip.Items.Add(toolTipTitleItem);
					superToolTip.Items.Add(toolTipItem);
					panel.TargetSuperTip = superToolTip;
				}
			}
			catch (Exception ex)
			{
				ServiceManager.HandleException(this, ex);
			}
		}

		/// <summary>
		/// The 500 ms delay runs off the UI thread, and BeginInvoke moves Refresh back onto it
		/// without waiting.
		/// </summary>
		private void RefreshDelayed()
		{
			System.Threading.Thread.Sleep(500);
			ServiceManager.SyncInvoke.BeginInvoke(new Action(() =>
			{
				IsBusy = false;
				Refresh();
			}), null);
		}
	}
}
