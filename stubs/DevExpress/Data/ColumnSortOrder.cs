// Stand-in for DevExpress.Data.ColumnSortOrder (DevExpress WinForms is not served).
namespace DevExpress.Data
{
	public enum ColumnSortOrder
	{
		None,
		Ascending,
		Descending
	}
}
