// Stand-in for DevExpress.XtraGrid.ColumnSortMode (DevExpress WinForms is not served): what a column's rows sort by.
namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode
	{
		Default,
		Value,
		DisplayText,
		Custom,
	}
}
