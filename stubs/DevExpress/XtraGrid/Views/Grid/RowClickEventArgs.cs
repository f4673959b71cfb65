// Stand-in for DevExpress.XtraGrid.Views.Grid.RowClickEventArgs (DevExpress WinForms is not served): a click on a row;
// a handler that sets Handled ends the view's own processing of the click.
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
	public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

	public class RowClickEventArgs : MouseEventArgs
	{
		public RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			RowHandle = rowHandle;
		}

		public int RowHandle { get; }

		public bool Handled { get; set; }
	}
}
