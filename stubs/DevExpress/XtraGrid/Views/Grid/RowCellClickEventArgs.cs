// Stand-in for DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs (DevExpress WinForms is not served): a click on a
// cell of a row.
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class RowCellClickEventArgs : RowClickEventArgs
	{
		public RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column, object cellValue) : base(e, rowHandle)
		{
			Column = column;
			CellValue = cellValue;
		}

		public GridColumn Column { get; }

		public object CellValue { get; }
	}

	public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
}
