// Stand-in for DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs (DevExpress WinForms is not served): asks the
// value of an unbound column's cell of a row.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
	public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

	public class CustomColumnDataEventArgs : EventArgs
	{
		public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row)
		{
			Column = column;
			ListSourceRowIndex = listSourceRowIndex;
			Row = row;
		}

		public GridColumn Column { get; }

		public int ListSourceRowIndex { get; }

		public object Row { get; }

		public bool IsGetData => true;

		public object Value { get; set; }
	}
}
