// Stand-in for DevExpress.XtraGrid.Columns.GridColumnSortInfo and GridColumnSortInfoCollection (DevExpress WinForms is
// not served): the columns a view sorts its rows by, the first first.
using System.Collections.ObjectModel;
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumnSortInfo
	{
		public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
		{
			Column = column;
			SortOrder = sortOrder;
		}

		public GridColumn Column { get; }

		public ColumnSortOrder SortOrder { get; }
	}

	public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
	{
	}
}
