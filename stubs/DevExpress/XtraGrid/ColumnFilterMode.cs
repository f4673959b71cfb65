// Stand-in for DevExpress.XtraGrid.ColumnFilterMode (DevExpress WinForms is not served): whether a column filters by
// its values or by the text it shows.
namespace DevExpress.XtraGrid
{
	public enum ColumnFilterMode
	{
		Value,
		DisplayText
	}
}
