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
    /// <summary>
    /// Exports comparison results to a spreadsheet file.
    /// </summary>
    internal class ExcelReportOptionsPage : ReportOptionsPageBase
    {
        private TableLayoutPanel tlpPathPanel;
        private LabelControl lbAllowDataEditing;
        private CheckEdit rbIncludeAll;
        private CheckEdit rbIncludeSelected;
        private LabelControl lblOptionsSeparator;
        private CheckEdit chkShowNumberDiff;
        private CheckEdit chkIncludeActualData;
        private CheckEdit chkHideUnmodified;
        private CheckEdit rbIncludeObjectsWithDiff;
        private CheckEdit chkViewReport;

    /// <summary>
    /// The order matters: localized captions must overwrite the designer captions, so
    /// InitializeComponent has to run first.
    /// </summary>
    public ExcelReportOptionsPage()
		{
			InitializeComponent();
			LocalizeComponent();
		}


	/// <summary>
	/// The three include radios bind with the default update mode, so their choice reaches the view
	/// model on validation, while the check boxes and path push every change at once.
	/// </summary>
	public void SetViewModel(DataComparisonReportExcelViewModel viewModel)
	{
		// Kept on the base page before binding, which binds the editors straight to this view
		// model, so a page shown without a call here has no bound data.
		ViewModel = viewModel;
		((Control)edPath).DataBindings.Add("Text", viewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)chkAppendTimestamp).DataBindings.Add("Checked", viewModel, "AppendTimeStamp", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)chkViewReport).DataBindings.Add("Checked", viewModel, "ViewReportOnCompletion", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)rbIncludeAll).DataBindings.Add("Checked", viewModel, "IncludeAllObjects");
		((Control)rbIncludeObjectsWithDiff).DataBindings.Add("Checked", viewModel, "IncludeWithDiffObjects");
		((Control)rbIncludeSelected).DataBindings.Add("Checked", viewModel, "IncludeSelectedForSynchronization");
		((Control)chkShowNumberDiff).DataBindings.Add("Checked", viewModel, "ShowNumberOfDifferencesPerColumn", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)chkIncludeActualData).DataBindings.Add("Checked", viewModel, "IncludeActualDataRecordsForDiffObjects", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)chkHideUnmodified).DataBindings.Add("Checked", viewModel, "HideUnmodifiedObjects", false, DataSourceUpdateMode.OnPropertyChanged);
		((Control)chkHideUnmodified).DataBindings.Add("Enabled", viewModel, "HideUnmodifiedObjectsEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
		// Runs only after every binding is attached, so the control state it computes reflects the
		// view model's current values.
		UpdateControlsState();
	}

	/// <summary>
	/// Properties are set between BeginInit and EndInit and inside SuspendLayout, so the editors
	/// and the twelve-row table apply them in one pass.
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
			((Control)tlpPathPanel).SuspendLayout();
			((ISupportInitialize)edPath.Properties).BeginInit();
			((ISupportInitialize)chkViewReport.Properties).BeginInit();
			((ISupportInitialize)rbIncludeAll.Properties).BeginInit();
			((ISupportInitialize)rbIncludeSelected.Properties).BeginInit();
			((ISupportInitialize)chkShowNumberDiff.Properties).BeginInit();
			((ISupportInitialize)chkIncludeActualData.Properties).BeginInit();
			((ISupportInitialize)chkHideUnmodified.Properties).BeginInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).BeginInit();
			((Control)this).SuspendLayout();
			((Control)chkAppendTimestamp).Location = new Point(0, 53);
			((Control)chkAppendTimestamp).Margin = new Padding(0, 8, 0, 0);
			((Control)chkAppendTimestamp).Name = "chkAppendTimestamp";
			((RepositoryItem)chkAppendTimestamp.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = "App&end <b>timestamp</b> to the file name";
			((Control)chkAppendTimestamp).Size = new Size(216, 19);
			((Control)chkAppendTimestamp).TabIndex = 1;
			chkAppendTimestamp.CheckedChanged += new EventHandler(chkAppendTimestamp_CheckedChanged);
			tlpPathPanel.ColumnCount = 1;
			tlpPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpPathPanel.Controls.Add((Control)lbPath, 0, 0);
			tlpPathPanel.Controls.Add((Control)edPath, 0, 1);
			tlpPathPanel.Controls.Add((Control)chkAppendTimestamp, 0, 2);
			tlpPathPanel.Controls.Add((Control)chkViewReport, 0, 3);
			tlpPathPanel.Controls.Add((Control)lbAllowDataEditing, 0, 4);
			tlpPathPanel.Controls.Add((Control)rbIncludeAll, 0, 5);
			tlpPathPanel.Controls.Add((Control)rbIncludeObjectsWithDiff, 0, 6);
			tlpPathPanel.Controls.Add((Control)rbIncludeSelected, 0, 7);
			tlpPathPanel.Controls.Add((Control)lblOptionsSeparator, 0, 8);
			tlpPathPanel.Controls.Add((Control)chkShowNumberDiff, 0, 9);
			tlpPathPanel.Controls.Add((Control)chkIncludeActualData, 0, 10);
			tlpPathPanel.Controls.Add((Control)chkHideUnmodified, 0, 11);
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
			((Control)edPath).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			((Control)edPath).Location = new Point(0, 17);
			((Control)edPath).Margin = new Padding(0, 0, 0, 8);
			((Control)edPath).Name = "edPath";
			edPath.Properties.Buttons.AddRange(new EditorButton[2]
			{
				new EditorButton(ButtonPredefines.Glyph, "", -1, false, true, false, ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), appearance, "", null, null, true),
				new EditorButton()
			});
			((Control)edPath).Size = new Size(379, 20);
			((Control)edPath).TabIndex = 0;
			edPath.ButtonClick += new ButtonPressedEventHandler(edPath_ButtonClick);
			((LabelControl)lbPath).AutoSizeMode = LabelAutoSizeMode.Vertical;
			((Control)lbPath).Location = new Point(0, 0);
			((Control)lbPath).Margin = new Padding(0, 0, 0, 4);
			((Control)lbPath).Name = "lbPath";
			((Control)lbPath).Size = new Size(20, 13);
			((Control)lbPath).TabIndex = 5;
			((Control)lbPath).Text = "File:";
			((Control)chkViewReport).Location = new Point(0, 80);
			((Control)chkViewReport).Margin = new Padding(0, 8, 0, 0);
			((Control)chkViewReport).Name = "chkViewReport";
			((RepositoryItem)chkViewReport.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = "<b>&View</b> report on the completion";
			((Control)chkViewReport).Size = new Size(169, 19);
			((Control)chkViewReport).TabIndex = 2;
			((Control)lbAllowDataEditing).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbAllowDataEditing.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			((LabelControl)lbAllowDataEditing).AutoSizeMode = LabelAutoSizeMode.None;
			((LabelControl)lbAllowDataEditing).LineLocation = LineLocation.Bottom;
			((LabelControl)lbAllowDataEditing).LineVisible = true;
			((Control)lbAllowDataEditing).Location = new Point(0, 115);
			((Control)lbAllowDataEditing).Margin = new Padding(0, 16, 0, 0);
			((Control)lbAllowDataEditing).Name = "lbAllowDataEditing";
			((Control)lbAllowDataEditing).Size = new Size(379, 13);
			((Control)lbAllowDataEditing).TabIndex = 18;
			((Control)lbAllowDataEditing).Text = "Include";
			((BaseEdit)rbIncludeAll).EditValue = true;
			((Control)rbIncludeAll).Location = new Point(8, 136);
			((Control)rbIncludeAll).Margin = new Padding(8, 8, 0, 0);
			((Control)rbIncludeAll).Name = "rbIncludeAll";
			((RepositoryItem)rbIncludeAll.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = "<b>&All</b> objects";
			rbIncludeAll.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeAll.Properties.RadioGroupIndex = 0;
			((Control)rbIncludeAll).Size = new Size(73, 19);
			((Control)rbIncludeAll).TabIndex = 3;
			((Control)rbIncludeSelected).Location = new Point(8, 190);
			((Control)rbIncludeSelected).Margin = new Padding(8, 8, 0, 0);
			((Control)rbIncludeSelected).Name = "rbIncludeSelected";
			((RepositoryItem)rbIncludeSelected.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = "Objects <b>&selected</b> for synchronization";
			rbIncludeSelected.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeSelected.Properties.RadioGroupIndex = 0;
			((Control)rbIncludeSelected).Size = new Size(197, 19);
			((Control)rbIncludeSelected).TabIndex = 5;
			((BaseEdit)rbIncludeSelected).TabStop = false;
			((Control)lblOptionsSeparator).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblOptionsSeparator.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			((LabelControl)lblOptionsSeparator).AutoSizeMode = LabelAutoSizeMode.None;
			((LabelControl)lblOptionsSeparator).LineLocation = LineLocation.Bottom;
			((LabelControl)lblOptionsSeparator).LineVisible = true;
			((Control)lblOptionsSeparator).Location = new Point(0, 225);
			((Control)lblOptionsSeparator).Margin = new Padding(0, 16, 0, 0);
			((Control)lblOptionsSeparator).Name = "lblOptionsSeparator";
			((Control)lblOptionsSeparator).Size = new Size(379, 13);
			((Control)lblOptionsSeparator).TabIndex = 21;
			((Control)lblOptionsSeparator).Text = "Options";
			((Control)chkShowNumberDiff).Location = new Point(8, 246);
			((Control)chkShowNumberDiff).Margin = new Padding(8, 8, 0, 0);
			((Control)chkShowNumberDiff).Name = "chkShowNumberDiff";
			((RepositoryItem)chkShowNumberDiff.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).Caption = "Show the <b>nu&mber</b> of differences for each column";
			((Control)chkShowNumberDiff).Size = new Size(212, 19);
			((Control)chkShowNumberDiff).TabIndex = 6;
			((Control)chkIncludeActualData).Location = new Point(8, 273);
			((Control)chkIncludeActualData).Margin = new Padding(8, 8, 0, 0);
			((Control)chkIncludeActualData).Name = "chkIncludeActualData";
			((RepositoryItem)chkIncludeActualData.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).Caption = "Include <b>actual</b> &data records for different objects";
			((Control)chkIncludeActualData).Size = new Size(253, 19);
			((Control)chkIncludeActualData).TabIndex = 7;
			((Control)chkHideUnmodified).Location = new Point(16, 300);
			((Control)chkHideUnmodified).Margin = new Padding(16, 8, 0, 0);
			((Control)chkHideUnmodified).Name = "chkHideUnmodified";
			((RepositoryItem)chkHideUnmodified.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).Caption = "<b>&Hide unmodified</b> columns";
			((Control)chkHideUnmodified).Size = new Size(139, 19);
			((Control)chkHideUnmodified).TabIndex = 8;
			((Control)rbIncludeObjectsWithDiff).Location = new Point(8, 163);
			((Control)rbIncludeObjectsWithDiff).Margin = new Padding(8, 8, 0, 0);
			((Control)rbIncludeObjectsWithDiff).Name = "rbIncludeObjectsWithDiff";
			((RepositoryItem)rbIncludeObjectsWithDiff.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = "Objects &with <b>differences</b>";
			rbIncludeObjectsWithDiff.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeObjectsWithDiff.Properties.RadioGroupIndex = 0;
			((Control)rbIncludeObjectsWithDiff).Size = new Size(139, 19);
			((Control)rbIncludeObjectsWithDiff).TabIndex = 4;
			((BaseEdit)rbIncludeObjectsWithDiff).TabStop = false;
			((ContainerControl)this).AutoScaleDimensions = new SizeF(6f, 13f);
			((ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
			((Control)this).Controls.Add((Control)tlpPathPanel);
			((Control)this).Name = "ExcelReportOptionsPage";
			((Control)this).Size = new Size(379, 382);
			((ISupportInitialize)chkAppendTimestamp.Properties).EndInit();
			((Control)tlpPathPanel).ResumeLayout(performLayout: false);
			((Control)tlpPathPanel).PerformLayout();
			((ISupportInitialize)edPath.Properties).EndInit();
			((ISupportInitialize)chkViewReport.Properties).EndInit();
			((ISupportInitialize)rbIncludeAll.Properties).EndInit();
			((ISupportInitialize)rbIncludeSelected.Properties).EndInit();
			((ISupportInitialize)chkShowNumberDiff.Properties).EndInit();
			((ISupportInitialize)chkIncludeActualData.Properties).EndInit();
			((ISupportInitialize)chkHideUnmodified.Properties).EndInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).EndInit();
			((Control)this).ResumeLayout(performLayout: false);
		}
		
		

		/// <summary>
		/// Runs after InitializeComponent and replaces its hard-coded captions and label texts with
		/// resource strings, so editing the captions there has no effect at run time.
		/// </summary>
		private void LocalizeComponent()
		{
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkAppendTimestamp_Properties_Caption;
			((Control)lbPath).Text = CompareRes.DataExcelReportOptionsPage_lbPath_Text;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkViewReport_Properties_Caption;
			((Control)lbAllowDataEditing).Text = CompareRes.DataExcelReportOptionsPage_lbAllowDataEditing_Text;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeAll_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeSelected_Properties_Caption;
			((Control)lblOptionsSeparator).Text = CompareRes.DataExcelReportOptionsPage_lblOptionsSeparator_Text;
			((BaseRepositoryItemCheckEdit)chkShowNumberDiff.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkShowNumberDiff_Properties_Caption;
			((BaseRepositoryItemCheckEdit)chkIncludeActualData.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkIncludeActualData_Properties_Caption;
			((BaseRepositoryItemCheckEdit)chkHideUnmodified.Properties).Caption = CompareRes.DataExcelReportOptionsPage_chkHideUnmodified_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = CompareRes.DataExcelReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
		}
    }
}
