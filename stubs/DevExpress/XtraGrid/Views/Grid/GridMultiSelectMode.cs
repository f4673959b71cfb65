// Stand-in for DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode (DevExpress WinForms is not served): whether a
// multiple selection takes whole rows or cells.
namespace DevExpress.XtraGrid.Views.Grid
{
	public enum GridMultiSelectMode
	{
		RowSelect,
		CellSelect,
		CheckBoxRowSelect,
	}
}
