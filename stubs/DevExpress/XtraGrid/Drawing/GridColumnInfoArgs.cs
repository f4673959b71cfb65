// Stand-in for DevExpress.XtraGrid.Drawing.GridColumnInfoArgs (DevExpress WinForms is not served): a column header as the
// view lays it out - its column, bounds and caption.
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Drawing
{
	public class GridColumnInfoArgs : HeaderObjectInfoArgs
	{
		public GridColumnInfoArgs(GridColumn column)
		{
			Column = column;
			Caption = column?.GetCaption();
		}

		public GridColumn Column { get; }

		/// <summary>The header's drawing settings (this header itself).</summary>
		public HeaderObjectInfoArgs Info
		{
			get { return this; }
		}
	}
}
