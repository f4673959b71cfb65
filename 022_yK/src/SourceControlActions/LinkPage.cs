/*
 * Wizard page that links a database to a source control repository. The user picks a connection, a
 * database, a repository and a development model. The page mirrors these into the wizard's
 * LinkModel through bindings and property-changed handlers, and gates continuing through
 * CanContinue. On leaving, BeforeLeavePageAsync connects to the chosen repository and tests it,
 * offering to create the repository folder when the test fails. In the constructor, layout, texts
 * and images come first, then the presenter and model handlers, then the initial connection, and
 * only then the connection handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SourceControl;
using Devart.SytaTor.UI.Interfaces;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.Windows.Forms.XtraEditors;
namespace SourceControlActions
{
	internal class LinkPage : WizardPage
	{
		private TableLayoutPanel tlpLayout;

		private GroupControl gbModel;

		private TableLayoutPanel tlpModel;

		private PictureBox pbDedicated;

		private PictureBox pbShared;

		private CheckEdit rbDedicated;

		private CheckEdit rbShared;

		private LabelControl lbDedicatedDescription;

		private LabelControl lbSharedDescription;

		/// <summary>
		/// The owning wizard, cast once in the constructor and used by every handler to reach
		/// LinkModel.
		/// </summary>
		private LinkWizard linkWizard;

		private ImageComboBoxWithActiveItem versionControlSelectorControl;

		private VersionControlSelectorPresenter versionControlSelectorPresenter;

		private TableLayoutPanel tlpLinkPanel;

		private LabelControl lbConnection;

		private ConnectionComboBox cbConnection;

		private LabelControl lbDatabase;

		private DatabaseComboBox cbDatabase;

		private LabelControl lbSourceControlRepository;

		private LabelControl lbVersionControlType;

		private TextEdit edVersionControlType;

		private PictureBox pbSource;

		private PictureBox pbLink;

		private PictureBox pbTarget;

		public LinkPage(IWizard owner) : base(owner)
		{
			InitializeComponent();
			LocalizeComponent();
			InitializeImages();
			// The owner must be a LinkWizard; any other wizard makes this cast throw
			// InvalidCastException.
			linkWizard = (LinkWizard)owner;
			// The database list stays empty and disabled until a connection exists; if the wizard
			// already carries one, the presenter is set up with system databases hidden.
			cbDatabase.ConnectionSupport = null;
			((RepositoryItemTextEdit)((ImageComboBoxWithActiveItem)cbDatabase).Properties).NullValuePrompt = VersionControlSR.SelectDatabaseToLink;
			((RepositoryItemTextEdit)((ImageComboBoxWithActiveItem)cbDatabase).Properties).NullValuePromptShowForEmptyValue = true;
			cbDatabase.Enabled = false;
			// The presenter fills the repository box from the model's repository manager and
			// follows its current repository.
			versionControlSelectorPresenter = new VersionControlSelectorPresenter(versionControlSelectorControl);
			versionControlSelectorPresenter.ViewModel = linkWizard.LinkModel.GetRepositoryManager();
			((BindableBase)linkWizard.LinkModel.GetRepositoryManager()).PropertyChanged += OnSelectorViewModelPropertyChanged;
			((BindableBase)linkWizard.LinkModel).PropertyChanged += OnModelPropertyChanged;
			cbConnection.InitializeConnections();
			if (linkWizard.ConnectionSupport != null)
			{
				cbConnection.EditValue = linkWizard.ConnectionSupport;
				cbDatabase.Presenter = ServiceManager.GetContainer(linkWizard.ConnectionSupport.Provider).Resolve<IDatabaseComboBoxPresenter>(new object[0]);
				cbDatabase.Presenter.AllowSystemDatabases = false;
				cbDatabase.ConnectionSupport = linkWizard.ConnectionSupport;
				cbDatabase.Enabled = true;
			}
			// The handler is attached only after the initial connection is assigned, so that
			// assignment does not push a value back into the model.
			cbConnection.SelectedValueChanged += OnConnectionSelectedValueChanged;
			UpdateVersionControlType();
			// The label shows no mnemonic, so the & marker is stripped; e.g. "Source control
			// &system:" becomes "Source control system:".
			lbVersionControlType.Text = VersionControlSR.SourceControlSystem.Replace("&", "");
		}

		/// <summary>
		/// Handlers on the wizard model are removed here because the model can outlive this page
		/// and would otherwise keep it alive.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && linkWizard != null)
			{
				((BindableBase)linkWizard.LinkModel.GetRepositoryManager()).PropertyChanged -= OnSelectorViewModelPropertyChanged;
				((BindableBase)linkWizard.LinkModel).PropertyChanged -= OnModelPropertyChanged;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Continuing needs a selected repository, a chosen workflow value, a connection and a
		/// non-empty database name that the server does not report as a system database.
		/// </summary>
		protected override bool CanContinue
		{
			get
			{
				DatabaseLinkViewModel model = linkWizard.LinkModel;
				if (base.CanContinue && model.GetRepositoryManager().RepositoryViewModel != null)
				{
					if (model.GetWorkflowType().HasValue && model.Connection != null && !string.IsNullOrEmpty(model.Database))
					{
						// The result is cast to bool, so GetProperty must return a bool here. A
						// database the server flags as a system database keeps the page from
						// continuing.
						return !(bool)model.Connection.ServerInformation.GetProperty("IsSystemDatabase", model.Database);
					}
				}
				return false;
			}
			set
			{
				// The setter only stores into the base; the getter still combines that value with
				// the model checks.
				base.CanContinue = value;
			}
		}

		/// <summary>
		/// Bindings are cleared before being added so a repeated first-time load does not add a
		/// second binding to the same property.
		/// </summary>
		protected override void LoadStateInternal(bool firstTime)
		{
			if (firstTime)
			{
				rbShared.DataBindings.Clear();
				// OnPropertyChanged updates push each radio or database change into the model at
				// once, not on validation.
				rbShared.DataBindings.Add("Checked", linkWizard.LinkModel, "SharedWorkflow", false, DataSourceUpdateMode.OnPropertyChanged);
				rbDedicated.DataBindings.Clear();
				rbDedicated.DataBindings.Add("Checked", linkWizard.LinkModel, "DedicatedWorkflow", false, DataSourceUpdateMode.OnPropertyChanged);
				cbDatabase.DataBindings.Clear();
				cbDatabase.DataBindings.Add("Text", linkWizard.LinkModel, "Database", false, DataSourceUpdateMode.OnPropertyChanged);
			}
			base.LoadStateInternal(firstTime);
			// Buttons are refreshed after the base load so they reflect the values just bound.
			UpdateButtons();
		}

		public override async Task BeforeLeavePageAsync(CancellationToken cancellationToken)
		{
			// Any exception from linking, including a rethrown connection error, propagates to the
			// caller.
			IRepositoryInfo repositoryInfo = linkWizard.LinkModel.RepositoryViewModel.RepositoryInfo;
			await LinkRepositoryAsync(repositoryInfo, ((Wizard)linkWizard).Window, cancellationToken);
		}

		/// <summary>
		/// The client is created per call and always disposed in the finally block, whether linking
		/// succeeds, fails or is cancelled.
		/// </summary>
		private async Task LinkRepositoryAsync(IRepositoryInfo repositoryInfo, IWin32Window window, CancellationToken cancellation)
		{
			IVersionControlClient client = VersionControlFactory.CreateClient(repositoryInfo);
			try
			{
				// Only VersionControlException is captured. Any other exception, including the
				// OperationCanceledException from the cancellation check, skips the folder prompt
				// and propagates.
				VersionControlException connectionError = null;
				try
				{
					await client.ConnectAsync(cancellation);
					// Cancellation is checked after connecting so that no usage event is recorded
					// for a cancelled link.
					cancellation.ThrowIfCancellationRequested();
					IAnalyticsService analytics = ServiceManager.Analytics;
					// Usage is tracked only when an analytics service is registered.
					if (analytics != null)
					{
						string eventName = "SourceControl.Link";
						string versionControlName = VersionControlUtils.GetVersionControlTypeDisplayName(repositoryInfo.VersionControl);
						string serverVersion = null;
						if (repositoryInfo.VersionControl == VersionControlType.TFS)
						{
							// Only TFS clients report a server version; for other types the
							// tracked version is null.
							serverVersion = ((ITfsClient)client).ServerVersion.ToString();
						}
						analytics.Track(eventName, new { VersionControl = versionControlName, ServerVersion = serverVersion });
					}
					// If the client set IsConnected while connecting, the base test returns
					// without connecting again. The cast needs a client derived from
					// VersionControlClientBase.
					await ((VersionControlClientBase)client).TestConnectionAsync(cancellation);
				}
				catch (VersionControlException ex)
				{
					connectionError = ex;
				}
				// A connection or test failure is rethrown only when no folder was created; if the
				// user creates the folder, the error is dropped and leaving the page proceeds.
				if (connectionError != null && !await PromptCreateDatabaseFolderAsync(client, window))
				{
					// ExceptionDispatchInfo keeps the original stack trace of the captured error
					// rather than starting a new one here.
					ExceptionDispatchInfo.Capture(connectionError).Throw();
				}
			}
			finally
			{
				((IDisposable)client).Dispose();
			}
		}

		/// <summary>
		/// Offers to create the configured remote folder after a failed connection test. Returns
		/// true only when the user confirms the create dialog with OK; false when the client type
		/// cannot create folders, the folder already exists or the existence check itself throws a
		/// version control error.
		/// </summary>
		private static async Task<bool> PromptCreateDatabaseFolderAsync(IVersionControlClient client, IWin32Window window)
		{
			// Kinds that cannot create folders return at once, so the captured error is rethrown.
			if (!VersionControlUtils.IsCreateFolderSupportedByClient(client.RepositoryInfo.VersionControl))
			{
				return false;
			}
			// The original remote folder is kept both for the existence check and for the restore
			// in the finally block.
			string remoteFolder = client.RepositoryInfo.RemoteFolder;
			// For TFS and TFS Online the remote folder is cleared on the shared RepositoryInfo so
			// the client can reach the server without the missing folder; the finally block always
			// restores the original value, even on return or exception.
			if (client.RepositoryInfo.VersionControl == VersionControlType.TFSOnline || client.RepositoryInfo.VersionControl == VersionControlType.TFS)
			{
				client.RepositoryInfo.RemoteFolder = null;
			}
			try
			{
				try
				{
					// The check gets an uncancellable default token, so the page's cancellation
					// does not stop it.
					if (await VersionControlUtils.CheckRepositoryFolderExists(client, remoteFolder, default(CancellationToken)))
					{
						return false;
					}
				}
				catch (VersionControlException)
				{
					return false;
				}
				// A null localFolder makes the path helper use the repository's own local folder.
				IVersionControlPath path = VersionControlFactory.CreatePath(client.RepositoryInfo, null);
				// The last path segment becomes the new folder name and the rest the parent, e.g.
				// "a/b/db" gives parent "a/b" and name "db" (separators depend on the path
				// implementation).
				IList<string> parts = path.SplitPath(remoteFolder);
				// SplitPath must return at least one segment; with none, the index is -1 and the
				// access throws.
				string folderName = parts[parts.Count - 1];
				parts.RemoveAt(parts.Count - 1);
				// default(RepositoryPathType) is Local, so the parent segments are joined as a
				// local path.
				string parentFolder = path.CombinePaths(parts, default(RepositoryPathType));
				// CreateFolderForm creates a folder only for a WorkingFolder repository. For other
				// kinds its OK shows a message and the dialog stays open, so only Cancel closes it
				// and false is returned.
				using (CreateFolderForm form = new CreateFolderForm(client.RepositoryInfo, parentFolder, folderName, VersionControlSR.PromptCreateDatabaseFolder_Comment))
				{
					return form.ShowDialog(window) == DialogResult.OK;
				}
			}
			finally
			{
				client.RepositoryInfo.RemoteFolder = remoteFolder;
			}
		}

		private void InitializeImages()
		{
			pbSource.Image = ServiceManager.Images.GetImage(1006, 32, 32);
			pbLink.Image = ServiceManager.Images.GetImage(2701, 32, 32);
			pbTarget.Image = ServiceManager.Images.GetImage(1821, 32, 32);
			PictureBox[] array = new PictureBox[3]
			{
				pbSource,
				pbLink,
				pbTarget
			};
			// Each icon box is narrowed to its image width so the three link icons sit next to
			// each other.
			foreach (PictureBox pictureBox in array)
			{
				pictureBox.Width = pictureBox.Image.Width;
			}
			// The model icons are requested at 32 by 32 and centred in their 64 by 64 boxes.
			pbDedicated.Image = ServiceManager.Images.GetImage(2723, 32, 32);
			pbShared.Image = ServiceManager.Images.GetImage(2724, 32, 32);
		}

		private void UpdateVersionControlType()
		{
			// With no repository chosen the type box is emptied. It is refreshed from the
			// constructor and on every RepositoryViewModel change.
			if (linkWizard.LinkModel.RepositoryViewModel != null)
			{
				edVersionControlType.Text = VersionControlUtils.GetVersionControlTypeNameFromRepositoryInfo(linkWizard.LinkModel.RepositoryViewModel.RepositoryInfo);
			}
			else
			{
				edVersionControlType.Text = string.Empty;
			}
		}

		/// <summary>
		/// Builds the layout. An outer single-column table holds the link panel and the model
		/// group. The link panel has five columns: connection and database stacked in the first,
		/// the three icons spanning all four rows in the middle three, and the repository and its
		/// type in the last, with the two outer columns sharing spare width 50/50. It wires the
		/// repository box's ActiveItemPressed and ButtonPressed events and both radios'
		/// CheckedChanged. The radios share RadioGroupIndex 1, and Dedicated starts checked.
		/// LocalizeComponent replaces the literal texts set here.
		/// </summary>
		private void InitializeComponent()
		{
			tlpLayout = new TableLayoutPanel();
			tlpLinkPanel = new TableLayoutPanel();
			lbConnection = new LabelControl();
			cbConnection = new ConnectionComboBox();
			lbDatabase = new LabelControl();
			cbDatabase = new DatabaseComboBox();
			lbSourceControlRepository = new LabelControl();
			versionControlSelectorControl = new ImageComboBoxWithActiveItem();
			lbVersionControlType = new LabelControl();
			edVersionControlType = new TextEdit();
			pbSource = new PictureBox();
			pbLink = new PictureBox();
			pbTarget = new PictureBox();
			gbModel = new GroupControl();
			tlpModel = new TableLayoutPanel();
			pbDedicated = new PictureBox();
			pbShared = new PictureBox();
			rbDedicated = new CheckEdit();
			rbShared = new CheckEdit();
			lbDedicatedDescription = new LabelControl();
			lbSharedDescription = new LabelControl();
			tlpLayout.SuspendLayout();
			tlpLinkPanel.SuspendLayout();
			((ISupportInitialize)cbConnection.Properties).BeginInit();
			((ISupportInitialize)((ImageComboBoxWithActiveItem)cbDatabase).Properties).BeginInit();
			((ISupportInitialize)versionControlSelectorControl.Properties).BeginInit();
			((ISupportInitialize)pbSource).BeginInit();
			((ISupportInitialize)pbLink).BeginInit();
			((ISupportInitialize)pbTarget).BeginInit();
			((ISupportInitialize)gbModel).BeginInit();
			gbModel.SuspendLayout();
			tlpModel.SuspendLayout();
			((ISupportInitialize)pbDedicated).BeginInit();
			((ISupportInitialize)pbShared).BeginInit();
			((ISupportInitialize)rbDedicated.Properties).BeginInit();
			((ISupportInitialize)rbShared.Properties).BeginInit();
			SuspendLayout();
			tlpLayout.ColumnCount = 1;
			tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpLayout.Controls.Add(tlpLinkPanel, 0, 0);
			tlpLayout.Controls.Add(gbModel, 0, 1);
			tlpLayout.Dock = DockStyle.Fill;
			tlpLayout.Location = new Point(8, 8);
			tlpLayout.Name = "tlpLayout";
			tlpLayout.RowCount = 3;
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.RowStyles.Add(new RowStyle());
			tlpLayout.Size = new Size(488, 379);
			tlpLayout.TabIndex = 8;
			tlpLinkPanel.AutoSize = true;
			tlpLinkPanel.ColumnCount = 5;
			tlpLinkPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
			tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
			tlpLinkPanel.ColumnStyles.Add(new ColumnStyle());
			tlpLinkPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tlpLinkPanel.Controls.Add(lbConnection, 0, 0);
			tlpLinkPanel.Controls.Add(cbConnection, 0, 1);
			tlpLinkPanel.Controls.Add(lbDatabase, 0, 2);
			tlpLinkPanel.Controls.Add(cbDatabase, 0, 3);
			tlpLinkPanel.Controls.Add(lbSourceControlRepository, 4, 0);
			tlpLinkPanel.Controls.Add(versionControlSelectorControl, 4, 1);
			tlpLinkPanel.Controls.Add(lbVersionControlType, 4, 2);
			tlpLinkPanel.Controls.Add(edVersionControlType, 4, 3);
			tlpLinkPanel.Controls.Add(pbSource, 1, 0);
			tlpLinkPanel.Controls.Add(pbLink, 2, 0);
			tlpLinkPanel.Controls.Add(pbTarget, 3, 0);
			tlpLinkPanel.Dock = DockStyle.Fill;
			tlpLinkPanel.Location = new Point(3, 3);
			tlpLinkPanel.Name = "tlpLinkPanel";
			tlpLinkPanel.RowCount = 4;
			tlpLinkPanel.RowStyles.Add(new RowStyle());
			tlpLinkPanel.RowStyles.Add(new RowStyle());
			tlpLinkPanel.RowStyles.Add(new RowStyle());
			tlpLinkPanel.RowStyles.Add(new RowStyle());
			tlpLinkPanel.Size = new Size(482, 88);
			tlpLinkPanel.TabIndex = 0;
			lbConnection.Location = new Point(0, 0);
			lbConnection.Margin = new Padding(0);
			lbConnection.Name = "lbConnection";
			lbConnection.Size = new Size(58, 13);
			lbConnection.TabIndex = 0;
			lbConnection.Text = "&Connection:";
			((ImageComboBoxWithActiveItem)cbConnection).CanBeEmpty = false;
			((ImageComboBoxWithActiveItem)cbConnection).ClearOnActiveItem = true;
			cbConnection.Dock = DockStyle.Fill;
			((ImageComboBoxWithActiveItem)cbConnection).Initialized = false;
			cbConnection.Location = new Point(0, 17);
			cbConnection.Margin = new Padding(0, 4, 0, 0);
			cbConnection.Name = "cbConnection";
			((RepositoryItemButtonEdit)cbConnection.Properties).Buttons.AddRange(new EditorButton[1]
			{
				new EditorButton(unchecked((ButtonPredefines)(-5)))
			});
			cbConnection.Provider = Constants.MySqlProviderId;
			cbConnection.Size = new Size(177, 20);
			cbConnection.TabIndex = 1;
			((ImageComboBoxWithActiveItem)cbConnection).UseBinding = true;
			lbDatabase.Location = new Point(0, 45);
			lbDatabase.Margin = new Padding(0, 8, 0, 0);
			lbDatabase.Name = "lbDatabase";
			lbDatabase.Size = new Size(50, 13);
			lbDatabase.TabIndex = 2;
			lbDatabase.Text = "D&atabase:";
			((ImageComboBoxWithActiveItem)cbDatabase).CanBeEmpty = true;
			((ImageComboBoxWithActiveItem)cbDatabase).ClearOnActiveItem = true;
			cbDatabase.Dock = DockStyle.Fill;
			((ImageComboBoxWithActiveItem)cbDatabase).Initialized = false;
			cbDatabase.Location = new Point(0, 62);
			cbDatabase.Margin = new Padding(0, 4, 0, 0);
			cbDatabase.Name = "cbDatabase";
			((RepositoryItemButtonEdit)((ImageComboBoxWithActiveItem)cbDatabase).Properties).Buttons.AddRange(new EditorButton[1]
			{
				new EditorButton(unchecked((ButtonPredefines)(-5)))
			});
			((RepositoryItemButtonEdit)((ImageComboBoxWithActiveItem)cbDatabase).Properties).TextEditStyle = TextEditStyles.HideTextEditor;
			cbDatabase.Size = new Size(177, 20);
			cbDatabase.TabIndex = 3;
			((ImageComboBoxWithActiveItem)cbDatabase).UseBinding = true;
			lbSourceControlRepository.Location = new Point(305, 0);
			lbSourceControlRepository.Margin = new Padding(0);
			lbSourceControlRepository.Name = "lbSourceControlRepository";
			lbSourceControlRepository.Size = new Size(125, 13);
			lbSourceControlRepository.TabIndex = 4;
			lbSourceControlRepository.Text = "Source control &repository:";
			versionControlSelectorControl.CanBeEmpty = false;
			versionControlSelectorControl.ClearOnActiveItem = true;
			versionControlSelectorControl.Dock = DockStyle.Fill;
			versionControlSelectorControl.Initialized = false;
			versionControlSelectorControl.Location = new Point(305, 17);
			versionControlSelectorControl.Margin = new Padding(0, 4, 0, 0);
			versionControlSelectorControl.Name = "versionControlSelectorControl";
			((RepositoryItemButtonEdit)versionControlSelectorControl.Properties).Buttons.AddRange(new EditorButton[3]
			{
				new EditorButton(unchecked((ButtonPredefines)(-1))),
				new EditorButton((ButtonPredefines)4, SourceControlSR.CreateNewRepository),
				new EditorButton((ButtonPredefines)1, SourceControlSR.RepositoryProperties)
			});
			((RepositoryItemComboBox)versionControlSelectorControl.Properties).ShowToolTipForTrimmedText = DefaultBoolean.True;
			versionControlSelectorControl.Size = new Size(177, 20);
			versionControlSelectorControl.TabIndex = 5;
			versionControlSelectorControl.UseBinding = true;
			versionControlSelectorControl.ActiveItemPressed += OnRepositoryActiveItemPressed;
			versionControlSelectorControl.ButtonPressed += OnRepositoryButtonPressed;
			lbVersionControlType.Name = "lbVersionControlType";
			lbVersionControlType.Margin = new Padding(0, 8, 0, 0);
			lbVersionControlType.Size = new Size(125, 13);
			lbVersionControlType.TabIndex = 6;
			edVersionControlType.Name = "edVersionControlType";
			edVersionControlType.Dock = DockStyle.Fill;
			edVersionControlType.Enabled = false;
			edVersionControlType.Dock = DockStyle.Fill;
			edVersionControlType.Margin = new Padding(0, 4, 0, 0);
			edVersionControlType.TabIndex = 7;
			pbSource.Dock = DockStyle.Left;
			pbSource.Location = new Point(177, 0);
			pbSource.Margin = new Padding(0);
			pbSource.Name = "pbSource";
			tlpLinkPanel.SetRowSpan(pbSource, 4);
			pbSource.Size = new Size(40, 88);
			pbSource.SizeMode = PictureBoxSizeMode.CenterImage;
			pbSource.TabIndex = 5;
			pbSource.TabStop = false;
			pbLink.Dock = DockStyle.Left;
			pbLink.Location = new Point(217, 0);
			pbLink.Margin = new Padding(0);
			pbLink.Name = "pbLink";
			tlpLinkPanel.SetRowSpan(pbLink, 4);
			pbLink.Size = new Size(40, 88);
			pbLink.SizeMode = PictureBoxSizeMode.CenterImage;
			pbLink.TabIndex = 6;
			pbLink.TabStop = false;
			pbTarget.Dock = DockStyle.Left;
			pbTarget.Location = new Point(257, 0);
			pbTarget.Margin = new Padding(0, 0, 8, 0);
			pbTarget.Name = "pbTarget";
			tlpLinkPanel.SetRowSpan(pbTarget, 4);
			pbTarget.Size = new Size(40, 88);
			pbTarget.SizeMode = PictureBoxSizeMode.CenterImage;
			pbTarget.TabIndex = 7;
			pbTarget.TabStop = false;
			gbModel.AutoSize = true;
			gbModel.Controls.Add(tlpModel);
			gbModel.Dock = DockStyle.Fill;
			gbModel.Location = new Point(0, 102);
			gbModel.Margin = new Padding(0, 8, 0, 0);
			gbModel.Name = "gbModel";
			gbModel.Padding = new Padding(8);
			gbModel.Size = new Size(488, 167);
			gbModel.TabIndex = 6;
			gbModel.AppearanceCaption.TextOptions.HotkeyPrefix = HKeyPrefix.Show;
			gbModel.AppearanceCaption.Options.UseTextOptions = true;
			gbModel.Text = "Database development model";
			tlpModel.AutoSize = true;
			tlpModel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tlpModel.ColumnCount = 2;
			tlpModel.ColumnStyles.Add(new ColumnStyle());
			tlpModel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpModel.Controls.Add(pbDedicated, 0, 0);
			tlpModel.Controls.Add(pbShared, 0, 2);
			tlpModel.Controls.Add(rbDedicated, 1, 0);
			tlpModel.Controls.Add(rbShared, 1, 2);
			tlpModel.Controls.Add(lbDedicatedDescription, 1, 1);
			tlpModel.Controls.Add(lbSharedDescription, 1, 3);
			tlpModel.Dock = DockStyle.Fill;
			tlpModel.Location = new Point(10, 29);
			tlpModel.Name = "tlpModel";
			tlpModel.RowCount = 4;
			tlpModel.RowStyles.Add(new RowStyle());
			tlpModel.RowStyles.Add(new RowStyle());
			tlpModel.RowStyles.Add(new RowStyle());
			tlpModel.RowStyles.Add(new RowStyle());
			tlpModel.Size = new Size(468, 128);
			tlpModel.TabIndex = 0;
			pbDedicated.Location = new Point(0, 0);
			pbDedicated.Margin = new Padding(0);
			pbDedicated.Name = "pbDedicated";
			tlpModel.SetRowSpan(pbDedicated, 2);
			pbDedicated.Size = new Size(64, 64);
			pbDedicated.SizeMode = PictureBoxSizeMode.CenterImage;
			pbDedicated.TabIndex = 0;
			pbDedicated.TabStop = false;
			pbShared.Location = new Point(0, 64);
			pbShared.Margin = new Padding(0);
			pbShared.Name = "pbShared";
			tlpModel.SetRowSpan(pbShared, 2);
			pbShared.Size = new Size(64, 64);
			pbShared.SizeMode = PictureBoxSizeMode.CenterImage;
			pbShared.TabIndex = 1;
			pbShared.TabStop = false;
			rbDedicated.Anchor = AnchorStyles.Left;
			((BaseEdit)rbDedicated).EditValue = true;
			rbDedicated.Location = new Point(68, 8);
			rbDedicated.Margin = new Padding(4, 8, 0, 0);
			rbDedicated.Name = "rbDedicated";
			((BaseRepositoryItemCheckEdit)rbDedicated.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbDedicated.Properties).Caption = "&Dedicated";
			rbDedicated.Properties.CheckStyle = CheckStyles.Radio;
			rbDedicated.Properties.RadioGroupIndex = 1;
			rbDedicated.Size = new Size(70, 19);
			rbDedicated.TabIndex = 2;
			rbDedicated.CheckedChanged += OnWorkflowCheckedChanged;
			rbShared.Anchor = AnchorStyles.Left;
			rbShared.Location = new Point(68, 72);
			rbShared.Margin = new Padding(4, 8, 0, 0);
			rbShared.Name = "rbShared";
			((BaseRepositoryItemCheckEdit)rbShared.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbShared.Properties).Caption = "&Shared";
			rbShared.Properties.CheckStyle = CheckStyles.Radio;
			rbShared.Properties.RadioGroupIndex = 1;
			rbShared.Size = new Size(56, 19);
			rbShared.TabIndex = 3;
			((BaseEdit)rbShared).TabStop = false;
			rbShared.CheckedChanged += OnWorkflowCheckedChanged;
			((AppearanceObject)lbDedicatedDescription.Appearance).TextOptions.Trimming = Trimming.EllipsisCharacter;
			lbDedicatedDescription.Location = new Point(72, 35);
			lbDedicatedDescription.Margin = new Padding(8);
			lbDedicatedDescription.Name = "lbDedicatedDescription";
			lbDedicatedDescription.Size = new Size(286, 13);
			lbDedicatedDescription.TabIndex = 4;
			lbDedicatedDescription.Text = "Each developer will work on their own copy of the database";
			((AppearanceObject)lbSharedDescription.Appearance).TextOptions.Trimming = Trimming.EllipsisCharacter;
			lbSharedDescription.Location = new Point(72, 99);
			lbSharedDescription.Margin = new Padding(8);
			lbSharedDescription.Name = "lbSharedDescription";
			lbSharedDescription.Size = new Size(248, 13);
			lbSharedDescription.TabIndex = 5;
			lbSharedDescription.Text = "All developers will work on a single shared database";
			Controls.Add(tlpLayout);
			Location = new Point(0, 0);
			Name = "LinkPage";
			Padding = new Padding(8);
			Size = new Size(504, 395);
			tlpLayout.ResumeLayout(false);
			tlpLayout.PerformLayout();
			tlpLinkPanel.ResumeLayout(false);
			tlpLinkPanel.PerformLayout();
			((ISupportInitialize)cbConnection.Properties).EndInit();
			((ISupportInitialize)((ImageComboBoxWithActiveItem)cbDatabase).Properties).EndInit();
			((ISupportInitialize)versionControlSelectorControl.Properties).EndInit();
			((ISupportInitialize)pbSource).EndInit();
			((ISupportInitialize)pbLink).EndInit();
			((ISupportInitialize)pbTarget).EndInit();
			((ISupportInitialize)gbModel).EndInit();
			gbModel.ResumeLayout(false);
			gbModel.PerformLayout();
			tlpModel.ResumeLayout(false);
			tlpModel.PerformLayout();
			((ISupportInitialize)pbDedicated).EndInit();
			((ISupportInitialize)pbShared).EndInit();
			((ISupportInitialize)rbDedicated.Properties).EndInit();
			((ISupportInitialize)rbShared.Properties).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Runs right after InitializeComponent and overwrites its literal captions with resource
		/// texts; the version control type label is set in the constructor instead.
		/// </summary>
		private void LocalizeComponent()
		{
			gbModel.Text = SourceControlRes.LinkPage_gbModel_Text;
			((BaseRepositoryItemCheckEdit)rbDedicated.Properties).Caption = SourceControlRes.LinkPage_rbDedicated_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbShared.Properties).Caption = SourceControlRes.LinkPage_rbShared_Properties_Caption;
			lbDedicatedDescription.Text = SourceControlRes.LinkPage_lbDedicatedDescription_Text;
			lbSharedDescription.Text = SourceControlRes.LinkPage_lbSharedDescription_Text;
			lbConnection.Text = SourceControlRes.LinkPage_lbConnection_Text;
			lbDatabase.Text = SourceControlRes.LinkPage_lbDatabase_Text;
			lbSourceControlRepository.Text = SourceControlRes.LinkPage_lbSourceControlRepository_Text;
		}

		private void OnSelectorViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A change of the current repository alters both CanContinue and the type shown.
			if (e.PropertyName == "RepositoryViewModel")
			{
				UpdateButtons();
				UpdateVersionControlType();
			}
		}

		private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Workflow and database changes only affect whether the page can continue.
			if (e.PropertyName == DatabaseLinkViewModel.SharedWorkflowPropertyName || e.PropertyName == DatabaseLinkViewModel.DedicatedWorkflowPropertyName || e.PropertyName == "Database")
			{
				UpdateButtons();
				return;
			}
			// The presenter is created only once, for the first connection that arrives; later
			// connections reuse it and only swap the connection support.
			if (e.PropertyName == "Connection")
			{
				IDataConnectionSupport connection = cbConnection.EditValue as IDataConnectionSupport;
				if (connection != null && cbDatabase.Presenter == null)
				{
					cbDatabase.Presenter = ServiceManager.GetContainer(connection.Provider).Resolve<IDatabaseComboBoxPresenter>(new object[0]);
					cbDatabase.Presenter.AllowSystemDatabases = false;
				}
				// The wizard and the database box get the same connection. It is null when
				// cleared, which also disables the database box.
				linkWizard.ConnectionSupport = cbDatabase.ConnectionSupport = connection;
				cbDatabase.Enabled = connection != null;
				UpdateButtons();
			}
		}

		private void OnRepositoryButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// Kind 1 is the button added with the RepositoryProperties caption and edits the
			// repository. Kind 4, added with CreateNewRepository, adds one. Any other button is
			// ignored.
			ButtonPredefines kind = e.Button.Kind;
			if (kind != (ButtonPredefines)1)
			{
				if (kind == (ButtonPredefines)4)
				{
					versionControlSelectorPresenter.NewRepository();
				}
			}
			else
			{
				versionControlSelectorPresenter.EditRepository();
			}
		}

		private void OnRepositoryActiveItemPressed(object sender, ActiveItemPressedEventArgs e)
		{
			versionControlSelectorPresenter.OnRepository_ActiveItemPressed();
		}

		/// <summary>
		/// If the model raises its Connection change, OnModelPropertyChanged then updates the
		/// database box from this combo's value.
		/// </summary>
		private void OnConnectionSelectedValueChanged(object sender, EventArgs e)
		{
			// The combo box may report DBNull when cleared, which the model stores as null.
			linkWizard.LinkModel.Connection = (cbConnection.EditValue == DBNull.Value) ? null : (IDataConnectionSupport)cbConnection.EditValue;
		}

		/// <summary>
		/// The source icon follows the chosen model; when neither option is checked it keeps its
		/// current image.
		/// </summary>
		private void OnWorkflowCheckedChanged(object sender, EventArgs e)
		{
			// Both radios call this, so it reads both states rather than the sender, and the image
			// follows whichever one is checked.
			if (rbDedicated.Checked)
			{
				pbSource.Image = ServiceManager.Images.GetImage(2715, 32, 32);
			}
			else if (rbShared.Checked)
			{
				pbSource.Image = ServiceManager.Images.GetImage(2714, 32, 32);
			}
		}
	}
}
