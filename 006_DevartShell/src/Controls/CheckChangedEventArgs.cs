using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace Devart.Shell.Controls
{
	public delegate void CheckChangedEventHandler(object sender, CheckChangedEventArgs e);

	/// <summary>
	/// A row's check box of a CheckColumnGridView changed.
	/// </summary>
	public class CheckChangedEventArgs : EventArgs
	{
		public CheckChangedEventArgs(int rowHandle, bool isChecked)
		{
			RowHandle = rowHandle;
			Checked = isChecked;
		}

		public CheckChangedEventArgs(GridColumn column, int rowHandle, int listSourceRow, CheckState state)
			: this(rowHandle, state == CheckState.Checked)
		{
			Column = column;
			ListSourceRow = listSourceRow;
			State = state;
		}

		public GridColumn Column { get; }

		public int ListSourceRow { get; }

		public CheckState State { get; }

		public int RowHandle { get; }

		public bool Checked { get; }

		/// <summary>
		/// The row of the grid's data source whose check changed.
		/// </summary>
		public int RowIndex
		{
			get { return ListSourceRow; }
		}

		public CheckState CheckState
		{
			get { return State; }
		}
	}
}
