using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Reads a compared table's rows of one kind (Equal, Different, Source, Target, or several as flags) a page at a
	/// time, in the order the comparison keeps them.
	/// </summary>
	public interface IDataSerializer
	{
		long GetRecordCount(DataComparisonObject comparisonObject, ComparisonState state);

		/// <summary>
		/// Up to count rows of that kind from the offset-th one on.
		/// </summary>
		IList<DataRecordComparison> ReadRecords(DataComparisonObject comparisonObject, ComparisonState state, long offset, int count);
	}
}
