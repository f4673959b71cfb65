/*
 * Builds the report dialog's controls in code, with one radio button for each report format the
 * options enable. The constructor fills the controls from the options through LoadOptions, and the
 * ReportType property reads the chosen format back. OnFormClosing copies every control into the
 * options only after an OK close that names a file. The browse button opens a save dialog filtered
 * to the chosen format's extension.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.Compare.Report
{
	/// <summary>
	/// The schema comparison report dialog: the report's format (of those the options enable), its
	/// file and what it holds. Generate writes the choices into the options; Cancel leaves them.
	/// </summary>
	public class SchemaComparisonReportForm : SizeableDialog
	{
		/// <summary>
		/// Radio buttons follow this order, so HTML comes first whenever it is enabled.
		/// </summary>
		private static readonly ReportType[] Formats = { ReportType.Html, ReportType.Excel, ReportType.Xml, ReportType.XmlExcel };

		private readonly ComparisonReportOptionGroup options;
		private readonly ComparisonDocument<SchemaComparisonObject> document;
		private readonly SchemaComparison comparison;
		private readonly IIocContainer container;
		private readonly FlowLayoutPanel formatPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "pnFormats" };
		private readonly TextBox edPath = new TextBox { Name = "edPath", Dock = DockStyle.Fill };
		private readonly Button btBrowse = new Button { Name = "btBrowse", Text = "...", Width = 30, Dock = DockStyle.Right };
		private readonly CheckBox chkAppendTimestamp = new CheckBox { Name = "chkAppendTimestamp", AutoSize = true };
		private readonly CheckBox chkIncludeIdentical = new CheckBox { Name = "chkIncludeIdentical", AutoSize = true };
		private readonly CheckBox chkIncludeSyncScript = new CheckBox { Name = "chkIncludeSyncScript", AutoSize = true };
		private readonly CheckBox chkViewReport = new CheckBox { Name = "chkViewReport", AutoSize = true };
		private readonly Button btnGenerate = new Button { Name = "btnGenerate", DialogResult = DialogResult.OK };
		private readonly Button btnCancel = new Button { Name = "btnCancel", DialogResult = DialogResult.Cancel };

		public SchemaComparisonReportForm(IIocContainer container, ComparisonReportOptionGroup options, ComparisonDocument<SchemaComparisonObject> document, SchemaComparison comparison)
		{
			this.container = container;
			this.options = options;
			this.document = document;
			this.comparison = comparison;
			InitializeComponent();
			LoadOptions();
		}

		/// <summary>
		/// The format chosen.
		/// </summary>
		public ReportType ReportType
		{
			// When no button is checked, as when the options enable none of these formats, the
			// getter falls back to Html.
			get
			{
				foreach (RadioButton button in formatPanel.Controls)
					if (button.Checked)
						return (ReportType)button.Tag;
				return ReportType.Html;
			}
		}

		/// <summary>
		/// Formats are tested as flags against EnabledReports, so Html|Xml gives two buttons.
		/// Top-docked controls are placed in reverse order of adding, so formatPanel, added last,
		/// sits at the top, followed by the label, the path row and the check boxes. The button bar
		/// is added after the content panel, so it docks to the bottom before the fill panel takes
		/// the rest.
		/// </summary>
		private void InitializeComponent()
		{
			Text = CompareRes.SchemaComparisonReportForm_this_Text;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(480, 260);
			foreach (ReportType format in Formats)
			{
				if ((options.EnabledReports & format) == 0)
					continue;
				formatPanel.Controls.Add(new RadioButton { Name = "rb" + format, Text = GetFormatName(format), Tag = format, AutoSize = true });
			}
			Panel pathPanel = new Panel { Dock = DockStyle.Top, Height = 26, Padding = new Padding(0, 2, 0, 0) };
			pathPanel.Controls.Add(edPath);
			pathPanel.Controls.Add(btBrowse);
			Label lbPath = new Label { Text = CompareRes.SchemaComparisonReportForm_lbPath_Text, Dock = DockStyle.Top, AutoSize = true };
			chkAppendTimestamp.Text = CompareRes.SchemaComparisonReportForm_chkAppendTimestamp_Text;
			chkIncludeIdentical.Text = CompareRes.SchemaComparisonReportForm_chkIncludeIdentical_Text;
			chkIncludeSyncScript.Text = CompareRes.SchemaComparisonReportForm_chkIncludeSyncScript_Text;
			chkViewReport.Text = CompareRes.SchemaComparisonReportForm_chkViewReport_Text;
			FlowLayoutPanel checks = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown };
			checks.Controls.AddRange(new Control[] { chkAppendTimestamp, chkIncludeIdentical, chkIncludeSyncScript, chkViewReport });
			btnGenerate.Text = CompareRes.SchemaComparisonReportForm_btnGenerate_Text;
			btnCancel.Text = CompareRes.SchemaComparisonReportForm_btnCancel_Text;
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(btnCancel);
			buttons.Controls.Add(btnGenerate);
			Panel content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
			content.Controls.Add(checks);
			content.Controls.Add(pathPanel);
			content.Controls.Add(lbPath);
			content.Controls.Add(formatPanel);
			Controls.Add(content);
			Controls.Add(buttons);
			AcceptButton = btnGenerate;
			CancelButton = btnCancel;
			btBrowse.Click += BtBrowse_Click;
		}

		private void LoadOptions()
		{
			RadioButton chosen = null;
			// The button matching options.ReportType wins, and otherwise the first button does:
			// with Html and Xml enabled and Xml saved, Html is taken first and then replaced by
			// Xml.
			foreach (RadioButton button in formatPanel.Controls)
				if ((ReportType)button.Tag == options.ReportType || chosen == null)
					chosen = button;
			if (chosen != null)
				chosen.Checked = true;
			edPath.Text = options.FilePath;
			chkAppendTimestamp.Checked = options.AppendTimestamp;
			chkIncludeIdentical.Checked = options.IncludeIdenticalObjects;
			chkIncludeSyncScript.Checked = options.IncludeSyncScript;
			// Without a synchronization the script box is disabled, but it still loads the stored
			// value and saves it back on OK.
			chkIncludeSyncScript.Enabled = document?.Synchronization != null;
			chkViewReport.Checked = options.ViewReportAfterGeneration;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Cancel, or any other result, closes without touching the options.
			if (DialogResult != DialogResult.OK)
				return;
			// A report needs a file; the dialog stays open until one is named.
			if (string.IsNullOrWhiteSpace(edPath.Text))
			{
				ServiceManager.Messages.ShowError(this, CompareRes.SchemaComparisonReportForm_NoFile_Text);
				e.Cancel = true;
				return;
			}
			// Options change only here, after the path check has passed, and the path is saved
			// trimmed.
			options.ReportType = ReportType;
			options.FilePath = edPath.Text.Trim();
			options.AppendTimestamp = chkAppendTimestamp.Checked;
			options.IncludeIdenticalObjects = chkIncludeIdentical.Checked;
			options.IncludeSyncScript = chkIncludeSyncScript.Checked;
			options.ViewReportAfterGeneration = chkViewReport.Checked;
		}

		private void BtBrowse_Click(object sender, EventArgs e)
		{
			// The filter is built from the format chosen at the moment of browsing, so it follows
			// the radio buttons.
			using (SaveFileDialog dialog = new SaveFileDialog { FileName = Path.GetFileName(edPath.Text), Filter = GetFormatName(ReportType) + "|*" + GetExtension(ReportType) })
			{
				string folder = Path.GetDirectoryName(edPath.Text);
				if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
					dialog.InitialDirectory = folder;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					edPath.Text = dialog.FileName;
			}
		}

		private static string GetFormatName(ReportType format)
		{
			switch (format)
			{
				case ReportType.Excel:
					return CompareRes.SchemaComparisonReportForm_Excel_Text;
				case ReportType.Xml:
					return CompareRes.SchemaComparisonReportForm_Xml_Text;
				case ReportType.XmlExcel:
					return CompareRes.SchemaComparisonReportForm_XmlExcel_Text;
				default:
					return CompareRes.SchemaComparisonReportForm_Html_Text;
			}
		}

		private static string GetExtension(ReportType format)
		{
			switch (format)
			{
				case ReportType.Excel:
					return ".xls";
				case ReportType.Xml:
				// Both XML formats share the .xml extension; the default case covers Html and any
				// other value.
				case ReportType.XmlExcel:
					return ".xml";
				default:
					return ".html";
			}
		}
	}
}
