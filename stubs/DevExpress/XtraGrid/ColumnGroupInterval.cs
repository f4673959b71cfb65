// Stand-in for DevExpress.XtraGrid.ColumnGroupInterval (DevExpress WinForms is not served): how a column's rows are
// grouped.
namespace DevExpress.XtraGrid
{
	public enum ColumnGroupInterval
	{
		Default,
		Value,
		Date,
		DateMonth,
		DateYear,
		DateRange,
		Alphabetical,
		DisplayText
	}
}
