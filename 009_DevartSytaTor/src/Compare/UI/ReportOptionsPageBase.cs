using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.Shell.Controls;
using Devart.SytaTor.Compare.Report;

namespace Devart.SytaTor.Compare.UI
{
	/// <summary>
	/// An options page of a report format: the report's file (edPath; its first button shows the time the name gets,
	/// its other one asks for the file), the time after the name (chkAppendTimestamp), and the view model the page's
	/// editors are bound to.
	/// </summary>
	internal class ReportOptionsPageBase : ScalableControl
	{
		protected ButtonEdit edPath;

		protected LabelControl lbPath;

		protected CheckEdit chkAppendTimestamp;

		/// <summary>
		/// The view model the page's editors are bound to (the derived page sets it when it binds them).
		/// </summary>
		protected object ViewModel { get; set; }

		/// <summary>
		/// Shows, on the path's first button, the time that Generate will put after the file's name (the report
		/// options' format), or nothing.
		/// </summary>
		protected virtual void UpdateControlsState()
		{
			if (edPath.Properties.Buttons.Count > 0)
				edPath.Properties.Buttons[0].Caption = chkAppendTimestamp.Checked ? DateTime.Now.ToString("_yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) : string.Empty;
		}

		protected void chkAppendTimestamp_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControlsState();
		}

		/// <summary>
		/// The path's other button asks for the report's file, of the format's extension.
		/// </summary>
		protected void edPath_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (edPath.Properties.Buttons.IndexOf(e.Button) == 0)
				return;
			string extension = (ViewModel as DataComparisonReportViewModel)?.Extension;
			using (SaveFileDialog dialog = new SaveFileDialog { OverwritePrompt = false })
			{
				if (!string.IsNullOrEmpty(extension))
				{
					dialog.DefaultExt = extension;
					dialog.Filter = "*" + extension + "|*" + extension;
				}
				string path = Environment.ExpandEnvironmentVariables(edPath.Text ?? string.Empty);
				try
				{
					dialog.FileName = Path.GetFileName(path);
					string folder = Path.GetDirectoryName(path);
					if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
						dialog.InitialDirectory = folder;
				}
				catch (ArgumentException)
				{
					// A path with characters no file name takes opens the dialog with no name.
				}
				if (dialog.ShowDialog(this) == DialogResult.OK)
					edPath.Text = dialog.FileName;
			}
		}
	}
}
