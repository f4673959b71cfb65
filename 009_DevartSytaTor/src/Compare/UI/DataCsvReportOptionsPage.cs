/*
 * Options page for a CSV data-comparison report, with a folder editor and browse button, a
 * timestamp checkbox, a view-on-completion checkbox and three mutually exclusive include choices.
 * The constructor builds the controls and then swaps the designer captions for localized
 * resources. Bind must be called once a view model exists; it wires two-way bindings and refreshes
 * the timestamp suffix shown on the folder editor's first button, which each timestamp toggle
 * refreshes again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.Shell.Controls;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor.Compare.Report;
using System.Globalization;
using Devart.SytaTor;

namespace Devart.SytaTor.Compare.UI
{
    internal class DataCsvReportOptionsPage : ScalableControl
    {
        private CheckEdit chkAppendTimestamp;

        private TableLayoutPanel tlpPathPanel;

        private LabelControl lbPath;

        private ButtonEdit edPath;

        private LabelControl lbAllowDataEditing;

        /// <summary>
        /// The three include CheckEdits share RadioGroupIndex 0, so checking one unchecks the
        /// others.
        /// </summary>
        private CheckEdit rbIncludeAll;

        private CheckEdit rbIncludeSelected;

        private CheckEdit rbIncludeObjectsWithDiff;

        private CheckEdit chkViewReport;

        public DataCsvReportOptionsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns the hard-coded captions these
            // resources replace.
            ApplyLocalization();
        }

        public void Bind(DataComparisonReportCsvViewModel viewModel)
        {
            // The folder text pushes to the model on every keystroke, while the checkbox bindings
            // use the default mode. Property name strings must match the view model exactly.
            edPath.DataBindings.Add("Text", viewModel, "Dirictory", false, DataSourceUpdateMode.OnPropertyChanged);
            chkAppendTimestamp.DataBindings.Add("Checked", viewModel, "AppendTimeStamp");
            chkViewReport.DataBindings.Add("Checked", viewModel, "ViewReportOnCompletion");
            rbIncludeAll.DataBindings.Add("Checked", viewModel, "IncludeAllObjects");
            rbIncludeObjectsWithDiff.DataBindings.Add("Checked", viewModel, "IncludeWithDiffObjects");
            rbIncludeSelected.DataBindings.Add("Checked", viewModel, "IncludeSelectedForSynchronization");
            // Brings the suffix in line with the bound checkbox state.
            UpdateTimestampCaption();
        }

        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject = new DevExpress.Utils.SerializableAppearanceObject();
            chkAppendTimestamp = new DevExpress.XtraEditors.CheckEdit();
            tlpPathPanel = new System.Windows.Forms.TableLayoutPanel();
            edPath = new DevExpress.XtraEditors.ButtonEdit();
            lbPath = new DevExpress.XtraEditors.LabelControl();
            chkViewReport = new DevExpress.XtraEditors.CheckEdit();
            lbAllowDataEditing = new DevExpress.XtraEditors.LabelControl();
            rbIncludeAll = new DevExpress.XtraEditors.CheckEdit();
            rbIncludeSelected = new DevExpress.XtraEditors.CheckEdit();
            rbIncludeObjectsWithDiff = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(chkAppendTimestamp.Properties)).BeginInit();
            tlpPathPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(edPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(chkViewReport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeAll.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeSelected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeObjectsWithDiff.Properties)).BeginInit();
            this.SuspendLayout();
            chkAppendTimestamp.Location = new System.Drawing.Point(0, 53 /*0x35*/);
            chkAppendTimestamp.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            chkAppendTimestamp.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            chkAppendTimestamp.Name = "chkAppendTimestamp";
            chkAppendTimestamp.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            chkAppendTimestamp.Properties.AutoWidth = true;
            chkAppendTimestamp.Properties.Caption = "App&end <b>timestamp</b> to the folder name";
            chkAppendTimestamp.Size = new System.Drawing.Size(216, 19);
            chkAppendTimestamp.TabIndex = 1;
            chkAppendTimestamp.CheckedChanged += new System.EventHandler(chkAppendTimestamp_CheckedChanged);
            tlpPathPanel.ColumnCount = 1;
            tlpPathPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            tlpPathPanel.Controls.Add(lbPath, 0, 0);
            tlpPathPanel.Controls.Add(edPath, 0, 1);
            tlpPathPanel.Controls.Add(chkAppendTimestamp, 0, 2);
            tlpPathPanel.Controls.Add(chkViewReport, 0, 3);
            tlpPathPanel.Controls.Add(lbAllowDataEditing, 0, 4);
            tlpPathPanel.Controls.Add(rbIncludeAll, 0, 5);
            tlpPathPanel.Controls.Add(rbIncludeObjectsWithDiff, 0, 6);
            tlpPathPanel.Controls.Add(rbIncludeSelected, 0, 7);
            tlpPathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpPathPanel.Location = new System.Drawing.Point(0, 0);
            tlpPathPanel.Name = "tlpPathPanel";
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpPathPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            tlpPathPanel.RowCount = 9;
            tlpPathPanel.Size = new System.Drawing.Size(379, 343);
            tlpPathPanel.TabIndex = 3;
            edPath.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            edPath.Properties.Buttons.AddRange(new EditorButton[2]
            {
                new EditorButton(ButtonPredefines.Glyph, "", -1, false, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject, "", null, null, true),
                new EditorButton()
            });
            edPath.Location = new System.Drawing.Point(0, 17);
            edPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            edPath.Name = "edPath";
            edPath.Size = new System.Drawing.Size(379, 20);
            edPath.TabIndex = 0;
            edPath.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(edPath_ButtonClick);
            lbPath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lbPath.Location = new System.Drawing.Point(0, 0);
            lbPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            lbPath.Name = "lbPath";
            lbPath.Size = new System.Drawing.Size(34, 13);
            lbPath.TabIndex = 5;
            lbPath.Text = "Folder:";
            chkViewReport.Location = new System.Drawing.Point(0, 80);
            chkViewReport.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            chkViewReport.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            chkViewReport.Name = "chkViewReport";
            chkViewReport.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            chkViewReport.Properties.AutoWidth = true;
            chkViewReport.Properties.Caption = "<b>&View</b> report on the completion";
            chkViewReport.Size = new System.Drawing.Size(169, 19);
            chkViewReport.TabIndex = 2;
            lbAllowDataEditing.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            lbAllowDataEditing.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            lbAllowDataEditing.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lbAllowDataEditing.LineLocation = DevExpress.XtraEditors.LineLocation.Center;
            lbAllowDataEditing.LineVisible = true;
            lbAllowDataEditing.Location = new System.Drawing.Point(0, 115);
            lbAllowDataEditing.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
            lbAllowDataEditing.Name = "lbAllowDataEditing";
            lbAllowDataEditing.Size = new System.Drawing.Size(379, 13);
            lbAllowDataEditing.TabIndex = 18;
            lbAllowDataEditing.Text = "Include";
            rbIncludeAll.EditValue = true;
            rbIncludeAll.Location = new System.Drawing.Point(8, 136);
            rbIncludeAll.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            rbIncludeAll.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            rbIncludeAll.Name = "rbIncludeAll";
            rbIncludeAll.Properties.AutoWidth = true;
            rbIncludeAll.Properties.Caption = "<b>&All</b> objects";
            rbIncludeAll.Properties.CheckStyle = CheckStyles.Radio;
            rbIncludeAll.Properties.RadioGroupIndex = 0;
            rbIncludeAll.Size = new System.Drawing.Size(73, 19);
            rbIncludeAll.TabIndex = 3;
            rbIncludeSelected.Location = new System.Drawing.Point(8, 190);
            rbIncludeSelected.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            rbIncludeSelected.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            rbIncludeSelected.Name = "rbIncludeSelected";
            rbIncludeSelected.Properties.AutoWidth = true;
            rbIncludeSelected.Properties.Caption = "Objects <b>&selected</b> for synchronization";
            rbIncludeSelected.Properties.CheckStyle = CheckStyles.Radio;
            rbIncludeSelected.Properties.RadioGroupIndex = 0;
            rbIncludeSelected.Size = new System.Drawing.Size(197, 19);
            rbIncludeSelected.TabIndex = 5;
            rbIncludeSelected.TabStop = false;
            rbIncludeObjectsWithDiff.Location = new System.Drawing.Point(8, 163);
            rbIncludeObjectsWithDiff.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            rbIncludeObjectsWithDiff.Margin = new System.Windows.Forms.Padding(8, 8, 0, 0);
            rbIncludeObjectsWithDiff.Name = "rbIncludeObjectsWithDiff";
            rbIncludeObjectsWithDiff.Properties.AutoWidth = true;
            rbIncludeObjectsWithDiff.Properties.Caption = "Objects &with <b>differences</b>";
            rbIncludeObjectsWithDiff.Properties.CheckStyle = CheckStyles.Radio;
            rbIncludeObjectsWithDiff.Properties.RadioGroupIndex = 0;
            rbIncludeObjectsWithDiff.Size = new System.Drawing.Size(139, 19);
            rbIncludeObjectsWithDiff.TabIndex = 4;
            rbIncludeObjectsWithDiff.TabStop = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpPathPanel);
            this.Name = "CsvReportOptionsPage";
            this.Size = new System.Drawing.Size(379, 343);
            ((System.ComponentModel.ISupportInitialize)(chkAppendTimestamp.Properties)).EndInit();
            tlpPathPanel.ResumeLayout(false);
            tlpPathPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(edPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(chkViewReport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeAll.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeSelected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(rbIncludeObjectsWithDiff.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        private void ApplyLocalization()
        {
            chkAppendTimestamp.Properties.Caption = CompareRes.DataCsvReportOptionsPage_chkAppendTimestamp_Properties_Caption;
            lbPath.Text = CompareRes.DataCsvReportOptionsPage_lbPath_Text;
            chkViewReport.Properties.Caption = CompareRes.DataCsvReportOptionsPage_chkViewReport_Properties_Caption;
            lbAllowDataEditing.Text = CompareRes.DataCsvReportOptionsPage_lbAllowDataEditing_Text;
            rbIncludeAll.Properties.Caption = CompareRes.DataCsvReportOptionsPage_rbIncludeAll_Properties_Caption;
            rbIncludeSelected.Properties.Caption = CompareRes.DataCsvReportOptionsPage_rbIncludeSelected_Properties_Caption;
            rbIncludeObjectsWithDiff.Properties.Caption = CompareRes.DataCsvReportOptionsPage_rbIncludeObjectsWithDiff_Properties_Caption;
        }
        private void edPath_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderBrowserDialogExtended folderBrowserDialogExtended = new FolderBrowserDialogExtended();
            // Expands environment variables such as %USERPROFILE% for the dialog only. The editor
            // keeps its unexpanded text unless OK is chosen.
            folderBrowserDialogExtended.DirectoryPath = Environment.ExpandEnvironmentVariables(edPath.Text);
            if (folderBrowserDialogExtended.ShowDialog(this) == DialogResult.OK)
            {
                edPath.Text = folderBrowserDialogExtended.DirectoryPath;
            }
        }

        private void UpdateTimestampCaption()
        {
            // Unchecked gives an empty caption. Checked gives "_" plus a 12-digit
            // invariant-culture minute stamp, 13 characters in all, taken once per call and not
            // refreshed as time passes.
            edPath.Properties.Buttons[0].Caption = $"{(chkAppendTimestamp.Checked ? "_" + DateTime.Now.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) : string.Empty)}";
        }

        private void chkAppendTimestamp_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTimestampCaption();
        }
    }
}
