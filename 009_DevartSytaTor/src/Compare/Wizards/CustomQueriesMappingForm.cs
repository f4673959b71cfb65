/*
 * Hosts a dialog for mapping custom queries between the source and target of a comparison. The
 * constructor only stores the IoC container; all controls are built later in Initialize, which
 * creates the mapping control, hands it to a CustomQueryMappingController and fills the
 * source/target header panel. Callers construct the form, may set MappedObjectsHiddingEnabled,
 * then call Initialize before reading SchemaMappingData. The hiding flag is cached in a field so
 * that a value set before Initialize still reaches the mapping control once it exists.
 */
using System.Drawing;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Resources;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Compare.Wizards
{
	public class CustomQueriesMappingForm : SizeableDialog
	{
		/// <summary>
		/// The setter caches the value and forwards it only when the mapping control exists. The
		/// getter reads the control directly, so it needs Initialize to have run.
		/// </summary>
		public bool MappedObjectsHiddingEnabled
		{
			get
			{
				return spOptionsPresenter.MappedObjectsHiddingEnabled;
			}
			set
			{
				showMappedObjectsCheckBox = value;
				if (spOptionsPresenter != null)
				{
					spOptionsPresenter.MappedObjectsHiddingEnabled = value;
				}
			}
		}

		/// <summary>
		/// Passes straight through to the controller, which Initialize creates, so this is usable
		/// only after Initialize.
		/// </summary>
		public ISchemaMappingData SchemaMappingData
		{
			get
			{
				return cqmController.SchemaMappingData;
			}
			set
			{
				cqmController.SchemaMappingData = value;
			}
		}

		public CustomQueriesMappingForm(IIocContainer container)
		{
			this.container = container;
		}

		/// <summary>
		/// The mapping control is disposed and nulled here, so a later MappedObjectsHiddingEnabled
		/// set only updates the cached field.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					components = null;
				}
				if (spOptionsPresenter != null)
				{
					spOptionsPresenter.Dispose();
					spOptionsPresenter = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// An empty or null helpKeyword falls back by mode. DataCompare uses the object-mapping
		/// help topic, and every other mode uses the query-mapping topic.
		/// </summary>
		public void Initialize(IStorageComparison comparison, CustomMappingHandler customMap, bool sourceToTarget, IComparisonObject selectedComparisonObject, ShowObjectMappingFormMode mode, string helpKeyword = null)
		{
			storageComparison = comparison;
			currentComparisonObject = selectedComparisonObject;
			customMapping = customMap;
			formMode = mode;
			if (!string.IsNullOrEmpty(helpKeyword))
			{
				helpKeywordValue = helpKeyword;
			}
			else
			{
				helpKeywordValue = ((formMode == ShowObjectMappingFormMode.DataCompare) ? DbHelpKeywords.CustomObjectMappingForm : DbHelpKeywords.CustomQueryMappingForm);
			}
			InitializeComponent();
			InitializeLocalization();
			btValidate.ImageList = ServiceManager.Images.ImageList;
			btValidate.ImageIndex = ServiceManager.Images.GetImageIndex(806);
			// InitializeComponent must run first, because this control goes into pnMappingControl,
			// which it creates.
			spOptionsPresenter = new CustomQueryMappingControl(container, comparison, selectedComparisonObject, false);
			spOptionsPresenter.Dock = DockStyle.Fill;
			pnMappingControl.Controls.Add(spOptionsPresenter);
			// Reapplies any value set before Initialize; by default the field is true.
			MappedObjectsHiddingEnabled = showMappedObjectsCheckBox;
			// The controller takes the control just built, so it has to be created after it.
			cqmController = new CustomQueryMappingController(container, this, comparison, spOptionsPresenter, selectedComparisonObject, customMap, mode);
			ComparisonProviderSpecifics specifics = container.Resolve<ComparisonProviderSpecifics>();
			LayoutInfo = LayoutInfo.CheckSourceTargetControl | LayoutInfo.CheckCompareOptions;
			stpPresenter = new SourceTargetPanelLargePresenter(sourceTargetPanel);
			stpPresenter.Initialize(comparison, specifics);
			btOk.Text = CompareSR.Form_btOK_Text;
			btCancel.Text = CompareSR.Form_btCancel_Text;
			// Runs last, once the controller, the control and the resolved provider specifics are
			// all in place.
			cqmController.Initialize(specifics, sourceToTarget);
		}

		protected virtual string GetObjectName(DbObject dbObject)
		{
			return dbObject.GetNameWithSchema();
		}

		protected override string HelpKeyword
		{
			get
			{
				return helpKeywordValue;
			}
		}

		/// <summary>
		/// Validate sits in the 100% column on the left, pushing Map, OK and Cancel to the right.
		/// pnMappingControl is added first so it fills whatever the docked border, buttons and
		/// header leave.
		/// </summary>
		private void InitializeComponent()
		{
			this.btOk = new SimpleButton();
			this.btMap = new SimpleButton();
			this.btCancel = new SimpleButton();
			this.btValidate = new SimpleButton();
			this.pnMappingControl = new Panel();
			this.pnButtons = new TableLayoutPanel();
			this.bottomBorder = new BorderControl();
			this.sourceTargetPanel = new SourceTargetPanelLarge();
			this.pnButtons.SuspendLayout();
			base.SuspendLayout();
			this.btOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btOk.DialogResult = DialogResult.OK;
			this.btOk.Location = new Point(434, 8);
			this.btOk.Margin = new Padding(0, 8, 4, 0);
			this.btOk.Name = "btOk";
			this.btOk.Size = new Size(75, 25);
			this.btOk.TabIndex = 6;
			this.btMap.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btMap.Location = new Point(347, 8);
			this.btMap.Margin = new Padding(0, 8, 4, 0);
			this.btMap.Name = "btMap";
			this.btMap.Size = new Size(75, 25);
			this.btMap.TabIndex = 5;
			this.btMap.Text = "&Map";
			this.btCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(517, 8);
			this.btCancel.Margin = new Padding(0, 8, 8, 0);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new Size(75, 25);
			this.btCancel.TabIndex = 7;
			this.btValidate.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.btValidate.Location = new Point(8, 8);
			this.btValidate.Margin = new Padding(8, 8, 0, 0);
			this.btValidate.Name = "btValidate";
			this.btValidate.Size = new Size(85, 25);
			this.btValidate.TabIndex = 4;
			this.btValidate.Text = "&Validate";
			this.pnMappingControl.Dock = DockStyle.Fill;
			this.pnMappingControl.Location = new Point(0, 96);
			this.pnMappingControl.Name = "pnMappingControl";
			this.pnMappingControl.Padding = new Padding(8);
			this.pnMappingControl.Size = new Size(600, 312);
			this.pnMappingControl.TabIndex = 8;
			this.pnButtons.AutoSize = true;
			this.pnButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.pnButtons.ColumnCount = 4;
			this.pnButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.pnButtons.ColumnStyles.Add(new ColumnStyle());
			this.pnButtons.ColumnStyles.Add(new ColumnStyle());
			this.pnButtons.ColumnStyles.Add(new ColumnStyle());
			this.pnButtons.Controls.Add(this.btValidate, 0, 0);
			this.pnButtons.Controls.Add(this.btOk, 2, 0);
			this.pnButtons.Controls.Add(this.btCancel, 3, 0);
			this.pnButtons.Controls.Add(this.btMap, 1, 0);
			this.pnButtons.Dock = DockStyle.Bottom;
			this.pnButtons.Location = new Point(0, 409);
			this.pnButtons.Name = "pnButtons";
			this.pnButtons.RowCount = 1;
			this.pnButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.pnButtons.Size = new Size(600, 33);
			this.pnButtons.TabIndex = 9;
			this.bottomBorder.Dock = DockStyle.Bottom;
			this.bottomBorder.Location = new Point(0, 408);
			this.bottomBorder.Name = "bottomBorder";
			this.bottomBorder.Size = new Size(600, 1);
			this.bottomBorder.TabIndex = 10;
			this.sourceTargetPanel.AutoSize = true;
			this.sourceTargetPanel.Dock = DockStyle.Top;
			this.sourceTargetPanel.Margin = new Padding(0);
			this.sourceTargetPanel.Name = "sourceTargetPanel";
			this.sourceTargetPanel.Size = new Size(600, 70);
			this.sourceTargetPanel.TabIndex = 0;
			base.CancelButton = this.btCancel;
			base.ClientSize = new Size(600, 480);
			base.Controls.Add(this.pnMappingControl);
			base.Controls.Add(this.bottomBorder);
			base.Controls.Add(this.pnButtons);
			base.Controls.Add(this.sourceTargetPanel);
			base.Margin = new Padding(4);
			base.MinimumSize = new Size(600, 480);
			base.Name = "CustomQueriesMappingForm";
			base.Padding = new Padding(0, 8, 0, 8);
			this.Text = "Custom Queries Mapping";
			this.pnButtons.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Replaces the hard-coded designer texts with the resource strings.
		/// </summary>
		private void InitializeLocalization()
		{
			this.btMap.Text = CompareRes.CustomQueriesMappingForm_btMap_Text;
			this.Text = CompareRes.CustomQueriesMappingForm_this_Text;
			this.btValidate.Text = CompareRes.CustomQueriesMappingForm_btValidate_Text;
		}

		private bool showMappedObjectsCheckBox = true;

		private System.ComponentModel.IContainer components;

		public SimpleButton btOk;

		public SimpleButton btMap;

		public SimpleButton btCancel;

		public SimpleButton btValidate;

		private Panel pnMappingControl;

		private BorderControl bottomBorder;

		private IStorageComparison storageComparison;

		private IComparisonObject currentComparisonObject;

		private SourceTargetPanelLarge sourceTargetPanel;

		private SourceTargetPanelLargePresenter stpPresenter;

		private CustomQueryMappingControl spOptionsPresenter;

		private CustomQueryMappingController cqmController;

		private CustomMappingHandler customMapping;

		private IIocContainer container;

		private TableLayoutPanel pnButtons;

		private string helpKeywordValue;

		private ShowObjectMappingFormMode formMode;
	}
}
