namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// The tabs of a compared table's rows: all of them, the different ones, those only in the source or the
	/// target, the equal ones, and those in conflict.
	/// </summary>
	public enum DataComparisonResultTab
	{
		All,
		Different,
		Source,
		Target,
		Equal,
		Conflict
	}
}
