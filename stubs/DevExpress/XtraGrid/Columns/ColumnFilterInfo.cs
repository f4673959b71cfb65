// Stand-in for DevExpress.XtraGrid.Columns.ColumnFilterInfo (DevExpress WinForms is not served): a column's filter
// condition as text; empty for none.
namespace DevExpress.XtraGrid.Columns
{
	public class ColumnFilterInfo
	{
		public ColumnFilterInfo()
		{
			FilterString = string.Empty;
		}

		public ColumnFilterInfo(string filterString)
		{
			FilterString = filterString ?? string.Empty;
		}

		public string FilterString { get; }
	}
}
