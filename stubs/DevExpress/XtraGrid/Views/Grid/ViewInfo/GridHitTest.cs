// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest (DevExpress WinForms is not served): what part of a
// grid view a point is over.
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	public enum GridHitTest
	{
		None,
		EmptyRow,
		Row,
		RowCell,
		Column
	}
}
