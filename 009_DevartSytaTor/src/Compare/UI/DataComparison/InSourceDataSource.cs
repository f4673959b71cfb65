using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// A compared table's rows only the source has, as its result grid shows them.
	/// </summary>
	public class InSourceDataSource : ComparisonRecordsDataSource
	{
		public InSourceDataSource(IIocContainer container, DataComparisonObject comparisonObject)
			: base(container, comparisonObject, ComparisonState.Source)
		{
		}
	}
}
