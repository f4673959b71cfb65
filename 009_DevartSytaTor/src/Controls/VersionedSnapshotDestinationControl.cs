/*
 * Builds a panel where the user picks a repository, a snapshot file and a revision, and exposes
 * those choices as destination properties. The three selector controls are resolved from the IoC
 * container and placed in the grid row under their labels. A repository change is forwarded to the
 * file and revision selectors. File and revision changes are pushed into a lazily resolved
 * metadata provider and then re-raised to listeners of this control. GetProperty, SetProperty and
 * UpdateProperty route each DestinationProperty to the selector or provider field that holds it,
 * while NeedChangeProvider and Equals compare the current selection with a provider or another
 * control.
 */
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Windows.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Devart.Windows.Forms.XtraEditors;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Controls
{
	public class VersionedSnapshotDestinationControl : DestinationControl
	{
		/// <summary>
		/// Resolves the three selectors during construction and the metadata provider on its first
		/// use.
		/// </summary>
		private IIocContainer container;
		/// <summary>
		/// Cache for the MetadataProvider property; it stays null until something reads that
		/// property.
		/// </summary>
		private VersionedSnapshotMetadataProvider metadataProvider;
		/// <summary>
		/// Each selector is reached through its interface for property access and cast to a
		/// concrete control type for layout.
		/// </summary>
		private IVersionControlSelector cbRepository;
		private IVersionControlFileSelector cbSnapshot;
		private IRevisionSelector cbRevision;
		private IContainer components;
		private TableLayoutPanel tlpMain;
		private DevExpress.XtraEditors.LabelControl lbRepository;
		private DevExpress.XtraEditors.LabelControl lbSnapshot;
		private DevExpress.XtraEditors.LabelControl lbRevision;

		/// <summary>
		/// Serves IsPropertySupported and sets the order CopyFrom follows: repository first, then
		/// revision, then file, then Folder.
		/// </summary>
		private DestinationProperty[] supportedProperties = new[]
		{
			DestinationProperty.RepositoryInfo,
			DestinationProperty.SnapshotName,
			DestinationProperty.FileInVersionControl,
			DestinationProperty.Folder
		};

		public VersionedSnapshotDestinationControl(IIocContainer container)
		{
			// Must run first: InitializeSytaTorControls reads the labels' TabIndex and grid row,
			// and those labels exist only after this call.
			InitializeComponent();

			// Replaces the design-time label texts with resource strings, so it needs the labels
			// that InitializeComponent creates.
			InitializeTranslatable();

			// Must be set before InitializeSytaTorControls, which resolves the three selectors
			// from the container.
			this.container = container;

			InitializeSytaTorControls();
		}

		/// <summary>
		/// Gets the metadata provider.
		/// </summary>
		/// <value>
		/// The metadata provider.
		/// </value>
		protected VersionedSnapshotMetadataProvider MetadataProvider => metadataProvider ?? (metadataProvider = (VersionedSnapshotMetadataProvider)container.Resolve<IVersionedSnapshotMetadataProvider>());

		#region Properties

		/// <summary>
		/// Reads the repository from cbRepository; a null value from the selector stays null after
		/// the cast.
		/// </summary>
		private IRepositoryInfo Repository => (IRepositoryInfo)cbRepository.GetProperty(DestinationProperty.RepositoryInfo);

		/// <summary>
		/// Reads the revision selector rather than the file selector; Convert.ToString turns a null
		/// value into an empty string, so this is never null.
		/// </summary>
		private string SnapshotName => Convert.ToString(cbRevision.GetProperty(DestinationProperty.SnapshotName));

		/// <summary>
		/// Gets the file in version control path.
		/// </summary>
		/// <value>
		/// The file in version control path.
		/// </value>
		private string FilePath => Convert.ToString(cbSnapshot.GetProperty(DestinationProperty.FileInVersionControl));

		/// <summary>
		/// Gets the path to the folder where snapshots are stored.
		/// </summary>
		/// <value>
		/// The path to the folder where snapshots are stored.
		/// </value>
		private string LocalFolderPath
		{
			// Reading or writing this resolves the metadata provider on first use.
			get => MetadataProvider.LocalFolderPath;
			set => MetadataProvider.LocalFolderPath = value;
		}

		/// <summary>
		/// Gets the local path of snapshot.
		/// </summary>
		/// <value>
		/// The local path of snapshot.
		/// </value>
		private string LocalSnapshotPath => MetadataProvider.LocalSnapshotPath;

		#endregion

		/// <summary>
		/// Stores the value in the provider before raising the event, so a handler that reads the
		/// provider already finds the new value.
		/// </summary>
		private void UpdatePropertyInternal(DestinationProperty prop)
		{
			UpdateProperty(prop);
			RaiseBindablePropertyChanged(prop);
		}

		/// <summary>
		/// Puts each selector in the row below its label, and gives it the label's TabIndex plus
		/// one, for example lbSnapshot 2 to cbSnapshot 3.
		/// </summary>
		private void InitializeSytaTorControls()
		{
			// CbRepository
			this.cbRepository = (IVersionControlSelector)container.Resolve<IVersionControlSelector>();
			// This cast throws InvalidCastException unless the container's IVersionControlSelector
			// is an ImageComboBoxWithActiveItem.
			var cbRepository = (ImageComboBoxWithActiveItem)this.cbRepository;
			cbRepository.Name = "cbRepository";
			cbRepository.Dock = DockStyle.Fill;
			cbRepository.Margin = new Padding(0, 4, 0, 0);
			cbRepository.TabIndex = lbRepository.TabIndex + 1;
			// Adds a Plus button and a drop-down Combo button to the repository editor.
			cbRepository.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus));
			cbRepository.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
			this.cbRepository.BindablePropertyChanged += Repository_BindablePropertyChanged;
			tlpMain.Controls.Add(cbRepository, tlpMain.GetColumn(lbRepository), tlpMain.GetRow(lbRepository) + 1);

			// CbSnapshot
			this.cbSnapshot = (IVersionControlFileSelector)container.Resolve<IVersionControlFileSelector>();
			// Limits the file selector to names ending in .snap.
			this.cbSnapshot.Filter = new[] { "*.snap" };
			// As with the repository selector, the resolved instance must be a
			// ComboBoxWithActiveItem or this cast throws.
			var snapshotName = (ComboBoxWithActiveItem)this.cbSnapshot;
			snapshotName.Name = "cbSnapshot";
			snapshotName.Dock = DockStyle.Fill;
			snapshotName.Margin = new Padding(0, 4, 0, 0);
			snapshotName.TabIndex = lbSnapshot.TabIndex + 1;
			cbSnapshot.BindablePropertyChanged += CbFileName_BindablePropertyChanged;
			tlpMain.Controls.Add(snapshotName, tlpMain.GetColumn(lbSnapshot), tlpMain.GetRow(lbSnapshot) + 1);

			// CbRevision
			this.cbRevision = (IRevisionSelector)container.Resolve<IRevisionSelector>();
			var cbRevision = (Control)this.cbRevision;
			cbRevision.Name = "cbRevision";
			cbRevision.Dock = DockStyle.Fill;
			cbRevision.Margin = new Padding(0, 4, 0, 0);
			cbRevision.TabIndex = lbRevision.TabIndex + 1;
			// Revision changes arrive in the handler that mirrors SnapshotName into cbSnapshot.
			this.cbRevision.BindablePropertyChanged += CbSnapshotName_BindablePropertyChanged;
			tlpMain.Controls.Add(cbRevision, tlpMain.GetColumn(lbRevision), tlpMain.GetRow(lbRevision) + 1);
		}

		#region Events

		private void Repository_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			// Other properties are ignored here; the repository is copied into both other
			// selectors so that they work against the same repository.
			if (e.PropertyId == DestinationProperty.RepositoryInfo)
			{
				this.cbSnapshot.SetProperty(DestinationProperty.RepositoryInfo, this.cbRepository.GetProperty(DestinationProperty.RepositoryInfo));
				this.cbRevision.SetProperty(DestinationProperty.RepositoryInfo, this.cbRepository.GetProperty(DestinationProperty.RepositoryInfo));
			}
		}

		private void CbFileName_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			// Only the file path is pushed to the provider and re-raised; other property changes
			// from this selector are dropped.
			if (e.PropertyId == DestinationProperty.FileInVersionControl)
				UpdatePropertyInternal(e.PropertyId);
		}

		/// <summary>
		/// The revision chosen in cbRevision is mirrored into cbSnapshot, pushed to the metadata
		/// provider and re-raised to listeners of this control.
		/// </summary>
		private void CbSnapshotName_BindablePropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			if (e.PropertyId == DestinationProperty.SnapshotName)
			{
				// Copies the revision into cbSnapshot before the provider update.
				cbSnapshot.SetProperty(DestinationProperty.SnapshotName, cbRevision.GetProperty(DestinationProperty.SnapshotName));
				UpdatePropertyInternal(e.PropertyId);
			}
		}

		#endregion

		#region Implementation of IDestination

		/// <summary>
		/// Indicates whether the current destination is valid.
		/// </summary>
		public override bool IsValid => VersionedSnapshotMetadataProvider.CheckValid(Repository, FilePath);

		/// <summary>
		/// Indicates whether the current destination can be copied.
		/// </summary>
		public override bool CanCopy => true;

		/// <summary>
		/// Indicates whether the current destination is busy.
		/// </summary>
		public override bool IsBusy => false;

		/// <summary>
		/// Returns the Destination type for the current destination.
		/// </summary>
		public override StorageTypes Type => StorageTypes.VersionedSnapshot;

		/// <summary>
		/// Checks that destination supports specified property.
		/// </summary>
		/// <param name="destinationProperty">Destination property.</param>
		/// <returns></returns>
		public override bool IsPropertySupported(DestinationProperty destinationProperty)
		{
			return supportedProperties.Contains(destinationProperty);
		}

		/// <summary>
		/// Gets the value of the specified destination bindable property.
		/// </summary>
		/// <param name="destinationProperty">The destination property.</param>
		/// <returns></returns>
		public override object GetProperty(DestinationProperty destinationProperty)
		{
			// Each value is read live from its selector, except Folder, which comes from the
			// metadata provider and resolves it if needed.
			switch (destinationProperty)
			{
				case DestinationProperty.RepositoryInfo:
					return Repository;
				case DestinationProperty.SnapshotName:
					return SnapshotName;
				case DestinationProperty.FileInVersionControl:
					return FilePath;
				case DestinationProperty.Folder:
					return LocalSnapshotPath;
				default:
					// Any property outside the four supported ones throws here and in SetProperty.
					throw new NotImplementedException(destinationProperty.ToString());
			}
		}

		/// <summary>
		/// Sets the value of the specified destination property.
		/// </summary>
		/// <param name="destinationProperty">The destination property.</param>
		/// <param name="value">Value.</param>
		public override void SetProperty(DestinationProperty destinationProperty, object value)
		{
			// Routes each value to the selector that owns it; the selector's own change events
			// then drive any provider updates.
			switch (destinationProperty)
			{
				case DestinationProperty.RepositoryInfo:
					this.cbRepository.SetProperty(DestinationProperty.RepositoryInfo, value);
					break;
				case DestinationProperty.SnapshotName:
					this.cbRevision.SetProperty(DestinationProperty.SnapshotName, value);
					break;
				case DestinationProperty.FileInVersionControl:
					this.cbSnapshot.SetProperty(DestinationProperty.FileInVersionControl, value);
					break;
				case DestinationProperty.Folder:
					// Folder is accepted and ignored, because its value comes from the provider,
					// so CopyFrom can pass it without error.
					break;
				default:
					throw new NotImplementedException(destinationProperty.ToString());
			}
		}

		/// <summary>
		/// Passes the value of the specified property to the metadata provider.
		/// </summary>
		/// <param name="destinationProperty">The destination property.</param>
		public override void UpdateProperty(DestinationProperty destinationProperty)
		{
			// Reads the value back through GetProperty; an unsupported property falls through
			// without an exception, unlike in GetProperty and SetProperty.
			switch (destinationProperty)
			{
				case DestinationProperty.RepositoryInfo:
					MetadataProvider.RepositoryInfo = (IRepositoryInfo)GetProperty(destinationProperty);
					break;
				case DestinationProperty.SnapshotName:
					MetadataProvider.RevisionId = (string)GetProperty(destinationProperty);
					break;
				case DestinationProperty.FileInVersionControl:
					MetadataProvider.FileInVersionControlPath = (string)GetProperty(destinationProperty);
					break;
				case DestinationProperty.Folder:
					break;
			}
		}

		/// <summary>
		/// Checks that it necessary to change metadata provider.
		/// </summary>
		/// <param name="provider">The provider.</param>
		/// <returns></returns>
		public override bool NeedChangeProvider(IMetadataProvider provider)
		{
			// A missing provider or one of another storage type always needs replacing.
			if (provider == null || provider.Type != StorageTypes.VersionedSnapshot)
				return true;

			var metadataProvider = (VersionedSnapshotMetadataProvider)provider;
			// The repository is compared by reference and the strings case-sensitively; for
			// example, Main.snap against main.snap asks for a new provider, although Equals treats
			// the two as the same.
			return metadataProvider.RepositoryInfo != Repository ||
			       !string.Equals(metadataProvider.RevisionId, SnapshotName, StringComparison.Ordinal) ||
			       !string.Equals(metadataProvider.FileInVersionControlPath, FilePath, StringComparison.Ordinal);
		}

		/// <summary>
		/// Checks that destination is equals to the specified destination.
		/// </summary>
		/// <param name="target">Destination target.</param>
		/// <returns></returns>
		public override bool Equals(IDestination target)
		{
			// A destination of any other type is never equal, even with matching property values.
			var otherGitHubSnapshotDestinationControl = target as VersionedSnapshotDestinationControl;
			if (otherGitHubSnapshotDestinationControl == null)
				return false;

			if (!string.Equals(SnapshotName, otherGitHubSnapshotDestinationControl.SnapshotName, StringComparison.OrdinalIgnoreCase))
				return false;

			if (!string.Equals(FilePath, otherGitHubSnapshotDestinationControl.FilePath, StringComparison.OrdinalIgnoreCase))
				return false;

			var thisRepositoryInfo = Repository;
			var otherRepositoryInfo = otherGitHubSnapshotDestinationControl.Repository;
			// Covers the same instance and the case where both are null.
			if (thisRepositoryInfo == otherRepositoryInfo)
				return true;
			if (thisRepositoryInfo == null || otherRepositoryInfo == null)
				return false;

			// Different instances still match when their ToString texts agree, ignoring case.
			return string.Equals(thisRepositoryInfo.ToString(), otherRepositoryInfo.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Copy all destination properties from specified destination.
		/// </summary>
		/// <param name="source">Source destination.</param>
		public override void CopyFrom(IDestination source)
		{
			// Reads all four properties from the source, so a source whose GetProperty throws for
			// one of them stops the copy partway through.
			foreach (var property in supportedProperties)
				SetProperty(property, source.GetProperty(property));
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places the labels at rows 0, 2 and 4 of six auto-sized rows, leaving rows 1, 3 and 5 for
		/// the selectors.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.lbRepository = new DevExpress.XtraEditors.LabelControl();
			this.lbSnapshot = new DevExpress.XtraEditors.LabelControl();
			this.lbRevision = new DevExpress.XtraEditors.LabelControl();
			this.tlpMain.SuspendLayout();
			this.SuspendLayout();
			// tlpMain
			this.tlpMain.AutoSize = true;
			this.tlpMain.ColumnCount = 1;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.Controls.Add(this.lbRepository, 0, 0);
			this.tlpMain.Controls.Add(this.lbSnapshot, 0, 2);
			this.tlpMain.Controls.Add(this.lbRevision, 0, 4);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(0, 0);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 6;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.TabIndex = 0;
			// lbRepository
			this.lbRepository.Location = new System.Drawing.Point(0, 0);
			this.lbRepository.Margin = new System.Windows.Forms.Padding(0);
			this.lbRepository.Name = "lbRepository";
			this.lbRepository.Size = new System.Drawing.Size(56, 13);
			this.lbRepository.TabIndex = 0;
			this.lbRepository.Text = "&Repository:";
			// lbSnapshot
			this.lbSnapshot.Location = new System.Drawing.Point(0, 21);
			this.lbSnapshot.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.lbSnapshot.Name = "lbSnapshot";
			this.lbSnapshot.Size = new System.Drawing.Size(49, 13);
			this.lbSnapshot.TabIndex = 2;
			this.lbSnapshot.Text = "&Snapshot:";
			// lbRevision
			this.lbRevision.Location = new System.Drawing.Point(0, 42);
			this.lbRevision.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.lbRevision.Name = "lbRevision";
			this.lbRevision.Size = new System.Drawing.Size(44, 13);
			this.lbRevision.TabIndex = 4;
			this.lbRevision.Text = "Revisio&n:";
			// VersionedSnapshotDestinationControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(this.tlpMain);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Padding = Paddings.DefaultPadding;
			this.Name = "VersionedSnapshotDestinationControl";
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Any later change to the label text in the designer is overwritten by these resource
		/// strings.
		/// </summary>
		private void InitializeTranslatable()
		{
			//  lbRepository
			lbRepository.Text = CompareRes.VersionedSnapshotDestinationControl_lbRepository_Text;
			//  lbSnapshot
			lbSnapshot.Text = CompareRes.VersionedSnapshotDestinationControl_lbSnapshot_Text;
			//  lbRevision
			lbRevision.Text = CompareRes.VersionedSnapshotDestinationControl_lbRevision_Text;
		}
	}
}
