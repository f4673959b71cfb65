using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// A compared table's rows of every kind, as its result grid shows them.
	/// </summary>
	public class AllRecordsDataSource : ComparisonRecordsDataSource
	{
		public AllRecordsDataSource(IIocContainer container, DataComparisonObject comparisonObject)
			: base(container, comparisonObject, ComparisonState.All)
		{
		}
	}
}
