// Stand-in for the focus-moving and section-sizing members of DevExpress.XtraGrid.Views.Grid.GridView (DevExpress WinForms
// is not served): the first and last rows, the group row height, and the grid control's wheel and filter notices
// passed on from the view.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
	public partial class GridView
	{
		/// <summary>The height of a group row (0: as the font needs).</summary>
		public int GroupRowHeight { get; set; }

		public event EventHandler ColumnFilterChanged;

		public event MouseEventHandler MouseWheel;

		public bool IsLastVisibleRow => RowCount > 0 && FocusedRowHandle == RowCount - 1;

		public void MoveFirst()
		{
			if (RowCount > 0)
				FocusedRowHandle = 0;
		}

		public void MoveLastVisible()
		{
			if (RowCount > 0)
				FocusedRowHandle = RowCount - 1;
		}

		protected virtual void OnColumnFilterChanged()
		{
			ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
		}

		private void GridControl_MouseWheel(object sender, MouseEventArgs e) => MouseWheel?.Invoke(this, e);
	}
}
