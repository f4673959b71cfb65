// Stand-ins for DevExpress.XtraGrid.FilterEditor's grid filter columns (DevExpress WinForms is not served): one filter
// column for each column of a grid view.
using DevExpress.XtraEditors.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.FilterEditor
{
	public class GridFilterColumn : FilterColumn
	{
		public GridFilterColumn(GridColumn column)
		{
			Column = column;
		}

		public GridColumn Column { get; }

		public override string FieldName
		{
			get { return Column.FieldName; }
		}
	}

	public class ViewFilterColumnCollection : FilterColumnCollection
	{
		public ViewFilterColumnCollection(GridView view)
		{
			foreach (GridColumn column in view.Columns)
				Add(CreateFilterColumn(column));
		}

		protected virtual FilterColumn CreateFilterColumn(GridColumn column)
		{
			return new GridFilterColumn(column);
		}
	}
}
