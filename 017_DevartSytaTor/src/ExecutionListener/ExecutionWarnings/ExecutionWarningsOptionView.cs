/*
 * Shows the warning-rule settings of one provider as an editable grid, above a spin editor for the
 * largest script size to analyze, labelled in KB. Each LoadOptions call builds a new view model
 * and binds the grid to its Items. It then generates the columns and dresses them: the
 * CategoryName column becomes read-only with the category editor, and other columns take a caption
 * and tooltip from the rule definition of the same name. Last, the spin editor is bound two-way to
 * the model's MaxScriptSize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	internal class ExecutionWarningsOptionView : ViewBase
	{
		private ExecutionWarningsOptionViewModel model;
		private IContainer components;
		/// <summary>
		/// Shared editor for the category column; the constructor removes its buttons and
		/// LoadOptions fills it with the provider's categories.
		/// </summary>
		private RepositoryItemCategory itemCategory = new RepositoryItemCategory();

		#region Constructors

		public ExecutionWarningsOptionView()
		{
			InitializeComponent();

			this.Localize();

			this.lcMain.UseLocalBindingContext = true;

			// 10240 fits the five-digit mask set in InitializeComponent, and the editor shows it
			// until LoadOptions binds the model.
			this.udMaxScriptSize.Properties.MaxValue = 10240;
			this.udMaxScriptSize.EditValue = this.udMaxScriptSize.Properties.MaxValue;

			// Equal minimum and maximum sizes stop the layout from stretching the editor beyond
			// its preferred width.
			this.udMaxScriptSize.MaximumSize = this.udMaxScriptSize.MinimumSize =
				new Size(this.udMaxScriptSize.PreferredSize.Width, this.udMaxScriptSize.Height);

			this.itemCategory.Buttons.Clear();
		}
		#endregion

		/// <summary>
		/// Read only when LoadOptions sets up the columns, so a caller must change it before that
		/// call.
		/// </summary>
		private string categoryColumnCaption = ExecutionWarningsSR.CategoryColumnDisplayName;
		private string categoryColumnDescription = string.Format(CultureInfo.CurrentCulture,
			ExecutionWarningsSR.CategoryColumnDescription, ShellSR.OptionsForm_ProviderCategories);

		public string CategoryColumnCaption { get { return this.categoryColumnCaption; } set { this.categoryColumnCaption = value; } }
		public string CategoryColumnDescription { get { return this.categoryColumnDescription; } set { this.categoryColumnDescription = value; } }

		#region Public methods

		public void LoadOptions(IExecutionWarningsOptions options, Guid providerId)
		{
			this.model = new ExecutionWarningsOptionViewModel(options, providerId);

			// LoadOptions can run again on reset, and WinForms rejects a second binding to
			// EditValue, so the old one goes first.
			udMaxScriptSize.DataBindings.Clear();
			this.gcWarnings.DataSource = this.model.Items;
			// Regenerates the columns from the item properties, which is why the captions are set
			// only after this call.
			this.gvWarnings.PopulateColumns();

			this.itemCategory.Fill(
				ExecutionWarningsOptionGroup.GetAvailableCategories(providerId));

			IEnumerable<RuleDefinition> definitions = this.model.Options.GetAvailableDefinitions(providerId);

			foreach (GridColumn column in gvWarnings.Columns)
			{
				if (column.FieldName == "CategoryName")
				{
					column.OptionsColumn.ReadOnly = true;
					column.Caption = this.CategoryColumnCaption;
					column.ColumnEdit = itemCategory;
					column.ToolTip = this.CategoryColumnDescription;
					continue;
				}

				// A column with no definition of the same name keeps its generated caption.
				RuleDefinition definition = definitions.FirstOrDefault(d => d.Name == column.FieldName);
				if (definition != null)
				{
					column.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
					column.Caption = definition.DisplayName;
					column.ToolTip = definition.Description;
				}
			}

			// OnPropertyChanged writes each spin change into the model at once, not only when the
			// editor loses focus.
			this.udMaxScriptSize.DataBindings.Add(new Binding("EditValue", this.model, "MaxScriptSize", false, DataSourceUpdateMode.OnPropertyChanged));
		}
		#endregion

		#region Events of 'gvWarnings'

		private void gvWarnings_ShowingEditor(object sender, CancelEventArgs e)
		{
			// |= keeps a cancel set by another handler; together with ReadOnly this stops any
			// editor opening in the category column.
			e.Cancel |= this.gvWarnings.FocusedColumn.FieldName == "CategoryName";
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows designer code

		/// <summary>
		/// This method is required for Windows Forms designer support. Do not change the contents of this method with the code editors.
		/// </summary>
		private void InitializeComponent()
		{
			this.lcMain = new LayoutControl();
			this.gcWarnings = new DevExpress.XtraGrid.GridControl();
			this.gvWarnings = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.udMaxScriptSize = new DevExpress.XtraEditors.SpinEdit();
			this.lcgMain = new DevExpress.XtraLayout.LayoutControlGroup();
			this.lciGrid = new DevExpress.XtraLayout.LayoutControlItem();
			this.lciMaxScriptSize = new DevExpress.XtraLayout.LayoutControlItem();
			this.siSizeUnit = new DevExpress.XtraLayout.SimpleLabelItem();
			((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
			this.lcMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcWarnings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvWarnings)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxScriptSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxScriptSize.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMaxScriptSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.siSizeUnit)).BeginInit();
			this.SuspendLayout();
			// 
			// lcMain
			// 
			this.lcMain.AllowCustomization = false;
			this.lcMain.Controls.Add(this.gcWarnings);
			this.lcMain.Controls.Add(this.udMaxScriptSize);
			this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lcMain.Location = new System.Drawing.Point(0, 0);
			this.lcMain.Margin = new System.Windows.Forms.Padding(0);
			this.lcMain.Name = "lcMain";
			this.lcMain.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(290, 328, 804, 664);
			this.lcMain.Root = this.lcgMain;
			this.lcMain.Size = new System.Drawing.Size(466, 317);
			this.lcMain.TabIndex = 0;
			this.lcMain.Text = "layoutControl1";
			// 
			// gcWarnings
			// 
			this.gcWarnings.Location = new System.Drawing.Point(0, 28);
			this.gcWarnings.MainView = this.gvWarnings;
			this.gcWarnings.Name = "gcWarnings";
			this.gcWarnings.Size = new System.Drawing.Size(466, 289);
			this.gcWarnings.TabIndex = 5;
			this.gcWarnings.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvWarnings});
			// 
			// gvWarnings
			// 
			this.gvWarnings.GridControl = this.gcWarnings;
			this.gvWarnings.Name = "gvWarnings";
			this.gvWarnings.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gvWarnings.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this.gvWarnings.OptionsCustomization.AllowColumnMoving = false;
			this.gvWarnings.OptionsCustomization.AllowFilter = false;
			this.gvWarnings.OptionsCustomization.AllowQuickHideColumns = false;
			this.gvWarnings.OptionsCustomization.AllowSort = false;
			this.gvWarnings.OptionsMenu.EnableColumnMenu = false;
			this.gvWarnings.OptionsMenu.EnableFooterMenu = false;
			this.gvWarnings.OptionsMenu.EnableGroupPanelMenu = false;
			this.gvWarnings.OptionsMenu.ShowAutoFilterRowItem = false;
			this.gvWarnings.OptionsNavigation.UseTabKey = false;
			this.gvWarnings.OptionsView.ShowGroupPanel = false;
			this.gvWarnings.OptionsView.ShowIndicator = false;
			this.gvWarnings.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvWarnings_ShowingEditor);
			// 
			// udMaxScriptSize
			// 
			this.udMaxScriptSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.udMaxScriptSize.Location = new System.Drawing.Point(131, 0);
			this.udMaxScriptSize.Name = "udMaxScriptSize";
			this.udMaxScriptSize.Properties.Mask.EditMask = "\\d{1,5}";
			this.udMaxScriptSize.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
			this.udMaxScriptSize.Size = new System.Drawing.Size(66, 20);
			this.udMaxScriptSize.StyleController = this.lcMain;
			this.udMaxScriptSize.TabIndex = 4;
			// 
			// lcgMain
			// 
			this.lcgMain.CustomizationFormText = "Root";
			this.lcgMain.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.lcgMain.GroupBordersVisible = false;
			this.lcgMain.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lciGrid,
            this.lciMaxScriptSize,
            this.siSizeUnit});
			this.lcgMain.Location = new System.Drawing.Point(0, 0);
			this.lcgMain.Name = "Root";
			this.lcgMain.OptionsItemText.TextToControlDistance = 4;
			this.lcgMain.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.lcgMain.Size = new System.Drawing.Size(466, 317);
			this.lcgMain.TextVisible = false;
			// 
			// lciGrid
			// 
			this.lciGrid.Control = this.gcWarnings;
			this.lciGrid.CustomizationFormText = "lciGrid";
			this.lciGrid.Location = new System.Drawing.Point(0, 20);
			this.lciGrid.Name = "lciGrid";
			this.lciGrid.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.lciGrid.Size = new System.Drawing.Size(466, 297);
			this.lciGrid.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 0);
			this.lciGrid.TextLocation = DevExpress.Utils.Locations.Top;
			this.lciGrid.TextSize = new System.Drawing.Size(0, 0);
			this.lciGrid.TextVisible = false;
			// 
			// lciMaxScriptSize
			// 
			this.lciMaxScriptSize.Control = this.udMaxScriptSize;
			this.lciMaxScriptSize.CustomizationFormText = "&Max Script Size:";
			this.lciMaxScriptSize.Location = new System.Drawing.Point(0, 0);
			this.lciMaxScriptSize.Name = "lciMaxScriptSize";
			this.lciMaxScriptSize.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.lciMaxScriptSize.Size = new System.Drawing.Size(197, 20);
			this.lciMaxScriptSize.Text = "&Max script size to analyze:";
			this.lciMaxScriptSize.TextSize = new System.Drawing.Size(127, 13);
			// 
			// siSizeUnit
			// 
			this.siSizeUnit.AllowHotTrack = false;
			this.siSizeUnit.CustomizationFormText = "KB";
			this.siSizeUnit.Location = new System.Drawing.Point(197, 0);
			this.siSizeUnit.Name = "liSizeUnit";
			this.siSizeUnit.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.siSizeUnit.Size = new System.Drawing.Size(269, 20);
			this.siSizeUnit.Spacing = new DevExpress.XtraLayout.Utils.Padding(4, 0, 0, 0);
			this.siSizeUnit.Text = "KB";
			this.siSizeUnit.TextSize = new System.Drawing.Size(127, 13);
			// 
			// ExecutionWarningsOptionView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lcMain);
			this.Name = "ExecutionWarningsOptionView";
			this.Size = new System.Drawing.Size(466, 317);
			((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
			this.lcMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcWarnings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvWarnings)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxScriptSize.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udMaxScriptSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lcgMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lciMaxScriptSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.siSizeUnit)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Runs after InitializeComponent, so resource strings replace the designer texts.
		/// </summary>
		private void Localize()
		{
			this.lcMain.Text				= ExecutionWarningsRes.ExecutionWarningsOptionView_lcMain_Text;
			this.lciMaxScriptSize.Text		= ExecutionWarningsRes.ExecutionWarningsOptionView_lciMaxScriptSize_Text;
			this.siSizeUnit.Text			= ExecutionWarningsRes.ExecutionWarningsOptionView_liSizeUnit_Text;
		}

		private LayoutControl lcMain;
		private LayoutControlGroup lcgMain;
		private DevExpress.XtraGrid.GridControl gcWarnings;
		private DevExpress.XtraGrid.Views.Grid.GridView gvWarnings;
		private DevExpress.XtraEditors.SpinEdit udMaxScriptSize;
		private LayoutControlItem lciGrid;
		private LayoutControlItem lciMaxScriptSize;
		private SimpleLabelItem siSizeUnit;

		#endregion
	}
}
