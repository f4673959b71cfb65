// Stand-ins for DevExpress.XtraGrid.Views.Grid's CustomRowCellEditEventArgs and RowCellStyleEventArgs (DevExpress WinForms
// is not served): the cell whose editor or look a handler may choose.
using System;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
	public class CustomRowCellEditEventArgs : EventArgs
	{
		public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem, object cellValue)
		{
			RowHandle = rowHandle;
			Column = column;
			RepositoryItem = repositoryItem;
			CellValue = cellValue;
		}

		public int RowHandle { get; }

		public GridColumn Column { get; }

		public object CellValue { get; }

		public RepositoryItem RepositoryItem { get; set; }
	}

	public class RowCellStyleEventArgs : EventArgs
	{
		public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
		{
			RowHandle = rowHandle;
			Column = column;
			Appearance = appearance;
		}

		public int RowHandle { get; }

		public GridColumn Column { get; }

		public AppearanceObject Appearance { get; }
	}

	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
}
