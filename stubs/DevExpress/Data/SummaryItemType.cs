// Stand-in for DevExpress.Data.SummaryItemType (DevExpress WinForms is not served): what a summary computes.
namespace DevExpress.Data
{
	public enum SummaryItemType
	{
		Sum,
		Min,
		Max,
		Count,
		Average,
		Custom,
		None
	}
}
