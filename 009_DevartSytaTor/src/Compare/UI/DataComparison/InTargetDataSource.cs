using Devart.Shell;

namespace Devart.SytaTor.Compare.UI.DataComparison
{
	/// <summary>
	/// A compared table's rows only the target has, as its result grid shows them.
	/// </summary>
	public class InTargetDataSource : ComparisonRecordsDataSource
	{
		public InTargetDataSource(IIocContainer container, DataComparisonObject comparisonObject)
			: base(container, comparisonObject, ComparisonState.Target)
		{
		}
	}
}
