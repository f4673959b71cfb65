using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The rows of one kind (different, only in the source, only in the target...) of a compared table and which of
	/// them go into the synchronization script; a row's index is its place among the rows of that kind.
	/// </summary>
	public class SyncRecordsStorage : ISyncRecordsStorage
	{
		private readonly IList<DataRecordComparison> records;

		public SyncRecordsStorage(IList<DataRecordComparison> records)
		{
			this.records = records;
		}

		public long TotalCount
		{
			get { return records.Count; }
		}

		public long IncludedCount
		{
			get { return records.Count(r => r.IncludeInScript); }
		}

		public long ExcludedCount
		{
			get { return TotalCount - IncludedCount; }
		}

		/// <summary>
		/// Whether every row is included; setting it true includes them all.
		/// </summary>
		public bool AllIncluded
		{
			get { return records.All(r => r.IncludeInScript); }
			set
			{
				if (value)
					SetAll(true);
			}
		}

		/// <summary>
		/// Whether every row is excluded; setting it true excludes them all.
		/// </summary>
		public bool AllExcluded
		{
			get { return records.All(r => !r.IncludeInScript); }
			set
			{
				if (value)
					SetAll(false);
			}
		}

		public bool IsRecordExcluded(int index)
		{
			return !records[index].IncludeInScript;
		}

		public void IncludeRecord(int index)
		{
			records[index].IncludeInScript = true;
		}

		public void ExcludeRecord(int index)
		{
			records[index].IncludeInScript = false;
		}

		private void SetAll(bool include)
		{
			foreach (DataRecordComparison record in records)
				record.IncludeInScript = include;
		}
	}
}
