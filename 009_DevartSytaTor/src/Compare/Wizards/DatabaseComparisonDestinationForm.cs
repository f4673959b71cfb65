/*
 * A dialog for choosing one comparison source or target. The choice is a database connection with
 * a schema, or a project when a project service is registered and the comparison is a database
 * comparison. The constructor creates the destination chooser through overridable members, builds
 * the layout around it and then applies the localized text. Callers fill the dialog from an
 * existing provider with Initialize, which copies the provider's settings into the chooser through
 * UpdateMetadataProvider. They read the result back with GetProvider, which turns the chosen
 * destination into a provider through CreateMetadataProvider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.Shell;
using DevExpress.XtraEditors;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Compare.MetadataProviders;

namespace Devart.SytaTor.Compare.Wizards
{
	public class DatabaseComparisonDestinationForm : SizeableDialog
	{
		#region Constructors
		/// <summary>
		/// The fields are assigned first because the virtual members called next read
		/// comparisonType and container. Those calls reach derived overrides before any derived
		/// constructor body has run.
		/// </summary>
		public DatabaseComparisonDestinationForm(IIocContainer container, ComparisonType comparisonType, bool isForCommandLine)
		{
			this.container = container;
			this.comparisonType = comparisonType;
			this.isForCommandLine = isForCommandLine;
			// storageTypes repeats the set that is given to the chooser, and here it is used only
			// to pick the chooser's height.
			StorageTypes storageTypes = SupportedTypes;
			if (ServiceManager.IsServiceRegistered<IProjectService>() && IsProjectsSupported)
				storageTypes |= StorageTypes.Project;

			// The chooser must exist before InitializeComponent, which positions it and adds it to
			// the layout. LoadLocalizedStrings must come after InitializeComponent, which creates
			// the buttons and gives them their default text.
			InitializeDestinationChooseControl();
			InitializeComponent();

			LoadLocalizedStrings();

			// The resize comes last so that the 477x184 size set in InitializeComponent does not
			// overwrite it. For example, with Database plus Project the count is 2, so the chooser
			// gets a height of 265 instead of 184.
			if (StorageTypeItem.Count(storageTypes) > 1)
				destinationChooseControl.Size = new Size(477, 265);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether an advanced control should be shown that helps to build an argument string for command line comparisons.
		/// </summary>
		protected virtual bool IsForCommandLine
		{
			get { return isForCommandLine; }
			set { isForCommandLine = value; }
		}

		/// <summary>
		/// Gets the types of the storages supported by this page.
		/// </summary>
		protected virtual StorageTypes SupportedTypes
		{
			get { return StorageTypes.Database; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Gets the metadata provider built from data provided in the dialog.
		/// </summary>
		/// <returns>The constructed metadata provider.</returns>
		public IMetadataProvider GetProvider()
		{
			IDestination destination = GetDestination();

			// Returns null when nothing is chosen or when the chooser was never created.
			if (destination != null)
				return CreateMetadataProvider(destination);
			else
				return null;
		}

		/// <summary>
		/// Retrieves the chosen schema as an <see cref="IDestination"/> from the dialog.
		/// </summary>
		/// <returns>The destination object representing the chosen schema.</returns>
		public IDestination GetDestination()
		{
			return destinationChooseControl?.CurrentDestination;
		}
		#endregion

		#region Protected properties
		protected virtual ComparisonType ComparisonType
		{
			get { return comparisonType; }
			set { comparisonType = value; }
		}

		/// <summary>
		/// Gets whether comparison against active project schema is supported.
		/// </summary>
		protected virtual bool IsProjectsSupported
		{
			get { return comparisonType == ComparisonType.DatabaseComparison; }
		}

		/// <summary>
		/// Gets whether source/target database can be changed.
		/// </summary>
		protected virtual bool AllowChangeDatabase
		{
			get { return true; }
		}

		protected virtual Guid ProviderId
		{
			// Uses the Guid of the entry at index 0 of the registered database provider service.
			get { return ServiceManager.GetService<IDatabaseProviderService>()[0].Guid; }
		}

		protected IIocContainer Container
		{
			get { return container; }
		}
		#endregion

		#region Protected internal virtual methods
		/// <summary>
		/// A Database destination becomes a database provider built from its connection and schema
		/// name. Every other storage type is read as a project destination.
		/// </summary>
		protected virtual IMetadataProvider CreateMetadataProvider(Controls.IDestination destination)
		{
			if (destination.Type == StorageTypes.Database)
			{
				IDataConnectionSupport connection = (IDataConnectionSupport)destination.GetProperty(Devart.SytaTor.Controls.DestinationProperty.DatabaseConnection);
				return MetadataProviderFactory.CreateDatabaseProvider(Container, connection, (string)destination.GetProperty(Devart.SytaTor.Controls.DestinationProperty.Schema));
			}
			else
			{
				return new ProjectMetadataProvider((IDbProject)destination.GetProperty(Devart.SytaTor.Controls.DestinationProperty.Project));
			}
		}

		protected virtual Controls.DestinationChooseControl CreateDestinationChooseControl()
		{
			return new Controls.DestinationChooseControl(Container);
		}

		/// <summary>
		/// Works in the opposite direction to CreateMetadataProvider: it copies the provider's
		/// settings into the destination's properties for the given storage type. The provider is
		/// cast to the concrete type that matches the storage type, so a mismatch throws
		/// InvalidCastException. Storage types that are not listed leave the destination unchanged.
		/// </summary>
		protected virtual void UpdateMetadataProvider(StorageTypes type, Controls.IDestination destination, IMetadataProvider provider)
		{
			if (type == StorageTypes.Database)
			{
				IDatabaseMetadataProvider databaseMetadataProvider = (IDatabaseMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.DatabaseConnection, databaseMetadataProvider.ConnectionSupport);
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.Schema, databaseMetadataProvider.SchemaName);
			}
			else if (type == StorageTypes.ScriptFolder)
			{
				ScriptFolderMetadataProvider scriptFolderMetadataProvider = (ScriptFolderMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.ScriptFolder, scriptFolderMetadataProvider.FolderPath);
			}
			else if (type == StorageTypes.SourceControlRepository)
			{
				ISourceControlMetadataProvider sourceControlMetadataProvider = (ISourceControlMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.SourceControlRepositoryInfo, sourceControlMetadataProvider.RepositoryInfo);
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.SourceControlRevisionId, sourceControlMetadataProvider.RevisionId);
			}
			else if (type == StorageTypes.Project)
			{
				ProjectMetadataProvider projectMetadataProvider = (ProjectMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.Project, projectMetadataProvider.Project);
			}
			else if (type == StorageTypes.Snapshot)
			{
				SnapshotMetadataProvider snapshotMetadataProvider = (SnapshotMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.Snapshot, snapshotMetadataProvider.SnapshotPath);
			}
			else if (type == StorageTypes.VersionedSnapshot)
			{
				IVersionedSnapshotMetadataProvider versionedSnapshotMetadataProvider = (IVersionedSnapshotMetadataProvider)provider;
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.SourceControlRepositoryInfo, versionedSnapshotMetadataProvider.RepositoryInfo);
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.SourceControlRevisionId, versionedSnapshotMetadataProvider.RevisionId);
				destination.SetProperty(Devart.SytaTor.Controls.DestinationProperty.FileInSourceControlRepository, versionedSnapshotMetadataProvider.FileInVersionControlPath);
			}
		}
		#endregion

		#region Protected methods
		protected void InitializeDestinationChooseControl()
		{
			// Suspending layout stops the chooser from being laid out again after each property
			// change.
			this.SuspendLayout();

			this.destinationChooseControl = this.CreateDestinationChooseControl();
			this.destinationChooseControl.AllowChangeDatabase = this.AllowChangeDatabase;
			this.destinationChooseControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.destinationChooseControl.Margin = new Padding(8, 8, 8, 8);
			this.destinationChooseControl.TabIndex = 0;
			this.destinationChooseControl.Name = "destinationChooseControl";
			this.ResumeLayout(false);

			// Same rule as in the constructor: Project is added only when the project service is
			// registered and IsProjectsSupported is true.
			StorageTypes supportedTypes = this.SupportedTypes;
			if (ServiceManager.IsServiceRegistered<IProjectService>() && this.IsProjectsSupported)
				supportedTypes |= StorageTypes.Project;
			this.destinationChooseControl.SupportedTypes = supportedTypes;
			// Database stays the selected type until Initialize switches it to the type of a
			// provider.
			this.destinationChooseControl.StorageType = StorageTypes.Database;
		}

		/// <summary>
		/// Call this after construction to show an existing provider in the dialog.
		/// </summary>
		public void Initialize(IMetadataProvider metadataProvider, bool isSource)
		{
			this.metadataProvider = metadataProvider;
			this.isSource = isSource;

			// The caption is set before the early return, so it is applied even when there is no
			// provider to show.
			this.destinationChooseControl.Caption = isSource ? GlossaryRes.Source : GlossaryRes.Target;

			IDatabaseMetadataProvider databaseMetadataProvider = metadataProvider as IDatabaseMetadataProvider;

			// A null provider, or a database provider without a connection, leaves the chooser on
			// its Database default.
			if ((metadataProvider == null) || (databaseMetadataProvider != null && databaseMetadataProvider.ConnectionSupport == null))
				return;

			// The storage type is switched first, and UpdateMetadataProvider then dispatches on
			// the value read back from the chooser. This way the branch it takes follows the
			// provider's type.
			this.destinationChooseControl.StorageType = metadataProvider.Type;
			UpdateMetadataProvider(this.destinationChooseControl.StorageType, this.destinationChooseControl.CurrentDestination, metadataProvider);
		}

		/// <summary>
		/// Initializes components from <see cref="DatabaseComparisonDestinationForm"/>.
		/// </summary>
		protected virtual void InitializeComponent()
		{
			this.btCancel = new SimpleButton();
			this.btOk = new SimpleButton();
			this.bottomBorder = new BorderControl();
			this.tlpLayout = new TableLayoutPanel();
			this.tlpButtons = new TableLayoutPanel();
			this.tlpLayout.SuspendLayout();
			this.tlpButtons.SuspendLayout();
			this.SuspendLayout();

			//
			// destinationChooseControl
			//
			this.destinationChooseControl.TabIndex = 0;
			this.destinationChooseControl.Location = new Point(6, 5);
			this.destinationChooseControl.Size = new Size(477, 184);
			this.destinationChooseControl.Name = "sourceTargetControl";
			this.destinationChooseControl.Dock = DockStyle.Fill;
			this.Controls.Add(this.destinationChooseControl);
			//
			// DatabaseComparisonOptionsPage
			//
			this.Size = new Size(400, 400);
			this.Name = "DatabaseComparisonOptionsPage";
			this.ResumeLayout(false);

			// 
			// btCancel
			// 
			this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(569, 8);
			this.btCancel.Margin = new Padding(0);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new Size(75, 25);
			this.btCancel.Text = "C&ancel";
			this.btCancel.TabIndex = 4;
			// 
			// btOk
			// 
			this.btOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btOk.DialogResult = DialogResult.OK;
			this.btOk.Location = new Point(486, 8);
			this.btOk.Margin = new Padding(0, 0, 8, 0);
			this.btOk.Name = "btOk";
			this.btOk.Text = "OK";
			this.btOk.Size = new Size(75, 25);
			this.btOk.TabIndex = 3;
			// 
			// bottomBorder
			// 
			this.bottomBorder.Dock = DockStyle.Bottom;
			this.bottomBorder.Location = new Point(0, 481);
			this.bottomBorder.Name = "bottomBorder";
			this.bottomBorder.Size = new Size(652, 1);
			this.bottomBorder.TabIndex = 6;
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 1;
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

			this.tlpLayout.Controls.Add(this.destinationChooseControl, 0, 0);

			this.tlpLayout.Dock = DockStyle.Fill;
			this.tlpLayout.Location = new Point(0, 96);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.RowCount = 2;
			this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new RowStyle());

			this.tlpLayout.Size = new Size(652, 385);
			this.tlpLayout.TabIndex = 5;
			// 
			// tlpButtons
			// 
			this.tlpButtons.AutoSize = true;
			this.tlpButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tlpButtons.ColumnCount = 3;
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
			this.tlpButtons.ColumnStyles.Add(new ColumnStyle());
			this.tlpButtons.Controls.Add(this.btCancel, 2, 0);
			this.tlpButtons.Controls.Add(this.btOk, 1, 0);
			this.tlpButtons.Dock = DockStyle.Bottom;
			this.tlpButtons.Location = new Point(0, 482);
			this.tlpButtons.Margin = new Padding(0);
			this.tlpButtons.Name = "tlpButtons";
			this.tlpButtons.Padding = new Padding(8, 8, 8, 0);
			this.tlpButtons.RowCount = 1;
			this.tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100.0F));
			this.tlpButtons.Size = new Size(652, 33);
			this.tlpButtons.TabIndex = 3;
			// 
			// DatabaseComparisonCustomColumnMappingForm
			// 
			this.AcceptButton = this.btOk;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(381, 488);
			this.Controls.Add(this.tlpLayout);
			this.Controls.Add(this.bottomBorder);
			this.Controls.Add(this.tlpButtons);
			this.Text = "Comparison Destination Wizard";
			this.Margin = new Padding(4);
			this.MinimumSize = new Size(381, 488);
			this.Name = "DatabaseComparisonCustomColumnMappingForm";
			this.Padding = new Padding(0, 8, 0, 8);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.tlpLayout.ResumeLayout(false);
			this.tlpButtons.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        #region Fields
        private DevExpress.XtraEditors.SimpleButton btCancel;
        private DevExpress.XtraEditors.SimpleButton btOk;
        private BorderControl bottomBorder;
        private TableLayoutPanel tlpLayout;
        private TableLayoutPanel tlpButtons;
        /// <summary>
        /// Created by CreateDestinationChooseControl. InitializeComponent and Initialize use it
        /// without a null check.
        /// </summary>
        private Devart.SytaTor.Controls.DestinationChooseControl destinationChooseControl;
        private IMetadataProvider metadataProvider;
        private ComparisonType comparisonType;
        private bool isForCommandLine;
        /// <summary>
        /// Assigned before InitializeDestinationChooseControl runs, because
        /// CreateDestinationChooseControl passes it to the new chooser through Container.
        /// </summary>
        private readonly IIocContainer container;
        private bool isSource;
        #endregion

		private void LoadLocalizedStrings()
		{
			this.btCancel.Text = CompareRes.DatabaseComparisonDestinationForm_btCancel_Text;
			this.btOk.Text = CompareRes.DatabaseComparisonDestinationForm_btOk_Text;
			// Replaces the default button texts and the title set in InitializeComponent with the
			// resource strings.
			this.Text = CompareRes.DatabaseComparisonDestinationForm_this_Text;
		}
	}
}
