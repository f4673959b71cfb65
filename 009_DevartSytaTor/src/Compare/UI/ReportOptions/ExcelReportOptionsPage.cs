/*
 * Builds the options page for an Excel data comparison report and connects its editors to a
 * DataComparisonReportExcelViewModel. The constructor first lays out a single-column table of
 * editors, then replaces their captions with resource strings. SetViewModel must be called
 * afterwards to bind each editor to a view model property, so values typed or toggled by the user
 * flow into that view model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Devart.SytaTor;
using Devart.SytaTor.Compare.Report;

namespace Devart.SytaTor.Compare.UI.ReportOptions
{
    internal class ExcelReportOptionsPage : ReportOptionsPageBase
    {
        private TableLayoutPanel tlpPathPanel;
        private LabelControl lbAllowDataEditing;
        /// <summary>
        /// The three rb* editors are check edits drawn as radio buttons that share RadioGroupIndex
        /// 0, so checking one clears the other two.
        /// </summary>
        private CheckEdit rbIncludeAll;
        private CheckEdit rbIncludeSelected;
        private LabelControl lblOptionsSeparator;
        private CheckEdit chkShowNumberDiff;
        private CheckEdit chkIncludeActualData;
        private CheckEdit chkHideUnmodified;
        private CheckEdit rbIncludeObjectsWithDiff;
        private CheckEdit chkViewReport;

    /// <summary>
    /// LocalizeComponent must run after InitializeComponent, because the controls it sets captions
    /// on are created there and their English designer captions would otherwise overwrite the
    /// localized ones.
    /// </summary>
    public ExcelReportOptionsPage()
		{
			InitializeComponent();
			LocalizeComponent();
		}


	/// <summary>
	/// Keeps the view model and adds one binding per editor, then refreshes control state once all
	/// bindings exist.
	/// </summary>
	public void SetViewModel(DataComparisonReportExcelViewModel viewModel)
	{
		ViewModel = viewModel;
		edPath.DataBindings.Add("Text", viewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
		chkAppendTimestamp.DataBindings.Add("Checked", viewModel, "AppendTimeStamp", false, DataSourceUpdateMode.OnPropertyChanged);
		chkViewReport.DataBindings.Add("Checked", viewModel, "ViewReportOnCompletion", false, DataSourceUpdateMode.OnPropertyChanged);
		// These three bindings use the default update mode, so the view model receives a radio
		// change when the control validates, not on each click like the other bindings.
		rbIncludeAll.DataBindings.Add("Checked", viewModel, "IncludeAllObjects");
		rbIncludeObjectsWithDiff.DataBindings.Add("Checked", viewModel, "IncludeWithDiffObjects");
		rbIncludeSelected.DataBindings.Add("Checked", viewModel, "IncludeSelectedForSynchronization");
		chkShowNumberDiff.DataBindings.Add("Checked", viewModel, "ShowNumberOfDifferencesPerColumn", false, DataSourceUpdateMode.OnPropertyChanged);
		chkIncludeActualData.DataBindings.Add("Checked", viewModel, "IncludeActualDataRecordsForDiffObjects", false, DataSourceUpdateMode.OnPropertyChanged);
		chkHideUnmodified.DataBindings.Add("Checked", viewModel, "HideUnmodifiedObjects", false, DataSourceUpdateMode.OnPropertyChanged);
		// Binds Enabled as well as Checked, so the view model decides when hiding unmodified
		// columns is available.
		chkHideUnmodified.DataBindings.Add("Enabled", viewModel, "HideUnmodifiedObjectsEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
		UpdateControlsState();
	}

	/// <summary>
	/// In the caption strings, "&amp;" marks the access key and &lt;b&gt; is rendered because
	/// AllowHtmlDraw is on; only the last of the 12 table rows is percent-sized, so it absorbs the
	/// spare height.
	/// </summary>
	private void InitializeComponent()
		{
			DevExpress.Utils.SerializableAppearanceObject appearance = new DevExpress.Utils.SerializableAppearanceObject();
			chkAppendTimestamp = new CheckEdit();
			tlpPathPanel = new TableLayoutPanel();
			edPath = new ButtonEdit();
			lbPath = new LabelControl();
			chkViewReport = new CheckEdit();
			lbAllowDataEditing = new LabelControl();
			rbIncludeAll = new CheckEdit();
			rbIncludeSelected = new CheckEdit();
			lblOptionsSeparator = new LabelControl();
			chkShowNumberDiff = new CheckEdit();
			chkIncludeActualData = new CheckEdit();
			chkHideUnmodified = new CheckEdit();
			rbIncludeObjectsWithDiff = new CheckEdit();
			((ISupportInitialize)chkAppendTimestamp.Properties).BeginInit();
			tlpPathPanel.SuspendLayout();
			((ISupportInitialize)edPath.Properties).BeginInit();
			((ISupportInitialize)chkViewReport.Properties).BeginInit();
			((ISupportInitialize)rbIncludeAll.Properties).BeginInit();
			((ISupportInitialize)rbIncludeSelected.Properties).BeginInit();
			((ISupportInitialize)chkShowNumberDiff.Properties).BeginInit();
			((ISupportInitialize)chkIncludeActualData.Properties).BeginInit();
			((ISupportInitialize)chkHideUnmodified.Properties).BeginInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).BeginInit();
			this.SuspendLayout();
			chkAppendTimestamp.Location = new Point(0, 53);
			chkAppendTimestamp.Margin = new Padding(0, 8, 0, 0);
			chkAppendTimestamp.Name = "chkAppendTimestamp";
			((RepositoryItem)chkAppendTimestamp.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = "App&end <b>timestamp</b> to the file name";
			chkAppendTimestamp.Size = new Size(216, 19);
			chkAppendTimestamp.TabIndex = 1;
			chkAppendTimestamp.CheckedChanged += new EventHandler(chkAppendTimestamp_CheckedChanged);
			tlpPathPanel.ColumnCount = 1;
			tlpPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpPathPanel.Controls.Add(lbPath, 0, 0);
			tlpPathPanel.Controls.Add(edPath, 0, 1);
			tlpPathPanel.Controls.Add(chkAppendTimestamp, 0, 2);
			tlpPathPanel.Controls.Add(chkViewReport, 0, 3);
			tlpPathPanel.Controls.Add(lbAllowDataEditing, 0, 4);
			tlpPathPanel.Controls.Add(rbIncludeAll, 0, 5);
			tlpPathPanel.Controls.Add(rbIncludeObjectsWithDiff, 0, 6);
			tlpPathPanel.Controls.Add(rbIncludeSelected, 0, 7);
			tlpPathPanel.Controls.Add(lblOptionsSeparator, 0, 8);
			tlpPathPanel.Controls.Add(chkShowNumberDiff, 0, 9);
			tlpPathPanel.Controls.Add(chkIncludeActualData, 0, 10);
			tlpPathPanel.Controls.Add(chkHideUnmodified, 0, 11);
			tlpPathPanel.Dock = DockStyle.Fill;
			tlpPathPanel.Location = new Point(0, 0);
			tlpPathPanel.Name = "tlpPathPanel";
			tlpPathPanel.RowCount = 12;
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpPathPanel.Size = new Size(379, 382);
			tlpPathPanel.TabIndex = 3;
			edPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			edPath.Location = new Point(0, 17);
			edPath.Margin = new Padding(0, 0, 0, 8);
			edPath.Name = "edPath";
			edPath.Properties.Buttons.AddRange(new EditorButton[2]
			{
				new EditorButton(ButtonPredefines.Glyph, "", -1, false, true, false, ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), appearance, "", null, null, true),
				new EditorButton()
			});
			edPath.Size = new Size(379, 20);
			edPath.TabIndex = 0;
			edPath.ButtonClick += new ButtonPressedEventHandler(edPath_ButtonClick);
			((LabelControl)lbPath).AutoSizeMode = LabelAutoSizeMode.Vertical;
			lbPath.Location = new Point(0, 0);
			lbPath.Margin = new Padding(0, 0, 0, 4);
			lbPath.Name = "lbPath";
			lbPath.Size = new Size(20, 13);
			lbPath.TabIndex = 5;
			lbPath.Text = "File:";
			chkViewReport.Location = new Point(0, 80);
			chkViewReport.Margin = new Padding(0, 8, 0, 0);
			chkViewReport.Name = "chkViewReport";
			((RepositoryItem)chkViewReport.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = "<b>&View</b> report on the completion";
			chkViewReport.Size = new Size(169, 19);
			chkViewReport.TabIndex = 2;
			lbAllowDataEditing.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbAllowDataEditing.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			((LabelControl)lbAllowDataEditing).AutoSizeMode = LabelAutoSizeMode.None;
			((LabelControl)lbAllowDataEditing).LineLocation = LineLocation.Bottom;
			((LabelControl)lbAllowDataEditing).LineVisible = true;
			lbAllowDataEditing.Location = new Point(0, 115);
			lbAllowDataEditing.Margin = new Padding(0, 16, 0, 0);
			lbAllowDataEditing.Name = "lbAllowDataEditing";
			lbAllowDataEditing.Size = new Size(379, 13);
			lbAllowDataEditing.TabIndex = 18;
			lbAllowDataEditing.Text = "Include";
			((BaseEdit)rbIncludeAll).EditValue = true;
			rbIncludeAll.Location = new Point(8, 136);
			rbIncludeAll.Margin = new Padding(8, 8, 0, 0);
			rbIncludeAll.Name = "rbIncludeAll";
			((RepositoryItem)rbIncludeAll.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = "<b>&All</b> objects";
			rbIncludeAll.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeAll.Properties.RadioGroupIndex = 0;
			rbIncludeAll.Size = new Size(73, 19);
			rbIncludeAll.TabIndex = 3;
			rbIncludeSelected.Location = new Point(8, 190);
			rbIncludeSelected.Margin = new Padding(8, 8, 0, 0);
			rbIncludeSelected.Name = "rbIncludeSelected";
			((RepositoryItem)rbIncludeSelected.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = "Objects <b>&selected</b> for synchronization";
			rbIncludeSelected.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeSelected.Properties.RadioGroupIndex = 0;
			rbIncludeSelected.Size = new Size(197, 19);
			rbIncludeSelected.TabIndex = 5;
			((BaseEdit)rbIncludeSelected).TabStop = false;
			lblOptionsSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblOptionsSeparator.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			((LabelControl)lblOptionsSeparator).AutoSizeMode = LabelAutoSizeMode.None;
			((LabelControl)lblOptionsSeparator).LineLocation = LineLocation.Bottom;
			((LabelControl)lblOptionsSeparator).LineVisible = true;
			lblOptionsSeparator.Location = new Point(0, 225);
			lblOptionsSeparator.Margin = new Padding(0, 16, 0, 0);
			lblOptionsSeparator.Name = "lblOptionsSeparator";
			lblOptionsSeparator.Size = new Size(379, 13);
			lblOptionsSeparator.TabIndex = 21;
			lblOptionsSeparator.Text = "Options";
			chkShowNumberDiff.Location = new Point(8, 246);
			chkShowNumberDiff.Margin = new Padding(8, 8, 0, 0);
			chkShowNumberDiff.Name = "chkShowNumberDiff";
			((RepositoryItem)chkShowNumberDiff.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).Caption = "Show the <b>nu&mber</b> of differences for each column";
			chkShowNumberDiff.Size = new Size(212, 19);
			chkShowNumberDiff.TabIndex = 6;
			chkIncludeActualData.Location = new Point(8, 273);
			chkIncludeActualData.Margin = new Padding(8, 8, 0, 0);
			chkIncludeActualData.Name = "chkIncludeActualData";
			((RepositoryItem)chkIncludeActualData.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).Caption = "Include <b>actual</b> &data records for different objects";
			chkIncludeActualData.Size = new Size(253, 19);
			chkIncludeActualData.TabIndex = 7;
			chkHideUnmodified.Location = new Point(16, 300);
			chkHideUnmodified.Margin = new Padding(16, 8, 0, 0);
			chkHideUnmodified.Name = "chkHideUnmodified";
			((RepositoryItem)chkHideUnmodified.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).Caption = "<b>&Hide unmodified</b> columns";
			chkHideUnmodified.Size = new Size(139, 19);
			chkHideUnmodified.TabIndex = 8;
			rbIncludeObjectsWithDiff.Location = new Point(8, 163);
			rbIncludeObjectsWithDiff.Margin = new Padding(8, 8, 0, 0);
			rbIncludeObjectsWithDiff.Name = "rbIncludeObjectsWithDiff";
			((RepositoryItem)rbIncludeObjectsWithDiff.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = "Objects &with <b>differences</b>";
			rbIncludeObjectsWithDiff.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeObjectsWithDiff.Properties.RadioGroupIndex = 0;
			rbIncludeObjectsWithDiff.Size = new Size(139, 19);
			rbIncludeObjectsWithDiff.TabIndex = 4;
			((BaseEdit)rbIncludeObjectsWithDiff).TabStop = false;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(tlpPathPanel);
			this.Name = "ExcelReportOptionsPage";
			this.Size = new Size(379, 382);
			((ISupportInitialize)chkAppendTimestamp.Properties).EndInit();
			tlpPathPanel.ResumeLayout(performLayout: false);
			tlpPathPanel.PerformLayout();
			((ISupportInitialize)edPath.Properties).EndInit();
			((ISupportInitialize)chkViewReport.Properties).EndInit();
			((ISupportInitialize)rbIncludeAll.Properties).EndInit();
			((ISupportInitialize)rbIncludeSelected.Properties).EndInit();
			((ISupportInitialize)chkShowNumberDiff.Properties).EndInit();
			((ISupportInitialize)chkIncludeActualData.Properties).EndInit();
			((ISupportInitialize)chkHideUnmodified.Properties).EndInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).EndInit();
			this.ResumeLayout(performLayout: false);
		}
		
		

		/// <summary>
		/// Each caption and label text comes from CompareRes, which replaces the literal text set
		/// in InitializeComponent.
		/// </summary>
		private void LocalizeComponent()
		{
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkAppendTimestamp_Properties_Caption;
			lbPath.Text = CompareRes.DataExcelReportOptionsPage_lbPath_Text;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkViewReport_Properties_Caption;
			lbAllowDataEditing.Text = CompareRes.DataExcelReportOptionsPage_lbAllowDataEditing_Text;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeAll_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeSelected_Properties_Caption;
			lblOptionsSeparator.Text = CompareRes.DataExcelReportOptionsPage_lblOptionsSeparator_Text;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkShowNumberDiff_Properties_Caption;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkIncludeActualData_Properties_Caption;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkHideUnmodified_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
		}
    }
}
