// Stand-in for DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs (DevExpress WinForms is not served): two values
// of a column to order; a handler that sets Result (negative, 0, positive) marks the event Handled.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

	public class CustomColumnSortEventArgs : EventArgs
	{
		public CustomColumnSortEventArgs(GridColumn column, object value1, object value2)
		{
			Column = column;
			Value1 = value1;
			Value2 = value2;
		}

		public GridColumn Column { get; }

		public object Value1 { get; }

		public object Value2 { get; }

		public int Result { get; set; }

		public bool Handled { get; set; }

		public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }

		/// <summary>The rows the two values are of.</summary>
		public object RowObject1 { get; set; }

		public object RowObject2 { get; set; }
	}
}
