// Stand-in for DevExpress.XtraGrid.Views.Grid.RowVisibleState (DevExpress WinForms is not served): how much of a row
// the grid's window shows.
namespace DevExpress.XtraGrid.Views.Grid
{
	public enum RowVisibleState
	{
		Hidden,
		Visible,
		Partially
	}
}
