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
	/// <summary>
	/// Options page for the spreadsheet schema report. The four Include check edits share
	/// RadioGroupIndex 0, so checking one clears the others.
	/// </summary>
	internal class SchemaExcelReportOptionsPage : ReportOptionsPageBase
	{
		private TableLayoutPanel tlpPathPanel;

		private LabelControl lbAllowDataEditing;

		private CheckEdit rbIncludeAll;

		private CheckEdit rbIncludeSelected;

		private CheckEdit rbIncludeObjectsWithDiff;

		private CheckEdit rbIncludeFiltered;

		private CheckEdit chkViewReport;

		public SchemaExcelReportOptionsPage()
		{
			InitializeComponent();
			LocalizeComponent();
		}

		/// <summary>
		/// Binds every editor to the view model. The path and both check boxes push changes on each
		/// edit (OnPropertyChanged); the four Include radios use the default update mode, so the
		/// view model sees their change only when the control validates.
		/// </summary>
		public void SetViewModel(SchemaComparisonReportExcelViewModel viewModel)
		{
			ViewModel = viewModel;
			((Control)edPath).DataBindings.Add("Text", (object)viewModel, "FileName", false, DataSourceUpdateMode.OnPropertyChanged);
			((Control)chkAppendTimestamp).DataBindings.Add("Checked", (object)viewModel, "AppendTimeStamp", false, DataSourceUpdateMode.OnPropertyChanged);
			((Control)chkViewReport).DataBindings.Add("Checked", (object)viewModel, "ViewReportOnCompletion", false, DataSourceUpdateMode.OnPropertyChanged);
			((Control)rbIncludeAll).DataBindings.Add("Checked", (object)viewModel, "IncludeAllObjects");
			((Control)rbIncludeObjectsWithDiff).DataBindings.Add("Checked", (object)viewModel, "IncludeWithDiffObjects");
			((Control)rbIncludeSelected).DataBindings.Add("Checked", (object)viewModel, "IncludeSelectedForSynchronization");
			((Control)rbIncludeFiltered).DataBindings.Add("Checked", (object)viewModel, "IncludeFiltered");
			// Runs after all bindings are in place so the page state reflects the bound view model
			// values rather than the designer defaults.
			UpdateState();
		}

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
			((Control)this).SuspendLayout();
			((Control)chkAppendTimestamp).Location = new Point(0, 53);
			((Control)chkAppendTimestamp).Margin = new Padding(0, 8, 0, 0);
			((Control)chkAppendTimestamp).Name = "chkAppendTimestamp";
			((RepositoryItem)chkAppendTimestamp.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = "App&end <b>timestamp</b> to the file name";
			((Control)chkAppendTimestamp).Size = new Size(202, 19);
			((Control)chkAppendTimestamp).TabIndex = 1;
			chkAppendTimestamp.CheckedChanged += chkAppendTimestamp_CheckedChanged;
			((TableLayoutPanel)tlpPathPanel).ColumnCount = 1;
			((TableLayoutPanel)tlpPathPanel).ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)edPath, 0, 1);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)chkAppendTimestamp, 0, 2);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)lbPath, 0, 0);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)chkViewReport, 0, 3);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)lbAllowDataEditing, 0, 4);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)rbIncludeAll, 0, 5);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)rbIncludeFiltered, 0, 6);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)rbIncludeObjectsWithDiff, 0, 7);
			((TableLayoutPanel)tlpPathPanel).Controls.Add((Control)rbIncludeSelected, 0, 8);
			((TableLayoutPanel)tlpPathPanel).Dock = DockStyle.Fill;
			((TableLayoutPanel)tlpPathPanel).Location = new Point(0, 0);
			((TableLayoutPanel)tlpPathPanel).Name = "tlpPathPanel";
			((TableLayoutPanel)tlpPathPanel).RowCount = 9;
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle());
			((TableLayoutPanel)tlpPathPanel).RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			((Control)tlpPathPanel).Size = new Size(379, 370);
			((Control)tlpPathPanel).TabIndex = 3;
			((Control)edPath).Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			((Control)edPath).Location = new Point(0, 17);
			((Control)edPath).Margin = new Padding(0, 0, 0, 8);
			((Control)edPath).Name = "edPath";
			edPath.Properties.Buttons.AddRange(new EditorButton[2]
			{
				new EditorButton(ButtonPredefines.Glyph, "", -1, false, true, false, ImageLocation.MiddleCenter, (Image)null, new DevExpress.Utils.KeyShortcut(Keys.None), (DevExpress.Utils.AppearanceObject)serializableAppearanceObject1, "", (object)null, (DevExpress.Utils.SuperToolTip)null, true),
				new EditorButton()
			});
			((Control)edPath).Size = new Size(379, 20);
			((Control)edPath).TabIndex = 0;
			edPath.ButtonClick += edPath_ButtonClick;
			((DevExpress.XtraEditors.LabelControl)lbPath).AutoSizeMode = LabelAutoSizeMode.Horizontal;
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
			((DevExpress.Utils.AppearanceObject)lbAllowDataEditing.Appearance).Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
			lbAllowDataEditing.AutoSizeMode = LabelAutoSizeMode.Vertical;
			lbAllowDataEditing.LineLocation = LineLocation.Center;
			lbAllowDataEditing.LineVisible = true;
			((Control)lbAllowDataEditing).Location = new Point(0, 115);
			((Control)lbAllowDataEditing).Margin = new Padding(0, 16, 0, 0);
			((Control)lbAllowDataEditing).Name = "lbAllowDataEditing";
			((Control)lbAllowDataEditing).Size = new Size(379, 13);
			((Control)lbAllowDataEditing).TabIndex = 18;
			((Control)lbAllowDataEditing).Text = "Include";
			rbIncludeAll.EditValue = true;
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
			rbIncludeFiltered.EditValue = true;
			((Control)rbIncludeFiltered).Location = new Point(8, 136);
			((Control)rbIncludeFiltered).Margin = new Padding(8, 8, 0, 0);
			((Control)rbIncludeFiltered).Name = "rbIncludeFiltered";
			((RepositoryItem)rbIncludeFiltered.Properties).AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).AutoWidth = true;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).Caption = "<b>&Filtered</b> objects";
			rbIncludeFiltered.Properties.CheckStyle = CheckStyles.Radio;
			rbIncludeFiltered.Properties.RadioGroupIndex = 0;
			((Control)rbIncludeFiltered).Size = new Size(96, 19);
			((Control)rbIncludeFiltered).TabIndex = 6;
			((ContainerControl)this).AutoScaleDimensions = new SizeF(6f, 13f);
			((ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
			((Control)this).Controls.Add((Control)tlpPathPanel);
			((Control)this).Name = "SchemaExcelReportOptionsPage";
			((Control)this).Size = new Size(379, 370);
			((ISupportInitialize)chkAppendTimestamp.Properties).EndInit();
			((Control)tlpPathPanel).ResumeLayout(false);
			((Control)tlpPathPanel).PerformLayout();
			((ISupportInitialize)edPath.Properties).EndInit();
			((ISupportInitialize)chkViewReport.Properties).EndInit();
			((ISupportInitialize)rbIncludeAll.Properties).EndInit();
			((ISupportInitialize)rbIncludeSelected.Properties).EndInit();
			((ISupportInitialize)rbIncludeObjectsWithDiff.Properties).EndInit();
			((ISupportInitialize)rbIncludeFiltered.Properties).EndInit();
			((Control)this).ResumeLayout(false);
		}

		/// <summary>
		/// Replaces the designer captions with resource strings. It must run after
		/// InitializeComponent, which creates the controls and sets their default captions.
		/// </summary>
		private void LocalizeComponent()
		{
			((BaseRepositoryItemCheckEdit)chkAppendTimestamp.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_chkAppendTimestamp_Properties_Caption;
			((Control)lbPath).Text = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_lbPath_Text;
			((BaseRepositoryItemCheckEdit)chkViewReport.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_chkViewReport_Properties_Caption;
			((Control)lbAllowDataEditing).Text = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_lbAllowDataEditing_Text;
			((BaseRepositoryItemCheckEdit)rbIncludeAll.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeAll_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeSelected.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeSelected_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeObjectsWithDiff.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
			((BaseRepositoryItemCheckEdit)rbIncludeFiltered.Properties).Caption = Devart.SytaTor.CompareRes.SchemaExcelReportOptionsPage_rbIncludeFiltered_Properties_Caption;
		}
	}
}
