// Stand-in for DevExpress.Data.Filtering.Helpers.FilterColumnClauseClass (DevExpress WinForms is not served).
namespace DevExpress.Data.Filtering.Helpers
{
	public enum FilterColumnClauseClass
	{
		Generic,
		String,
		DateTime,
		Lookup,
		Blob
	}
}
