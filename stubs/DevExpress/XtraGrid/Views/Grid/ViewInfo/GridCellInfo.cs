// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo (DevExpress WinForms is not served): a drawn cell's
// row, column and the view info of its editor.
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public class GridCellInfo
	{
		public GridCellInfo(GridColumn column, int rowHandle, BaseEditViewInfo viewInfo)
		{
			Column = column;
			RowHandle = rowHandle;
			ViewInfo = viewInfo;
		}

		public GridColumn Column { get; }

		public int RowHandle { get; }

		public BaseEditViewInfo ViewInfo { get; }

		/// <summary>Whether the cell is focused, selected or under the mouse.</summary>
		public GridRowCellState State { get; set; }

		/// <summary>Where the cell is drawn in the grid.</summary>
		public System.Drawing.Rectangle Bounds { get; set; }
	}

	[System.Flags]
	public enum GridRowCellState
	{
		Default = 0,
		Focused = 1,
		Selected = 2,
		Hot = 4,
		FocusedCell = 8
	}
}
