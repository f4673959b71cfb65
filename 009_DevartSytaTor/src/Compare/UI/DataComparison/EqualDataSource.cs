using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// A compared table's equal rows, as its result grid shows them.
	/// </summary>
	public class EqualDataSource : ComparisonRecordsDataSource
	{
		public EqualDataSource(IIocContainer container, DataComparisonObject comparisonObject)
			: base(container, comparisonObject, ComparisonState.Equal)
		{
		}
	}
}
