/*
 * Builds the options page for the Excel schema-comparison report and ties it to a view model. The
 * constructor creates the controls and then swaps their captions for resource strings.
 * SetViewModel must be called afterwards to connect the controls to the view model, since none are
 * bound before that. The four include options are check editors drawn as radio buttons in a shared
 * group, each bound to its own boolean.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Devart.Common;
using Devart.SytaTor.Compare.Report;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Devart.SytaTor.Compare.UI
{
	internal class SchemaExcelReportOptionsPage : ReportOptionsPageBase
	{
		private TableLayoutPanel tlpPathPanel;

		private LabelControl lbAllowDataEditing;

		/// <summary>
		/// Shares radio group 0 with the other three include options, so checking one unchecks the
		/// rest.
		/// </summary>
		private CheckEdit rbIncludeAll;

		private CheckEdit rbIncludeSelected;

		private CheckEdit rbIncludeObjectsWithDiff;

		private CheckEdit rbIncludeFiltered;

		private CheckEdit chkViewReport;

		public SchemaExcelReportOptionsPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it overwrites captions on controls created
			// there.
			LocalizeComponent();
		}

		public void SetViewModel(SchemaComparisonReportExcelViewModel viewModel)
		{
			ViewModel = viewModel;
			// OnPropertyChanged pushes every keystroke or toggle into the view model at once.
			edPath.DataBindings.Add("Text", viewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
			chkAppendTimestamp.DataBindings.Add("Checked", viewModel, "AppendTimeStamp", false, DataSourceUpdateMode.OnPropertyChanged);
			chkViewReport.DataBindings.Add("Checked", viewModel, "ViewReportOnCompletion", false, DataSourceUpdateMode.OnPropertyChanged);
			// These bindings keep the default update mode, so the view model is written on
			// validation rather than on each click.
			rbIncludeAll.DataBindings.Add("Checked", viewModel, "IncludeAllObjects");
			rbIncludeObjectsWithDiff.DataBindings.Add("Checked", viewModel, "IncludeWithDiffObjects");
			rbIncludeSelected.DataBindings.Add("Checked", viewModel, "IncludeSelectedForSynchronization");
			rbIncludeFiltered.DataBindings.Add("Checked", viewModel, "IncludeFiltered");
			UpdateState();
		}

		/// <summary>
		/// Stacks nine rows in one column, and the last row takes up the leftover height.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			chkAppendTimestamp = new CheckEdit();
			tlpPathPanel = new TableLayoutPanel();
			edPath = new ButtonEdit();
			lbPath = new DevExpress.XtraEditors.LabelControl();
			chkViewReport = new CheckEdit();
			lbAllowDataEditing = new DevExpress.XtraEditors.LabelControl();
			rbIncludeAll = new CheckEdit();
			rbIncludeSelected = new CheckEdit();
			rbIncludeObjectsWithDiff = new CheckEdit();
			rbIncludeFiltered = new CheckEdit();
			((ISupportInitialize)chkAppendTimestamp.Properties).BeginInit();
			tlpPathPanel.SuspendLayout();
			((ISupportInitialize)edPath.Properties).BeginInit();
			((ISupportInitialize)chkViewReport.Properties).BeginInit();
			((ISupportInitialize)rbIncludeAll.Properties).BeginInit();
			((ISupportInitialize)rbIncludeSelected.Properties).BeginInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).BeginInit();
			((ISupportInitialize)rbIncludeFiltered.Properties).BeginInit();
			this.SuspendLayout();
			chkAppendTimestamp.Location = new Point(0, 53);
			chkAppendTimestamp.Margin = new Padding(0, 8, 0, 0);
			chkAppendTimestamp.Name = "chkAppendTimestamp";
			((RepositoryItem)chkAppendTimestamp.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = "App&end <b>timestamp</b> to the file name";
			chkAppendTimestamp.Size = new Size(202, 19);
			chkAppendTimestamp.TabIndex = 1;
			chkAppendTimestamp.CheckedChanged += chkAppendTimestamp_CheckedChanged;
			tlpPathPanel.ColumnCount = 1;
			tlpPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			tlpPathPanel.Controls.Add(edPath, 0, 1);
			tlpPathPanel.Controls.Add(chkAppendTimestamp, 0, 2);
			tlpPathPanel.Controls.Add(lbPath, 0, 0);
			tlpPathPanel.Controls.Add(chkViewReport, 0, 3);
			tlpPathPanel.Controls.Add(lbAllowDataEditing, 0, 4);
			tlpPathPanel.Controls.Add(rbIncludeAll, 0, 5);
			tlpPathPanel.Controls.Add(rbIncludeFiltered, 0, 6);
			tlpPathPanel.Controls.Add(rbIncludeObjectsWithDiff, 0, 7);
			tlpPathPanel.Controls.Add(rbIncludeSelected, 0, 8);
			tlpPathPanel.Dock = DockStyle.Fill;
			tlpPathPanel.Location = new Point(0, 0);
			tlpPathPanel.Name = "tlpPathPanel";
			tlpPathPanel.RowCount = 9;
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle());
			tlpPathPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tlpPathPanel.Size = new Size(379, 370);
			tlpPathPanel.TabIndex = 3;
			edPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			edPath.Location = new Point(0, 17);
			edPath.Margin = new Padding(0, 0, 0, 8);
			edPath.Name = "edPath";
			edPath.Properties.Buttons.AddRange(new EditorButton[2]
			{
				new EditorButton(ButtonPredefines.Glyph, "", -1, false, true, false, ImageLocation.MiddleCenter, (Image)null, new DevExpress.Utils.KeyShortcut(Keys.None), (DevExpress.Utils.AppearanceObject)serializableAppearanceObject1, "", (object)null, (DevExpress.Utils.SuperToolTip)null, true),
				new EditorButton()
			});
			edPath.Size = new Size(379, 20);
			edPath.TabIndex = 0;
			edPath.ButtonClick += edPath_ButtonClick;
			((DevExpress.XtraEditors.LabelControl)lbPath).AutoSizeMode = LabelAutoSizeMode.Horizontal;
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
			((DevExpress.Utils.AppearanceObject)lbAllowDataEditing.Appearance).Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
			lbAllowDataEditing.AutoSizeMode = LabelAutoSizeMode.Vertical;
			lbAllowDataEditing.LineLocation = LineLocation.Center;
			lbAllowDataEditing.LineVisible = true;
			lbAllowDataEditing.Location = new Point(0, 115);
			lbAllowDataEditing.Margin = new Padding(0, 16, 0, 0);
			lbAllowDataEditing.Name = "lbAllowDataEditing";
			lbAllowDataEditing.Size = new Size(379, 13);
			lbAllowDataEditing.TabIndex = 18;
			lbAllowDataEditing.Text = "Include";
			rbIncludeAll.EditValue = true;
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
			rbIncludeFiltered.EditValue = true;
			rbIncludeFiltered.Location = new Point(8, 136);
			rbIncludeFiltered.Margin = new Padding(8, 8, 0, 0);
			rbIncludeFiltered.Name = "rbIncludeFiltered";
			((RepositoryItem)rbIncludeFiltered.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).Caption = "<b>&Filtered</b> objects";
			rbIncludeFiltered.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeFiltered.Properties.RadioGroupIndex = 0;
			rbIncludeFiltered.Size = new Size(96, 19);
			rbIncludeFiltered.TabIndex = 6;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(tlpPathPanel);
			this.Name = "SchemaExcelReportOptionsPage";
			this.Size = new Size(379, 370);
			((ISupportInitialize)chkAppendTimestamp.Properties).EndInit();
			tlpPathPanel.ResumeLayout(false);
			tlpPathPanel.PerformLayout();
			((ISupportInitialize)edPath.Properties).EndInit();
			((ISupportInitialize)chkViewReport.Properties).EndInit();
			((ISupportInitialize)rbIncludeAll.Properties).EndInit();
			((ISupportInitialize)rbIncludeSelected.Properties).EndInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).EndInit();
			((ISupportInitialize)rbIncludeFiltered.Properties).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Only captions and label text change here, not layout or sizes.
		/// </summary>
		private void LocalizeComponent()
		{
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_chkAppendTimestamp_Properties_Caption;
			lbPath.Text = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_lbPath_Text;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_chkViewReport_Properties_Caption;
			lbAllowDataEditing.Text = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_lbAllowDataEditing_Text;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeAll_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeSelected_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeFiltered_Properties_Caption;
		}
	}
}
