using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One row of a compared table matched by key: its source values, its target values, or both.
	/// </summary>
	public class DataRecordComparison
	{
		public DataRecordComparison(ComparisonState state, object[] sourceValues, object[] targetValues, IList<int> differentColumns)
		{
			State = state;
			SourceValues = sourceValues;
			TargetValues = targetValues;
			DifferentColumns = differentColumns;
			IncludeInScript = state != ComparisonState.Equal;
		}

		public ComparisonState State { get; }

		public object[] SourceValues { get; }

		public object[] TargetValues { get; }

		/// <summary>
		/// The indexes of the columns whose values differ; empty unless the row is Different.
		/// </summary>
		public IList<int> DifferentColumns { get; }

		public bool IncludeInScript { get; set; }
	}
}
