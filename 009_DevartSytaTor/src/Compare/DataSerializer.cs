using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Reads the compared rows where this engine keeps them: in the comparison object, in memory.
	/// </summary>
	public class DataSerializer : IDataSerializer
	{
		public long GetRecordCount(DataComparisonObject comparisonObject, ComparisonState state)
		{
			return comparisonObject.GetRecordsCount(state);
		}

		public IList<DataRecordComparison> ReadRecords(DataComparisonObject comparisonObject, ComparisonState state, long offset, int count)
		{
			return comparisonObject.Records.Where(r => (r.State & state) != 0).Skip((int)offset).Take(count).ToList();
		}
	}
}
