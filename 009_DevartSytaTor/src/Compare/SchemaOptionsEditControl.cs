/*
 * Options editor that places the filter and an optional save-arguments link side by side, and
 * raises link clicks as its own SaveArgumentsClick event.
 */
using System;
using Devart.Shell.Controls;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace Devart.SytaTor.Compare
{
    using SytaTorRes = Devart.SytaTor.CompareRes;

    internal class SchemaOptionsEditControl : OptionsEditControl
    {
		public event EventHandler SaveArgumentsClick;

		public SchemaOptionsEditControl(bool showSaveArguments = true)
		{
			SuspendLayout();
			// pnFilter is rebuilt as a two-row, two-column table with a 35/65 column split. The
			// filter stretches across the left cell of the first row, and the link sits in the
			// right cell.
			FilterControl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			pnFilter.RowStyles.Clear();
			pnFilter.RowCount = 2;
			pnFilter.RowStyles.Add(new RowStyle());
			pnFilter.RowStyles.Add(new RowStyle());
			pnFilter.ColumnStyles.Clear();
			pnFilter.ColumnCount = 2;
			pnFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35f));
			pnFilter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65f));
			pnFilter.Controls.Add(FilterControl, 0, 0);
			// With showSaveArguments false, the right cell stays empty and SaveArgumentsClick is
			// never raised.
			if (showSaveArguments)
			{
				var dxLabelControl = new DevExpress.XtraEditors.LabelControl();
				dxLabelControl.Name = "lbSaveArguments";
				dxLabelControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				dxLabelControl.AllowHtmlString = true;
				dxLabelControl.AutoSize = true;
				dxLabelControl.Text = "<href>" + SytaTorRes.CompareOptionsEditControl_lbSaveArguments_Text + "</href>";
				dxLabelControl.HyperlinkClick += lbSaveArguments_HyperlinkClick;
				pnFilter.Controls.Add(dxLabelControl, 1, 0);
			}

			// Passing performLayout false defers the layout pass until the control is next laid
			// out.
			ResumeLayout(performLayout: false);
		}

		private void lbSaveArguments_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			SaveArgumentsClick?.Invoke(this, EventArgs.Empty);
		}
	}
}
