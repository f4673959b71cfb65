/*
 * Options page for an HTML comparison report, laid out as one table column: file path, timestamp
 * and view-on-completion switches, three radio choices of which objects to include, then further
 * report options. After construction, DataBind stores the view model and binds each control to one
 * of its properties. Path, timestamp and view model members come from the base page.
 */
using Devart.SytaTor.Compare.Report;
using Devart.SytaTor.UI;
using Devart.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Devart.SytaTor.Compare.UI
{
	internal class HtmlReportOptionsPage : ReportOptionsPageBase
	{
		#region Fields

		private System.Windows.Forms.TableLayoutPanel tlpPathPanel;
		/// <summary>
		/// Bold "Include" header with a line below it, placed above the three radio choices.
		/// </summary>
		private DevExpress.XtraEditors.LabelControl lbAllowDataEditing;
		private DevExpress.XtraEditors.CheckEdit rbIncludeAll;
		private DevExpress.XtraEditors.CheckEdit rbIncludeSelected;
		private DevExpress.XtraEditors.LabelControl lblOptionsSeparator;
		private DevExpress.XtraEditors.CheckEdit chkShowNumberDiff;
		private DevExpress.XtraEditors.CheckEdit chkIncludeActualData;
		private DevExpress.XtraEditors.CheckEdit chkHideUnmodified;
		private DevExpress.XtraEditors.CheckEdit chkCompareAndSyncOptions;
		private DevExpress.XtraEditors.CheckEdit rbIncludeObjectsWithDiff;
		private DevExpress.XtraEditors.CheckEdit chkViewReport;
		private DevExpress.XtraEditors.CheckEdit chkWarnings;

		#endregion

		#region Constructor & Destructor

		/// <summary>
		/// Order matters: the controls must exist before the resource captions overwrite the
		/// designer captions.
		/// </summary>
		public HtmlReportOptionsPage()
		{
			InitializeComponent();
			InitializeControlsLanguage();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Call once per page instance; a second call would add a second binding to the same
		/// control property, which Windows Forms rejects with an exception.
		/// </summary>
		public void DataBind(DataComparisonReportHtmlViewModel viewModel)
		{
			this.ViewModel = viewModel;

			// OnPropertyChanged pushes each edit to the view model as it happens, not when the
			// control loses focus.
			this.edPath.DataBindings.Add("Text", viewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkAppendTimestamp.DataBindings.Add("Checked", viewModel, "AppendTimeStamp", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkViewReport.DataBindings.Add("Checked", viewModel, "ViewReportOnCompletion", false, DataSourceUpdateMode.OnPropertyChanged);

			// These three keep the default update mode, so the view model sees the change on
			// validation; they share radio group 0, so checking one clears the others.
			this.rbIncludeAll.DataBindings.Add("Checked", viewModel, "IncludeAllObjects");
			this.rbIncludeObjectsWithDiff.DataBindings.Add("Checked", viewModel, "IncludeWithDiffObjects");
			this.rbIncludeSelected.DataBindings.Add("Checked", viewModel, "IncludeSelectedForSynchronization");

			this.chkShowNumberDiff.DataBindings.Add("Checked", viewModel, "ShowNumberOfDifferencesPerColumn", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkIncludeActualData.DataBindings.Add("Checked", viewModel, "IncludeActualDataRecordsForDiffObjects", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkHideUnmodified.DataBindings.Add("Checked", viewModel, "HideUnmodifiedObjects", false, DataSourceUpdateMode.OnPropertyChanged);
			// Enabled is bound too, so the view model decides when hiding unmodified columns is
			// available.
			this.chkHideUnmodified.DataBindings.Add("Enabled", viewModel, "HideUnmodifiedObjectsEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkCompareAndSyncOptions.DataBindings.Add("Checked", viewModel, "IncludeComparissionSettings", false, DataSourceUpdateMode.OnPropertyChanged);
			this.chkWarnings.DataBindings.Add("Checked", viewModel, "IncludeWarnings", false, DataSourceUpdateMode.OnPropertyChanged);

			// Called after all bindings exist, so it sees the bound values.
			UpdateControlsState();
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Thirteen auto-sized rows, then a percent row holding chkWarnings that takes up any
		/// leftover height; rbIncludeAll starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.chkAppendTimestamp = new DevExpress.XtraEditors.CheckEdit();
			this.tlpPathPanel = new System.Windows.Forms.TableLayoutPanel();
			this.edPath = new DevExpress.XtraEditors.ButtonEdit();
			this.lbPath = new DevExpress.XtraEditors.LabelControl();
			this.chkViewReport = new DevExpress.XtraEditors.CheckEdit();
			this.lbAllowDataEditing = new DevExpress.XtraEditors.LabelControl();
			this.rbIncludeAll = new DevExpress.XtraEditors.CheckEdit();
			this.rbIncludeSelected = new DevExpress.XtraEditors.CheckEdit();
			this.lblOptionsSeparator = new DevExpress.XtraEditors.LabelControl();
			this.chkShowNumberDiff = new DevExpress.XtraEditors.CheckEdit();
			this.chkIncludeActualData = new DevExpress.XtraEditors.CheckEdit();
			this.chkHideUnmodified = new DevExpress.XtraEditors.CheckEdit();
			this.chkCompareAndSyncOptions = new DevExpress.XtraEditors.CheckEdit();
			this.rbIncludeObjectsWithDiff = new DevExpress.XtraEditors.CheckEdit();
			this.chkWarnings = new DevExpress.XtraEditors.CheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.chkAppendTimestamp.Properties)).BeginInit();
			this.tlpPathPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkViewReport.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeAll.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeSelected.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowNumberDiff.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIncludeActualData.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkHideUnmodified.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCompareAndSyncOptions.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeObjectsWithDiff.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkWarnings.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// chkAppendTimestamp
			// 
			this.chkAppendTimestamp.Location = new System.Drawing.Point(0, 53);
			this.chkAppendTimestamp.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.chkAppendTimestamp.Name = "chkAppendTimestamp";
			this.chkAppendTimestamp.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkAppendTimestamp.Properties.AutoWidth = true;
			this.chkAppendTimestamp.Properties.Caption = "App&end <b>timestamp</b> to the file name";
			this.chkAppendTimestamp.Size = new System.Drawing.Size(216, 19);
			this.chkAppendTimestamp.TabIndex = 1;
			this.chkAppendTimestamp.CheckedChanged += new System.EventHandler(this.chkAppendTimestamp_CheckedChanged);
			// 
			// tlpPathPanel
			// 
			this.tlpPathPanel.ColumnCount = 1;
			this.tlpPathPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPathPanel.Controls.Add(this.lbPath, 0, 0);
			this.tlpPathPanel.Controls.Add(this.edPath, 0, 1);
			this.tlpPathPanel.Controls.Add(this.chkAppendTimestamp, 0, 2);
			this.tlpPathPanel.Controls.Add(this.chkViewReport, 0, 3);
			this.tlpPathPanel.Controls.Add(this.lbAllowDataEditing, 0, 4);
			this.tlpPathPanel.Controls.Add(this.rbIncludeAll, 0, 5);
			this.tlpPathPanel.Controls.Add(this.rbIncludeObjectsWithDiff, 0, 6);
			this.tlpPathPanel.Controls.Add(this.rbIncludeSelected, 0, 7);
			this.tlpPathPanel.Controls.Add(this.lblOptionsSeparator, 0, 8);
			this.tlpPathPanel.Controls.Add(this.chkShowNumberDiff, 0, 9);
			this.tlpPathPanel.Controls.Add(this.chkIncludeActualData, 0, 10);
			this.tlpPathPanel.Controls.Add(this.chkHideUnmodified, 0, 11);
			this.tlpPathPanel.Controls.Add(this.chkCompareAndSyncOptions, 0, 12);
			this.tlpPathPanel.Controls.Add(this.chkWarnings, 0, 13);
			this.tlpPathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpPathPanel.Location = new System.Drawing.Point(0, 0);
			this.tlpPathPanel.Name = "tlpPathPanel";
			this.tlpPathPanel.RowCount = 14;
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpPathPanel.Size = new System.Drawing.Size(379, 370);
			this.tlpPathPanel.TabIndex = 3;
			// 
			// edPath
			// 
			this.edPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.edPath.Location = new System.Drawing.Point(0, 17);
			this.edPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
			this.edPath.Name = "edPath";
			this.edPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, false, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.edPath.Size = new System.Drawing.Size(379, 20);
			this.edPath.TabIndex = 0;
			this.edPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edPath_ButtonClick);
			// 
			// lbPath
			// 
			this.lbPath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
			this.lbPath.Location = new System.Drawing.Point(0, 0);
			this.lbPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
			this.lbPath.Name = "lbPath";
			this.lbPath.Size = new System.Drawing.Size(20, 13);
			this.lbPath.TabIndex = 5;
			this.lbPath.Text = "File:";
			// 
			// chkViewReport
			// 
			this.chkViewReport.Location = new System.Drawing.Point(0, 80);
			this.chkViewReport.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.chkViewReport.Name = "chkViewReport";
			this.chkViewReport.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkViewReport.Properties.AutoWidth = true;
			this.chkViewReport.Properties.Caption = "<b>&View</b> report on the completion";
			this.chkViewReport.Size = new System.Drawing.Size(169, 19);
			this.chkViewReport.TabIndex = 2;
			// 
			// lbAllowDataEditing
			// 
			this.lbAllowDataEditing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbAllowDataEditing.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lbAllowDataEditing.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbAllowDataEditing.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
			this.lbAllowDataEditing.LineVisible = true;
			this.lbAllowDataEditing.Location = new System.Drawing.Point(0, 115);
			this.lbAllowDataEditing.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
			this.lbAllowDataEditing.Name = "lbAllowDataEditing";
			this.lbAllowDataEditing.Size = new System.Drawing.Size(379, 13);
			this.lbAllowDataEditing.TabIndex = 18;
			this.lbAllowDataEditing.Text = "Include";
			// 
			// rbIncludeAll
			// 
			this.rbIncludeAll.EditValue = true;
			this.rbIncludeAll.Location = new System.Drawing.Point(8, 136);
			this.rbIncludeAll.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.rbIncludeAll.Name = "rbIncludeAll";
			this.rbIncludeAll.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbIncludeAll.Properties.AutoWidth = true;
			this.rbIncludeAll.Properties.Caption = "<b>&All</b> objects";
			this.rbIncludeAll.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbIncludeAll.Properties.RadioGroupIndex = 0;
			this.rbIncludeAll.Size = new System.Drawing.Size(73, 19);
			this.rbIncludeAll.TabIndex = 3;
			// 
			// rbIncludeSelected
			// 
			this.rbIncludeSelected.Location = new System.Drawing.Point(8, 190);
			this.rbIncludeSelected.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.rbIncludeSelected.Name = "rbIncludeSelected";
			this.rbIncludeSelected.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbIncludeSelected.Properties.AutoWidth = true;
			this.rbIncludeSelected.Properties.Caption = "Objects <b>selected</b> &for synchronization";
			this.rbIncludeSelected.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbIncludeSelected.Properties.RadioGroupIndex = 0;
			this.rbIncludeSelected.Size = new System.Drawing.Size(197, 19);
			this.rbIncludeSelected.TabIndex = 5;
			this.rbIncludeSelected.TabStop = false;
			// 
			// lblOptionsSeparator
			// 
			this.lblOptionsSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblOptionsSeparator.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblOptionsSeparator.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblOptionsSeparator.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
			this.lblOptionsSeparator.LineVisible = true;
			this.lblOptionsSeparator.Location = new System.Drawing.Point(0, 225);
			this.lblOptionsSeparator.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
			this.lblOptionsSeparator.Name = "lblOptionsSeparator";
			this.lblOptionsSeparator.Size = new System.Drawing.Size(379, 13);
			this.lblOptionsSeparator.TabIndex = 21;
			this.lblOptionsSeparator.Text = "Options";
			// 
			// chkShowNumberDiff
			// 
			this.chkShowNumberDiff.Location = new System.Drawing.Point(8, 246);
			this.chkShowNumberDiff.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.chkShowNumberDiff.Name = "chkShowNumberDiff";
			this.chkShowNumberDiff.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkShowNumberDiff.Properties.AutoWidth = true;
			this.chkShowNumberDiff.Properties.Caption = "Show the <b>nu&mber</b> of differences for each column";
			this.chkShowNumberDiff.Size = new System.Drawing.Size(212, 19);
			this.chkShowNumberDiff.TabIndex = 6;
			// 
			// chkIncludeActualData
			// 
			this.chkIncludeActualData.Location = new System.Drawing.Point(8, 273);
			this.chkIncludeActualData.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.chkIncludeActualData.Name = "chkIncludeActualData";
			this.chkIncludeActualData.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkIncludeActualData.Properties.AutoWidth = true;
			this.chkIncludeActualData.Properties.Caption = "Include <b>actual</b> &data records for different objects";
			this.chkIncludeActualData.Size = new System.Drawing.Size(253, 19);
			this.chkIncludeActualData.TabIndex = 7;
			// 
			// chkHideUnmodified
			// 
			this.chkHideUnmodified.Location = new System.Drawing.Point(16, 300);
			this.chkHideUnmodified.Margin = new System.Windows.Forms.Padding(16, 8, 0, 0);
			this.chkHideUnmodified.Name = "chkHideUnmodified";
			this.chkHideUnmodified.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkHideUnmodified.Properties.AutoWidth = true;
			this.chkHideUnmodified.Properties.Caption = "<b>&Hide unmodified</b> columns";
			this.chkHideUnmodified.Size = new System.Drawing.Size(139, 19);
			this.chkHideUnmodified.TabIndex = 8;
			// 
			// chkCompareAndSyncOptions
			// 
			this.chkCompareAndSyncOptions.Location = new System.Drawing.Point(8, 327);
			this.chkCompareAndSyncOptions.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.chkCompareAndSyncOptions.Name = "chkCompareAndSyncOptions";
			this.chkCompareAndSyncOptions.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkCompareAndSyncOptions.Properties.AutoWidth = true;
			this.chkCompareAndSyncOptions.Properties.Caption = "<b>C&ompare and sync</b> options";
			this.chkCompareAndSyncOptions.Size = new System.Drawing.Size(155, 19);
			this.chkCompareAndSyncOptions.TabIndex = 9;
			// 
			// chkWarnings
			// 
			this.chkWarnings.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.chkWarnings.Name = "chkWarnings";
			this.chkWarnings.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.chkWarnings.Properties.AutoWidth = true;
			this.chkWarnings.Properties.Caption = "<b>War&nings</b>";
			this.chkWarnings.TabIndex = 10;
			// 
			// rbIncludeObjectsWithDiff
			// 
			this.rbIncludeObjectsWithDiff.Location = new System.Drawing.Point(8, 163);
			this.rbIncludeObjectsWithDiff.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
			this.rbIncludeObjectsWithDiff.Name = "rbIncludeObjectsWithDiff";
			this.rbIncludeObjectsWithDiff.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			this.rbIncludeObjectsWithDiff.Properties.AutoWidth = true;
			this.rbIncludeObjectsWithDiff.Properties.Caption = "Objects &with <b>differences</b>";
			this.rbIncludeObjectsWithDiff.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.rbIncludeObjectsWithDiff.Properties.RadioGroupIndex = 0;
			this.rbIncludeObjectsWithDiff.Size = new System.Drawing.Size(139, 19);
			this.rbIncludeObjectsWithDiff.TabIndex = 4;
			this.rbIncludeObjectsWithDiff.TabStop = false;
			// 
			// HtmlReportOptionsPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlpPathPanel);
			this.Name = "HtmlReportOptionsPage";
			this.Size = new System.Drawing.Size(379, 370);
			((System.ComponentModel.ISupportInitialize)(this.chkAppendTimestamp.Properties)).EndInit();
			this.tlpPathPanel.ResumeLayout(false);
			this.tlpPathPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.edPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkWarnings.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkViewReport.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeAll.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeSelected.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowNumberDiff.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkIncludeActualData.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkHideUnmodified.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkCompareAndSyncOptions.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rbIncludeObjectsWithDiff.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

        /// <summary>
        /// Overwrites every designer caption and label text with a resource string; it must run
        /// after InitializeComponent, or the controls would still be null.
        /// </summary>
        private void InitializeControlsLanguage()
        {
            this.chkAppendTimestamp.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkAppendTimestamp_Properties_Caption;
            this.lbPath.Text = CompareRes.DataHtmlReportOptionsPage_lbPath_Text;
            this.chkViewReport.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkViewReport_Properties_Caption;
            this.lbAllowDataEditing.Text = CompareRes.DataHtmlReportOptionsPage_lbAllowDataEditing_Text;
            this.rbIncludeAll.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_rbIncludeAll_Properties_Caption;
            this.rbIncludeSelected.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_rbIncludeSelected_Properties_Caption;
            this.lblOptionsSeparator.Text = CompareRes.DataHtmlReportOptionsPage_lblOptionsSeparator_Text;
            this.chkShowNumberDiff.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkShowNumberDiff_Properties_Caption;
            this.chkIncludeActualData.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkIncludeActualData_Properties_Caption;
            this.chkHideUnmodified.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkHideUnmodified_Properties_Caption;
            this.rbIncludeObjectsWithDiff.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
            this.chkCompareAndSyncOptions.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkCompareAndSyncOptions_Properties_Caption;
            this.chkWarnings.Properties.Caption = CompareRes.DataHtmlReportOptionsPage_chkWarnings_Properties_Caption;

        }
    }
}
