using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// A compared table's different rows, as its result grid shows them.
	/// </summary>
	public class DifferentDataSource : ComparisonRecordsDataSource
	{
		public DifferentDataSource(IIocContainer container, DataComparisonObject comparisonObject)
			: base(container, comparisonObject, ComparisonState.Different)
		{
		}
	}
}
